/*
 * Contracts for providers that the view model locator registers and asks for view models, untyped
 * or typed.
 */
namespace GALVEFEN.MobileFramework.Navigation
{
    public interface IViewModelProvider
    {
        object ViewModelBase { get; }
    }

    public interface IViewModelProviderSpecialized<T> : IViewModelProvider
    {
        /// <summary>
        /// Typed access, alongside the inherited untyped ViewModelBase.
        /// </summary>
        T ViewModel { get; }
    }
}
