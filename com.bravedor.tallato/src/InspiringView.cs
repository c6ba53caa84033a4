/*
 * Shows a two-page pager with swiping turned off, so pages change only through the two buttons,
 * each of which also moves the underline indicator. Page 0 is a RecipeFeedDetailView titled as the
 * Coffeepedia tab, and page 1 is a RecipeFeedView titled as the Recipes tab; both get their view
 * models from InspiringViewModel. The static LastTabVisited carries the chosen tab across view
 * instances, and ViewModel.CurrentViewType picks the starting page only while no tab has been
 * chosen yet.
 */
using System;
using System.ComponentModel;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;
using FortySevenDeg.SwipeListView;
using com.bravedor.tallato.Services;


namespace com.bravedor.tallato
{
	public class InspiringView : BaseView<InspiringViewModel>
	{
		/// <summary>
		/// Static, so it is shared by all instances for the life of the process; -1 means nothing
		/// chosen yet, 0 is the Coffeepedia page and 1 is the Recipes page.
		/// </summary>
		static int LastTabVisited = -1;
		public NonSwipeableViewPager pager;
		/// <summary>
		/// button recipes
		/// </summary>
		Button recipesButton;

		/// <summary>
		/// button coffepedia
		/// </summary>		
		Button coffeepediaButton;

		/// <summary>
		/// line indicator of recipes
		/// </summary>
		View lineRecipes;

		/// <summary>
		/// line indicator of coffepedia
		/// </summary>
		View lineCoffepedia;

		public InspiringView () : base (Resource.Layout.InspiringView) {}

		public InspiringView (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (Resource.Layout.InspiringView) {}

		protected override View SetupView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View v = base.SetupView (inflater, container, savedInstanceState);

			pager = v.FindViewById<NonSwipeableViewPager>(Resource.Id.pager);
			recipesButton = v.FindViewById<Button> (Resource.Id.recipes_button);
			coffeepediaButton = v.FindViewById<Button> (Resource.Id.coffeepedia_button);

			lineCoffepedia = v.FindViewById<View>(Resource.Id.line_coffepedia);
			lineRecipes = v.FindViewById<View>(Resource.Id.line_recipes);

			var adapter = new InspiringAdapter(ChildFragmentManager, ViewModel);

			pager.SetPagingEnabled (false);
			// With only two pages, an offscreen limit of 2 keeps both page fragments alive.
			pager.OffscreenPageLimit = 2;
			pager.Adapter = adapter;

			// A remembered tab takes precedence over the view model's requested type.
			if (LastTabVisited == 0)
			{
				lineCoffepedia.Visibility = ViewStates.Visible;
				pager.CurrentItem = 0;
				showTabIndicator (0);
			}
			else if (LastTabVisited == 1)
			{
				lineRecipes.Visibility = ViewStates.Visible;
				pager.CurrentItem = 1;
				showTabIndicator (1);
			}
			else
			{
				// First visit: Coffeepedia maps to page 0, Recipes to page 1 and any other value
				// to page 0, and the choice is remembered.
				switch (ViewModel.CurrentViewType)
				{
					case InspiringViewModel.ViewType.Coffeepedia:
						lineCoffepedia.Visibility = ViewStates.Visible;
						pager.CurrentItem = 0;
						showTabIndicator (0);
						LastTabVisited = 0;
						break;
					case InspiringViewModel.ViewType.Recipes:
						lineRecipes.Visibility = ViewStates.Visible;
						pager.CurrentItem = 1;
						showTabIndicator (1);
						LastTabVisited = 1;
						break;
					default:
						//Show coffepedia recipes tab indicator
						lineCoffepedia.Visibility = ViewStates.Visible;
						pager.CurrentItem = 0;
						showTabIndicator (0);
						LastTabVisited = 0;
						break;
				}
			}

			// Each button sets the page, the indicator and the remembered tab together, keeping
			// the three in step.
			coffeepediaButton.Click += (object sender, EventArgs e) => 
			{
				//Show coffepedia recipes tab
				pager.CurrentItem = 0;
				//Show coffepedia recipes tab indicator
				showTabIndicator(0);
				//Save the last tab visited
				LastTabVisited = 0;
			};

			recipesButton.Click += (object sender, EventArgs e) => 
			{
				//Show recipes tab
				pager.CurrentItem = 1;
				//Show recipes tab indicator
				showTabIndicator(1);
				//Save the last tab visited
				LastTabVisited = 1;
			};

			return v;
		}

		/// <summary>
		/// Apply data bindings to current view
		/// </summary>
		protected override void ApplyBindings()
		{
			base.ApplyBindings();
		}

		public override void OnViewModelSet()
		{
			base.OnViewModelSet();
		}

		/// <summary>
		/// Shows the tab indicator.
		/// </summary>
		void showTabIndicator(int index)
		{
			// Any index other than 0 or 1 leaves both underlines as they are.
			switch (index) 
			{
				case 0:
					lineCoffepedia.Visibility = ViewStates.Visible;
					lineRecipes.Visibility = ViewStates.Invisible;
					break;
				case 1:
					lineRecipes.Visibility = ViewStates.Visible;
					lineCoffepedia.Visibility = ViewStates.Invisible;
					break;
			}
		}

        protected override void Dispose(bool disposing)
        {
            if (ViewModel != null)
            {
                ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }

            base.Dispose(disposing);
		}

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

		public class InspiringAdapter : FragmentPagerAdapter
		{
			private InspiringViewModel viewModel;
			/// <summary>
			/// Looked up when the adapter is constructed. Its length is Count, so adding a page
			/// means adding both a title here and a case in GetItem.
			/// </summary>
			private string[] Titles =
			{
				BravedorResources.GetString ("Inspiring_TabCoffepedia"),
				BravedorResources.GetString ("Inspiring_TabRecipes")
			};

			public InspiringAdapter(FragmentManager fm, InspiringViewModel tabViewModel) : base(fm)
			{
				viewModel = tabViewModel;
			}

			public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
			{
				// position must be 0 or 1; any other value throws IndexOutOfRangeException.
				return new Java.Lang.String(Titles[position]);
			}

			public override int Count
			{
				get
				{
					return Titles.Length;
				}
			}

			/// <summary>
			/// FragmentPagerAdapter calls this only when it has no fragment for the position yet;
			/// page 0 gets the RecipeFeedDetail view model and page 1 gets RecipeFeed.
			/// </summary>
			public override Fragment GetItem(int position)
			{
				switch (position)
				{
					case 0:
						return new RecipeFeedDetailView() { ViewModel = viewModel.RecipeFeedDetail };
					case 1:
						return new RecipeFeedView() { ViewModel = viewModel.RecipeFeed };

					default:
						return null;

				}
			}
		}
	}
}
