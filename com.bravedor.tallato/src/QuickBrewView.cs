/*
 * Shows a dialog of quick drink buttons, each bound to a view model command, with a ripple and a
 * staggered pop-in animation as it opens. OnCreateDialogView subscribes to the view model's
 * Dismiss event, inflates the layout, wires clicks and returns the views the base dialog needs.
 * Tapping the content area or a Dismiss raised by the view model closes the dialog. OnDestroyView
 * undoes the bindings and both subscriptions made at creation.
 */
using System;
using GALVEFEN.MobileFramework.Android;
using Android.Views;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views.Animations;

namespace com.bravedor.tallato
{
	public class QuickBrewView : BaseDialogFragment<GALVEFEN.Bravedor.CoffeeMachine.Core.QuickBrewViewModel>
	{
		private View ctlContent;

		public QuickBrewView()
		{
		}

		/// <summary>
		/// Kept as a field so OnDestroyView can remove what OnCreateDialogView bound.
		/// </summary>
		BindingCollection bindings; 
		protected override DialogDef OnCreateDialogView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Subscribed on each view creation and removed in OnDestroyView, so each live view
			// holds one handler.
			ViewModel.Dismiss += HandleDismiss;

			var view = inflater.Inflate(Resource.Layout.dialog_machine_menu, null);
			bindings = new BindingCollection(view);

			ctlContent = view.FindViewById<View>(Resource.Id.content);
			var ctlOuterContainer = view.FindViewById<View>(Resource.Id.outer_container); 

			BaseView<GALVEFEN.Bravedor.CoffeeMachine.Core.QuickBrewViewModel>.ApplyFont(view, Resource.Id.lablel_preparation_espresso, 300);
			BaseView<GALVEFEN.Bravedor.CoffeeMachine.Core.QuickBrewViewModel>.ApplyFont(view, Resource.Id.lablel_preparation_lungo, 300);
			BaseView<GALVEFEN.Bravedor.CoffeeMachine.Core.QuickBrewViewModel>.ApplyFont(view, Resource.Id.lablel_preparation_macchiato, 300);
			BaseView<GALVEFEN.Bravedor.CoffeeMachine.Core.QuickBrewViewModel>.ApplyFont(view, Resource.Id.lablel_preparation_milkcappuccino, 300);
			BaseView<GALVEFEN.Bravedor.CoffeeMachine.Core.QuickBrewViewModel>.ApplyFont(view, Resource.Id.lablel_preparation_tea, 300);
			BaseView<GALVEFEN.Bravedor.CoffeeMachine.Core.QuickBrewViewModel>.ApplyFont(view, Resource.Id.lablel_preparation_hotwater, 300);
			BaseView<GALVEFEN.Bravedor.CoffeeMachine.Core.QuickBrewViewModel>.ApplyFont(view, Resource.Id.lablel_preparation_hotmilk, 300);

			bindings.BindClick(Resource.Id.btn_preparation_espresso, ViewModel.CommandEspresso); 
			bindings.BindClick(Resource.Id.btn_preparation_lungo, ViewModel.CommandEspressoLungo); 
			bindings.BindClick(Resource.Id.btn_preparation_milkcappuccino, ViewModel.CommandCappuccino); 
			bindings.BindClick(Resource.Id.btn_preparation_hotmilk, ViewModel.CommandHotMilk); 
			bindings.BindClick(Resource.Id.btn_preparation_hotwater, ViewModel.CommandHotWater); 
			bindings.BindClick(Resource.Id.btn_preparation_macchiato, ViewModel.CommandLatteMacchiato); 
			bindings.BindClick(Resource.Id.btn_address_recipes, ViewModel.CommandRecipes);

			ctlContent.Click += HandleDismiss;

			// setup a pilot ripple
			var ripple = view.FindViewById<PilotRippleView>(Resource.Id.pilot_ripple);
			// Coordinates use integer math on screen pixels; for a 1080x1920 screen the ripple
			// starts at x = 1080*5/6 = 900 and y = 1920 - 1080/6 = 1740.
			ripple.pilotRippleAt(
				Activity.Resources.DisplayMetrics.WidthPixels * 5 / 6,
				Activity.Resources.DisplayMetrics.HeightPixels - Activity.Resources.DisplayMetrics.WidthPixels / 6,
				Resources.GetColor(Resource.Color.pilot_ripple),
				true);

			// animate the button presence
			int[] animItemIds = new int[]{
				Resource.Id.btn_address_recipes,
				Resource.Id.btn_preparation_lungo,
				Resource.Id.btn_preparation_espresso,
				Resource.Id.btn_preparation_hotwater,
				Resource.Id.btn_preparation_milkcappuccino,
				Resource.Id.btn_preparation_hotmilk,
				Resource.Id.btn_preparation_macchiato,
			};

			int[] animLabelIds = new int[]{
				Resource.Id.lablel_preparation_tea,
				Resource.Id.lablel_preparation_lungo,
				Resource.Id.lablel_preparation_espresso,
				Resource.Id.lablel_preparation_hotwater,
				Resource.Id.lablel_preparation_milkcappuccino,
				Resource.Id.lablel_preparation_hotmilk,
				Resource.Id.lablel_preparation_macchiato,
			};


			for (var i = 0; i < animItemIds.Length; i++)
			{
				var itemId = animItemIds[i];
				var iv = view.FindViewById<View>(itemId);
				iv.Alpha = 0f;
				iv.ScaleX = 0f;
				iv.ScaleY = 0f;
				// Pivot comes from the declared layout size, so the scale grows from the button's
				// center.
				iv.PivotX = iv.LayoutParameters.Width / 2f;
				iv.PivotY = iv.LayoutParameters.Height / 2f;
				// Integer division pairs buttons: indexes 0-1 start at 120 ms, 2-3 at 240 ms, 4-5
				// at 360 ms and 6 at 480 ms; the overshoot interpolator lets each one bounce
				// slightly past full size.
				iv.Animate()
				  .Alpha(1f)
				  .ScaleX(1f)
				  .ScaleY(1f)
				  .SetInterpolator(new Android.Views.Animations.OvershootInterpolator())
				  .SetStartDelay((1 + (i / 2)) * 120)
				  .SetDuration(180)
				  .Start();
			}

			// Labels use 2 + i/2 instead of 1 + i/2, so each one fades in 120 ms after the button
			// at the same index, for example index 0 at 240 ms.
			for (var i = 0; i < animLabelIds.Length; i++)
			{
				var itemId = animLabelIds[i];
				var iv = view.FindViewById<View>(itemId);
				iv.Alpha = 0f; 
				iv.Animate()
				  .Alpha(1f)
				  .SetStartDelay((2 + (i / 2)) * 120)
				  .SetDuration(180)
				  .Start();
			}

			return new DialogDef(view, ctlOuterContainer, ctlContent, false);
		}

		/// <summary>
		/// Shared by the content click and the view model's Dismiss event, so both close the dialog
		/// the same way.
		/// </summary>
		private void HandleDismiss(object sender, EventArgs e)
		{
			this.dismiss();
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();
			// Both handlers are detached here because they were attached in OnCreateDialogView,
			// which runs again if the view is recreated.
			bindings.RemoveBindings();
			ctlContent.Click -= HandleDismiss;
			ViewModel.Dismiss -= HandleDismiss;
		}

	}
}
