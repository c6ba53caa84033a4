/*
 * Presents descaling as swipeable pages with a circle indicator; each page shows an image and
 * whichever of the descale, rinse and buy buttons its page model enables. BindPager inflates
 * rem_descaling_page for each DescalingPage; the first callback attaches that page's bindings to
 * its view and the second removes them when the page is released. Every button routes to the
 * shared view model's commands through TryExecute, not to the page model.
 */
using GALVEFEN.Bravedor.CoffeeMachine;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Android;
using com.bravedor.tallato;
using DK.Ostebaronen.Droid.ViewPagerIndicator;
using System;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;

namespace com.bravedor.tallato
{
    public class DescalingView : BaseView<DescalingViewModel>
    {
        public DescalingView() : base(Resource.Layout.rem_descaling_view)
        {
        }

        public DescalingView(IntPtr javaReference, JniHandleOwnership transfer) : base(Resource.Layout.rem_descaling_view)
        {
        }

        protected override void ApplyBindings()
        {
            base.ApplyBindings();

            ApplyFont(Resource.Id.descaling_btn_descaling, 700);
            ApplyFont(Resource.Id.descaling_btn_rinse, 700);
            ApplyFont(Resource.Id.descaling_btn_buy, 700);

            var pager = GetView().FindViewById<ViewPager>(Resource.Id.descaling_pager);
            // The view model supplies the DescalingPage list; each page gets its own SubBindings,
            // view v and page model i.
            Bindings.BindPager<DescalingViewModel, DescalingPage>(pager,
                ViewModel, Resource.Layout.rem_descaling_page,
                (SubBindings, v, i) =>
                {
                    var imageView = v.FindViewById<ImageView>(Resource.Id.descaling_page_image);
                    // PageID is cast to int and resolved against the activity's resources, so a
                    // non-int PageID throws here.
                    SubBindings.BindImage(imageView, i, x => x.PageID, obj => Utils.GetDescalingPageImage((int)obj, Activity.Resources));

                    // Each button's visibility follows its own flag on the page model, so a page
                    // can show any mix of the three.
                    SubBindings.BindVisibilityOn(Resource.Id.descaling_btn_buy, i, x => x.BuyVisible);
                    SubBindings.BindVisibilityOn(Resource.Id.descaling_btn_descaling, i, x => x.StartVisible);
                    SubBindings.BindVisibilityOn(Resource.Id.descaling_btn_rinse, i, x => x.RinseVisible);

                    // All pages share the same three commands; the page a button sits on does not
                    // change what runs.
                    SubBindings.BindClick(v.FindViewById(Resource.Id.descaling_btn_descaling), _ => ViewModel.CommandDescaling.TryExecute());
                    SubBindings.BindClick(v.FindViewById(Resource.Id.descaling_btn_rinse), _ => ViewModel.CommandRinse.TryExecute());
                    SubBindings.BindClick(v.FindViewById(Resource.Id.descaling_btn_buy), _ => ViewModel.CommandBuy.TryExecute());
                },
                (SubBindings, v, i) =>
                {
                    // Clears everything attached in the first callback, so a released page view
                    // stops updating from its page model.
                    SubBindings.RemoveBindings();
                });


            var indicator = GetView().FindViewById<CirclePageIndicator>(Resource.Id.indicator);
            // The indicator reads the pager's adapter when attached, so it has to follow
            // BindPager.
            indicator.SetViewPager(pager);
        }
    }
}
