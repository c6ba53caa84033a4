// The loyalty view models (Core), which have no views, against the server stand-in's loyalty
// login, with navigation through a page per view model and the real view-model locator.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Common;
using GALVEFEN.MobileFramework.Navigation;
using GALVEFEN.MobileFramework.Services;
using Xunit;
using AppContext = GALVEFEN.Bravedor.CoffeeMachine.Core.AppContext;

namespace Common.Tests
{
    public class LoyaltyTests
    {
        class Page<T> : INavigationPageSpecialized<T>
        {
            public object ViewModelBase { get; set; }
            public T ViewModel { get => (T)ViewModelBase; set => ViewModelBase = value; }
            public void OnNavigatedTo(string p, IDictionary<string, string> a) { }
            public void OnNavigatingFrom(string p, IDictionary<string, string> a) { }
            public void OnNavigatedBack(string p, IDictionary<string, string> a) { }
            public void Dispose() { }
        }

        class Provider<T> : INavigationPageProvider { public INavigationPage GetPageBase(string n, IDictionary<string, string> a) => new Page<T>(); }

        class Nav : NavigationManagerBase
        {
            public Nav()
            {
                RegisterPage("Loyalty", new Provider<LoyaltyViewModel>());
                RegisterPage("LoyaltyCategories", new Provider<LoyaltyCategoriesViewModel>());
                RegisterPage("LoyaltyBadges", new Provider<LoyaltyBadgesViewModel>());
                RegisterPage("LoyaltyContextMenu", new Provider<LoyaltyContextMenuViewModel>());
            }
            protected override Task OnNavigation(INavigationPage p, bool backward, IDictionary<string, string> a) => Task.CompletedTask;
            protected override Task OnDialogPush(INavigationPage p, IDictionary<string, string> a) => Task.CompletedTask;
            protected override Task OnDialogPop(INavigationPage p, IDictionary<string, string> a) => Task.CompletedTask;
            protected override Task OnContextMenuOpenRequest(INavigationPage p, bool open) => Task.CompletedTask;
            protected override Task OnMenuNavigation(INavigationPage p, IDictionary<string, string> a) => Task.CompletedTask;
            protected override Task OnBarNavigation(INavigationPage p, IDictionary<string, string> a) => Task.CompletedTask;
            protected override Task OnLoaderNavigation(INavigationPage p, IDictionary<string, string> a) => Task.CompletedTask;
            protected override Task OnSetMenuEnabled(bool enabled) => Task.CompletedTask;
            protected override Task OnMenuOpenRequest(bool open) => Task.CompletedTask;
            protected override void OnRegisteringPageProvider(string page, INavigationPageProvider provider) { }
        }

        static async Task<T> Shown<T>(Nav nav, Func<T, bool> loaded)
        {
            for (int i = 0; i < 100; i++, await Task.Delay(100))
                if (nav.PresentPage.Page?.ViewModelBase is T vm && loaded(vm)) return vm;
            throw new TimeoutException(typeof(T).Name);
        }

        [Fact]
        public async Task ResultsGoalsAndBadgesComeFromTheLoyaltyLogin()
        {
            _ = ClientTests.server.Value;
            BravedorResources.SetCulture("en");
            var nav = new Nav();
            ServiceManager.RegisterService<IViewModelLocator>(null, new ViewModelLocator());
            ServiceManager.RegisterService<INavigationManager>(null, nav);
            AppContext.Instance.NavigationManager = nav;

            new LoyaltyContextMenuViewModel().CommandResults.Execute(null);
            var results = await Shown<LoyaltyViewModel>(nav, vm => vm.Total > 0);
            Assert.Equal((3, 1, "5€", "0€"), (results.Total, results.Obtained, results.Earned, results.Saved));

            results.NavigationBar.RightButton3Tapped.Execute(null);        // the filter button opens the context menu
            var menu = (LoyaltyContextMenuViewModel)nav.CurrentContextMenu.ViewModelBase;
            menu.CommandGoals.Execute(null);
            var goals = await Shown<LoyaltyCategoriesViewModel>(nav, vm => vm.CategoryObjectives.Count > 0);
            Assert.Equal(new[] { "Taster", "Barista" }, goals.LoyaltyCategoryNames);
            Assert.Equal(new[] { "First cup 5€", "Explorer 10€" }, goals.CategoryObjectives.Select(o => o.Name + " " + o.Value));

            goals.CategoryObjectives[1].ShowBadges.Execute(goals.SelectedCategory);
            var badges = await Shown<LoyaltyBadgesViewModel>(nav, vm => vm.Items.Count > 0);
            Assert.Equal(ObjectiveStatus.ToComplete, badges.Status);
            Assert.Equal(new[] { "Lungo lover True", "Milk master False" }, badges.Items.Select(b => b.Name + " " + b.Obtained));

            goals.SelectedCategory = "Barista";
            Assert.Equal(new[] { "Daily ritual" }, goals.CategoryObjectives.Select(o => o.Name));
        }
    }
}
