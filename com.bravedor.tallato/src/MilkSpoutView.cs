/*
 * Shows the milk spout view model's pages in a ViewPager, with each page's icon bound from its
 * PageID, and links a circle page indicator to the same pager so it follows the current page.
 */
using System;
using Android.OS;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Content;

using GALVEFEN.Bravedor.CoffeeMachine.Core;
using Android.Support.V4.View;
using DK.Ostebaronen.Droid.ViewPagerIndicator;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;

namespace com.bravedor.tallato
{
    /// <summary>
    /// Milk Spout view.
    /// </summary>
    public class MilkSpoutView : BaseView<MilkSpoutViewModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MilkSpoutView"/> class.
        /// </summary>
        public MilkSpoutView() : base(Resource.Layout.MilkSpoutView)
        {
        }

        /// <summary>
        /// Constructor used by the Android runtime, which builds the view from the same layout.
        /// </summary>
        public MilkSpoutView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(Resource.Layout.MilkSpoutView)
        {
            // empty
        }

        protected override void ApplyBindings()
        {
            base.ApplyBindings();

            ViewPager pager = GetView().FindViewById<ViewPager>(Resource.Id.pager);
            // Each page is inflated from the item layout. The first callback binds that page's
            // icon, and the second clears the page's sub-bindings.
            Bindings.BindPager<MilkSpoutViewModel, MilkSpoutPage>(
                pager,
                ViewModel,
                Resource.Layout.PathItemLayout,
                (SubBindings, v, i) =>
                {
                    ImageView imageView = v.FindViewById<ImageView>(Resource.Id.ctlIcon);

                    // PageID must be a non-null int here, since it is unwrapped with Value before
                    // the image is looked up with the activity's resources.
                    SubBindings.BindImage(
                    imageView,
                    i,
                        "PageID",
                        obj => Utils.GetMilkSpoutPageImage((obj as int?).Value, Activity.Resources));
                },
                (SubBindings, v, i) =>
                {
                    SubBindings.RemoveBindings();
                });

            // page indicator
            CirclePageIndicator pageIndicator = GetView().FindViewById<CirclePageIndicator>(Resource.Id.indicator);
            // Links the indicator to the pager only after the pager's binding has been set up.
            pageIndicator.SetViewPager(pager);
        }
    }
}
