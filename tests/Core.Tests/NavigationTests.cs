using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALVEFEN.MobileFramework.Navigation;
using GALVEFEN.MobileFramework.Services;
using Xunit;

namespace Core.Tests
{
    public class NavigationTests
    {
        public class Vm : IDialogResult { public bool IsOk { get { return true; } } }

        class Page : IDialogSpecialized<Vm>
        {
            public string Name;
            public bool Disposed;
            public List<string> Log = new List<string>();
            public Page(string name) { Name = name; }
            public event EventHandler Dismiss;
            public IDialogResult Result { get { return ViewModel; } }
            public object ViewModelBase { get; set; }
            public Vm ViewModel { get { return ViewModelBase as Vm; } set { ViewModelBase = value; } }
            public void OnNavigatedTo(string p, IDictionary<string, string> a) { Log.Add("to " + p); }
            public void OnNavigatingFrom(string p, IDictionary<string, string> a) { Log.Add("from " + p); }
            public void OnNavigatedBack(string p, IDictionary<string, string> a) { Log.Add("back " + p); }
            public void Dispose() { Disposed = true; }
            public void Close() { Dismiss(this, EventArgs.Empty); }
        }

        class Locator : IViewModelLocator
        {
            public object GetViewModel(Type t) { return Activator.CreateInstance(t); }
            public T GetViewModel<T>() { throw new NotSupportedException(); }
            public void RegisterProvider(Type t, IViewModelProvider provider) { throw new NotSupportedException(); }
            public void RegisterProvider<T>(IViewModelProviderSpecialized<T> provider) { throw new NotSupportedException(); }
        }

        /// <summary>Records what the platform is asked to do; every page name is registered.</summary>
        class Nav : NavigationManagerBase, INavigationPageProvider
        {
            public List<string> Calls = new List<string>();
            public Nav(params string[] pages) { foreach (var p in pages) RegisterPage(p, this); }
            public INavigationPage GetPageBase(string name, IDictionary<string, string> arguments) { return new Page(name); }
            Task Call(string s) { Calls.Add(s); return Task.CompletedTask; }
            static string N(INavigationPage p) { return p == null ? "null" : ((Page)p).Name; }
            protected override Task OnNavigation(INavigationPage p, bool backward, IDictionary<string, string> a) { return Call("nav " + N(p) + (backward ? " back" : "")); }
            protected override Task OnDialogPush(INavigationPage p, IDictionary<string, string> a) { return Call("push " + N(p)); }
            protected override Task OnDialogPop(INavigationPage p, IDictionary<string, string> a) { return Call("pop " + N(p)); }
            protected override Task OnContextMenuOpenRequest(INavigationPage p, bool open) { return Call("ctx " + N(p) + " " + open); }
            protected override Task OnMenuNavigation(INavigationPage p, IDictionary<string, string> a) { return Task.CompletedTask; }
            protected override Task OnBarNavigation(INavigationPage p, IDictionary<string, string> a) { return Task.CompletedTask; }
            protected override Task OnLoaderNavigation(INavigationPage p, IDictionary<string, string> a) { return Task.CompletedTask; }
            protected override Task OnSetMenuEnabled(bool enabled) { return Task.CompletedTask; }
            protected override Task OnMenuOpenRequest(bool open) { return Task.CompletedTask; }
            protected override void OnRegisteringPageProvider(string page, INavigationPageProvider provider) { }
        }

        public NavigationTests()
        {
            ServiceManager.RegisterService<IViewModelLocator>(null, new Locator());
        }

        static Page P(PageDesc d) { return (Page)d.Page; }

        [Fact]
        public async Task ModalPushes_BackPopsToPreviousPage()
        {
            var nav = new Nav("a", "b");
            await nav.NavigateTo("a");
            var a = P(nav.PresentPage);
            Assert.IsType<Vm>(a.ViewModelBase);                      // view model from the locator
            await nav.NavigateModalTo("b");
            var b = P(nav.PresentPage);
            Assert.Equal(new[] { "to a", "from b" }, a.Log);

            await nav.NavigateBack();
            Assert.Same(a, nav.PresentPage.Page);
            Assert.Equal("back b", a.Log.Last());
            Assert.Equal("nav a back", nav.Calls.Last());
            Assert.True(b.Disposed);
            Assert.False(a.Disposed);
        }

        [Fact]
        public async Task NavigateTo_ReplacesHistory_LastBackLeavesNoPage()
        {
            var nav = new Nav("a", "b", "c");
            await nav.NavigateTo("a");
            var a = P(nav.PresentPage);
            await nav.NavigateModalTo("b");
            var b = P(nav.PresentPage);
            var vm = new Vm();
            await nav.NavigateTo("c", vm);
            Assert.True(a.Disposed && b.Disposed);
            var c = P(nav.PresentPage);
            Assert.Same(vm, c.ViewModelBase);                         // a passed view model wins

            await nav.NavigateBack();
            Assert.Same(PageDesc.Empty, nav.PresentPage);
            Assert.True(c.Disposed);
            Assert.DoesNotContain("back c", c.Log);
        }

        [Fact]
        public async Task Dialog_WaitsForDismiss_ThenPopsAndReturnsViewModel()
        {
            var nav = new Nav("d");
            var vm = new Vm();
            var open = nav.OpenDialog("d", vm);
            var d = P(nav.PresentDialog);
            Assert.False(open.IsCompleted);
            Assert.True(nav.IsSomeDialogsOpen());
            Assert.Same(vm, d.ViewModelBase);

            d.Close();
            Assert.Same(vm, await open);
            Assert.Equal(new[] { "push d", "pop d" }, nav.Calls);
            Assert.True(d.Disposed);
            Assert.False(nav.IsSomeDialogsOpen());
            Assert.Same(PageDesc.Empty, nav.PresentDialog);
        }

        [Fact]
        public async Task CloseAllDialogs_PopsTopFirst_AndEndsEveryWait()
        {
            var nav = new Nav("d1", "d2");
            var w1 = nav.OpenDialog("d1");
            var w2 = nav.OpenDialog("d2");
            Assert.Equal("d2", nav.PresentDialog.Name);
            await nav.CloseAllDialogs();
            await Task.WhenAll(w1, w2);
            Assert.Equal(new[] { "push d1", "push d2", "pop d2", "pop d1" }, nav.Calls);
            Assert.False(nav.IsSomeDialogsOpen());
        }

        [Fact]
        public async Task ContextMenu_ReplacesPrevious_CloseKeepsItPresent_NavigationClosesIt()
        {
            var nav = new Nav("m1", "m2", "p");
            await nav.OpenContextMenu("m1");
            var m1 = P(nav.PresentContextMenu);
            await nav.OpenContextMenu("m2");
            Assert.True(m1.Disposed);
            Assert.Equal("from m2", m1.Log.Last());
            await nav.CloseContextMenu();
            Assert.Equal("m2", nav.PresentContextMenu.Name);
            await nav.NavigateTo("p");
            Assert.Equal(new[] { "ctx m1 True", "ctx m2 True", "ctx m2 False", "ctx m2 False", "nav p" }, nav.Calls);
        }
    }
}
