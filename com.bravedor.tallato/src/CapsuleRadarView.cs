/*
 * Shows one capsule's radar image, description and action button, tinted with the capsule's
 * colors, and reacts to scrolling by shrinking the image and hiding the button. ApplyBindings
 * wires the bindings, caches the image, text, button and scroll views, sizes the text block
 * against the screen height and subscribes performScroll to the ExtendedScrollView's ScrollChanged
 * event. Each scroll then runs updateImageHeight and setButtonVisibility, which read the fields
 * captured in ApplyBindings, so those must be set before any scroll event arrives.
 * ExtendedScrollView raises that event from OnScrollChanged with ScrollChangedEventArgs holding
 * the new and old offsets.
 */
using GALVEFEN.Bravedor.CoffeeMachine;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Android;
using Android.Graphics;
using Android.Graphics.Drawables;
using com.bravedor.tallato;
using System;
using Android.Util;
using Android.Widget;
using Android.Views;
using Android.Animation;
using Android.Views.Animations;

namespace com.bravedor.tallato
{
    public class CapsuleRadarView : BaseView<CapsuleViewModel>
    {
        /// <summary>
        /// Image height read once from its layout params; updateImageHeight subtracts the scroll
        /// offset from it, so it must be captured before the image is first resized.
        /// </summary>
        int imageInitialHeight;
        /// <summary>
        /// Scroll offset in pixels, taken from the button_height dimension, below which the button
        /// is shown.
        /// </summary>
        int buttonVisibleDelta;

        public CapsuleRadarView() : base(Resource.Layout.rem_capsule_detail_view)
        {
        }

        /// <summary>
        /// Ignores the JNI handle arguments and inflates the same layout as the default
        /// constructor.
        /// </summary>
        public CapsuleRadarView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Resource.Layout.rem_capsule_detail_view)
        {
        }

        ImageView image;
        View button;
        View text;
        ScrollView scroll;
        /// <summary>
        /// State last requested of setButtonVisibility, used to skip scroll events that would not
        /// change it.
        /// </summary>
        bool buttonVisible;

        protected override void ApplyBindings()
        {
            base.ApplyBindings();

            var m = Activity.Resources.DisplayMetrics;

            // Looked up in the hosting activity rather than this view; its height counts only
            // while it is visible, otherwise it stays 0.
            var statusbar = Activity.FindViewById(Resource.Id.progress_bar_layout);
            int statusbarHeight = 0;
            if (statusbar != null && statusbar.Visibility == ViewStates.Visible)
                statusbarHeight = statusbar.Height;

            ApplyFont(Resource.Id.capdetails_info, 300);

            Bindings.BindImageResource(Resource.Id.capdetails_image_type, ViewModel.Capsule, x => x.CapsuleID, x => { return Utils.GetCapsuleRadarImageResource((string)x); });
            Bindings.BindText(Resource.Id.capdetails_info, ViewModel.Capsule, x => x.RadarDescription);
            Bindings.BindClick(Resource.Id.capdetails_button, ViewModel.CommandRadarAction);

            // Both capsule colors are color strings; ParseColor throws on a string it cannot
            // parse, which would abort ApplyBindings.
            var col = Android.Graphics.Color.ParseColor(ViewModel.Capsule.Color);
            var colLite = Android.Graphics.Color.ParseColor(ViewModel.Capsule.ColorLite);
            // Mutate gives this drawable its own state, so the color filter does not tint other
            // users of the same resource.
            var bg = Resources.GetDrawable(Resource.Drawable.capsule_details_button).Mutate();
            // SrcAtop keeps the drawable's alpha shape and paints the lite color over its opaque
            // parts.
            bg.SetColorFilter(colLite, PorterDuff.Mode.SrcAtop);

            scroll = GetView().FindViewById<ScrollView>(Resource.Id.capdetails_scroll);

            text = GetView().FindViewById(Resource.Id.capdetails_info);
            button = GetView().FindViewById(Resource.Id.capdetails_button);

            var lp = (text.LayoutParameters as ViewGroup.MarginLayoutParams);
            // Worked example: screen 1920 px, visible status bar 60, top margin 100, bottom margin
            // 20 gives 1920 - 60 - 100 + 20 = 1780 px.
            lp.Height = m.HeightPixels - statusbarHeight - lp.TopMargin + lp.BottomMargin;
            text.LayoutParameters = lp;

            image = GetView().FindViewById<ImageView>(Resource.Id.capdetails_image_type);
            imageInitialHeight = image.LayoutParameters.Height;

            buttonVisibleDelta = Resources.GetDimensionPixelSize(Resource.Dimension.button_height);

            GetView().FindViewById<ImageView>(Resource.Id.capdetails_button_shadow).SetImageDrawable(bg);
            GetView().FindViewById(Resource.Id.capdetails_background).SetBackgroundColor(col);
            // The generic lookup requires capdetails_scroll to be an ExtendedScrollView in the
            // layout; it is the same view cached in scroll above.
            GetView().FindViewById<ExtendedScrollView>(Resource.Id.capdetails_scroll).ScrollChanged += (sender, e) => { performScroll(); };

            // Matches the entrance animation, which ends with the button shown, so an early scroll
            // below the threshold does not animate it again.
            buttonVisible = true;

            // Button and text start hidden: text fades in after 200 ms over 350 ms, the button
            // pops in after 700 ms over 300 ms with an overshoot.
            button.Alpha = 0;
            button.ScaleX = 0;
            button.ScaleY = 0;

            text.Alpha = 0;

            button.Animate().SetStartDelay(700).SetDuration(300).SetInterpolator(new OvershootInterpolator()).Alpha(1).ScaleX(1).ScaleY(1).Start();
            text.Animate().SetStartDelay(200).SetDuration(350).SetInterpolator(new AccelerateDecelerateInterpolator()).Alpha(1).Start();

            button.Visibility = ViewStates.Visible;
        }

