/*
 * Shows a message that the last order was deleted, with a button that runs the view model's
 * update-stock command. A rotating loader replaces the message part while the view model's
 * ShowLoader flag is set. SetupView keeps references to the loader widgets so that the ShowLoader
 * converter in ApplyBindings can start, stop, show and hide them.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using GALVEFEN.MobileFramework.Android;
using System;

namespace com.bravedor.tallato.Views
{
    class DRSLastOrderDeletedView : BaseView<DRSLastOrderDeletedViewModel>
    {
        Button buttonUpdateStock;
        RelativeLayout loaderContainer;
        ImageView loaderImage;


        public DRSLastOrderDeletedView() : base(Resource.Layout.DRSLastOrderDeletedView) { }

        public DRSLastOrderDeletedView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Resource.Layout.DRSLastOrderDeletedView) { }

        protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.SetupView(inflater, container, savedInstanceState);
            loaderContainer = view.FindViewById<RelativeLayout>(Resource.Id.LoaderContainer);
            loaderImage = view.FindViewById<ImageView>(Resource.Id.LoaderImage);

            return view;
        }

        protected override void ApplyBindings()
        {
            base.ApplyBindings();

            ApplyFont(Resource.Id.messageRichText, Utils.FONT_MONT_BOLD);
            ApplyFont(Resource.Id.messageRichText2, Utils.FONT_MONT_LIGHT);
            ApplyFont(Resource.Id.UpdateStockNow, Utils.FONT_MONT_BOLD);

            ApplyText(Resource.Id.messageRichText, "DRSLastOrderDeleted_Message");
            ApplyText(Resource.Id.messageRichText2, "DRSLastOrderDeleted_Message2");
            ApplyText(Resource.Id.UpdateStockNow, "DRSLastOrderDeleted_ButtonUpdate");

            // The message part is tied to the same ShowLoader flag as the loader overlay, so the
            // two take turns on screen.
            Bindings.BindVisibilityOff(Resource.Id.partOrderDeleted, ViewModel, () => ViewModel.ShowLoader);

            // On true the rotate animation is loaded fresh and started; on false it is cleared, so
            // the image stops rotating once hidden. The container's visibility is set here too,
            // and the flag is returned unchanged.
            Bindings.BindVisibilityOn(Resource.Id.LoaderContainer, ViewModel, "ShowLoader", (v) =>
            {
                var showLoader = (bool)v;
                if (showLoader)
                {
                    Animation newAnimation = AnimationUtils.LoadAnimation(Activity, Resource.Animation.rotate);
                    loaderImage.StartAnimation(newAnimation);
                }
                else
                {
                    loaderImage.ClearAnimation();
                }

                loaderContainer.Visibility = showLoader ? ViewStates.Visible : ViewStates.Gone;

                return showLoader;
            }
            );

            // Message is bound as HTML into messageRichText2, the same widget that ApplyText
            // filled above.
            Bindings.BindHtml(Resource.Id.messageRichText2, ViewModel, () => ViewModel.Message);
            Bindings.BindClick(Resource.Id.UpdateStockNow, ViewModel.CommandUpdateStockNow);
        }
    }
}
