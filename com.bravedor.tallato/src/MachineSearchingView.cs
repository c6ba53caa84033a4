/*
 * Shows a spinning image while a search for machines runs, then moves on to machine selection.
 * Arriving at the page or returning to it starts a search. The search waits two seconds after the
 * view model's StartDiscoverAsync completes and then stops discovery. Leaving the page sets a
 * cancel flag, so a search still waiting does not go on to selection.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;

using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidAltBeacon.Beacon.Service;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.Bravedor.CoffeeMachine.Core;

using Android.Content;
using Android.Views.Animations;

namespace com.bravedor.tallato
{
    public class MachineSearchingView : BaseView<MachineSearchingViewModel>
    {
        private bool cancel;
        private ImageView spinImage;

        public MachineSearchingView() : base(Resource.Layout.machine_searching_view)
        {
        }

        public MachineSearchingView(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Resource.Layout.machine_searching_view)
        {
        }

        protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.SetupView(inflater, container, savedInstanceState);
            // The rotation starts only when the fragment has an activity to load the animation
            // from.
            if (this.Activity != null)
            {
                Animation rotateAnimation = AnimationUtils.LoadAnimation(this.Activity, Resource.Animation.infinite_rotate);
                this.spinImage = view.FindViewById<ImageView>(Resource.Id.spin_image);
                this.spinImage.StartAnimation(rotateAnimation);
            }

            return view;
        }

        protected override void ApplyBindings()
        {
            base.ApplyBindings();

            ApplyFont(Resource.Id.MachineSearchingViewTitle, 300);
            ApplyFont(Resource.Id.MachineSearchingViewTextInfo, 700);
        }

        public override void OnNavigatingFrom(string destPage, IDictionary<string, string> destArguments)
        {
            base.OnNavigatingFrom(destPage, destArguments);
            // Read by StartSearchAsync after its delay to skip the move to machine selection.
            this.cancel = true;
        }

        public async override void OnNavigatedBack(string sourcePage, IDictionary<string, string> sourceArguments)
        {
            base.OnNavigatedBack(sourcePage, sourceArguments);
            await this.StartSearchAsync();
        }

        public async override void OnNavigatedTo(string sourcePage, IDictionary<string, string> sourceArguments)
        {
            base.OnNavigatedTo(sourcePage, sourceArguments);
            await this.StartSearchAsync();           
        }

        private async Task StartSearchAsync()
        {
            // Reset at each start. For example, navigating away one second into the two-second
            // delay sets it to true, so discovery is still stopped but ShowMachineSelection is
            // skipped.
            this.cancel = false;
            await this.ViewModel.StartDiscoverAsync();
            await Task.Delay(2000);
            this.ViewModel.StopDiscover();

            if (!this.cancel)
            {
                this.ViewModel.ShowMachineSelection();
            }
        }
    }
}
