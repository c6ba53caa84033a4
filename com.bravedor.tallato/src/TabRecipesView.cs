/*
 * Hosts three recipe pages (standard, customised, scheduled) in a pager that cannot be swiped, so
 * the pages change only through three custom tab headers. SetupView inflates the layout and builds
 * a TabViewPagerAdapter from the view model, creating one if none was set. It picks the starting
 * page from TabToShow and binds TabToShow so that later values move the pager. Each selection goes
 * through selectedTabItem, which moves the pager and updates the indicator and title fonts
 * together. Every page change is sent to SaveTabvisited. The helpers compare their int argument
 * with the IndexToShow values cast to int, while callers pass the page positions 0, 1 and 2.
 */
using System;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Navigation;
using Android.Support.V7.Widget;
using Android.Views;
using Android.OS;
using Android.Support.V4.App;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Graphics;
using com.bravedor.tallato.Views;
using GALVEFEN.MobileFramework.Data;

namespace com.bravedor.tallato
{
	public class TabRecipesView : BaseView<TabRecipesViewModel>
	{

		public NonSwipeableViewPager pager;
		TabLayout tabs;

		public IDatabase Database { get; set; }

		RecipesViewModel standardRecipes;
		RecipesViewModel customRecipes;
		RecipesScheduledViewModel scheduledViewModel;

		FragmentManager fragmentManager;

		private TabRecipesViewModel.IndexToShow tabIndex;

		private View tab1, tab2, tab3;
		private View indicatorTab1, indicatorTab2, indicatorTab3;
		private TextView  titleTab1, titleTab2, titleTab3;

		TabRecipesViewModel.IndexToShow tabToShow;



		public TabRecipesView() : base(Resource.Layout.view_tab_recipes)
		{
			// Only this constructor fills Database, from the shared AppContext; the native-handle
			// constructor below leaves it unset.
			Database = GALVEFEN.Bravedor.CoffeeMachine.Core.AppContext.Instance.Database;
		}

		public TabRecipesView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Resource.Layout.view_tab_recipes)
		{
		}



		protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			
			var view = inflater.Inflate (Resource.Layout.view_tab_recipes, container, false);

			ApplyFont(view,Resource.Id.tab1_title,TypefaceStyle.Light );
			ApplyFont(view,Resource.Id.tab2_title,TypefaceStyle.Light );
			ApplyFont(view,Resource.Id.tab3_title,TypefaceStyle.Light );



			pager = view.FindViewById<NonSwipeableViewPager> (Resource.Id.pager);
			tab1 = view.FindViewById (Resource.Id.tab1);
			tab2 = view.FindViewById (Resource.Id.tab2);
			tab3 = view.FindViewById (Resource.Id.tab3);
			titleTab1 = view.FindViewById<TextView> (Resource.Id.tab1_title);
			titleTab2 = view.FindViewById<TextView> (Resource.Id.tab2_title);
			titleTab3 = view.FindViewById<TextView> (Resource.Id.tab3_title);

			indicatorTab1 = view.FindViewById<View>(Resource.Id.marker_tab1);
			indicatorTab2 = view.FindViewById<View>(Resource.Id.marker_tab2);
			indicatorTab3 = view.FindViewById<View>(Resource.Id.marker_tab3);


			// The adapter is given the current ViewModel, created here first if none was set.
			if (ViewModel == null) 
			{
				ViewModel = new TabRecipesViewModel();
			}
			// Uses the child fragment manager because the recipe pages are fragments nested inside
			// this one.
			var adapter = new TabViewPagerAdapter(this.ChildFragmentManager,this.ViewModel);

			// With paging disabled, only the tab headers change pages. An offscreen limit of 2
			// keeps both other pages alive from any position, so switching tabs does not rebuild
			// them.
			pager.SetPagingEnabled (false);
			pager.OffscreenPageLimit = 2;
			pager.Adapter = adapter;

