// Stand-in for the Android platform: Android.Widget (widgets that keep their state and raise their
// events, adapters and the adapter views that drive them).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public enum Orientation { Horizontal = 0, Vertical = 1 }

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }
		public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
		public FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}
	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context) { }
		public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}
	public class LinearLayout : ViewGroup
	{
		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
			public GravityFlags Gravity { get; set; }
			public float Weight { get; set; }
		}
		public LinearLayout(Context context) : base(context) { }
		public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public Orientation Orientation { get; set; }
		public float WeightSum { get; set; }
		internal override bool Vertical => Orientation == Orientation.Vertical;
		internal override bool Horizontal => Orientation == Orientation.Horizontal;
		internal override void ApplyAttributes(AttributeSet a) { base.ApplyAttributes(a); if (a.Get("orientation") == "vertical") Orientation = Orientation.Vertical; }
	}
	public class ScrollView : FrameLayout
	{
		public ScrollView(Context context) : base(context) { }
		public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ScrollView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
		public ScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public class TextView : View
	{
		public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }
		string text = "";
		public TextView(Context context) : base(context) { }
		public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public TextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
		public event EventHandler<TextChangedEventArgs> TextChanged;
		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
		public string Text
		{
			get => text;
			set
			{
				value ??= "";
				var old = text; text = value;
				TextChanged?.Invoke(this, new TextChangedEventArgs(value, 0, old.Length, value.Length));
				AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(new SpannableStringBuilder(value)));
			}
		}
		public Java.Lang.ICharSequence TextFormatted { get => new Java.Lang.String(text); set => Text = value?.ToString(); }
		public string Hint { get; set; }
		public float TextSize { get; set; } = 14;
		public Color CurrentTextColor { get; private set; } = Color.Black;
		public Typeface Typeface { get; private set; }
		public GravityFlags Gravity { get; set; }
		public void SetText(Java.Lang.ICharSequence text, BufferType type) => TextFormatted = text;
		public void SetText(string text) => Text = text;
		public void SetText(string text, BufferType type) => Text = text;
		public void SetText(int resid) => Text = Resources.GetString(resid);
		public void SetTextColor(Color color) => CurrentTextColor = color;
		public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = tf;
		public void SetTypeface(Typeface tf) => Typeface = tf;
		internal override int MeasureHeight(int width, int height) => (int)(TextSize * Resources.DisplayMetrics.Density * 1.5f * Math.Max(1, text.Split('\n').Length));
		internal override void ApplyAttributes(AttributeSet a)
		{
			base.ApplyAttributes(a);
			text = a.Text("text") ?? ""; Hint = a.Text("hint");
		}
	}
	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { Focusable = true; }
		public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Focusable = true; }
	}
	public class Button : TextView
	{
		public Button(Context context) : base(context) { Clickable = true; }
		public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
	}
	public abstract class CompoundButton : Button
	{
		public class CheckedChangeEventArgs : EventArgs { public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; } public bool IsChecked { get; } }
		bool isChecked;
		public CompoundButton(Context context) : base(context) { }
		public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public event EventHandler<CheckedChangeEventArgs> CheckedChange;
		public bool Checked { get => isChecked; set { if (isChecked == value) return; isChecked = value; CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value)); } }
		public void Toggle() => Checked = !Checked;
		public override bool PerformClick() { Toggle(); base.PerformClick(); return true; }
		internal override void ApplyAttributes(AttributeSet a) { base.ApplyAttributes(a); isChecked = a.Get("checked") == "true"; }
	}
	public class CheckBox : CompoundButton
	{
		public CheckBox(Context context) : base(context) { }
		public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class ImageView : View
	{
		public class ScaleType : Java.Lang.Object
		{
			public static readonly ScaleType Center = new ScaleType(), CenterCrop = new ScaleType(), FitCenter = new ScaleType(), FitXy = new ScaleType();
		}
		public ImageView(Context context) : base(context) { }
		public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public Drawable Drawable { get; private set; }
		public int ImageResource { get; private set; }
		public int MaxWidth { get; private set; } = int.MaxValue;
		public int MaxHeight { get; private set; } = int.MaxValue;
		public void SetImageBitmap(Bitmap bm) { Drawable = bm == null ? null : new BitmapDrawable(bm); ImageResource = 0; }
		public void SetImageDrawable(Drawable drawable) { Drawable = drawable; ImageResource = 0; }
		public void SetImageResource(int resId) { Drawable = resId == 0 ? null : Resources.GetDrawable(resId); ImageResource = resId; }
		public void SetMaxHeight(int maxHeight) => MaxHeight = maxHeight;
		public void SetMaxWidth(int maxWidth) => MaxWidth = maxWidth;
		public void SetScaleType(ScaleType scaleType) { }
		internal override void ApplyAttributes(AttributeSet a)
		{
			base.ApplyAttributes(a);
			var src = a.Get("src");
			if (src != null && src.StartsWith("@drawable/")) SetImageResource(Host.ResourceId("drawable", src.Substring(10)));
		}
	}

	public interface IAdapter { int Count { get; } Java.Lang.Object GetItem(int position); long GetItemId(int position); View GetView(int position, View convertView, ViewGroup parent); }
	public interface IListAdapter : IAdapter { }
	public interface ISpinnerAdapter : IAdapter { View GetDropDownView(int position, View convertView, ViewGroup parent); }

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		internal event Action Changed;
		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
		public virtual void NotifyDataSetChanged() => Changed?.Invoke();
	}
	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }
		public override Java.Lang.Object GetItem(int position) => this[position] as Java.Lang.Object ?? new Java.Lang.Boxed(this[position]);
	}
	public class ArrayAdapter : BaseAdapter
	{
		protected readonly Context context; readonly int resource; readonly System.Collections.IList items;
		public ArrayAdapter(Context context, int resource, System.Collections.IList objects) { this.context = context; this.resource = resource; items = objects; }
		public Context Context => context;
		public override int Count => items.Count;
		public override Java.Lang.Object GetItem(int position) => items[position] as Java.Lang.Object ?? new Java.Lang.Boxed(items[position]);
		public override long GetItemId(int position) => position;
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var v = convertView ?? LayoutInflater.From(context).Inflate(resource, parent, false);
			var t = v as TextView ?? v.FindViewById<TextView>(Android.Resource.Id.Text1);
			t.Text = items[position]?.ToString();
			return v;
		}
	}
	public class ArrayAdapter<T> : ArrayAdapter
	{
		public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : base(context, textViewResourceId, objects) { }
		public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId, (System.Collections.IList)objects) { }
	}

	public abstract class AdapterView : ViewGroup
	{
		public class ItemClickEventArgs : EventArgs { public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; } public AdapterView Parent { get; } public View View { get; } public int Position { get; } public long Id { get; } }
		public class ItemSelectedEventArgs : EventArgs { public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; } public AdapterView Parent { get; } public View View { get; } public int Position { get; } public long Id { get; } }
		public AdapterView(Context context) : base(context) { }
		public AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;
		internal IAdapter RawAdapter;
		internal bool Dirty;
		protected void SetRawAdapter(IAdapter adapter)
		{
			if (RawAdapter is BaseAdapter o) o.Changed -= OnChanged;
			RawAdapter = adapter;
			if (adapter is BaseAdapter b) b.Changed += OnChanged;
			OnChanged();
		}
		View emptyView;
		/// <summary>Shown in place of the list while the adapter holds no items.</summary>
		public View EmptyView { get => emptyView; set { emptyView = value; OnChanged(); } }
		void OnChanged()
		{
			Dirty = true; RequestLayout();
			if (emptyView == null) return;
			var empty = (RawAdapter?.Count ?? 0) == 0;
			emptyView.Visibility = empty ? ViewStates.Visible : ViewStates.Gone;
			Visibility = empty ? ViewStates.Gone : ViewStates.Visible;
		}
		/// <summary>Position shown as the first item view (list headers come before the adapter's items).</summary>
		internal virtual int Offset => 0;
		public virtual void SetSelection(int position) => Selected = position;
		internal int Selected = -1;
		public bool PerformItemClick(View view, int position, long id) { if (ItemClick == null) return false; ItemClick(this, new ItemClickEventArgs(this, view, position, id)); return true; }
		internal void RaiseSelected(View view, int position) => ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, position, RawAdapter.GetItemId(position)));
		public override void AddView(View child, int index, LayoutParams @params) => throw new NotSupportedException("addView(View, LayoutParams) is not supported in AdapterView");
		internal void SetItems(IEnumerable<View> views)
		{
			var list = views.ToList();
			foreach (var c in Children.Except(list).ToList()) { Children.Remove(c); c.Parent = null; }
			Children.Clear();
			foreach (var v in list) { if (v.Parent != null && v.Parent != this) v.Parent.RemoveView(v); v.Parent = this; v.LayoutParameters ??= new MarginLayoutParams(-1, -2); Children.Add(v); }
		}
	}
	public abstract class AdapterView<T> : AdapterView where T : IAdapter
	{
		public AdapterView(Context context) : base(context) { }
		public AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public abstract T Adapter { get; set; }
	}

	public class ListView : AdapterView<IListAdapter>
	{
		readonly List<View> headers = new List<View>();
		public ListView(Context context) : base(context) { }
		public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public override IListAdapter Adapter { get => (IListAdapter)RawAdapter; set => SetRawAdapter(value); }
		public void AddHeaderView(View v) { headers.Add(v); Dirty = true; RequestLayout(); }
		internal override int Offset => headers.Count;
		internal override bool Vertical => true;
		internal override void Populate()
		{
			if (!Dirty) return;
			Dirty = false;
			var old = Children.Skip(headers.Count).ToList();
			var n = RawAdapter?.Count ?? 0;
			SetItems(headers.Concat(Enumerable.Range(0, n).Select(i => RawAdapter.GetView(i, i < old.Count ? old[i] : null, this))).ToList());
		}
	}

	public class Spinner : AdapterView<ISpinnerAdapter>
	{
		bool announce;
		int selected { get => Selected; set => Selected = value; }
		public Spinner(Context context) : base(context) { }
		public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public override ISpinnerAdapter Adapter { get => (ISpinnerAdapter)RawAdapter; set { selected = -1; SetRawAdapter(value); } }
		public int SelectedItemPosition => selected;
		public Java.Lang.Object SelectedItem => selected >= 0 && selected < (RawAdapter?.Count ?? 0) ? RawAdapter.GetItem(selected) : null;
		public override void SetSelection(int position) { if (position == selected) return; selected = position; announce = true; Dirty = true; RequestLayout(); }
		internal override void Populate()
		{
			if (!Dirty) return;
			Dirty = false;
			var n = RawAdapter?.Count ?? 0;
			if (selected >= n) selected = n - 1;
			if (selected < 0 && n > 0) { selected = 0; announce = true; }
			SetItems(selected < 0 ? new View[0] : new[] { RawAdapter.GetView(selected, Children.FirstOrDefault(), this) });
			if (announce && selected >= 0) { announce = false; var v = Children[0]; var p = selected; Host.Post(() => RaiseSelected(v, p)); }
		}
	}
}
