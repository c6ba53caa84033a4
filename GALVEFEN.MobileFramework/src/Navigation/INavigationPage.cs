/*
 * Page contract for navigation. Through three callbacks, a page receives the name and arguments of
 * the page it came from or goes to, and it carries an untyped view model. Providers create pages
 * from a name and an argument dictionary.
 */
namespace GALVEFEN.MobileFramework.Navigation
{
    using System;
    using System.Collections.Generic;

    public interface INavigationPage :
        IDisposable
    {
        void OnNavigatedTo(string sourcePage, IDictionary<string, string> sourceArguments);
        void OnNavigatingFrom(string destPage, IDictionary<string, string> destArguments);
        void OnNavigatedBack(string sourcePage, IDictionary<string, string> sourceArguments);

        object ViewModelBase { get; set; }
    }

    public interface INavigationPageProvider
    {
        INavigationPage GetPageBase(string name, IDictionary<string, string> arguments);
    }

    /// <summary>
    /// The specialized variants add a typed ViewModel and a typed page factory.
    /// </summary>
    public interface INavigationPageSpecialized<T> :
        INavigationPage,
        IDisposable
    {
        T ViewModel { get; set; }
    }

    public interface INavigationPageProviderSpecialized<T> : INavigationPageProvider
    {
        INavigationPageSpecialized<T> GetPage(string name, IDictionary<string, string> arguments);
    }
}