			// Applies the starting tab. Any TabToShow value other than the three listed falls back
			// to the first tab.
			switch (ViewModel.TabToShow) {
			case TabRecipesViewModel.IndexToShow.FirstTab:
				indicatorTab1.Visibility = ViewStates.Visible;
				pager.CurrentItem = 0;
				showTabIndicator (0);
				updateFontByTabSelected (0, view);
				break;
			case TabRecipesViewModel.IndexToShow.SecondTab:
				indicatorTab2.Visibility = ViewStates.Visible;
				pager.CurrentItem = 1;
				showTabIndicator (1);
				updateFontByTabSelected (1, view);
				break;
			case TabRecipesViewModel.IndexToShow.ThirdTab:
				indicatorTab3.Visibility = ViewStates.Visible;
				pager.CurrentItem = 2;
				showTabIndicator (2);
				updateFontByTabSelected (2, view);
				break;

			default:
				indicatorTab1.Visibility = ViewStates.Visible;
				pager.CurrentItem = 0;
				showTabIndicator (0);
				updateFontByTabSelected (0, view);
				break;
			}




			// The tab stored in AppSettings is read without waiting, so it may come after this.
			BindManager.Bind(pager, ViewModel, () => ViewModel.TabToShow, i => selectedTabItem((int)i, pager, view));

			// Each page change, whether from a tab click or the TabToShow binding, is saved
			// through SaveTabvisited when the command allows it.
			pager.PageSelected += (sender, e) => {
				if(ViewModel.SaveTabvisited.CanExecute(e.Position)&&ViewModel != null){
					ViewModel.SaveTabvisited.Execute(e.Position);
				}
			};

			// Header clicks reuse selectedTabItem, so the pager, indicator and title fonts stay in
			// step.
			tab1.Click += (sender, e) => {
				selectedTabItem(0,pager,view);
			};

			tab2.Click += (sender, e) => {
				selectedTabItem(1,pager,view);
			};

