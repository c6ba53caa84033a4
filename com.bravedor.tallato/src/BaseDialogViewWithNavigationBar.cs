/*
 * Builds dialogs that wrap a subclass's content in a shared layout with a bottom navigation bar
 * area. OnCreateDialogView inflates the shell, asks the subclass for its content and inserts it.
 * OnViewModelSet arrives separately, in either order. applyBindings runs its body only after both
 * have happened: it adds the navigation bar fragment if the bar is visible, and subscribes to the
 * view model's Dismiss event, which removes the bar and closes the dialog.
 */
using System;

using GALVEFEN.MobileFramework.MVVM;
using Android.OS;
using Android.Views;
using Android.Support.V4.App;

namespace com.bravedor.tallato
{
    /// <summary>
    /// Dialog with navigation bar
    /// </summary>
    public abstract class BaseDialogViewWithNavigationBar<T> : BaseDialogView<T> where T : DialogViewModelWithNavigationBarBase
    {
        protected abstract View OnCreateDialogContentView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState);

        /// <summary>
        /// The two flags record the two preconditions of applyBindings, because view creation and
        /// view model assignment can happen in either order.
        /// </summary>
        bool viewSet;
        bool viewModelSet;

        #region Overrided Methods

        protected sealed override DialogDef OnCreateDialogView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View root = inflater.Inflate(Resource.Layout.base_dialog_with_navigation_bar, null);
            View bottomSection = root.FindViewById(Resource.Id.bottomSection);
            ViewGroup contentContainer = root.FindViewById<ViewGroup>(Resource.Id.contentContainer);
            View contentView = OnCreateDialogContentView(inflater, contentContainer, savedInstanceState);

            contentContainer.AddView(contentView);

            viewSet = true;
            applyBindings();

            return new DialogDef(root, bottomSection, contentContainer, true);
        }

        public override void OnViewModelSet()
        {
            base.OnViewModelSet();
            viewModelSet = true;
            applyBindings();
        }

        #endregion

        #region NavBar

        void applyBindings()
        {
            // Whichever of the two calls comes second passes this guard and does the work.
            if (!viewSet || !viewModelSet) return;

            showNavigationBar();

			ViewModel.Dismiss += (object sender, EventArgs e) =>
			{
				hideNavigationBar();
            	dismiss();
            };
        }

        void showNavigationBar()
        {
            if (!ViewModel.NavigationBar.IsVisible) return;

            var fragment = new NavigationBarFragment();
            fragment.ViewModel = ViewModel.NavigationBar;

			// The "FRAG" tag is what hideNavigationBar looks up to remove this fragment;
			// CommitAllowingStateLoss lets the transaction go ahead even after the host's state
			// has been saved.
			ChildFragmentManager
                .BeginTransaction()
                .SetCustomAnimations(Resource.Animation.slide_up_animation, Resource.Animation.slide_down_animation)
                .Add(Resource.Id.navigationBarContainer, fragment, "FRAG")
                .CommitAllowingStateLoss();
        }

        void hideNavigationBar()
        {
            Fragment frag = ChildFragmentManager.FindFragmentByTag("FRAG");
            // When the bar was never added, because NavigationBar.IsVisible was false, there is
            // nothing to remove.
            if (frag == null) return;

			ChildFragmentManager
				.BeginTransaction()
				.SetCustomAnimations(Resource.Animation.slide_up_animation, Resource.Animation.slide_down_animation)
				.Remove(frag)
				.CommitAllowingStateLoss();
		}

        #endregion

		void viewModel_Dismiss(object sender, EventArgs e)
		{
			hideNavigationBar();
			dismiss();
		}
    }
}
