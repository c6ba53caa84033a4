/*
 * Shows a list of coffee recipes in a swipeable Android list and turns user gestures into
 * view-model commands. SetupView finds the list and the empty-state label, and ApplyBindings then
 * attaches a row adapter, swipe and click handlers, and a binding that opens a time picker for
 * scheduling. Swiping a row right brews it, tapping the row front edits it, and the row buttons
 * for favorite, schedule and delete run their own commands. The per-row SwipeShowBrew flag is set
 * when a swipe starts, and the handlers and row bindings read it. RemoveBindings undoes the
 * adapter and the named handlers that ApplyBindings attached.
 */
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Bindings;
using Android.Widget;
using FortySevenDeg.SwipeListView;
using System;
using Newtonsoft.Json;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Support.V7.Widget;
using Android.OS;
using System.Collections.Generic;
using GALVEFEN.MobileFramework;
using Android.Graphics;
using Android.Content.Res;

namespace com.bravedor.tallato
{
	public class RecipesY5MView : BaseView<RecipesViewModel>
	{
		SwipeListView ctlList;
		TextView emptyLabel;
		/// <summary>
		/// Set only by the bool constructor; when true, SetupView gives the list a left swipe
		/// offset.
		/// </summary>
		bool isMainRecipes;

		public bool ScheduleTimerPickerVisible { get; set; }

		public RecipesY5MView(bool IsMainRecipes)
			: base(Resource.Layout.RecipesY5M)
		{
			this.isMainRecipes = IsMainRecipes;
		}

		/// <summary>
		/// Leaves isMainRecipes false, so a view built this way gets no swipe offset.
		/// </summary>
		public RecipesY5MView(IntPtr javaReference, JniHandleOwnership transfer) : base(Resource.Layout.RecipesY5M)
		{

		}

		protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = base.SetupView(inflater, container, savedInstanceState);

			this.ctlList = view.FindViewById<SwipeListView>(Resource.Id.recipes_list);
			this.emptyLabel = view.FindViewById<TextView>(Resource.Id.recipes_help_empty);

			// The offset depends on ctlList, so it has to be set after the FindViewById above.
			if (this.isMainRecipes)
			{
				setOffsetSwipe();
			}

			return view;
		}

		/// <summary>
		/// The row adapter needs ViewModel, so the list is wired here rather than in SetupView.
		/// </summary>
		protected override void ApplyBindings()
		{
			base.ApplyBindings();
			ViewModel.PropertyChanged += ViewModel_PropertyChanged;

			this.ctlList.Adapter = new ListViewModelAdapter(this.ctlList, this.Activity, this.ViewModel);

			this.ctlList.FrontViewClicked += CtlList_FrontViewClicked;
			this.ctlList.ItemOpenStarted += CtlList_ItemOpenedStarted;
			this.ctlList.ItemOpened += CtlList_ItemOpened;

			// This second ItemOpened handler runs alongside CtlList_ItemOpened. A row opened in
			// brew mode, or any row opened to the right, is closed again. Only a left open while
			// SwipeShowBrew is false stays open.
			this.ctlList.ItemOpened += (sender, e) =>
			{
				if (ViewModel.Items[e.Position].SwipeShowBrew)
				{
					ctlList.CloseOpenedItems();
					return;
				}
				if (e.ToRight && !this.ViewModel.Items[e.Position].SwipeShowBrew) // altrimenti viene aperta perchè è stato modificato il background del fronte
				{
					ctlList.CloseOpenedItems();
				}
			};

			// Each time ShowScheduleTimePicker changes on the view model, the new value is passed
			// to ShowScheduleTimePicker below.
			Bindings.Bind(this.GetView(), ViewModel, nameof(ViewModel.ShowScheduleTimePicker), BindingAdapterBase.Create<bool>(this.Activity, this, () => ScheduleTimerPickerVisible, typeof(BindingAdapterBase), v => { return ShowScheduleTimePicker((bool)v); }, null));
			// This is worked out once, from the adapter's count at binding time.
			this.emptyLabel.Visibility = this.ctlList.Adapter.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
		}

		bool ShowScheduleTimePicker(bool show)
		{
			if (show)
			{
				// The AlarmTime the user picks is passed to CommandScheduleRecipeExtended as both
				// arguments of TryExecuteCommand.
				RadialTimePickerDialogCustom.NewWithAlarmTime(at =>
				{
					((ViewModel as RecipesViewModel).CommandScheduleRecipeExtended as Command<AlarmTime>).TryExecuteCommand(at, at);
				}).Show(FragmentManager, null);
			}
			// Returns true whether or not a dialog was shown.
			return true;
		}

		/// <summary>
		/// Records the swipe direction on the row before it opens. The row bindings use
		/// SwipeShowBrew to show either the edit button layout or the brew button layout.
		/// </summary>
		private void CtlList_ItemOpenedStarted(object sender, SwipeListViewOpenStartedEventArgs e)
		{
			this.ViewModel.Items[e.Position].SwipeShowBrew = e.Right;
			this.ctlList.CloseOpenedItems();
		}

