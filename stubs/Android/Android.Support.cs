// Stand-in for the Android platform: the Android Support libraries (Android.Support.V4.App,
// .V4.View, .V4.Widget, .V7.Widget, .Design.Widget): fragments and their managers, pagers, the
// drawer and the recycler view.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
	public class FragmentActivity : Activity
	{
		FragmentManager manager;
		public FragmentManager SupportFragmentManager => manager ??= new FragmentManager(this, null);
		internal override void Dispatch(bool resumed) => manager?.Dispatch(resumed);
	}

	public class Fragment : Java.Lang.Object
	{
		FragmentManager child;
		internal int ContainerId; internal ViewGroup Container; internal bool Resumed, Detached;
		public Fragment() { }
		public Fragment(IntPtr javaReference, JniHandleOwnership transfer) { }
		public FragmentActivity Activity { get; internal set; }
		public FragmentManager FragmentManager { get; internal set; }
		public FragmentManager ChildFragmentManager => child ??= new FragmentManager(Activity, this);
		internal FragmentManager Child => child;
		public Android.Views.View View { get; internal set; }
		public string Tag { get; internal set; }
		public int Id => ContainerId;
		public bool IsAdded => Activity != null;
		public bool IsResumed => Resumed;
		public Resources Resources => Activity?.Resources ?? throw new InvalidOperationException("Fragment " + GetType().Name + " not attached to Activity");
		public Context Context => Activity;
		public virtual void OnAttach(Android.App.Activity activity) { }
		public virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnViewCreated(Android.Views.View view, Bundle savedInstanceState) { }
		public virtual void OnActivityCreated(Bundle savedInstanceState) { }
		public virtual void OnStart() { }
		public virtual void OnResume() { }
		public virtual void OnPause() { }
		public virtual void OnStop() { }
		public virtual void OnDestroyView() { }
		public virtual void OnDestroy() { }
		public virtual void OnDetach() { }
		public void StartActivity(Intent intent) => (Activity ?? throw new InvalidOperationException("Fragment not attached to Activity")).StartActivity(intent);
	}

	/// <summary>Adds, replaces and removes fragments in containers of the activity's (or the parent fragment's) view, by id and tag.</summary>
	public class FragmentManager : Java.Lang.Object
	{
		readonly FragmentActivity activity; readonly Fragment parent;
		readonly List<Fragment> added = new List<Fragment>();
		bool resumed;
		internal FragmentManager(FragmentActivity activity, Fragment parent) { this.activity = activity; this.parent = parent; }
		public IList<Fragment> Fragments => added.Count == 0 ? null : added.ToList();
		public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
		public Fragment FindFragmentByTag(string tag) => added.LastOrDefault(f => f.Tag == tag);
		public Fragment FindFragmentById(int id) => added.LastOrDefault(f => f.ContainerId == id);

		internal ViewGroup Container(int id) => id == 0 ? null : (parent != null ? parent.View : activity.Content)?.FindViewById(id) as ViewGroup
			?? throw new ArgumentException("No view found for id 0x" + id.ToString("x") + " (" + Host.ResourceName(id) + ")");

		internal void Add(Fragment f, ViewGroup container, int containerId, string tag)
		{
			if (added.Contains(f)) throw new InvalidOperationException("Fragment already added: " + f.GetType().Name);
			f.FragmentManager = this; f.Activity = activity; f.Tag = tag; f.ContainerId = containerId; f.Container = container;
			added.Add(f);
			f.OnAttach(activity);
			f.OnCreate(null);
			CreateView(f);
		}
		void CreateView(Fragment f)
		{
			f.Detached = false;
			f.View = f.OnCreateView(LayoutInflater.From(activity), f.Container, null);
			if (f.View != null) { f.Container?.AddView(f.View); f.OnViewCreated(f.View, null); }
			f.OnActivityCreated(null);
			f.OnStart();
			if (resumed) Resume(f);
		}
		static void Resume(Fragment f) { if (f.Resumed || f.Detached) return; f.Resumed = true; f.OnResume(); f.Child?.Dispatch(true); }
		static void Pause(Fragment f) { if (!f.Resumed) return; f.Child?.Dispatch(false); f.Resumed = false; f.OnPause(); }
		internal void Detach(Fragment f)
		{
			if (f.Detached) return;
			Pause(f); f.OnStop();
			f.Child?.RemoveAll();
			f.OnDestroyView();
			if (f.View != null) f.Container?.RemoveView(f.View);
			f.View = null; f.Detached = true;
		}
		internal void Attach(Fragment f) { if (f.Detached) CreateView(f); }
		internal void Remove(Fragment f)
		{
			if (!added.Remove(f)) return;
			Detach(f);
			f.OnDestroy(); f.OnDetach();
			f.Activity = null; f.FragmentManager = null;
		}
		void RemoveAll() { foreach (var f in added.ToList()) Remove(f); }
		internal void Dispatch(bool resumed)
		{
			this.resumed = resumed;
			foreach (var f in added.ToList()) if (resumed) Resume(f); else Pause(f);
		}
		internal IEnumerable<Fragment> In(int containerId) => added.Where(f => f.ContainerId == containerId).ToList();
	}

	/// <summary>Records its operations and runs them on the UI thread after Commit, as Android does.</summary>
	public class FragmentTransaction : Java.Lang.Object
	{
		readonly FragmentManager manager;
		readonly List<Action> ops = new List<Action>();
		bool committed;
		internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }
		FragmentTransaction Op(Action a) { if (committed) throw new InvalidOperationException("commit already called"); ops.Add(a); return this; }
		public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Op(() => manager.Add(fragment, manager.Container(containerViewId), containerViewId, tag));
		public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);
		public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);
		public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Op(() =>
		{
			foreach (var f in manager.In(containerViewId)) manager.Remove(f);
			manager.Add(fragment, manager.Container(containerViewId), containerViewId, tag);
		});
		public FragmentTransaction Remove(Fragment fragment) => Op(() => manager.Remove(fragment));
		public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
		public int Commit() { if (committed) throw new InvalidOperationException("commit already called"); committed = true; Host.Post(() => ops.ForEach(o => o())); return 0; }
		public int CommitAllowingStateLoss() => Commit();
	}

	public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
	{
		readonly FragmentManager manager;
		public FragmentPagerAdapter(FragmentManager fm) { manager = fm; }
		public abstract Fragment GetItem(int position);
		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			var tag = "android:switcher:" + container.Id + ":" + position;
			var f = manager.FindFragmentByTag(tag);
			if (f != null) manager.Attach(f); else manager.Add(f = GetItem(position), container, container.Id, tag);
			return f;
		}
		public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object obj) => manager.Detach((Fragment)obj);
		public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object obj) => ((Fragment)obj).View == view;
	}

	public class NotificationCompat : Java.Lang.Object
	{
		public class Builder : Java.Lang.Object
		{
			readonly Notification.Builder b;
			public Builder(Context context) { b = new Notification.Builder(context); }
			public Builder SetContentTitle(string title) { b.SetContentTitle(title); return this; }
			public Builder SetContentText(string text) { b.SetContentText(text); return this; }
			public Builder SetContentIntent(PendingIntent intent) { b.SetContentIntent(intent); return this; }
			public Builder SetAutoCancel(bool autoCancel) { b.SetAutoCancel(autoCancel); return this; }
			public Builder SetSmallIcon(int icon) => this;
			public Notification Build() => b.Build();
		}
	}
}

