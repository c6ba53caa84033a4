/*
 * Shows a spinning gear and a status message while the view model pairs with or authorizes a
 * coffee machine. Pairing starts in OnNavigatedTo through AuthorizeOrPair and StopPairing runs in
 * OnNavigatingFrom, so the work is tied to this page's navigation lifetime. The message is bound
 * as HTML to StatusMessage.
 */
using GALVEFEN.Bravedor.CoffeeMachine;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Android;
using com.bravedor.tallato;
using System;
using System.Collections.Generic;

using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;

namespace com.bravedor.tallato
{
    public class MachinePairingView : BaseView<MachinePairingViewModel>
    {
        ImageView spinImage;

        public MachinePairingView() : base(Resource.Layout.rem_machine_pairing_view)
        {
        }

        public MachinePairingView(IntPtr javaReference, JniHandleOwnership transfer) : base(Resource.Layout.rem_machine_pairing_view)
        {
        }

        protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.SetupView(inflater, container, savedInstanceState);

            // The spin animation is loaded only when an activity is attached; without one the gear
            // is shown static.
            if (Activity != null)
            {
                Animation spinAnimation = AnimationUtils.LoadAnimation(Activity, Resource.Animation.rotate_clockwise);
                spinImage = view.FindViewById<ImageView>(Resource.Id.mpview_image_gear);

                spinImage.StartAnimation(spinAnimation);
            }

            return view;
        }

        protected override void ApplyBindings()
        {
            base.ApplyBindings();

            ApplyFont(Resource.Id.mpview_text_message, 300);

            // Bound as HTML so markup inside StatusMessage is rendered rather than shown as text.
            Bindings.BindHtml(Resource.Id.mpview_text_message, ViewModel, x => x.StatusMessage);
        }

        public override void OnNavigatingFrom(string destPage, IDictionary<string, string> destArguments)
        {
            base.OnNavigatingFrom(destPage, destArguments);

            // Pairing is stopped on every navigation away, whatever the destination.
            ViewModel.StopPairing();
        }

        /// <summary>
        /// As async void, this returns to the navigation code at the first pending await, and the
        /// caller cannot await or catch the pairing outcome.
        /// </summary>
        public async override void OnNavigatedTo(string sourcePage, IDictionary<string, string> sourceArguments)
        {
            base.OnNavigatedTo(sourcePage, sourceArguments);

            await ViewModel.AuthorizeOrPair();
        }
    }
}
