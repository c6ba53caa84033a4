/*
 * Contract for view models that expose a navigation bar.
 */
namespace GALVEFEN.MobileFramework.MVVM
{
    public interface INavigableViewModel
    {
        NavigationBarViewModel NavigationBar { get; }
    }
}
