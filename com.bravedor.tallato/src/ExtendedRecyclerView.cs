/*
 * Extends RecyclerView to report when the list's first item leaves view and when it comes back,
 * through the OnHideTop and OnShowTop events. On every scroll, OnScrolled asks the layout manager
 * for the first visible position and checks it against the topVisible flag, so each event fires
 * once per change of state rather than on each scroll step.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

namespace com.bravedor.tallato
{
    public class ExtendedRecyclerView : RecyclerView
    {
        /// <summary>
        /// Starts true, so the first scroll past item 0 raises OnHideTop; it only flips when an
        /// event is actually raised, so with no subscriber the state stays as it was.
        /// </summary>
        bool topVisible = true;

        int overallScrollX = 0;
        int overallScrollY = 0;

        public event EventHandler<EventArgs> OnShowTop;
        public event EventHandler<EventArgs> OnHideTop;

        public ExtendedRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public ExtendedRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ExtendedRecyclerView(Context context) : base(context)
        {
        }

        protected ExtendedRecyclerView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Raises OnHideTop when the first item scrolls out of view
        /// and OnShowTop when it becomes visible again
        /// </summary>
        public override void OnScrolled(int dx, int dy)
        {
            base.OnScrolled(dx, dy);
            // A LinearLayoutManager must be set before any scroll happens.
            var manager = (LinearLayoutManager)GetLayoutManager();

            if (manager.FindFirstVisibleItemPosition() != 0)
            {
                if (OnHideTop != null && topVisible)
                {
                    OnHideTop(this, EventArgs.Empty);
                    topVisible = false;
                }
            }
            else
            {
                if (OnShowTop != null && !topVisible)
                {
                    OnShowTop(this, EventArgs.Empty);
                    topVisible = true;
                }
            }
            System.Console.WriteLine($"ExtendedRecyclerView.OnScrolled: dx{dx} dy{dy} overallY{overallScrollY} scrollstate{ScrollState} vsp{ScrollY}");
        }
    }
}