			tab3.Click+= (sender, e) => {
				selectedTabItem(2,pager,view);
			};

	
			return view;
		}



		protected override void ApplyBindings()
		{
			// Only caches TabToShow; the actual bindings are set up in SetupView.
			tabToShow = ViewModel.TabToShow;
		}


		/// <summary>
		/// Caches the standard and custom recipe view models and the requested tab as soon as a
		/// view model is assigned.
		/// </summary>
		public override void OnViewModelSet()
		{
			base.OnViewModelSet();
			standardRecipes = ViewModel.RecipesMain;
			customRecipes = ViewModel.RecipesCustom;
			tabIndex = ViewModel.TabToShow;
		}


        /// <summary>
        /// For example, index 1 shows the second indicator, moves the pager to page 1 and enlarges
        /// the second title. An index matching none of the three values changes nothing.
        /// </summary>
        void selectedTabItem(int indexPage,NonSwipeableViewPager viewPager,View rootView){
			switch (indexPage) {
			case (int)TabRecipesViewModel.IndexToShow.FirstTab:
				showTabIndicator (0);
				viewPager.CurrentItem = 0;
				updateFontByTabSelected (0, rootView);
				break;
			case (int)TabRecipesViewModel.IndexToShow.SecondTab:
				showTabIndicator (1);
				viewPager.CurrentItem = 1;
				updateFontByTabSelected (1,rootView);
				break;
			case (int)TabRecipesViewModel.IndexToShow.ThirdTab:
				showTabIndicator (2);
				viewPager.CurrentItem = 2;
				updateFontByTabSelected (2,rootView);
				break;

			default:
				break;
			}
		}

		/// <summary>
		/// Unselected markers are set to Invisible rather than Gone, so they keep their layout
		/// space and the headers do not shift.
		/// </summary>
		void showTabIndicator(int index){
			switch (index) {
			case (int)TabRecipesViewModel.IndexToShow.FirstTab:
				indicatorTab1.Visibility = ViewStates.Visible;
				indicatorTab2.Visibility = ViewStates.Invisible;
				indicatorTab3.Visibility = ViewStates.Invisible;
				break;
			case (int)TabRecipesViewModel.IndexToShow.SecondTab:
				indicatorTab2.Visibility = ViewStates.Visible;
				indicatorTab1.Visibility = ViewStates.Invisible;
				indicatorTab3.Visibility = ViewStates.Invisible;
				break;
			case (int)TabRecipesViewModel.IndexToShow.ThirdTab:
				indicatorTab3.Visibility = ViewStates.Visible;
				indicatorTab1.Visibility = ViewStates.Invisible;
				indicatorTab2.Visibility = ViewStates.Invisible;
				break;

			default:
				break;
			}
		}

		/// <summary>
		/// The selected title becomes 14 sp bold and the other two become 12 sp light. For example,
		/// index 2 enlarges tab3_title and shrinks the first two titles.
		/// </summary>
		void updateFontByTabSelected(int index,View rootView){
			switch (index) {
			case (int)TabRecipesViewModel.IndexToShow.FirstTab:
				titleTab1.TextSize= 14f;
				ApplyFont(rootView,Resource.Id.tab1_title,TypefaceStyle.Bold );
				titleTab2.TextSize= 12f;
				ApplyFont(rootView,Resource.Id.tab2_title,TypefaceStyle.Light );
				titleTab3.TextSize= 12f;
				ApplyFont(rootView,Resource.Id.tab3_title,TypefaceStyle.Light );
				break;
			case (int)TabRecipesViewModel.IndexToShow.SecondTab:
				titleTab2.TextSize = 14f;
				ApplyFont(rootView,Resource.Id.tab2_title,TypefaceStyle.Bold );
				titleTab1.TextSize = 12f;
				ApplyFont(rootView,Resource.Id.tab1_title,TypefaceStyle.Light );
				titleTab3.TextSize = 12f;
				ApplyFont(rootView,Resource.Id.tab3_title,TypefaceStyle.Light );
				break;
			case (int)TabRecipesViewModel.IndexToShow.ThirdTab:
				titleTab3.TextSize = 14f;
				ApplyFont(rootView,Resource.Id.tab3_title,TypefaceStyle.Bold );
				titleTab1.TextSize = 12f;
				ApplyFont(rootView,Resource.Id.tab1_title,TypefaceStyle.Light );
				titleTab2.TextSize = 12f;
				ApplyFont(rootView,Resource.Id.tab2_title,TypefaceStyle.Light );
				break;

			default:
				break;
			}
		}
			
		/// <summary>
		/// Replaces the view's layout parameters with full width, wrapped height and horizontal
		/// centring, discarding any earlier parameters. The cast only suits a view whose parent is
		/// a LinearLayout.
		/// </summary>
		void alignBottomTextView(TextView textView){
			var param = new LinearLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			param.Gravity = GravityFlags.CenterHorizontal;
			textView.LayoutParameters = param;
		}


		public class TabViewPagerAdapter : FragmentPagerAdapter
		{

			/// <summary>
			/// The titles are resolved once per adapter instance. Count is taken from this array,
			/// so the pager has three pages.
			/// </summary>
			private string[] Titles = new[] { BravedorResources.GetString("TabStandard"), BravedorResources.GetString("TabCustomized") , BravedorResources.GetString("TabScheduled")};

			//pasamos el tabrecipe a esta clase interna
			TabRecipesViewModel viewModel;

			public bool IsMainRecipes;

			public TabViewPagerAdapter (FragmentManager fm,TabRecipesViewModel tabViewModel) : base (fm)
			{
				viewModel = tabViewModel;
			}

			public override Java.Lang.ICharSequence GetPageTitleFormatted (int position)
			{
				// A position outside the Titles array throws an index-out-of-range exception.
				return new Java.Lang.String (this.Titles [position]);
			}

			public override int Count
			{
				get { return this.Titles.Length; }
			}

			/// <summary>
			/// Builds a new fragment each time it is called; FragmentPagerAdapter calls it only for
			/// positions it does not already hold. IsMainRecipes tells RecipesView whether it shows
			/// the standard list (position 0) or the custom list (position 1). Position 2 gets the
			/// scheduled view, and any other position returns null.
			/// </summary>
			public override Android.Support.V4.App.Fragment GetItem (int position)
			{
				switch (position) {
				case 0:
					IsMainRecipes = true;
					return new RecipesView(IsMainRecipes){ ViewModel = viewModel.RecipesMain};
				case 1:
					IsMainRecipes = false;
					return new RecipesView(IsMainRecipes){ ViewModel = viewModel.RecipesCustom};
				case 2:
					return new RecipesScheduledView (){ ViewModel = viewModel.RecipesSchedule};
				default:
					return null;
				}
			}
		}
	}
}
