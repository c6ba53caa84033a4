// Stand-in for FortySevenDeg.SwipeListView: a list view whose item taps are front-view clicks; rows do not swipe.
using System;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace FortySevenDeg.SwipeListView
{
	public class SwipeListViewClickedEventArgs : EventArgs { public SwipeListViewClickedEventArgs(int position) { Position = position; } public int Position { get; } }
	public class SwipeListViewOpenStartedEventArgs : EventArgs { public int Position { get; set; } public bool Right { get; set; } }
	public class SwipeListViewOpenedEventArgs : EventArgs { public int Position { get; set; } public bool ToRight { get; set; } }

	public class SwipeListView : ListView
	{
		public SwipeListView(Context context, IAttributeSet attrs) : base(context, attrs) { ItemClick += (s, e) => FrontViewClicked?.Invoke(this, new SwipeListViewClickedEventArgs(e.Position)); }
		public event EventHandler<SwipeListViewClickedEventArgs> FrontViewClicked;
		public event EventHandler<SwipeListViewOpenStartedEventArgs> ItemOpenStarted;
		public event EventHandler<SwipeListViewOpenedEventArgs> ItemOpened;
		public float OffsetLeft { get; private set; }
		public void SetOffsetLeft(float offsetLeft) => OffsetLeft = offsetLeft;
		public void CloseOpenedItems() { }
	}
}
