/*
 * Builds a dialog fragment warning about milk. It inflates the layout, applies fonts and the
 * localized title and message, and binds the message text, the OK button and the checkbox to the
 * view model. Closing is driven by the view model, whose Dismiss event calls the fragment's
 * dismiss.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;
using System;
using Android.Content;

namespace com.bravedor.tallato
{
	public class DialogWarningMoreMilkView : BaseDialogFragment<DialogWarningMoreMilkViewModel>
	{
		/// <summary>
		/// Created from the inflated root in OnCreateDialogView, so the binding calls below resolve
		/// their ids within that layout.
		/// </summary>
		private BindingCollection bindings;
		private TextView dialogContentText;

		public DialogWarningMoreMilkView() : base()
		{
		}

		protected override DialogDef OnCreateDialogView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) 
		{
			// This ties closing to the view model: the OK button below only runs CommandOk, and
			// the fragment closes when Dismiss fires.
			this.ViewModel.Dismiss += HandleDismiss;

			View v = inflater.Inflate (Resource.Layout.PartialDialogWarningTooMuchMilk, null);

			//initialise bindings
			bindings = new BindingCollection (v);

			//get views
			dialogContentText = v.FindViewById<TextView>(Resource.Id.dialogContentText);

			TextView titleText = v.FindViewById<TextView>(Resource.Id.titleText);
			View bkOverlayButton 	= v.FindViewById (Resource.Id.bkOverlayButton);
			View dialogView 	= v.FindViewById (Resource.Id.dialogView);
			var dialogCheckBox = v.FindViewById<TextView>(Resource.Id.dialogCheckbox);

			//apply font
			Utils.ApplyFont (v, Resource.Id.titleText, 300, TypefaceStyle.Normal);
			Utils.ApplyFont (v, Resource.Id.dialogOkBtn, 700, TypefaceStyle.Normal);
			Utils.ApplyFont (v, Resource.Id.dialogContentText, 300, TypefaceStyle.Normal);
			Utils.ApplyFont (v, Resource.Id.textCheckbox, 300, TypefaceStyle.Normal);

			//apply text
			titleText.Text = BravedorResources.GetString ("Dialog_WarningMoreMilk_Title").ToUpper();
			// The title is upper-cased; the message is set here directly and is also bound to
			// ViewModel.Text below.
			dialogContentText.Text = BravedorResources.GetString ("Dialog_WarningMoreMilk_Message");

			//bind layout
			bindings.BindText(Resource.Id.dialogContentText, ViewModel,() => ViewModel.Text);
			bindings.BindClick (Resource.Id.dialogOkBtn, ViewModel.CommandOk);
			bindings.BindChecked (Resource.Id.dialogCheckbox, ViewModel, () => ViewModel.CheckedStatus);

			return new DialogDef (v, dialogView, bkOverlayButton, false);
		}

		private void HandleDismiss(object sender, EventArgs e)
		{
			dismiss ();
		}
	}
}
