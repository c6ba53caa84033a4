/*
 * Base for animated dialog fragments bound to a dialog view model. A subclass builds the views in
 * OnCreateDialogView. OnCreateView and OnViewModelSet each try to wire the back button, and the
 * wiring runs only once the view exists and the view model is set, in whichever order they arrive.
 * Pressing back cancels the view model, runs the exit animation and raises Dismiss.
 */
using System;
using Android.Animation;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Navigation;

namespace GALVEFEN.MobileFramework.Android
{
	public abstract class BaseDialogFragment<T> : NavigableFragment<T> , IDialogSpecialized<T>, IDialog where T : DialogViewModelBase
	{
		public event EventHandler Dismiss;

		#region member vars

		private bool viewSet;
		private bool viewModelSet;
		private DialogDef def;

		private AnimatorSet enterAnimator;
		private AnimatorSet exitAnimator;

		#endregion


		public BaseDialogFragment() { }
		public BaseDialogFragment(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

		/// <summary>
		/// Throws InvalidCastException when the view model does not implement IDialogResult.
		/// </summary>
		public IDialogResult Result
		{
			get
			{
				return (IDialogResult)this.ViewModel;
			}
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			this.def = OnCreateDialogView (inflater, container, savedInstanceState);

			if(def.Animated)
			{
				// Over 360 ms the content fades in and slides up from 1000 pixels below its
				// resting place; the exit set plays the reverse.
				enterAnimator = new AnimatorSet (); enterAnimator.SetInterpolator (new AccelerateDecelerateInterpolator ()); enterAnimator.SetDuration (360);
				enterAnimator.PlayTogether (
					ObjectAnimator.OfFloat (def.Content, "alpha", 0.0f, 1.0f),
					ObjectAnimator.OfFloat (def.Content, "translationY", 1000, 0)
					);

				exitAnimator = new AnimatorSet (); exitAnimator.SetInterpolator (new AccelerateDecelerateInterpolator ()); exitAnimator.SetDuration (360);
				exitAnimator.PlayTogether (
					ObjectAnimator.OfFloat (def.Content, "alpha", 1.0f, 0.0f),
					ObjectAnimator.OfFloat (def.Content, "translationY", 0, 1000)
				);
				
				// Moves the content to its start offset before the enter animation begins.
				def.Content.TranslationY = 1000;

				enterAnimator.Start();
			}

			this.viewSet = true;

			this.applyBindings ();

			return def.Root;
		}

		#region INavigablePage

		public override void OnViewModelSet()
		{
			base.OnViewModelSet ();
			this.viewModelSet = true;
			this.applyBindings ();
		}

		#endregion

		#region private methods

		private void applyBindings()
		{
			if (!viewSet || !viewModelSet)
				return;
			
			def.Back.Click += (sender, e) => 
			{
				this.ViewModel.IsOk = false;
				this.ViewModel.cancelDialog();
				dismiss();
			};

			// Empty handlers make both views clickable, so taps on the dialog are consumed instead
			// of reaching views behind it.
			def.Root.Click += (sender, e) => { };
			def.Content.Click += (sender, e) => { };
		}

		protected class DialogDef
		{
			public DialogDef(View root, View back, View content, bool animated = true) { this.Root = root; Back = back; this.Content = content; this.Animated = animated; }

			public View Root {get; private set;}
			public View Back {get; private set;}
			public View Content {get; private set;}
			public bool Animated {get; private set;}
		}

		protected abstract DialogDef OnCreateDialogView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState);


		/// <summary>
		/// Dismiss is raised right after the exit animation starts, not when it ends; without
		/// animation it is raised at once.
		/// </summary>
		protected void dismiss()
		{
			if (exitAnimator != null)
				exitAnimator.Start ();
			
			raiseDismiss ();
		}

		private void raiseDismiss()
		{
			var h = this.Dismiss;
			if (h != null)
				h (this, EventArgs.Empty);
		}

		#endregion
	}
}
