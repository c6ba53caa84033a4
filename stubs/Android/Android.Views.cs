// Stand-in for the Android platform: Android.Views (view tree, events, layout inflater, window,
// property animations that end at once), Android.Views.Animations and Android.Views.InputMethods.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Animation;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
	[Flags] public enum GravityFlags { NoGravity = 0, Left = 3, Right = 5, Top = 48, Bottom = 80, CenterHorizontal = 1, CenterVertical = 16, Center = 17 }
	public enum LayerType { None = 0, Software = 1, Hardware = 2 }
	[Flags] public enum SoftInput { StateAlwaysVisible = 5, AdjustResize = 16, AdjustPan = 32, MaskAdjust = 240 }
	public enum WindowFeatures { NoTitle = 1 }
	[Flags] public enum WindowManagerFlags { TranslucentStatus = 0x4000000, Fullscreen = 0x400 }
	public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

	public class MotionEvent : Java.Lang.Object { public MotionEventActions Action { get; set; } public MotionEventActions ActionMasked => Action; public float GetX() => 0; public float GetY() => 0; }

	public class View : Java.Lang.Object
	{
		public class FocusChangeEventArgs : EventArgs { public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; } public bool HasFocus { get; } }
		public class TouchEventArgs : EventArgs { public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; } public bool Handled { get; set; } public MotionEvent Event { get; } }
		static View focused;
		ViewStates visibility;
		ViewGroup.LayoutParams layoutParams;
		ViewPropertyAnimator animator;
		int left, top, right, bottom;

		public View(Context context) { Context = context; }
		public View(Context context, IAttributeSet attrs) : this(context) { }
		public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
		public View(IntPtr javaReference, JniHandleOwnership transfer) { }

		public Context Context { get; internal set; }
		public Resources Resources => Context?.Resources ?? Resources.System;
		public int Id { get; set; }
		public Java.Lang.Object Tag { get; set; }
		public ViewGroup Parent { get; internal set; }
		public bool Enabled { get; set; } = true;
		public bool Clickable { get; set; }
		public bool Focusable { get; set; }
		public bool IsFocused => focused == this;
		public ViewStates Visibility { get => visibility; set { if (visibility != value) { visibility = value; RequestLayout(); } } }
		public ViewGroup.LayoutParams LayoutParameters { get => layoutParams; set { layoutParams = value; RequestLayout(); } }
		public float Alpha { get; set; } = 1;
		public float ScaleX { get; set; } = 1;
		public float ScaleY { get; set; } = 1;
		public float PivotX { get; set; }
		public float PivotY { get; set; }
		public float TranslationX { get; set; }
		public float TranslationY { get; set; }
		public float Rotation { get; set; }
		public int ScrollY { get; set; }
		public Drawable Background { get; set; }
		public int Left => left; public int Top => top; public int Right => right; public int Bottom => bottom;
		public int Width => right - left; public int Height => bottom - top;
		public float GetX() => left + TranslationX;
		public bool IsInEditMode => false;
		public bool IsAttachedToWindow => Root() is ViewGroup r && Host.Activities.Any(a => a.Content == r);
		public IBinder WindowToken => IsAttachedToWindow ? new Android.OS.Binder() : null;
		public ViewTreeObserver ViewTreeObserver { get; } = new ViewTreeObserver();
		internal View Root() { var v = this; while (v.Parent != null) v = v.Parent; return v; }

		EventHandler click;
		/// <summary>As setOnClickListener: adding a handler makes the view clickable.</summary>
		public event EventHandler Click { add { click += value; Clickable = true; } remove { click -= value; } }
		public event EventHandler<TouchEventArgs> Touch;
		public event EventHandler<FocusChangeEventArgs> FocusChange;
		public bool HasClickListeners => click != null;
		public bool HasTouchListeners => Touch != null;
		public virtual bool PerformClick() { if (click == null) return false; click(this, EventArgs.Empty); return true; }
		/// <summary>Raises Touch for one motion event; true when a handler consumed it.</summary>
		public bool DispatchTouch(MotionEventActions action)
		{
			var e = new MotionEvent { Action = action };
			if (Touch != null) { var a = new TouchEventArgs(true, e); Touch(this, a); if (a.Handled) return true; }
			return OnTouchEvent(e);
		}
		public virtual bool OnTouchEvent(MotionEvent e) => false;
		public bool RequestFocus()
		{
			if (focused == this) return true;
			var old = focused; focused = this;
			old?.FocusChange?.Invoke(old, new FocusChangeEventArgs(false));
			FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
			return true;
		}
		public void ClearFocus() { if (focused == this) { focused = null; FocusChange?.Invoke(this, new FocusChangeEventArgs(false)); } }

		public View FindViewById(int id) => Find(id);
		public T FindViewById<T>(int id) where T : View => (T)Find(id);
		internal virtual View Find(int id) => Id == id ? this : null;

		public ViewPropertyAnimator Animate() => animator ??= new ViewPropertyAnimator(this);
		public Android.Views.Animations.Animation Animation { get; private set; }
		public void StartAnimation(Android.Views.Animations.Animation animation) { Animation = animation; animation.Run(); }
		public void ClearAnimation() => Animation = null;
		public void Invalidate() { }
		public void PostInvalidate() { }
		public void RequestLayout() => ViewTreeObserver.Schedule();
		public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
		public void SetBackgroundResource(int resid) => Background = resid == 0 ? null : Resources.GetDrawable(resid);
		public void SetLayerType(LayerType layerType, Paint paint) { }
		public bool Post(Action action) { Host.Post(action); return true; }
		public bool PostDelayed(Action action, long delayMillis) { Host.Post(action, delayMillis); return true; }

		public void Layout(int l, int t, int r, int b)
		{
			bool changed = l != left || t != top || r != right || b != bottom;
			int ow = Width, oh = Height;
			left = l; top = t; right = r; bottom = b;
			Populate();
			if (changed && (ow != Width || oh != Height)) OnSizeChanged(Width, Height, ow, oh);
			OnLayout(changed, l, t, r, b);
		}
		/// <summary>Adapter views make their item views here, at layout time.</summary>
		internal virtual void Populate() { }
		protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
		protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
		protected virtual void OnDraw(Canvas canvas) { }
		protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt) { }
		/// <summary>The measured height of the view for the given width and height offered by its parent.</summary>
		internal virtual int MeasureHeight(int width, int height) => (int)(48 * Resources.DisplayMetrics.Density);
		internal virtual void ApplyAttributes(AttributeSet a)
		{
			var v = a.Get("visibility");
			if (v != null) visibility = v == "gone" ? ViewStates.Gone : v == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
			if (a.Get("enabled") == "false") Enabled = false;
			if (a.Get("clickable") == "true") Clickable = true;
		}
	}

	public abstract class ViewGroup : View
	{
		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1, WrapContent = -2;
			public LayoutParams(int width, int height) { Width = width; Height = height; }
			public int Width { get; set; }
			public int Height { get; set; }
		}
		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height) { }
			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }
		}

		internal readonly List<View> Children = new List<View>();
		public ViewGroup(Context context) : base(context) { }
		public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ViewGroup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
		public ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public int ChildCount => Children.Count;
		public View GetChildAt(int index) => index >= 0 && index < Children.Count ? Children[index] : null;
		public int IndexOfChild(View child) => Children.IndexOf(child);
		public void AddView(View child) => AddView(child, -1, null);
		public void AddView(View child, int index) => AddView(child, index, null);
		public void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);
		public void AddView(View child, int width, int height) => AddView(child, -1, new MarginLayoutParams(width, height));
		public virtual void AddView(View child, int index, LayoutParams @params)
		{
			if (child.Parent != null) throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			if (@params != null) child.LayoutParameters = @params;
			child.LayoutParameters ??= new MarginLayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
			child.Parent = this;
			Children.Insert(index < 0 || index > Children.Count ? Children.Count : index, child);
			RequestLayout();
		}
		public virtual void RemoveView(View view) { if (Children.Remove(view)) { view.Parent = null; RequestLayout(); } }
		public void RemoveViewAt(int index) => RemoveView(Children[index]);
		public virtual void RemoveAllViews() { foreach (var c in Children.ToList()) RemoveView(c); }
		internal override View Find(int id) { if (Id == id) return this; foreach (var c in Children.ToList()) { var v = c.Find(id); if (v != null) return v; } return null; }

		/// <summary>Lays the children out one under the other (vertical) or side by side (horizontal) or all on top of each other.</summary>
		internal virtual bool Vertical => false;
		internal virtual bool Horizontal => false;
		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			int x = 0, y = 0, w = r - l, h = b - t;
			var shown = Children.Where(c => c.Visibility != ViewStates.Gone).ToList();
			foreach (var c in shown)
			{
				var lp = c.LayoutParameters as MarginLayoutParams;
				int cw = c.LayoutParameters?.Width ?? -1, ch = c.LayoutParameters?.Height ?? -2;
				cw = cw >= 0 ? cw : Horizontal ? w / shown.Count : w - (lp?.LeftMargin ?? 0) - (lp?.RightMargin ?? 0);
				ch = ch >= 0 ? ch : ch == LayoutParams.MatchParent && !Vertical ? h : c.MeasureHeight(cw, h - y);
				c.Layout(x + (lp?.LeftMargin ?? 0), y + (lp?.TopMargin ?? 0), x + (lp?.LeftMargin ?? 0) + cw, y + (lp?.TopMargin ?? 0) + ch);
				if (Vertical) y += ch + (lp?.TopMargin ?? 0) + (lp?.BottomMargin ?? 0);
				if (Horizontal) x += cw;
			}
		}
		internal override int MeasureHeight(int width, int height)
		{
			var hs = Children.Where(c => c.Visibility != ViewStates.Gone).Select(c => c.LayoutParameters?.Height >= 0 ? c.LayoutParameters.Height : c.MeasureHeight(width, height)).ToList();
			return hs.Count == 0 ? 0 : Vertical ? hs.Sum() : hs.Max();
		}
		internal override void ApplyAttributes(AttributeSet a) => base.ApplyAttributes(a);
	}

	public interface IViewParent { }

	/// <summary>Runs the layout pass of the shown windows after changes, then raises GlobalLayout.</summary>
	public class ViewTreeObserver : Java.Lang.Object
	{
		static bool scheduled;
		public event EventHandler GlobalLayout;
		internal void Schedule()
		{
			if (scheduled) return;
			scheduled = true;
			Host.Post(() =>
			{
				var dm = Resources.System.DisplayMetrics;
				var shown = Host.Activities.ToList();
				foreach (var a in shown) a.Content.Layout(0, 0, dm.WidthPixels, dm.HeightPixels);
				scheduled = false;
				foreach (var a in shown) Raise(a.Content);
			});
		}
		static void Raise(View v)
		{
			v.ViewTreeObserver.GlobalLayout?.Invoke(v.ViewTreeObserver, EventArgs.Empty);
			if (v is ViewGroup g) foreach (var c in g.Children.ToList()) Raise(c);
		}
	}

	public abstract class Window : Java.Lang.Object
	{
		public WindowManagerFlags Flags { get; private set; }
		public SoftInput SoftInputMode { get; private set; }
		public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
		public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
		public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
	}
	class PhoneWindow : Window { }

	/// <summary>Applies the requested property values and calls the listeners on the next turn of the UI thread.</summary>
	public class ViewPropertyAnimator : Java.Lang.Object
	{
		readonly View view;
		readonly List<Action> values = new List<Action>();
		Animator.IAnimatorListener listener;
		ValueAnimator.IAnimatorUpdateListener updateListener;
		bool scheduled;
		internal ViewPropertyAnimator(View view) { this.view = view; }
		ViewPropertyAnimator Add(Action a) { values.Add(a); Start(); return this; }
		public ViewPropertyAnimator Alpha(float value) => Add(() => view.Alpha = value);
		public ViewPropertyAnimator ScaleX(float value) => Add(() => view.ScaleX = value);
		public ViewPropertyAnimator ScaleY(float value) => Add(() => view.ScaleY = value);
		public ViewPropertyAnimator TranslationX(float value) => Add(() => view.TranslationX = value);
		public ViewPropertyAnimator TranslationY(float value) => Add(() => view.TranslationY = value);
		public ViewPropertyAnimator SetDuration(long duration) => this;
		public ViewPropertyAnimator SetStartDelay(long delay) => this;
		public ViewPropertyAnimator SetInterpolator(ITimeInterpolator interpolator) => this;
		public ViewPropertyAnimator SetListener(Animator.IAnimatorListener listener) { this.listener = listener; return this; }
		public ViewPropertyAnimator SetUpdateListener(ValueAnimator.IAnimatorUpdateListener listener) { updateListener = listener; return this; }
		public void Start()
		{
			if (scheduled) return;
			scheduled = true;
			Host.Post(() =>
			{
				scheduled = false;
				var l = listener; var u = updateListener; var a = new ValueAnimator(1f);
				var run = values.ToList(); values.Clear();
				l?.OnAnimationStart(a);
				run.ForEach(x => x());
				u?.OnAnimationUpdate(a);
				l?.OnAnimationEnd(a);
			});
		}
	}

	/// <summary>Reads a layout XML file of the app's Resources/layout folders and creates its views.</summary>
	public class LayoutInflater : Java.Lang.Object
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		readonly Context context;
		LayoutInflater(Context context) { this.context = context; }
		public static LayoutInflater From(Context context) => new LayoutInflater(context);
		public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			if (resource == Android.Resource.Layout.SimpleSpinnerItem)
				return Attach(new Android.Widget.TextView(context) { Id = Android.Resource.Id.Text1 }, root, attachToRoot);
			var file = Host.ResourceFile(resource) ?? throw new Resources.NotFoundException("layout resource ID #0x" + resource.ToString("x") + " (" + Host.ResourceName(resource) + ")");
			var x = XElement.Load(file);
			if (x.Name.LocalName == "merge")
			{
				if (root == null || !attachToRoot) throw new InvalidOperationException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				AddChildren(x, root);
				return root;
			}
			return Attach(Create(x, root), root, attachToRoot);
		}
		static View Attach(View v, ViewGroup root, bool attach) { if (root != null && attach) { root.AddView(v); return root; } return v; }

		void AddChildren(XElement e, ViewGroup g)
		{
			foreach (var c in e.Elements())
			{
				if (c.Name.LocalName == "include")
				{
					var layout = Host.ResourceId("layout", ((string)c.Attribute("layout")).Split('/')[1]);
					var n = g.ChildCount;
					var v = Inflate(layout, g, true);
					var a = new AttributeSet(c);
					if (g.ChildCount == n + 1 && a.Get("id") != null) g.GetChildAt(n).Id = a.Id(a.Get("id"));
				}
				else if (c.Name.LocalName != "requestFocus") g.AddView(Create(c, g));
			}
		}

		View Create(XElement e, ViewGroup parent)
		{
			var name = e.Name.LocalName == "view" ? (string)e.Attribute("class") : e.Name.LocalName;
			var t = ViewType(name) ?? throw new InvalidOperationException("Binary XML file: error inflating class " + name);
			var a = new AttributeSet(e);
			var ctor = t.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
			var v = (View)(ctor != null ? ctor.Invoke(new object[] { context, a }) : Activator.CreateInstance(t, context));
			v.Context ??= context;
			var id = a.Get("id");
			if (id != null) v.Id = a.Id(id);
			v.LayoutParameters = new ViewGroup.MarginLayoutParams(a.Size("layout_width"), a.Size("layout_height"))
			{ LeftMargin = a.Px("layout_marginLeft", "layout_margin"), TopMargin = a.Px("layout_marginTop", "layout_margin"), RightMargin = a.Px("layout_marginRight", "layout_margin"), BottomMargin = a.Px("layout_marginBottom", "layout_margin") };
			v.ApplyAttributes(a);
			if (v is ViewGroup g) AddChildren(e, g);
			return v;
		}

		static Type ViewType(string name)
		{
			lock (types)
			{
				if (types.TryGetValue(name, out var t)) return t;
				var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(x => { try { return x.GetTypes(); } catch (ReflectionTypeLoadException r) { return r.Types.Where(y => y != null).ToArray(); } })
					.Where(y => typeof(View).IsAssignableFrom(y) && !y.IsAbstract).ToList();
				t = name.Contains('.') ? all.FirstOrDefault(y => string.Equals(y.FullName, name, StringComparison.OrdinalIgnoreCase))
					: new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select(ns => all.FirstOrDefault(y => y.FullName == ns + name)).FirstOrDefault(y => y != null);
				return types[name] = t;
			}
		}
	}

	/// <summary>The attributes of one layout XML element.</summary>
	public class AttributeSet : Java.Lang.Object, IAttributeSet
	{
		readonly XElement e;
		internal AttributeSet(XElement e) { this.e = e; }
		public int AttributeCount => e.Attributes().Count();
		public string GetAttributeValue(string ns, string name) => (string)e.Attributes().FirstOrDefault(a => a.Name.LocalName == name && (ns == null || a.Name.NamespaceName == ns));
		internal string Get(string name) => GetAttributeValue(null, name);
		internal string Text(string name)
		{
			var s = Get(name);
			return s != null && s.StartsWith("@string/") ? Resources.System.Resolve(s.Substring(1)) : s;
		}
		internal int Id(string s)
		{
			var n = s.Substring(s.IndexOf('/') + 1);
			if (s.StartsWith("@android:")) return (int)(typeof(Android.Resource.Id).GetField(string.Concat(n.Split('_').Select(p => char.ToUpperInvariant(p[0]) + p.Substring(1))))?.GetValue(null) ?? 0);
			return Host.ResourceId("id", n) is var v && v != 0 ? v : Host.NewId(n);
		}
		internal int Size(string name)
		{
			var s = Get(name);
			return s == null || s == "wrap_content" ? -2 : s == "match_parent" || s == "fill_parent" ? -1 : (int)Resources.System.Dimension(s.StartsWith("@") ? Resources.System.Resolve(s.Substring(1)) : s);
		}
		internal int Px(string name, string all) { var s = Get(name) ?? Get(all); return s == null ? 0 : (int)Resources.System.Dimension(s.StartsWith("@") ? Resources.System.Resolve(s.Substring(1)) : s); }
	}
}

