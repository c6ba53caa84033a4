/*
 * Adapter for recipe rows where each row hosts a SwipeListView fed by a details adapter for that
 * row's item. Swiping right while the item's SwipeShowBrew flag is set runs CommandBrew, and
 * tapping the front view or the image runs CommandEdit. Attach creates a BindingCollection per row
 * view and subscribes swipe handlers; Detach removes those bindings, clears the inner adapter and
 * unsubscribes the named handlers. For main recipe lists the swipe offset leaves 77 dp of the row
 * uncovered from the screen width.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.MobileFramework.Android;

using FortySevenDeg.SwipeListView;

using Android.App;
using Android.Content;
using Android.Support.V4.App;

namespace com.bravedor.tallato.Views
{
	public class RecipesViewListModelAdapter : BaseListViewModelAdapter<RecipesViewModel, RecipesItemViewModel>
	{
		/// <summary>
		/// One collection is created for each row view and kept until that view is detached.
		/// </summary>
		private readonly Dictionary<View, BindingCollection> rowBindings = new Dictionary<View, BindingCollection> ();
		private bool IsMainRecipes;

		private BaseView<RecipesViewModel> baseView;

		public RecipesViewListModelAdapter(object target, Activity activity, RecipesViewModel viewModel, bool IsMainRecipes, BaseView<RecipesViewModel> baseView) : base (target, activity, viewModel)
		{
			this.IsMainRecipes = IsMainRecipes;
			this.baseView = baseView;
		}

		/// <summary>
		/// Every row uses the same layout.
		/// </summary>
		protected override int GetResourceLayoutId(int position) { return Resource.Layout.RecipesViewItem; }

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			return base.GetView (position, convertView, parent);
		}

		override protected void AttachItemTemplateBindings (RecipesItemViewModel item, View view)
		{
			SwipeListView swipeContainer = view.FindViewById<SwipeListView> (Resource.Id.swipeContainer);
			var image = view.FindViewById<ImageView>(Resource.Id.recipeItemImage);
			var bindings = new BindingCollection (view);
			// The indexer replaces any earlier entry for the same view.
			rowBindings [view] = bindings;

			// The swipe handlers below read Items[0] of this adapter as the row's recipe.
			swipeContainer.Adapter = (IListAdapter)new RecipesViewDetailsListModelAdapter (swipeContainer, baseView.Activity, baseView.ViewModel, item);

			swipeContainer.FrontViewClicked += swipeContainer_FrontViewClicked;
			swipeContainer.ItemOpenStarted += swipeContainer_ItemOpenedStarted;
			swipeContainer.ItemOpened += swipeContainer_ItemOpened;

			// Closes the opened item whenever the matching view model item has SwipeShowBrew set,
			// or when it was opened to the right.
			swipeContainer.ItemOpened += (sender, e) => {
				if (baseView.ViewModel.Items [e.Position].SwipeShowBrew){
					swipeContainer.CloseOpenedItems();
				}
				else if (e.ToRight && !baseView.ViewModel.Items[e.Position].SwipeShowBrew){
					swipeContainer.CloseOpenedItems();
				}
			};

			bindings.BindImage (image, item.Recipe.RecipeType, "RecipeTypeID", x => Utils.GetRecipeImage ((RecipeTypeEnum)x, activity.Resources));

			bindings.BindClick(image, baseView.ViewModel.CommandEdit, item);

			// Only main recipe lists get the offset.
			if(IsMainRecipes)
				setOffsetSwipe (swipeContainer);
		}

		override protected void DetachItemTemplateBindings (RecipesItemViewModel item, View view)
		{
			BindingCollection rowBinding;
			// A view with no stored collection still has its swipe list cleared below.
			if (rowBindings.TryGetValue (view, out rowBinding))
			{
				rowBinding.RemoveBindings();
				rowBindings.Remove (view);
			}

			SwipeListView swipeContainer = view.FindViewById<SwipeListView> (Resource.Id.swipeContainer);
			swipeContainer.Adapter = null;

			swipeContainer.FrontViewClicked -= swipeContainer_FrontViewClicked;
			swipeContainer.ItemOpenStarted -= swipeContainer_ItemOpenedStarted;
			swipeContainer.ItemOpened -= swipeContainer_ItemOpened;
		}

		void swipeContainer_ItemOpenedStarted (object sender, SwipeListViewOpenStartedEventArgs e)
		{
			SwipeListView swipeListView = (SwipeListView)sender;
			RecipesViewDetailsListModelAdapter listAdapter = swipeListView.Adapter as RecipesViewDetailsListModelAdapter;

			// Records the swipe direction so swipe_ItemOpened can tell whether a brew applies.
			listAdapter.Items [0].SwipeShowBrew = e.Right ? true : false;

			swipeListView.CloseOpenedItems ();
		}

		void swipeContainer_ItemOpened (object sender, SwipeListViewOpenedEventArgs e)
		{
			SwipeListView listView = (SwipeListView)sender;
			var listAdapter = listView.Adapter as RecipesViewDetailsListModelAdapter;

			RecipesItemViewModel item = listAdapter.Items [0];
			// Brews only on a right opening after swipeContainer_ItemOpenedStarted set the flag;
			// either way nothing else changes here.
			if (e.ToRight && item.SwipeShowBrew) {
				baseView.ViewModel.CommandBrew.Execute (item);
				listView.CloseOpenedItems ();
			}
		}

		void swipeContainer_FrontViewClicked (object sender, SwipeListViewClickedEventArgs e)
		{
			var listAdapter = ((SwipeListView)sender).Adapter as RecipesViewDetailsListModelAdapter;

			// Edits the row's single recipe, the same command the image click runs.
			baseView.ViewModel.CommandEdit.Execute (listAdapter.Items [0]);
		}

		public void setOffsetSwipe(SwipeListView swipeContainer){
			var DetailsLayoutSize_dp = 77;

			var COLS = 1;

			var screenWidth = baseView.Resources.DisplayMetrics.WidthPixels;
			// Example: 1080 px wide at density 3.0 gives 77 × 3 = 231 px, so the offset is 1080 −
			// 231 = 849 px.
			swipeContainer.SetOffsetLeft (screenWidth - (pxFromDp(DetailsLayoutSize_dp) * COLS));
		}

		public float pxFromDp(float dp)
		{
			// Converts density-independent pixels to physical pixels, e.g. 77 dp at density 2.0 is
			// 154 px.
			float density = baseView.Resources.DisplayMetrics.Density;
			return dp * density;
		}

	}
}
