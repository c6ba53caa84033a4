using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core;

namespace com.bravedor.tallato.Views
{
	/// <summary>
	/// The single swipeable row of one recipe in RecipesViewListModelAdapter: its name on the
	/// front, and the brew, favourite, schedule and delete buttons behind it.
	/// </summary>
	public class RecipesViewDetailsListModelAdapter : BaseAdapter
	{
		private Activity activity;
		private RecipesViewModel viewModel;
		private BindingCollection bindings;

		public IList<RecipesItemViewModel> Items { get; private set; }

		public RecipesViewDetailsListModelAdapter(object target, Activity activity, RecipesViewModel viewModel, RecipesItemViewModel item)
		{
			this.activity = activity;
			this.viewModel = viewModel;
			this.Items = new List<RecipesItemViewModel> { item };
		}

		public override int Count
		{
			get { return Items.Count; }
		}

		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var view = convertView ?? LayoutInflater.From(activity).Inflate(Resource.Layout.RecipesItemY5M, null);
			var item = Items[position];

			// One row, so one collection: rebinding the row releases the earlier bindings first.
			if (bindings != null)
				bindings.RemoveBindings();
			bindings = new BindingCollection(view);

			view.ApplyFont(Resource.Id.recipe_name_text_view, 700);
			view.ApplyFont(Resource.Id.TextViewBrewNow, 700);

			bindings.BindText(Resource.Id.recipe_name_text_view, item.Recipe, () => item.Recipe.Name);
			bindings.BindVisibilityOn(Resource.Id.rv_iv_favorite, item.Recipe, () => item.Recipe.IsFavorite);
			bindings.BindVisibilityOn(Resource.Id.LinearLayoutEditButton, item, () => item.SwipeShowBrew);
			bindings.BindVisibilityOff(Resource.Id.LinearLayoutBrewButton, item, () => item.SwipeShowBrew);
			bindings.BindVisibilityOn(Resource.Id.LinearLayoutDeleteButton, item.Recipe, () => item.Recipe.IsEditedByUser);

			bindings.BindClick(Resource.Id.TextViewBrewNow, viewModel.CommandBrew, item);
			bindings.BindClick(Resource.Id.LinearLayoutFavoriteButton, viewModel.CommandToggleFavorite, item);
			bindings.BindClick(Resource.Id.LinearLayoutScheduledButton, viewModel.CommandSchedule, item);
			bindings.BindClick(Resource.Id.LinearLayoutDeleteButton, viewModel.CommandDelete, item);

			return view;
		}

		protected override void Dispose(bool disposing)
		{
			if (bindings != null)
				bindings.RemoveBindings();

			base.Dispose(disposing);
		}
	}
}
