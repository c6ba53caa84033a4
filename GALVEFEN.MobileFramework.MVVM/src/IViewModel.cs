using System;
using System.ComponentModel;

namespace GALVEFEN.MobileFramework.MVVM
{
    /// <summary>
    /// A screen object that reports property changes and can be disposed.
    /// </summary>
    public interface IViewModel : INotifyPropertyChanged, IDisposable
    {
    }
}
