// Stand-in for DK.Ostebaronen.Droid.ViewPagerIndicator: a circle indicator that follows a view pager (drawing is a no-op).
using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace DK.Ostebaronen.Droid.ViewPagerIndicator
{
	public class CirclePageIndicator : View
	{
		public CirclePageIndicator(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ViewPager ViewPager { get; private set; }
		public void SetViewPager(ViewPager view) => ViewPager = view;
	}
}