namespace Android.Support.V4.View
{
	public abstract class PagerAdapter : Java.Lang.Object
	{
		internal event Action Changed;
		public abstract int Count { get; }
		public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new NotSupportedException("Required method instantiateItem was not overridden");
		public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object obj) => throw new NotSupportedException("Required method destroyItem was not overridden");
		public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object obj);
		public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
		public void NotifyDataSetChanged() => Changed?.Invoke();
	}

	/// <summary>Makes the current page and its neighbours within OffscreenPageLimit; shows the current one.</summary>
	public class ViewPager : ViewGroup
	{
		public class PageSelectedEventArgs : EventArgs { public PageSelectedEventArgs(int position) { Position = position; } public int Position { get; } }
		PagerAdapter adapter; int current; bool dirty;
		readonly Dictionary<int, Java.Lang.Object> items = new Dictionary<int, Java.Lang.Object>();
		public ViewPager(Context context) : base(context) { }
		public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public event EventHandler<PageSelectedEventArgs> PageSelected;
		public int OffscreenPageLimit { get; set; } = 1;
		public PagerAdapter Adapter
		{
			get => adapter;
			set
			{
				if (adapter != null) { adapter.Changed -= OnChanged; foreach (var kv in items) adapter.DestroyItem(this, kv.Key, kv.Value); items.Clear(); }
				adapter = value; current = 0;
				if (adapter != null) adapter.Changed += OnChanged;
				OnChanged();
			}
		}
		void OnChanged() { dirty = true; RequestLayout(); }
		public int CurrentItem { get => current; set => SetCurrentItem(value, true); }
		public void SetCurrentItem(int item, bool smoothScroll)
		{
			item = Math.Max(0, Math.Min(item, (adapter?.Count ?? 1) - 1));
			if (item == current) return;
			current = item; OnChanged();
			PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
		}
		public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;
		/// <summary>The view of the current page.</summary>
		public Android.Views.View CurrentView => items.TryGetValue(current, out var o) ? Children.FirstOrDefault(c => adapter.IsViewFromObject(c, o)) : null;
		internal override void Populate()
		{
			if (!dirty || adapter == null) return;
			dirty = false;
			var n = adapter.Count;
			foreach (var kv in items.Where(kv => kv.Key >= n || Math.Abs(kv.Key - current) > OffscreenPageLimit).ToList()) { adapter.DestroyItem(this, kv.Key, kv.Value); items.Remove(kv.Key); }
			for (int i = Math.Max(0, current - OffscreenPageLimit); i < Math.Min(n, current + OffscreenPageLimit + 1); i++)
				if (!items.ContainsKey(i)) items[i] = adapter.InstantiateItem(this, i);
		}
	}
}

