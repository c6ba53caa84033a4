/*
 * Service contract for app navigation. Pages are registered by name with an
 * INavigationPageProvider and then shown by name as the main page, a modal page, a dialog or a
 * context menu; a menu, bar and loader have their own calls. Each presentation slot is exposed as
 * a PageDesc getter paired with a change event that carries the new PageDesc.
 */
namespace GALVEFEN.MobileFramework.Navigation
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using GALVEFEN.MobileFramework.Services;

    public interface INavigationManager :
        IService,
        IDisposable
    {
        void RegisterPage(string name, INavigationPageProvider provider);
        
        void NavigationMenu(string page);
        
        void NavigationBar(string page);
        
        void Loader(string loader);
        
        /// <summary>
        /// Attaches to a page name an async handler that produces TriggerData.
        /// </summary>
        void AddPageTrigger(string page, Func<Task<TriggerData>> handler);

        /// <summary>
        /// The Current getters return the page object itself and are marked obsolete in favour of
        /// the Present getters, which return a PageDesc instead.
        /// </summary>
        [Obsolete("use new PresentPage getter")]
        INavigationPage CurrentPage { get; }
        
        [Obsolete("use new PresentMenu getter")]
        INavigationPage CurrentMenu { get; }

        [Obsolete("use new PresentContextMenu getter")]
        INavigationPage CurrentContextMenu { get; }

        [Obsolete("use new PresentBar getter")]
        INavigationPage CurrentBar { get; }

        [Obsolete("use new PresentDialog getter")]
        INavigationPage CurrentDialog { get; }
        
        [Obsolete("use new PresentLoader getter")]
        INavigationPage CurrentLoader { get; }

        PageDesc PresentPage { get; }

        PageDesc PresentMenu { get; }

        PageDesc PresentContextMenu { get; }

        PageDesc PresentBar { get; }

        PageDesc PresentDialog { get; }

        PageDesc PresentLoader { get; }

        event Action<PageDesc> PresentPageChanged;

        event Action<PageDesc> PresentMenuChanged;

        event Action<PageDesc> PresentContextMenuChanged;

        event Action<PageDesc> PresentBarChanged;

        event Action<PageDesc> PresentDialogChanged;

        event Action<PageDesc> PresentLoaderChanged;


        /// <summary>
        /// The overloads pass either nothing, a string argument dictionary, or a ready view model
        /// of type T to the target page.
        /// </summary>
        Task NavigateTo(string page);
        
        Task NavigateTo(string page, IDictionary<string, string> arguments);
        
        Task NavigateTo<T>(string page, T viewModel);

        Task NavigateModalTo(string page);

        Task NavigateModalTo(string page, IDictionary<string, string> arguments);
        
        Task NavigateModalTo<T>(string page, T viewModel);

        Task NavigateBack();

        Task OpenDialog(string page);

        /// <summary>
        /// The typed overloads require T to implement IDialogResult, so the value of the returned
        /// task exposes IsOk to the caller.
        /// </summary>
        Task<T> OpenDialog<T>(string page) where T : IDialogResult;
        
        Task<T> OpenDialog<T>(string page, T viewModel) where T : IDialogResult;

        bool IsSomeDialogsOpen();

        Task CloseAllDialogs();

        Task OpenMenu();
        
        Task CloseMenu();

        Task OpenContextMenu(string page);
        
        Task OpenContextMenu<T>(string page, T viewModel);

        Task CloseContextMenu();

        Task ShowLoader();

        Task HideLoader();
    }
}