namespace Android.Views.Animations
{
	public interface IInterpolator : ITimeInterpolator { }
	public class LinearInterpolator : Java.Lang.Object, IInterpolator { }
	public class AccelerateDecelerateInterpolator : Java.Lang.Object, IInterpolator { }
	public class OvershootInterpolator : Java.Lang.Object, IInterpolator { }
	/// <summary>A view animation from an anim resource; it ends as soon as it starts.</summary>
	public class Animation : Java.Lang.Object
	{
		public class AnimationEventArgs : EventArgs { }
		public event EventHandler<AnimationEventArgs> AnimationStart, AnimationEnd;
		internal void Run() => Host.Post(() => { AnimationStart?.Invoke(this, new AnimationEventArgs()); AnimationEnd?.Invoke(this, new AnimationEventArgs()); });
	}
	public static class AnimationUtils
	{
		public static Animation LoadAnimation(Context context, int id) => Host.ResourceFile(id) != null ? new Animation() : throw new Resources.NotFoundException("anim resource ID #0x" + id.ToString("x"));
	}
}

namespace Android.Views.InputMethods
{
	[Flags] public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
	[Flags] public enum ShowFlags { Implicit = 1, Forced = 2 }
	public class InputMethodManager : Java.Lang.Object
	{
		public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => windowToken != null;
		public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) { }
	}
}

namespace Android.Views.Input { class Marker { } }