        void performScroll()
        {
            updateImageHeight(scroll.ScrollY);
            // Example with a 48 px button height: ScrollY 30 shows the button, ScrollY 48 or more
            // hides it.
            setButtonVisibility(scroll.ScrollY < buttonVisibleDelta);
        }

        void updateImageHeight(int scrollTop)
        {
            // Example: initial 400 px, scroll 150 gives 250; scroll 500 gives -100, clamped to 0
            // and the image is set to Gone.
            int height = imageInitialHeight - scrollTop;

            if (height < 0)
                height = 0;

            image.Visibility = height > 0 ? ViewStates.Visible : ViewStates.Gone;
            var lp = image.LayoutParameters;
            lp.Height = height;
            // Reassigning the layout params is what makes the new height take effect.
            image.LayoutParameters = lp;
        }

        void setButtonVisibility(bool visible)
        {
            // Scroll events arrive for every pixel moved; returning here keeps the animation from
            // restarting each time.
            if (buttonVisible == visible)
                return;

            button.ClearAnimation();

            // Shows with a 200 ms overshoot pop to full size and opacity, hides with a 200 ms
            // accelerate-decelerate shrink to zero.
            button.Animate()
              .SetStartDelay(0)
              .SetDuration(200)
              .SetInterpolator(visible ? (ITimeInterpolator)new OvershootInterpolator() : (ITimeInterpolator)new AccelerateDecelerateInterpolator())
              .Alpha(visible ? 1 : 0)
              .ScaleX(visible ? 1 : 0)
              .ScaleY(visible ? 1 : 0)
              .Start();

            buttonVisible = visible;
        }

        void _ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            performScroll();
        }
    }

    /// <summary>
    /// ScrollView that forwards each OnScrollChanged call to subscribers as a ScrollChanged event.
    /// </summary>
    public class ExtendedScrollView : ScrollView
    {

        public ExtendedScrollView(IntPtr javaReference, Android.Runtime.JniHandleOwnership ownership)
            : base(javaReference, ownership)
        {
        }

        public ExtendedScrollView(Android.Content.Context context) : base(context) { }

        public ExtendedScrollView(Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        public ExtendedScrollView(Android.Content.Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ScrollChangedEventArgs> ScrollChanged;

        protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
            base.OnScrollChanged(l, t, oldl, oldt);

            // Copying the delegate to a local keeps it from becoming null between the check and
            // the call if a handler is removed meanwhile.
            EventHandler<ScrollChangedEventArgs> handler = ScrollChanged;
            if (handler != null)
            {
                handler(this, new ScrollChangedEventArgs(l, t, oldl, oldt));
            }
        }
    }

    /// <summary>
    /// Read-only carrier of the new (Left, Top) and previous (OldLeft, OldTop) scroll offsets in
    /// pixels.
    /// </summary>
    public class ScrollChangedEventArgs : EventArgs
    {

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int OldLeft { get; private set; }
        public int OldTop { get; private set; }

        public ScrollChangedEventArgs(int l, int t, int oldl, int oldt)
        {
            Left = l; Top = t; OldLeft = oldl; OldTop = oldt;
        }

    }
}