		/// <summary>
		/// Brews only when the row opened to the right and the swipe started to the right, then
		/// closes the row.
		/// </summary>
		private void CtlList_ItemOpened(object sender, SwipeListViewOpenedEventArgs e)
		{
			if (e.ToRight && this.ViewModel.Items[e.Position].SwipeShowBrew) // altrimenti viene aperta perchè è stato modificato il background del fronte
			{
				var item = this.ViewModel.Items[e.Position];
				if (item != null)
				{
					ViewModel.CommandBrew.Execute(item);
				}
				this.ctlList.CloseOpenedItems();
			}
		}

		/// <summary>
		/// Tapping the visible front of a row runs the edit command for the item at that position.
		/// </summary>
		private void CtlList_FrontViewClicked(object sender, SwipeListViewClickedEventArgs e)
		{
			var item = this.ViewModel.Items[e.Position];
			ViewModel.CommandEdit.Execute(item);
		}

		private class ListViewModelAdapter : BaseListViewModelAdapter<RecipesViewModel, RecipesItemViewModel>
		{
			/// <summary>
			/// Keyed by row view, so a recycled view reuses its BindingCollection. Each entry lives
			/// from AttachItemTemplateBindings until DetachItemTemplateBindings.
			/// </summary>
			private Dictionary<View, BindingCollection> bindingDictionary = new Dictionary<View, BindingCollection>();

			public ListViewModelAdapter(object target, Activity activity, RecipesViewModel viewModel) :
				base(target, activity, viewModel)
			{
			}

			protected override int GetResourceLayoutId(int position)
			{
				return Resource.Layout.RecipesItemY5M;
			}

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				return base.GetView(position, convertView, parent);
			}

			protected override void AttachItemTemplateBindings(RecipesItemViewModel item, View view)
			{
				// The numbers are font weights, with 700 for bold and 500 for medium.
				ApplyFont(view, Resource.Id.recipe_name_text_view, 700); // Bold
				ApplyFont(view, Resource.Id.recipeswatch_coffee_amount, 500);
				ApplyFont(view, Resource.Id.recipeswatch_milk_amount, 500);
				ApplyFont(view, Resource.Id.recipeswatch_temp_amount, 500);
				ApplyFont(view, Resource.Id.tallato_myillyalways, 500);
				ApplyFont(view, Resource.Id.TextViewBrewNow, 700);

				var imgRecipe = view.FindViewById<ImageView>(Resource.Id.img_recipe);
				var imgMilk = view.FindViewById<ImageView>(Resource.Id.img_milk);
				var imgWater = view.FindViewById<ImageView>(Resource.Id.img_water);

				// The three image slots are filled from left to right.
				List<ImageView> imageOrderToInsert = new List<ImageView>();

				imageOrderToInsert.Add(imgRecipe);
				imageOrderToInsert.Add(imgMilk);
				imageOrderToInsert.Add(imgWater);

				// Holds four flags in the order coffee, milk, temperature, water. This matches the
				// index cases in applyImageByType.
				List<bool> orderToInsertVisibility = new List<bool>();

				orderToInsertVisibility.Add(item.Recipe.RecipeType.RequiresCoffee);
				orderToInsertVisibility.Add(item.Recipe.RecipeType.RequiresMilk);
				orderToInsertVisibility.Add(item.Recipe.RecipeType.RequiresCoffeeTemperature);
				orderToInsertVisibility.Add(item.Recipe.RecipeType.RequiresWater);

				BindingCollection bindingCollection;

				// A view that already has bindings keeps its collection, so a recycled row does
				// not get a second one.
				if (!this.bindingDictionary.TryGetValue(view, out bindingCollection))
				{
					bindingCollection = new BindingCollection(view);
					this.bindingDictionary.Add(view, bindingCollection);
				}

				bindingCollection
					.BindText(Resource.Id.recipe_name_text_view,
						   item.Recipe,
						   () => item.Recipe.Name);

				bindingCollection
					.BindImage(view.FindViewById<ImageView>(Resource.Id.img_recipetype),
								item.Recipe.RecipeType,
								nameof(item.Recipe.RecipeType.RecipeTypeID),
								x => { return Utils.GetRecipeImage((RecipeTypeEnum)x, activity.Resources); });

				setImageRecipes(imageOrderToInsert, orderToInsertVisibility, item);

				bindingCollection
				  .BindVisibilityOn(Resource.Id.rv_iv_favorite, item.Recipe, () => item.Recipe.IsFavorite);

				bindingCollection
				  .BindVisibilityOn(Resource.Id.text_recipe_place_favourite, item.Recipe, () => item.Recipe.IsFavorite);

				// The edit layout shows while SwipeShowBrew is true, and the brew layout just
				// below shows while it is false.
				bindingCollection
				  .BindVisibilityOn(Resource.Id.LinearLayoutEditButton, item, () => item.SwipeShowBrew);

				bindingCollection
				  .BindVisibilityOff(Resource.Id.LinearLayoutBrewButton, item, () => item.SwipeShowBrew);

				bindingCollection.BindClick(Resource.Id.TextViewBrewNow, viewModel.CommandBrew, item);
				bindingCollection.BindClick(Resource.Id.LinearLayoutFavoriteButton, viewModel.CommandToggleFavorite, item);

				bindingCollection.BindClick(Resource.Id.LinearLayoutScheduledButton, viewModel.CommandSchedule, item);
				bindingCollection.BindClick(Resource.Id.LinearLayoutDeleteButton, viewModel.CommandDelete, item);
				// The delete button shows only for recipes the user has edited.
				bindingCollection
					.BindVisibilityOn(Resource.Id.LinearLayoutDeleteButton, item.Recipe, () => item.Recipe.IsEditedByUser);

			}

