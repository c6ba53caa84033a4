/*
 * Screen that tells the user no location is set and offers two choices. The Later button runs
 * CommandLater and the Start now button runs CommandStartNow. ApplyBindings calls the base first,
 * then sets fonts, localized texts and click bindings. RemoveBindings only defers to the base.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;

namespace com.bravedor.tallato.Views
{
    class DRSMachineTriggeredNoLocationView : BaseView<DRSMachineTriggeredNoLocationViewModel>
    {       
        Button buttonLater;
        Button buttonStartNow;

        /// <summary>
        /// Both constructors pass the same layout resource to the base. The framework constructor
        /// ignores its handle arguments.
        /// </summary>
        public DRSMachineTriggeredNoLocationView() : base(Resource.Layout.DRSMachineTriggeredNoLocationView)
        {
            // Empty
        }

        /// <summary>
        /// Constructor called from the Android framework
        /// </summary>
        /// <param name="javaReference"></param>
        /// <param name="transfer"></param>
	    public DRSMachineTriggeredNoLocationView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Resource.Layout.DRSMachineTriggeredNoLocationView)
        {
        }

        protected override void ApplyBindings()
        {
            // The base bindings are applied before this screen adds its own fonts, texts and
            // clicks.
            base.ApplyBindings();

            // Model: (R.id.bodyText, Medium), (R.id.bodyText2, Light), (R.id.buttonLater, Bold), (R.id.buttonStartNow, Bold)
            ApplyFont(Resource.Id.bodyText, 500, TypefaceStyle.Normal);
            ApplyFont(Resource.Id.bodyText2, 300, TypefaceStyle.Normal);
            ApplyFont(Resource.Id.buttonLater, 700, TypefaceStyle.Normal);
            ApplyFont(Resource.Id.buttonStartNow, 700, TypefaceStyle.Normal);

            // The strings are translation keys resolved by ApplyText, not literal text.
            ApplyText(Resource.Id.bodyText, "DRSMachineTriggeredNoLocation_NoLocationMessage");
            ApplyText(Resource.Id.bodyText2, "DRSMachineTriggeredNoLocation_NoLocationMessage2");
            ApplyText(Resource.Id.buttonLater, "DRSMachineTriggeredNoLocation_ButtonLater");
            ApplyText(Resource.Id.buttonStartNow, "DRSMachineTriggeredNoLocation_ButtonStartNow");

            // Both buttons only forward to view-model commands. Any navigation or decision for
            // Later and Start now lives in the view model.
            Bindings.BindClick(Resource.Id.buttonLater, ViewModel.CommandLater);
            Bindings.BindClick(Resource.Id.buttonStartNow, ViewModel.CommandStartNow);
        }

        protected override void RemoveBindings()
        {
            base.RemoveBindings();
        }
    }
}
