/*
 * Shows a brewing screen bound to BrewViewModel. It displays the recipe name and the status text,
 * sets button visibility from BrewInProgress and ReBrewVisible, and sends each button click to a
 * view-model command. A cup image shows a frame animation while brewing and a still picture
 * otherwise, and the recipe's type picks the artwork for both. The `animating` field holds the
 * cup's current state, so AnimateCup changes the image only when that state flips. ApplyBindings
 * starts the cup animating, and later BrewInProgress changes switch it.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Bindings;
using Android.Graphics.Drawables;
using Android.Graphics;

namespace com.bravedor.tallato
{
	public class BrewView : BaseView<BrewViewModel>
	{
		public BrewView() : base(Resource.Layout.BrewView)
		{
		}
		
		public BrewView(IntPtr javaReference, JniHandleOwnership transfer):base (Resource.Layout.BrewView)
		{
		}

		protected override void ApplyBindings()
		{
			base.ApplyBindings();

			ApplyFont(Resource.Id.btnReBrew, 700, Android.Graphics.TypefaceStyle.Normal);
			ApplyFont(Resource.Id.txtStatus, 300, Android.Graphics.TypefaceStyle.Normal);
			ApplyFont(Resource.Id.btnStop, 700, Android.Graphics.TypefaceStyle.Normal);
			
			Bindings.BindText(Resource.Id.txtRecipeName, ViewModel.Recipe, ()=> ViewModel.Recipe.Name);
			Bindings.BindText(Resource.Id.txtBrewStatus, ViewModel, ()=> ViewModel.StatusDescription);
			
			
			// Stop and Go-to-home use the same BrewInProgress flag with opposite bindings, so they
			// trade places when brewing starts or ends.
			Bindings.BindVisibilityOn(Resource.Id.btnStop, ViewModel, () => ViewModel.BrewInProgress);
			Bindings.BindVisibilityOff(Resource.Id.btnGoToHome, ViewModel, () => ViewModel.BrewInProgress);
			
			Bindings.BindVisibilityOn(Resource.Id.btnReBrew, ViewModel, () => ViewModel.ReBrewVisible);
			Bindings.BindVisibilityOff(Resource.Id.btnSave, ViewModel, () => ViewModel.BrewInProgress);
			
			// Every BrewInProgress change goes into AnimateCup, so the cup animates during a brew
			// and turns back to the still image when it ends.
			ViewModel.BindProperty(p => p.BrewInProgress)
				.OneWay(v => AnimateCup(v));
			
			Bindings.BindClick(Resource.Id.btnStop, o => ViewModel.CommandStop.TryExecuteCommand());
			Bindings.BindClick(Resource.Id.btnReBrew, o => ViewModel.ReBrew.TryExecuteCommand());
			Bindings.BindClick(Resource.Id.btnSave, o => ViewModel.SaveBrew.TryExecuteCommand());
			Bindings.BindClick(Resource.Id.btnGoToHome, o => ViewModel.GoToHome.TryExecuteCommand());
			
			ApplyFont(Resource.Id.txtRecipeName, 700, Android.Graphics.TypefaceStyle.Normal);
			ApplyFont(Resource.Id.txtBrewStatus, 300, Android.Graphics.TypefaceStyle.Normal);
			ApplyFont(Resource.Id.btnStop, 700, Android.Graphics.TypefaceStyle.Normal);
			
			// Asks for the animated cup at once. If the binding above has already animated it, the
			// guard in AnimateCup turns this call into a no-op.
			AnimateCup(true);
		}
		
		public override void OnResume ()
		{
			base.OnResume ();
		}

		/// <summary>
		/// Starts false, so the first AnimateCup(true) does the work, while a first
		/// AnimateCup(false) is skipped and the image from the layout stays.
		/// </summary>
		private bool animating = false;

		void AnimateCup(bool animated)
		{
			// Ignores repeat requests, such as a second true while already animating, so the
			// running animation is not replaced and restarted from its first frame.
			if (animating == animated)
				return;
			
			var view = GetView ().FindViewById<ImageView> (Resource.Id.ctlCup);
			
			if (animated) {
				// The resource is cast to AnimationDrawable and started by hand after it is set on
				// the view. Without Start it would show only its first frame.
				var drawable = Resources.GetDrawable (getAnimatedDrawable ()) as AnimationDrawable;
				view.SetImageDrawable (drawable);
				view.SetScaleType (ImageView.ScaleType.Center);
				drawable.Start ();
			} else {
				// Setting the still resource replaces the animation drawable on the view and ends
				// the frame animation.
				view.SetImageResource (getStaticDrawable ());
			}
			
			animating = animated;
		}

		/// <summary>
		/// Hot coffee has its own animation, hot ristretto and hot lungo share one, and the three
		/// iced types share one. Any other type falls back to the ristretto animation.
		/// </summary>
		int getAnimatedDrawable()
		{
			switch (ViewModel.Recipe.RecipeTypeID) {
			case RecipeTypeEnum.HOTCOFFEE:
				return Resource.Drawable.anim_preparing_coffee_08;
			case RecipeTypeEnum.HOTRISTRETTO:
			case RecipeTypeEnum.HOTLUNGO:
				return Resource.Drawable.anim_preparing_ristretto_08;
			case RecipeTypeEnum.ICEDLUNGO:
			case RecipeTypeEnum.ICEDCOFFEE:
			case RecipeTypeEnum.ICEDRISTRETTO:
				return Resource.Drawable.anim_preparing_ice_coffee_08;
			default:
				return Resource.Drawable.anim_preparing_ristretto_08;
			}
		}
		
		/// <summary>
		/// Uses the same grouping as getAnimatedDrawable. Keep the two in step so the still picture
		/// matches the animation it replaces.
		/// </summary>
		int getStaticDrawable()
		{
			switch (ViewModel.Recipe.RecipeTypeID) {
			case RecipeTypeEnum.HOTCOFFEE:
				return Resource.Drawable.preparing_coffee;
			case RecipeTypeEnum.HOTRISTRETTO:
			case RecipeTypeEnum.HOTLUNGO:
				return Resource.Drawable.preparing_ristretto;
			case RecipeTypeEnum.ICEDLUNGO:
			case RecipeTypeEnum.ICEDCOFFEE:
			case RecipeTypeEnum.ICEDRISTRETTO:
				return Resource.Drawable.preparing_ice_coffee;
			default:
				return Resource.Drawable.preparing_ristretto;
			}
		}
	}
}