namespace Android.Support.V4.Widget
{
	public class DrawerLayout : ViewGroup
	{
		public const int LockModeUnlocked = 0, LockModeLockedClosed = 1;
		public class DrawerOpenedEventArgs : EventArgs { public DrawerOpenedEventArgs(Android.Views.View v) { DrawerView = v; } public Android.Views.View DrawerView { get; } }
		public class DrawerClosedEventArgs : EventArgs { public DrawerClosedEventArgs(Android.Views.View v) { DrawerView = v; } public Android.Views.View DrawerView { get; } }
		public class DrawerSlideEventArgs : EventArgs { public DrawerSlideEventArgs(Android.Views.View v, float offset) { DrawerView = v; SlideOffset = offset; } public Android.Views.View DrawerView { get; } public float SlideOffset { get; } }
		bool open;
		public DrawerLayout(Context context) : base(context) { }
		public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;
		public event EventHandler<DrawerClosedEventArgs> DrawerClosed;
		public event EventHandler<DrawerSlideEventArgs> DrawerSlide;
		public int LockMode { get; private set; }
		/// <summary>The drawer is the second child; the first is the content.</summary>
		public Android.Views.View Drawer => GetChildAt(1);
		public bool IsOpen => open;
		public bool IsDrawerOpen(int gravity) => open;
		public void SetDrawerLockMode(int lockMode) { LockMode = lockMode; if (lockMode == LockModeLockedClosed) CloseDrawers(); }
		public void OpenDrawer(int gravity) => Move(true);
		public void CloseDrawers() => Move(false);
		void Move(bool toOpen)
		{
			if (open == toOpen) return;
			open = toOpen;
			Host.Post(() =>
			{
				DrawerSlide?.Invoke(this, new DrawerSlideEventArgs(Drawer, toOpen ? 1 : 0));
				if (toOpen) DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs(Drawer)); else DrawerClosed?.Invoke(this, new DrawerClosedEventArgs(Drawer));
			});
		}
	}
}

