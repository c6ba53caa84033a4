/*
 * Shows a spinning image while the view model tries to connect to a machine automatically, and
 * goes on to the machine status page once that succeeds. SetupView starts an endless
 * counter-clockwise rotation on the spinner after the layout is inflated, and ApplyBindings shows
 * the view model's status message as HTML. Arriving on the page starts the connection attempt and
 * awaits its result. Leaving the page stops the attempt.
 */
using System;
using System.Collections.Generic;

using Android.Animation;
using Android.Bluetooth;
using Android.Views.Animations;
using Android.Widget;
using System.Linq.Expressions;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using System.Runtime.CompilerServices;
using GALVEFEN.MobileFramework.Android;
using Android.Content.Res;
using Android.Views;
using Android.OS;
using Android.Runtime;
using System.Runtime;
using GALVEFEN.MobileFramework.MVVM;
using Android.App;
using Android.Views.InputMethods;

namespace com.bravedor.tallato
{
    public class AutoConnectMachineView : BaseView<AutoConnectMachineViewModel>
    {
        public AutoConnectMachineView() : base(Resource.Layout.view_autoconnect_machine)
        {

        }

        /// <summary>
        /// The JNI handle and ownership arguments are not used; this constructor inflates the same
        /// layout as the default one.
        /// </summary>
        public AutoConnectMachineView (IntPtr javaReference, JniHandleOwnership transfer) : base(Resource.Layout.view_autoconnect_machine) 
        {
        }

        #region Variables
        private ImageView spinImage;
        #endregion
        protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View root = base.SetupView(inflater, container, savedInstanceState);
            // Loading the animation needs the Activity as context; with no Activity the spinner is
            // not looked up and stays null.
            if (Activity != null)
            {
                var rotation = Android.Views.Animations.AnimationUtils.LoadAnimation(Activity, Resource.Animation.rotate_ccw_infinite);
                spinImage = root.FindViewById<ImageView>(Resource.Id.imgAutoconnectSpin);
                spinImage.StartAnimation(rotation);
            }
            return root;
        }
        protected override void ApplyBindings()
        {
            base.ApplyBindings();
            ApplyFont(Resource.Id.txtAutoConnectStatusMessage, 300);
            this.Bindings.BindHtml(Resource.Id.txtAutoConnectStatusMessage, ViewModel, () => ViewModel.StatusMessage);
        }

        public override void OnNavigatingFrom(string destPage, IDictionary<string, string> destArguments)
        {

            base.OnNavigatingFrom(destPage, destArguments);

            // Stops the attempt so it does not keep running, or navigate, after the user has left
            // this page.
            ViewModel.StopAutoConnect();
        }

        /// <summary>
        /// Being async void, the navigation framework does not wait for the connection; the page
        /// stays shown while StartAutoConnect runs.
        /// </summary>
        public async override void OnNavigatedTo(string sourcePage, IDictionary<string, string> sourceArguments)
        {
            base.OnNavigatedTo(sourcePage, sourceArguments);


            var status = await ViewModel.StartAutoConnect();


            switch (status)
            {
                // Only a successful connection navigates on; a failed or aborted attempt leaves
                // the user on this page.
                case AutoConnectResult.Ok:
                    await AppContext.Instance.NavigationManager.NavigateTo("MachineStatus");
                    break;
                    
                case AutoConnectResult.Ko:
                    break;
                    
                case AutoConnectResult.Aborted:
                    break;
                    
            }
        }
    }

}
