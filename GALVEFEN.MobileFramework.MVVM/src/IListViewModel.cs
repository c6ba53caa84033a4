/*
 * Contract for view models exposing a settable list of items.
 */
using System.Collections.Generic;

namespace GALVEFEN.MobileFramework.MVVM
{
    public interface IListViewModel<T> : IViewModel
    {
        IList<T> Items { get; set; }
    }
}