namespace Android.Support.V7.Widget
{
	public class RecyclerView : ViewGroup
	{
		public abstract class Adapter : Java.Lang.Object
		{
			internal event Action Changed;
			public abstract int ItemCount { get; }
			public virtual int GetItemViewType(int position) => 0;
			public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
			public abstract void OnBindViewHolder(ViewHolder holder, int position);
			public void NotifyDataSetChanged() => Changed?.Invoke();
		}
		public abstract class ViewHolder : Java.Lang.Object
		{
			public ViewHolder(Android.Views.View itemView) { ItemView = itemView; }
			public Android.Views.View ItemView { get; }
			public int AdapterPosition { get; internal set; } = -1;
			public int Position => AdapterPosition;
			public int LayoutPosition => AdapterPosition;
			public int ItemViewType { get; internal set; }
		}
		public abstract class LayoutManager : Java.Lang.Object { internal RecyclerView View; }
		public abstract class OnScrollListener : Java.Lang.Object
		{
			public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
			public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
		}
		Adapter adapter; LayoutManager layout; bool dirty;
		internal int FirstShown;
		readonly List<OnScrollListener> scrollListeners = new List<OnScrollListener>();
		internal readonly List<ViewHolder> Holders = new List<ViewHolder>();
		public RecyclerView(Context context) : base(context) { }
		public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
		public RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public int ScrollState => 0;
		public Adapter GetAdapter() => adapter;
		public void SetAdapter(Adapter a)
		{
			if (adapter != null) adapter.Changed -= OnChanged;
			adapter = a; Holders.Clear(); RemoveAllViews();
			if (a != null) a.Changed += OnChanged;
			OnChanged();
		}
		void OnChanged() { dirty = true; RequestLayout(); }
		public LayoutManager GetLayoutManager() => layout;
		public void SetLayoutManager(LayoutManager layout) { this.layout = layout; layout.View = this; }
		public void AddOnScrollListener(OnScrollListener listener) => scrollListeners.Add(listener);
		public void ScrollToPosition(int position)
		{
			FirstShown = Math.Max(0, Math.Min(position, (adapter?.ItemCount ?? 1) - 1));
			Host.Post(() => { OnScrolled(0, 0); scrollListeners.ToList().ForEach(l => l.OnScrolled(this, 0, 0)); });
		}
		public virtual void OnScrolled(int dx, int dy) { }
		internal override bool Vertical => !(layout is LinearLayoutManager l) || l.Orientation == LinearLayoutManager.Vertical;
		internal override bool Horizontal => !Vertical;
		internal override void Populate()
		{
			if (!dirty || adapter == null) return;
			dirty = false;
			var n = adapter.ItemCount;
			for (int i = 0; i < n; i++)
			{
				var type = adapter.GetItemViewType(i);
				if (i >= Holders.Count || Holders[i].ItemViewType != type)
				{
					var h = adapter.OnCreateViewHolder(this, type);
					h.ItemViewType = type;
					if (i < Holders.Count) Holders[i] = h; else Holders.Add(h);
				}
				Holders[i].AdapterPosition = i;
				adapter.OnBindViewHolder(Holders[i], i);
			}
			Holders.RemoveRange(n, Holders.Count - n);
			foreach (var c in Children.ToList()) RemoveView(c);
			foreach (var h in Holders) { h.ItemView.Parent?.RemoveView(h.ItemView); AddView(h.ItemView); }
		}
	}

	public class LinearLayoutManager : RecyclerView.LayoutManager
	{
		public const int Horizontal = 0, Vertical = 1;
		public LinearLayoutManager(Context context) : this(context, Vertical, false) { }
		public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; }
		public int Orientation { get; }
		public int FindFirstVisibleItemPosition() => View?.Holders.Count > 0 ? View.FirstShown : -1;
		public int FindLastVisibleItemPosition() => (View?.Holders.Count ?? 0) - 1;
	}

	public class CardView : FrameLayout
	{
		public CardView(Context context) : base(context) { }
		public CardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}
}

namespace Android.Support.Design.Widget
{
	public class TabLayout : FrameLayout
	{
		public TabLayout(Context context) : base(context) { }
		public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}
}

namespace Android.Support.V4.Content { class Marker { } }
