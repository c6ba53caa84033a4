/*
 * Navigation page holding the current page's view model and raising MenuEnabledChanged for
 * MenuEnabled.
 */
namespace GALVEFEN.MobileFramework.Navigation
{
    using System;

    public interface INavigationBar :
        INavigationPage,
        IDisposable
    {
        object CurrentPageViewModel { get; set; }

        event EventHandler MenuEnabledChanged;
        bool MenuEnabled { get; }
    }
}
