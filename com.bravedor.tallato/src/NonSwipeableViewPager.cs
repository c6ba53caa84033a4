/*
 * Gives a ViewPager whose swiping can be switched off: while Enabled is false both touch handlers
 * return false, so the pager neither takes nor intercepts touches. Instances built from layout
 * start enabled, those built from a JNI handle start disabled, and SetPagingEnabled switches this
 * at runtime.
 */
using Android.Content;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace com.bravedor.tallato
{
    public class NonSwipeableViewPager : ViewPager
    {
        bool Enabled;

        public NonSwipeableViewPager(System.IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
            Enabled = false;
        }

        public NonSwipeableViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Enabled = true;
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (Enabled)
            {
                return base.OnTouchEvent(e);
            }

            return false;
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            if (Enabled)
            {
                return base.OnInterceptTouchEvent(ev);
            }

            return false;
        }

        public void SetPagingEnabled(bool enabled)
        {
            this.Enabled = enabled;
        }
    }
}
