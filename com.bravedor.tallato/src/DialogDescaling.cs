using System;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;

namespace com.bravedor.tallato
{    
	/// <summary>
	/// Dialog for the descaling alert; three coloured circles show progress and two buttons run the
	/// view model's confirm and discard commands.
	/// </summary>
	public class DialogDescaling : BaseDialogFragment<DialogDescalingViewModel>
	{
		BindingCollection bindings;

		public DialogDescaling () {
		}

		protected override DialogDef OnCreateDialogView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) 
		{
			// Unsubscribed in OnDestroyView, so the view model never keeps a reference to a
			// destroyed dialog.
			this.ViewModel.Dismiss += HandleDismiss;

			// Inflated with a null parent, so the dialog layout gets no layout params from a
			// container.
			var view = inflater.Inflate(Resource.Layout.DescalingAlert, null);
			bindings = new BindingCollection(view);

			var lowerLayout = view.FindViewById (Resource.Id.lower_layout);
			var centralLayout = view.FindViewById (Resource.Id.central_layout);

			var circle_green = view.FindViewById<ImageView> (Resource.Id.circleGreen);
			var circle_yellow = view.FindViewById<ImageView> (Resource.Id.circleYellow);
			var circle_red = view.FindViewById<ImageView> (Resource.Id.circleRed);

			Utils.ApplyFont(view, Resource.Id.titolo, 300, TypefaceStyle.Normal);
			Utils.ApplyFont(view, Resource.Id.message, 300, TypefaceStyle.Normal);
			Utils.ApplyFont(view, Resource.Id.okButton, 700, TypefaceStyle.Normal);
			Utils.ApplyFont(view, Resource.Id.discardButton, 700, TypefaceStyle.Normal);

			this.bindings.BindText (Resource.Id.titolo, this.ViewModel, () => this.ViewModel.Title);

			this.bindings.BindText (Resource.Id.message, this.ViewModel, () => this.ViewModel.Text);

			this.bindings.BindClick (Resource.Id.okButton, ViewModel.CommandOk);
			this.bindings.BindClick (Resource.Id.discardButton, ViewModel.CommandDiscard);

			// Each circle handler only reacts to true: a circle once switched on keeps its lit
			// background even if the flag later turns false.
			BindManager.Bind<bool>(null, ViewModel, () => ViewModel.IsGreenCircleOn, BindingAdapterBase.OneWay<bool>(Activity, v => {if(v){
						circle_green.SetBackgroundResource(Resource.Drawable.traslucent_circle_up);
				}}));

			BindManager.Bind<bool>(null, ViewModel, () => ViewModel.IsYellowCircleOn, BindingAdapterBase.OneWay<bool>(Activity, v => {if(v){
						circle_yellow.SetBackgroundResource(Resource.Drawable.traslucent_circle_dn);
				}}));

			BindManager.Bind<bool>(null, ViewModel, () => ViewModel.IsRedCircleOn, BindingAdapterBase.OneWay<bool>(Activity, v => {if(v){
						circle_red.SetBackgroundResource(Resource.Drawable.traslucent_circle_middle);
				}}));

			// The last argument is passed as false to the framework's dialog definition; the
			// central and lower layouts are handed over with the root view.
			return new DialogDef(view, centralLayout, lowerLayout, false);
		}

		private void HandleDismiss(object sender, EventArgs e)
		{
			this.dismiss();
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();
			// Bindings are removed after the base teardown and before the event is detached;
			// OnCreateDialogView rebuilds both if the view is created again.
			this.bindings.RemoveBindings();
			this.ViewModel.Dismiss -= HandleDismiss;
		}
	}
}