			/// <summary>
			/// The dictionary indexer throws if the view was never attached, so this must be paired
			/// with AttachItemTemplateBindings.
			/// </summary>
			protected override void DetachItemTemplateBindings(RecipesItemViewModel item, View view)
			{
				this.bindingDictionary[view].RemoveBindings();
				this.bindingDictionary.Remove(view);
			}

			/// <summary>
			/// Fills the slots in order with the images whose flag is true, then clears the slots
			/// left over. Take a recipe that needs only milk and water: j=1 puts milk in slot 0,
			/// j=3 puts water in slot 1, and slot 2 is set to null.
			/// </summary>
			public void setImageRecipes(List<ImageView> listImageView, List<bool> orderToInsertVisibility, RecipesItemViewModel item)
			{
				var i = 0;

				for (var j = 0; j < 4; j++)
				{
					if (orderToInsertVisibility[j])
					{
						applyImageByType(listImageView[i], j, item);
						i++;
					}
				}

				for (; i < listImageView.Count; i++)
				{
					listImageView[i].SetImageDrawable(null);
				}
			}

			/// <summary>
			/// The index is the flag position, not the slot position. The last argument to each
			/// Utils call is false only in RecipesInStock_Mode.
			/// </summary>
			public void applyImageByType(ImageView image, int index, RecipesItemViewModel item)
			{
				switch (index)
				{
					case 0:
						var coffeeImagep = Utils.GetCoffeeQuantityImage(item.Recipe.CoffeeQuantity, activity.Resources, viewModel.GetShowMode != RecipesViewModel.ShowMode.RecipesInStock_Mode);
						image.SetImageBitmap(coffeeImagep);
						break;
					case 1:
						var milkImagep = Utils.GetMilkQuantityImage(item.Recipe.MilkQuantity, activity.Resources, viewModel.GetShowMode != RecipesViewModel.ShowMode.RecipesInStock_Mode);
						image.SetImageBitmap(milkImagep);
						break;
					case 2:
						var coffeeTempImage = Utils.GetCoffeeTemperatureImage(item.Recipe.CoffeeTemperature, activity.Resources, viewModel.GetShowMode != RecipesViewModel.ShowMode.RecipesInStock_Mode);
						image.SetImageBitmap(coffeeTempImage);
						break;
					case 3:
						var waterImagep = Utils.GetWaterQuantityImage(item.Recipe.WaterQuantity, activity.Resources, viewModel.GetShowMode != RecipesViewModel.ShowMode.RecipesInStock_Mode);
						image.SetImageBitmap(waterImagep);
						break;
				}
			}
		}

		public override void OnNavigatedTo(string sourcePage, IDictionary<string, string> sourceArguments)
		{
			base.OnNavigatedTo(sourcePage, sourceArguments);
		}

		/// <summary>
		/// Sets the left offset to the screen width minus 77 dp. On a screen 1080 px wide with
		/// density 3, that is 1080 - 231 = 849 px.
		/// </summary>
		public void setOffsetSwipe()
		{
			var recipeName = 77;
			var idMyCups = 1;
			var displayLength = this.Resources.DisplayMetrics.WidthPixels;
			this.ctlList.SetOffsetLeft(displayLength - pxFromDp(recipeName) * idMyCups);
		}

		/// <summary>
		/// Converts density-independent pixels to physical pixels, so 77 dp at density 2 gives 154
		/// px.
		/// </summary>
		public float pxFromDp(float dp)
		{
			return dp * Resources.DisplayMetrics.Density;
		}

		/// <summary>
		/// When the Items list is replaced, open rows are closed, since their positions may point
		/// to different recipes.
		/// </summary>
		private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(this.ViewModel.Items))
			{
				this.ctlList.CloseOpenedItems();
			}
		}

		/// <summary>
		/// Clears the adapter and the named handlers and the PropertyChanged handler that
		/// ApplyBindings attached.
		/// </summary>
		protected override void RemoveBindings()
		{
			base.RemoveBindings();
			this.ctlList.Adapter = null;
			this.ctlList.FrontViewClicked -= CtlList_FrontViewClicked;
			this.ctlList.ItemOpenStarted -= CtlList_ItemOpenedStarted;
			this.ctlList.ItemOpened -= CtlList_ItemOpened;
			ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
		}
	}
}
