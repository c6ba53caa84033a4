/*
 * Tracks an app's navigation state across several surfaces at once: a page stack, a dialog stack,
 * and single slots for the navigation bar, side menu, context menu and loader. The on-screen work
 * is left to the abstract On* hooks that a platform subclass implements. Most operations follow
 * the same steps. They build a NavCell from a registered page provider plus a view model, notify
 * the outgoing cell and await the platform hook. They then swap the new cell in under lockobj,
 * raise navigated-to, dispose the replaced cell and fire the matching Present*Changed event. Locks
 * are held only for reads and swaps, never across an await. The menu is enabled from the bar's
 * MenuEnabled flag, and it is forced off while a loader or any dialog is showing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Reflection;
using GALVEFEN.MobileFramework.Services;

namespace GALVEFEN.MobileFramework.Navigation
{
	/// <summary>
	/// Class that bases all framework implementation detail
	/// </summary>
	public abstract class NavigationManagerBase : INavigationManager, IService, IDisposable
	{
		#region Members

		private bool disposed = false;
		/// <summary>
		/// Guards the provider and trigger maps, both stacks and the single-slot cells; every read
		/// or swap of that state takes it.
		/// </summary>
		private object lockobj;
		/// <summary>
		/// Keyed by page name; registering the same name again replaces the earlier provider.
		/// </summary>
		private IDictionary<string, INavigationPageProvider> pageProviders;
		/// <summary>
		/// Keyed by target page name; navigateTo awaits the handler before building the page, and
		/// the handler may redirect to another page.
		/// </summary>
		private IDictionary<string, Func<Task<TriggerData>>> pageTriggers;

		/// <summary>
		/// The single-slot surfaces each hold at most one cell and are null while nothing is shown
		/// there.
		/// </summary>
		private NavCell barCell;
		private NavCell menuCell;
		private NavCell loaderCell;
		private NavCell contextMenuCell;

		/// <summary>
		/// The top of pageCells is the current page; a non-modal navigation empties it before
		/// pushing.
		/// </summary>
		private Stack<NavCell> pageCells;
		private Stack<NavCell> dialogCells;

		/// <summary>
		/// Shared by every call that has no arguments; ReadOnlyDictionary rejects writes, so one
		/// instance can be handed to all pages safely across calls.
		/// </summary>
		private static IDictionary<string, string> EmptyArguments = new ReadOnlyDictionary<string, string>(new Dictionary<string, string>());

		/// <summary>
		/// Holds one completion source per pending OpenDialog call; its count answers
		/// IsSomeDialogsOpen, and completing an entry with false releases a waiting caller.
		/// </summary>
		private IList<TaskCompletionSource<bool>> dialogTasks;

		/// <summary>
		/// Empty until Loader is called; ShowLoader opens whatever name is stored at that moment.
		/// </summary>
		private string loaderName = "";

		/// <summary>
		/// Pairs a page name, the page instance built for it, its arguments and its view model, and
		/// is also what the Present* properties expose as PageDesc. Dispose nulls page and view
		/// model, so every Raise* and ApplyViewModel call on a disposed cell becomes a no-op.
		/// </summary>
		protected class NavCell : PageDesc, IDisposable
		{
			private string name;
			private INavigationPage page;
			private IDictionary<string, string> args;
			private object vm;

			public NavCell(string name, INavigationPage page, IDictionary<string, string> args, object vm)
				: base()
			{
				this.name = name;
				this.page = page;
				this.args = args;
				this.vm = vm;
			}

			public override INavigationPage Page
			{
				get { return this.page; }
			}

			public override string Name
			{
				get { return this.name; }
			}

			public IDictionary<string, string> Arguments
			{
				get { return this.args; }
			}

			public object ViewModel
			{
				get { return this.vm; }
			}

			/// <summary>
			/// Disposing twice is harmless because the fields are nulled after the first pass.
			/// </summary>
			public void Dispose()
			{
				if (this.page != null)
					this.page.Dispose();
				if (this.vm is IDisposable)
					(this.vm as IDisposable).Dispose();

				this.page = null;
				this.vm = null;
			}

			public void ApplyViewModel()
			{
				// Page is null when no provider was registered under the name (obtainPage returns
				// null), so the cell still flows through navigation as an empty placeholder.
				if (this.Page == null)
					return;

				this.Page.ViewModelBase = this.ViewModel;
			}

			/// <summary>
			/// Gives the page being left the destination's name and arguments, which is why callers
			/// build the new cell before calling this.
			/// </summary>
			public void RaiseNavigatingFrom(NavCell fromCell)
			{
				if (this.Page == null)
					return;

				this.Page.OnNavigatingFrom(fromCell.Name, fromCell.Arguments);
			}

			public void RaiseNavigatedTo()
			{
				if (this.Page == null)
					return;

				this.Page.OnNavigatedTo(this.Name, this.Arguments);
			}

			/// <summary>
			/// fromCell is the page that was popped; the destination learns what it is returning
			/// from before that cell is disposed.
			/// </summary>
			public void RaiseNavigatedBack(NavCell fromCell)
			{
				if (this.Page == null)
					return;

				this.Page.OnNavigatedBack(fromCell.Name, fromCell.Arguments);
			}
		}

		#endregion

		#region Abstract methods

		/// <summary>
		/// Called when navigation is performed to new page
		/// </summary>
		/// <param name="page">Page where to navigate.</param>
		/// <param name="backward">If set to <c>true</c> navigation is backward, otherwise navigation is forward.</param>
		/// <param name="arguments">Arguments.</param>
		protected abstract Task OnNavigation(INavigationPage page, bool backward, IDictionary<string, string> arguments);
		/// <summary>
		/// Called when menu framework instructs to navigate new menu page
		/// </summary>
		/// <returns>The menu navigation.</returns>
		/// <param name="page">Page where to navigate.</param>
		/// <param name="arguments">Arguments.</param>
		protected abstract Task OnMenuNavigation(INavigationPage page, IDictionary<string, string> arguments);
		/// <summary>
		/// Called when navigation instructs to navigate new nav bar page
		/// </summary>
		/// <returns>The nav bar navigation.</returns>
		/// <param name="page">Page where to navigate.</param>
		/// <param name="arguments">Arguments.</param>
		protected abstract Task OnBarNavigation(INavigationPage page, IDictionary<string, string> arguments);
		/// <summary>
		/// Called when framework instructs to push new page to Dialog stack
		/// </summary>
		/// <returns>The dialog push.</returns>
		/// <param name="page">The dialog nav page.</param>
		/// <param name="arguments">Arguments.</param>
		protected abstract Task OnDialogPush(INavigationPage page, IDictionary<string, string> arguments);
		/// <summary>
		/// Called when framework instructs to pop page from Dialog stack
		/// </summary>
		/// <returns>The dialog pop.</returns>
		/// <param name="page">The top most dialog page (the page to be removed from stack)</param>
		/// <param name="arguments">Arguments with which the <see cref="page"/> was pushed.</param>
		protected abstract Task OnDialogPop(INavigationPage page, IDictionary<string, string> arguments);
		/// <summary>
		/// Called when loader navigation is requested.
		/// </summary>
		/// <returns>The loader navigation.</returns>
		/// <param name="page">The loader page.</param>
		/// <param name="arguments">Arguments.</param>
		protected abstract Task OnLoaderNavigation(INavigationPage page, IDictionary<string, string> arguments);
		/// <summary>
		/// Called when framework instructs to enable/disable menu
		/// </summary>
		/// <returns>The set menu enabled.</returns>
		/// <param name="enabled">If set to <c>true</c> to enable Menu, otherwise to disable.</param>
		protected abstract Task OnSetMenuEnabled(bool enabled);
		/// <summary>
		/// Called when framework instructs such state of menu
		/// </summary>
		/// <returns>The menu open request.</returns>
		/// <param name="open">If set to <c>true</c> to open Menu, otherwise to close.</param>
		protected abstract Task OnMenuOpenRequest(bool open);
		/// <summary>
		/// Called when framework instructs context menu to display <see cref="page"/> (closing any open context menu that is until now)
		/// or to close the context menu showing <see cref="page"/>
		/// </summary>
		/// <param name="page">Page of the context menu</param>
		/// <param name="open">If set to <c>true</c> to open the context menu, otherwise to close.</param>
		/// <returns></returns>
		protected abstract Task OnContextMenuOpenRequest(INavigationPage page, bool open);
		/// <summary>
		/// Called when page provider is registering for page.
		/// </summary>
		/// <param name="page">Page.</param>
		/// <param name="provider">Provider.</param>
		protected abstract void OnRegisteringPageProvider(string page, INavigationPageProvider provider);
		#endregion

		#region Constructor and Destructor

		public NavigationManagerBase()
			: base()
		{
			this.pageProviders = new Dictionary<string, INavigationPageProvider>();
			this.pageTriggers = new Dictionary<string, Func<Task<TriggerData>>>();
			this.pageCells = new Stack<NavCell>();
			this.dialogCells = new Stack<NavCell>();
			this.dialogTasks = new List<TaskCompletionSource<bool>>();
			this.lockobj = new object();
		}

		/// <summary>
		/// The finalizer only reaches the Dispose(bool) hook; the cells and dialog waits are
		/// released only by an explicit Dispose call.
		/// </summary>
		~NavigationManagerBase()
		{
			Dispose(false);
		}

		/// <summary>
		/// Runs the subclass hook first, then disposes dialog and page cells, releases pending
		/// dialog waits with false, disposes the single-slot cells and finally clears the
		/// collections and marks the manager disposed.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);

			GC.SuppressFinalize(this);

			foreach (var dialogCell in this.dialogCells)
				dialogCell.Dispose();

			foreach (var pageCell in this.pageCells)
				pageCell.Dispose();

			// Iterates a snapshot because SetResult may resume an awaiting OpenDialog
			// synchronously, and that continuation removes its entry from dialogTasks.
			foreach (var dialogTask in this.dialogTasks.ToList())
				dialogTask.SetResult(false);

			if(this.barCell != null)
				this.barCell.Dispose();

			if (this.menuCell != null)
				this.menuCell.Dispose();

			if (this.contextMenuCell != null)
				this.contextMenuCell.Dispose();

			if (this.loaderCell != null)
				this.loaderCell.Dispose();

			this.dialogCells.Clear();
			this.pageCells.Clear();
			this.dialogTasks.Clear();

			this.barCell = null;
			this.menuCell = null;
			this.contextMenuCell = null;
			this.loaderCell = null;

			this.disposed = true;
		}

		protected virtual void Dispose(bool disposing) { }
		#endregion

		#region INavigationManager implemetation

		public void RegisterPage(string name, INavigationPageProvider provider)
		{
			// The subclass is notified before the provider is stored, and outside the lock.
			this.OnRegisteringPageProvider(name, provider);
			lock (this.lockobj)
				this.pageProviders[name] = provider;
		}

		/// <summary>
		/// navigationMenu's task is not returned, so this call comes back before the menu swap has
		/// finished.
		/// </summary>
		public void NavigationMenu(string page)
		{
			this.navigationMenu(page);
		}

		public void NavigationBar(string page)
		{
			this.navigationBar(page);
		}

		/// <summary>
		/// Only records the name; a loader that is already showing stays until HideLoader or the
		/// next ShowLoader.
		/// </summary>
		public void Loader(string loader)
		{
			lock (this.lockobj)
				this.loaderName = loader;
		}

		public void AddPageTrigger(string page, Func<Task<TriggerData>> handler)
		{
			// A later trigger for the same page replaces the earlier one.
			lock (this.lockobj)
				this.pageTriggers[page] = handler;
		}

		/// <summary>
		/// Passing clearStack true makes the new page the only stack entry, and the previous pages
		/// are disposed; the NavigateModalTo overloads push on top instead so NavigateBack can
		/// return.
		/// </summary>
		public Task NavigateTo(string page)
		{
			return this.navigateTo(page, EmptyArguments, true);
		}

		public Task NavigateTo(string page, IDictionary<string, string> arguments)
		{
			return this.navigateTo(page, arguments, true);
		}

		public Task NavigateTo<T>(string page, T viewModel)
		{
			return this.navigateTo(page, EmptyArguments, true, viewModel);
		}

		public Task NavigateModalTo(string page)
		{
			return this.navigateTo(page, EmptyArguments, false);
		}

		public Task NavigateModalTo(string page, IDictionary<string, string> arguments)
		{
			return this.navigateTo(page, arguments, false);
		}

		public Task NavigateModalTo<T>(string page, T viewModel)
		{
			return this.navigateTo(page, EmptyArguments, false, viewModel);
		}

		public Task NavigateBack()
		{
			return this.navigateBack();
		}

		/// <summary>
		/// Finishes only when the dialog is dismissed: its Dismiss event runs dismissAction, which
		/// completes tcs with true, or Dispose or CloseAllDialogs completes it with false.
		/// </summary>
		public async Task OpenDialog(string page)
		{
			var tcs = new TaskCompletionSource<bool>();
			Action dismissAction = () =>
			{
				// Completes tcs at most once; SetResult on an already finished source would throw
				// InvalidOperationException, for example on a second Dismiss.
				if (tcs.Task.Status != TaskStatus.Faulted && tcs.Task.Status != TaskStatus.Canceled && tcs.Task.Status != TaskStatus.RanToCompletion)
					tcs.SetResult(true);
			};

			this.dialogTasks.Add(tcs);

			await this.dialogTo(page, null, false, dismissAction);

			await tcs.Task;

			this.dialogTasks.Remove(tcs);
		}

		/// <summary>
		/// Returns the cell's view model, which is the passed one or, when viewModel is null, the
		/// one resolved by the locator. The caller reads the dialog's result from it after
		/// dismissal.
		/// </summary>
		public async Task<T> OpenDialog<T>(string page, T viewModel) where T : IDialogResult
		{
			var tcs = new TaskCompletionSource<bool>();
			Action dismissAction = () =>
			{
				if (tcs.Task.Status != TaskStatus.Faulted && tcs.Task.Status != TaskStatus.Canceled && tcs.Task.Status != TaskStatus.RanToCompletion)
					tcs.SetResult(true);
			};

			this.dialogTasks.Add(tcs);

			var vm = (T)await this.dialogTo(page, viewModel, false, dismissAction);

			await tcs.Task;

			this.dialogTasks.Remove(tcs);

			return vm;
		}

		public Task<T> OpenDialog<T>(string page) where T : IDialogResult
		{
			// For a reference type T default is null, so obtainCell falls back to resolving the
			// view model through IViewModelLocator.
			return OpenDialog<T>(page, default(T));
		}

		public bool IsSomeDialogsOpen()
		{
			// Counts pending OpenDialog waits, not the cells on the dialog stack.
			return this.dialogTasks.Count > 0;
		}

		/// <summary>
		/// Pops until dialogPop reports an empty stack. Popping this way does not raise the
		/// dialogs' Dismiss events, so the waiting OpenDialog callers are released afterwards with
		/// false.
		/// </summary>
		public async Task CloseAllDialogs()
		{
			while (await this.dialogPop()) ;

			foreach (var item in this.dialogTasks.ToList())
				item.SetResult(false);

			this.dialogTasks.Clear();
		}

		public async Task OpenMenu()
		{
			await this.OnMenuOpenRequest(true);
		}

		public async Task CloseMenu()
		{
			await this.OnMenuOpenRequest(false);
		}

		public async Task OpenContextMenu(string page)
		{
			await this.contextMenuShow(page, null);
		}

		public async Task OpenContextMenu<T>(string page, T viewModel)
		{
			await this.contextMenuShow(page, viewModel);
		}

		public async Task CloseContextMenu()
		{
			await this.contextMenuHide();
		}

		public Task ShowLoader()
		{
			// Uses loaderName as stored now; loaderOpen does nothing if a loader with that name is
			// already showing.
			return this.loaderOpen(loaderName, EmptyArguments);
		}

		public Task HideLoader()
		{
			return this.loaderClose();
		}

		/// <summary>
		/// The Current* properties return the bare page, or null when nothing is shown; the
		/// Present* properties return the whole cell, or PageDesc.Empty.
		/// </summary>
		public INavigationPage CurrentPage
		{
			get
			{
				lock (this.lockobj)
					return this.pageCells.Count > 0 ? this.pageCells.Peek().Page : null;
			}
		}

		public INavigationPage CurrentMenu
		{
			get
			{
				lock (this.lockobj)
					return this.menuCell != null ? this.menuCell.Page : null;
			}
		}

		public INavigationPage CurrentContextMenu
		{
			get
			{
				lock (this.lockobj)
					return this.contextMenuCell != null ? this.contextMenuCell.Page : null;
			}
		}

		public INavigationPage CurrentBar
		{
			get
			{
				lock (this.lockobj)
					return this.barCell != null ? this.barCell.Page : null;
			}
		}

		public INavigationPage CurrentDialog
		{
			get
			{
				lock (this.lockobj)
					return this.dialogCells.Count > 0 ? this.dialogCells.Peek().Page : null;
			}
		}

		public INavigationPage CurrentLoader
		{
			get
			{
				lock (this.lockobj)
					return this.loaderCell != null ? this.loaderCell.Page : null;
			}
		}

		public event Action<PageDesc> PresentPageChanged;
		public event Action<PageDesc> PresentContextMenuChanged;
		public event Action<PageDesc> PresentMenuChanged;
		public event Action<PageDesc> PresentBarChanged;
		public event Action<PageDesc> PresentDialogChanged;
		public event Action<PageDesc> PresentLoaderChanged;

		public PageDesc PresentPage
		{
			get
			{
				lock (this.lockobj)
					return this.pageCells.Count > 0 ? this.pageCells.Peek() : PageDesc.Empty;
			}
		}

		public PageDesc PresentMenu
		{
			get
			{
				lock (this.lockobj)
					return this.menuCell != null ? this.menuCell : PageDesc.Empty;
			}
		}

		public PageDesc PresentContextMenu
		{
			get
			{
				lock (this.lockobj)
					return this.contextMenuCell != null ? this.contextMenuCell : PageDesc.Empty;
			}
		}

		public PageDesc PresentBar
		{
			get
			{
				lock (this.lockobj)
					return this.barCell != null ? this.barCell : PageDesc.Empty;
			}
		}

		public PageDesc PresentDialog
		{
			get
			{
				lock (this.lockobj)
					return this.dialogCells.Count > 0 ? this.dialogCells.Peek() : PageDesc.Empty;
			}
		}

		public PageDesc PresentLoader
		{
			get
			{
				lock (this.lockobj)
					return this.loaderCell != null ? this.loaderCell : PageDesc.Empty;
			}
		}

		public bool Disposed
		{
			get { return disposed; }
		}

		/// <summary>
		/// Copied under the lock; Stack.ToList enumerates from the top, so index 0 is the current
		/// page.
		/// </summary>
		protected IList<NavCell> PageStack
		{
			get
			{
				lock (this.lockobj)
					return new ReadOnlyCollection<NavCell>(this.pageCells.ToList());
			}
		}

		#endregion

		#region Private implementation

		/// <summary>
		/// Order: close the menus, apply any trigger, build the cell, notify the old top, await the
		/// platform, then update the stack, dispose the cleared pages, update the bar, raise
		/// navigated-to and fire PresentPageChanged.
		/// </summary>
		private async Task navigateTo(string page, IDictionary<string, string> arguments, bool clearStack, object passedViewModel = null)
		{
			await this.CloseMenu();
			await this.CloseContextMenu();

			Func<Task<TriggerData>> trigger = null;

			// The trigger is only fetched under the lock; it is awaited after the lock is
			// released.
			lock (this.lockobj)
				if (this.pageTriggers.ContainsKey(page))
					trigger = this.pageTriggers[page];

			if (trigger != null)
			{
				var triggerData = await trigger();

				// An override always replaces the page, but replaces the arguments only when it
				// supplies some. If its view model differs from the passed one, the passed one is
				// disposed and replaced. For example, passed A with trigger B disposes A and uses
				// B. Passed A with a trigger giving null disposes A and lets the locator resolve
				// one.
				if (triggerData.ShouldOverride)
				{
					page = triggerData.Page;

					if (triggerData.Arguments != null)
						arguments = triggerData.Arguments;

					if (triggerData.ViewModel != passedViewModel)
					{
						if (passedViewModel is IDisposable)
							(passedViewModel as IDisposable).Dispose();

						passedViewModel = triggerData.ViewModel;
					}
				}
			}

			NavCell current = null;

			lock (lockobj)
				current = this.pageCells.Count > 0 ? this.pageCells.Peek() : null;

			// Built before the old page is notified, so RaiseNavigatingFrom can hand over the
			// destination's name and arguments.
			var newCell = this.obtainCell(page, arguments, typeof(INavigationPageSpecialized<>), passedViewModel);

			if (current != null)
				current.RaiseNavigatingFrom(newCell);

			newCell.ApplyViewModel();

			// The stack is untouched until the platform hook completes; if it throws, newCell is
			// never pushed.
			await this.OnNavigation(newCell.Page, false, newCell.Arguments);

			IList<NavCell> clearedStack = null;

			// Clearing and pushing in one lock means readers never see an empty stack in between.
			lock (this.lockobj)
			{
				if (clearStack)
				{
					clearedStack = this.pageCells.ToList();
					this.pageCells.Clear();
				}

				this.pageCells.Push(newCell);
			}

			// Old pages are disposed only after the platform shows the new one and outside the
			// lock.
			if (clearedStack != null)
			{
				foreach (var item in clearedStack)
					item.Dispose();

				clearedStack = null;
			}

			// Hands the new top page's view model to the bar before the page hears navigated-to.
			this.updateNavigationBarFromCurrentPage();

			newCell.RaiseNavigatedTo();

			this.invokePresentPageChanged();
		}

		private async Task navigateBack()
		{
			NavCell current = null;
			NavCell destination = null;
			var stillPagesLeft = false;

			lock (this.lockobj)
			{
				current = null;
				destination = null;

				// With an empty stack there is nothing to go back to, and no event fires.
				if (this.pageCells.Count < 1)
					return;

				current = this.pageCells.Pop();

				stillPagesLeft = this.pageCells.Count > 0;

				if (stillPagesLeft)
					destination = this.pageCells.Peek();
			}

			// Popping the last page leaves the stack empty. There is no platform navigation and no
			// PresentPageChanged, and the bar's CurrentPageViewModel becomes null. For example,
			// stack [A] only disposes A.
			if (!stillPagesLeft)
			{
				this.updateNavigationBarFromCurrentPage();
				current.Dispose();
				return;
			}

			if (current != null)
				current.RaiseNavigatingFrom(destination);

			// The destination is reshown with backward true and the arguments it was first pushed
			// with.
			await this.OnNavigation(destination.Page, true, destination.Arguments);

			this.updateNavigationBarFromCurrentPage();

			// The destination hears about the popped page before that page is disposed.
			destination.RaiseNavigatedBack(current);
			current.Dispose();

			this.invokePresentPageChanged();
		}

		private async Task loaderOpen(string page, IDictionary<string, string> arguments)
		{
			NavCell currentNavCell = null;

			lock (this.lockobj)
			{
				currentNavCell = this.loaderCell;

				// Reopening the loader that is already shown is a no-op; a different name replaces
				// it and disposes the old one afterwards.
				if (this.loaderCell != null && this.loaderCell.Name == page)
					return;
			}

			var dialogNavCell = this.obtainCell(page, arguments, typeof(INavigationPageSpecialized<>), null);

			if (currentNavCell != null)
				currentNavCell.RaiseNavigatingFrom(dialogNavCell);

			dialogNavCell.ApplyViewModel();

			await this.OnLoaderNavigation(dialogNavCell.Page, dialogNavCell.Arguments);

			lock (this.lockobj)
				this.loaderCell = dialogNavCell;

			// loaderCell is set first, so the recomputed flag turns the menu off while the loader
			// shows.
			await this.OnSetMenuEnabled(this.getMenuEnabledFromNavigationBar());

			dialogNavCell.RaiseNavigatedTo();

			if (currentNavCell != null)
				currentNavCell.Dispose();

			this.invokePresentLoaderChanged();
		}

		private async Task loaderClose()
		{
			NavCell currentNavCell = null;

			lock (this.lockobj)
			{
				currentNavCell = this.loaderCell;

				if (this.loaderCell == null)
					return;
			}

			// A null page tells the platform to hide the loader.
			await this.OnLoaderNavigation(null, EmptyArguments);

			// Cleared before recomputing, so the menu can turn back on once the loader is gone.
			lock (this.lockobj)
				this.loaderCell = null;

			currentNavCell.Dispose();

			await this.OnSetMenuEnabled(this.getMenuEnabledFromNavigationBar());

			this.invokePresentLoaderChanged();
		}

		/// <summary>
		/// Resolves the view model from the page's IDialogSpecialized&lt;&gt; argument, and dialogs
		/// always get empty arguments. When the page is an IDialog, its Dismiss event starts
		/// dialogPop without awaiting it, which pops the top dialog, then runs the caller's
		/// dismissAction.
		/// </summary>
		private async Task<object> dialogTo(string page, object viewModel, bool clearStack, Action dismissAction)
		{
			var dialogNavCell = this.obtainCell(page, EmptyArguments, typeof(IDialogSpecialized<>), viewModel);
			// A page that is not an IDialog gets no Dismiss hook, so its OpenDialog wait ends only
			// through CloseAllDialogs or Dispose.
			var dialog = dialogNavCell.Page as IDialog;

			if (dialog != null)
			{
				var tmpSelf = this;
				var tmpDismissAction = dismissAction;

				dialog.Dismiss += (sender, e) =>
				{
					tmpSelf.dialogPop();

					tmpDismissAction();
				};
			}

			dialogNavCell.ApplyViewModel();

			await this.OnDialogPush(dialogNavCell.Page, dialogNavCell.Arguments);

			IList<NavCell> clearedStack = null;

			lock (this.lockobj)
			{
				// Every OpenDialog path passes false, so dialogs stack on top of each other.
				if (clearStack)
				{
					clearedStack = this.dialogCells.ToList();
					this.dialogCells.Clear();
				}

				this.dialogCells.Push(dialogNavCell);
			}

			if (clearedStack != null)
			{
				foreach (var item in clearedStack)
					item.Dispose();

				clearedStack = null;
			}

			// With a dialog on the stack the recomputed flag is false, which disables the menu.
			await this.OnSetMenuEnabled(this.getMenuEnabledFromNavigationBar());

			dialogNavCell.RaiseNavigatedTo();

			this.invokePresentDialogChanged();

			return dialogNavCell.ViewModel;
		}

		/// <summary>
		/// Returns false only for an empty stack, which is how CloseAllDialogs knows to stop.
		/// </summary>
		private async Task<bool> dialogPop()
		{
			NavCell currentNavCell = null;

			lock (this.lockobj)
			{
				currentNavCell = null;

				if (this.dialogCells.Count < 1)
					return false;

				currentNavCell = this.dialogCells.Pop();
			}

			await this.OnDialogPop(currentNavCell.Page, EmptyArguments);

			currentNavCell.Dispose();

			await this.OnSetMenuEnabled(this.getMenuEnabledFromNavigationBar());

			this.invokePresentDialogChanged();

			return true;
		}

		/// <summary>
		/// Replaces any shown context menu: the new one opens, then the old cell is disposed;
		/// always reports true.
		/// </summary>
		private async Task<bool> contextMenuShow(string page, object viewModel)
		{
			NavCell current = null;

			lock (this.lockobj)
				current = this.contextMenuCell;

			var contextMenuNavCell = this.obtainCell(page, EmptyArguments, typeof(INavigationPageSpecialized<>), viewModel);

			if (current != null)
				current.RaiseNavigatingFrom(contextMenuNavCell);

			contextMenuNavCell.ApplyViewModel();

			await this.OnContextMenuOpenRequest(contextMenuNavCell.Page, true);

			lock (lockobj)
				this.contextMenuCell = contextMenuNavCell;

			contextMenuNavCell.RaiseNavigatedTo();

			if (current != null)
				current.Dispose();

			this.invokePresentContextMenuChanged();

			return true;
		}

		/// <summary>
		/// Returns false when no context menu was ever shown. After hiding, the cell stays in
		/// contextMenuCell until the next contextMenuShow replaces and disposes it.
		/// </summary>
		private async Task<bool> contextMenuHide()
		{
			NavCell current = null;

			lock (lockobj)
				current = this.contextMenuCell;

			if (current == null)
				return false;

			await this.OnContextMenuOpenRequest(current.Page, false);

			this.invokePresentContextMenuChanged();

			return true;
		}

		/// <summary>
		/// Same replace sequence as the context menu: build, notify the old cell, await the
		/// platform, swap under lock, then dispose the old cell.
		/// </summary>
		private async Task navigationMenu(string page)
		{
			NavCell current = null;

			lock (lockobj)
				current = this.menuCell;

			var newCell = this.obtainCell(page, EmptyArguments, typeof(INavigationPageSpecialized<>), null);

			if (current != null)
				current.RaiseNavigatingFrom(newCell);

			newCell.ApplyViewModel();

			await this.OnMenuNavigation(newCell.Page, newCell.Arguments);

			lock (lockobj)
				this.menuCell = newCell;

			newCell.RaiseNavigatedTo();

			if (current != null)
				current.Dispose();

			this.invokePresentMenuChanged();
		}

		/// <summary>
		/// Besides the usual swap, moves the MenuEnabledChanged subscription from the old bar to
		/// the new one. It also pushes the current page's view model into the bar and recomputes
		/// menu enablement.
		/// </summary>
		private async Task navigationBar(string page)
		{
			NavCell current = null;

			lock (this.lockobj)
				current = this.barCell;

			var newCell = this.obtainCell(page, EmptyArguments, typeof(INavigationBarSpecialized<>), null);

			INavigationBar currentAsBar = current != null ? current.Page as INavigationBar : null;
			INavigationBar newCellAsBar = newCell.Page as INavigationBar;

			// Unsubscribing before disposal stops a replaced bar from driving the menu state.
			if (currentAsBar != null)
				currentAsBar.MenuEnabledChanged -= this.onNavigationBarMenuEnabledChanged;

			if (current != null)
				current.RaiseNavigatingFrom(newCell);

			newCell.ApplyViewModel();

			await this.OnBarNavigation(newCell.Page, newCell.Arguments);

			lock (this.lockobj)
				this.barCell = newCell;

			// Subscribed after barCell is set, so the handler reads the new bar's flag.
			newCellAsBar.MenuEnabledChanged += this.onNavigationBarMenuEnabledChanged;

			this.updateNavigationBarFromCurrentPage();

			newCell.RaiseNavigatedTo();

			await this.OnSetMenuEnabled(this.getMenuEnabledFromNavigationBar());

			if (current != null)
				current.Dispose();

			this.invokePresentBarChanged();
		}

		/// <summary>
		/// Event handlers return void, so the hook's task is started but not awaited here.
		/// </summary>
		private void onNavigationBarMenuEnabledChanged(object sender, EventArgs e)
		{
			this.OnSetMenuEnabled(this.getMenuEnabledFromNavigationBar());
		}

		/// <summary>
		/// A loader, any dialog or a missing bar gives false; otherwise the bar's own flag decides.
		/// For example, MenuEnabled true with one dialog open gives false, and gives true again
		/// once the dialog pops.
		/// </summary>
		private bool getMenuEnabledFromNavigationBar()
		{
			lock (lockobj)
				return this.loaderCell == null && this.dialogCells.Count <= 0 && this.barCell != null ? ((INavigationBar)barCell.Page).MenuEnabled : false;
		}

		/// <summary>
		/// A passed view model wins; otherwise one is resolved from the page type, and a missing
		/// page yields a null view model.
		/// </summary>
		private NavCell obtainCell(string page, IDictionary<string, string> arguments, Type genericTypeCheck, object passedViewModel = null)
		{
			var navPage = this.obtainPage(page, arguments);
			var vm = passedViewModel ?? this.obtainPageViewModel(navPage, genericTypeCheck);

			var cell = new NavCell(page, navPage, arguments, vm);

			return cell;
		}

		private INavigationPage obtainPage(string page, IDictionary<string, string> arguments)
		{
			// Unregistered names give a null page rather than an error, and the provider receives
			// the arguments so it can shape the page.
			if (!this.pageProviders.ContainsKey(page))
				return null;

			return this.pageProviders[page].GetPageBase(page, arguments);
		}

		/// <summary>
		/// The first generic argument of the matching interface is the view model type asked of the
		/// locator. For example, a page implementing INavigationPageSpecialized&lt;FooViewModel&gt;
		/// asks for typeof(FooViewModel).
		/// </summary>
		private object obtainPageViewModel(INavigationPage navigationPage, Type genericTypeCheck)
		{
			if (navigationPage == null)
				return null;

			try
			{
				var genericArgumentsForPage = this.typeCheck(navigationPage, genericTypeCheck);

				return ServiceManager.GetService<IViewModelLocator>(null).GetViewModel(genericArgumentsForPage[0]);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		private void updateNavigationBarFromCurrentPage()
		{
			NavCell bar = null;
			NavCell page = null;

			lock (this.lockobj)
			{
				// Without a bar there is nothing to update.
				if (this.barCell == null)
					return;

				bar = this.barCell;
				page = this.pageCells.Count > 0 ? this.pageCells.Peek() : null;
			}

			((INavigationBar)bar.Page).CurrentPageViewModel = page != null && page.Page != null ? page.Page.ViewModelBase : null;
		}

		/// <summary>
		/// Finds the first implemented interface whose open generic definition equals interfaceType
		/// and returns its type arguments; pages without such an interface cause
		/// InvalidOperationException.
		/// </summary>
		private Type[] typeCheck(INavigationPage navigationPage, Type interfaceType)
		{
			var args = navigationPage.GetType().GetTypeInfo()
					.ImplementedInterfaces
					.Where(itype => itype.GetTypeInfo().IsGenericType && itype.GetGenericTypeDefinition() == interfaceType)
					.Select(itype => itype.GenericTypeArguments)
					.FirstOrDefault();

			if (args == null || args.Length < 1)
				throw new InvalidOperationException("page must inherit from INavigationPageSpecialized<>, not only from INavigationPage");

			return args;
		}

		private void invokePresentPageChanged()
		{
			// Copying the delegate to a local keeps it from becoming null if the last subscriber
			// detaches between the check and the call; the argument comes from the locking
			// Present* property.
			var handler = this.PresentPageChanged;

			if (handler != null)
				handler(this.PresentPage);
		}

		private void invokePresentMenuChanged()
		{
			var handler = this.PresentMenuChanged;

			if (handler != null)
				handler(this.PresentMenu);
		}

		private void invokePresentContextMenuChanged()
		{
			var handler = this.PresentContextMenuChanged;

			if (handler != null)
				handler(this.PresentContextMenu);
		}

		private void invokePresentBarChanged()
		{
			var handler = this.PresentBarChanged;

			if (handler != null)
				handler(this.PresentBar);
		}

		private void invokePresentDialogChanged()
		{
			var handler = this.PresentDialogChanged;

			if (handler != null)
				handler(this.PresentDialog);
		}

		private void invokePresentLoaderChanged()
		{
			var handler = this.PresentLoaderChanged;

			if (handler != null)
				handler(this.PresentLoader);
		}
		#endregion
	}
}
