/*
 * Backs the screen that lists scheduled recipes, built from the shared
 * AppContext.Instance.RecipesScheduled collection. Either constructor marks Scheduled in the
 * recipes context menu, may add a new schedule, wires the delete, expand and collapse commands,
 * and then builds the item list. Adding a schedule appends it to the shared collection and inserts
 * it into the app database. Deleting asks for confirmation, removes the schedule through
 * AppContext, cancels its weekday alarms and rebuilds the list. The toolbar buttons open recipe
 * search or the recipes context menu.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Services;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class RecipesScheduledViewModel : BaseListViewModel<RecipesScheduledItemViewModel>
	{
		public ICommand CommandDelete { get; private set; }
		public ICommand CommandExpand { get; private set; }
		public ICommand CommandCollapse { get; private set; }

		public RecipesScheduledViewModel() : this(null)
		{
		}

		/// <summary>
		/// The search button awaits the search dialog and opens the chosen recipe modally only when
		/// the dialog reports IsOk.
		/// </summary>
		public RecipesScheduledViewModel(RecipeScheduled recipeScheduled)
					: base(BravedorResources.GetString("NavBar_Scheduled"), "menu", "menu",
					new BaseViewModel.RightButtonsConfig
					{
						RightButton2Image = "search",
						RightButton2TapAction = async () =>
						{
							var vm = await AppContext.Instance.NavigationManager.OpenDialog<RecipeSearchViewModel>("RecipeSearch", new RecipeSearchViewModel());
							if (vm.IsOk)
							{
								await AppContext.Instance.NavigationManager.NavigateModalTo<RecipeGeneralViewModel>("Recipe", new RecipeGeneralViewModel(new RecipeViewModel(vm.SelectedRecipe)));
							}
						},
						RightButton3Image = "filter",
						RightButton3TapAction = () =>
						{
							AppContext.Instance.NavigationManager.OpenContextMenu("RecipesContextMenu");
						},
					}, enableSwipeMenu: true, enableEditButton: false)
		{
			RecipesContextMenuViewModel.SetItemSelected(RecipesContextMenuItemSelected.Scheduled);

			// A null schedule, as the parameterless constructor passes, leaves only the existing
			// schedules to show.
			if (recipeScheduled != null)
			{
				AddRecipeToScheduler(recipeScheduled);
			}

			CommandDelete = CreateCommand<RecipesScheduledItemViewModel>(obj =>
			{
				Delete(obj);
			});

			CommandExpand = CreateCommand<RecipesScheduledItemViewModel>(obj =>
			{
				Expand(obj);
			});

			CommandCollapse = CreateCommand<RecipesScheduledItemViewModel>(obj =>
			{
				Collapse(obj);
			});

			// Runs last so the list includes a schedule just added, which reaches the shared
			// collection before any awaited database work.
			SetItems();
		}

		[Obsolete]
		public RecipesScheduledViewModel(DateTime? recipeTime, Recipe recipe)
					: base(BravedorResources.GetString("NavBar_Scheduled"), "menu", "menu",
					new BaseViewModel.RightButtonsConfig
					{
						RightButton2Image = "search",
						RightButton2TapAction = async () =>
						{
							var vm = await AppContext.Instance.NavigationManager.OpenDialog<RecipeSearchViewModel>("RecipeSearch", new RecipeSearchViewModel());
							if (vm.IsOk)
							{
								await AppContext.Instance.NavigationManager.NavigateModalTo<RecipeGeneralViewModel>("Recipe", new RecipeGeneralViewModel(new RecipeViewModel(vm.SelectedRecipe)));
							}
						},
						RightButton3Image = "filter",
						RightButton3TapAction = () =>
						{
							AppContext.Instance.NavigationManager.OpenContextMenu("RecipesContextMenu");
						},
					}, enableSwipeMenu: true, enableEditButton: false)
		{
			RecipesContextMenuViewModel.SetItemSelected(RecipesContextMenuItemSelected.Scheduled);

			// A time and a recipe are both required; if either is missing, nothing is added.
			if (recipeTime.HasValue && recipe != null)
			{
				AddRecipeToScheduler(recipeTime, recipe);
			}

			CommandDelete = CreateCommand<RecipesScheduledItemViewModel>(obj =>
			{
				Delete(obj);
			});

			CommandExpand = CreateCommand<RecipesScheduledItemViewModel>(obj =>
			{
				Expand(obj);
			});

			CommandCollapse = CreateCommand<RecipesScheduledItemViewModel>(obj =>
			{
				Collapse(obj);
			});

			SetItems();
		}

		[Obsolete]
		private async Task AddRecipeToScheduler(DateTime? recipeTime, Recipe recipe)
		{
			// Converts the time and recipe into a RecipeScheduled and reuses the main add path.
			RecipeScheduled rs = new RecipeScheduled(recipeTime.Value, recipe.Name, recipe.RecipeID);
			await AddRecipeToScheduler(rs);
		}

		private async Task AddRecipeToScheduler(RecipeScheduled rs)
		{
			AppContext.Instance.RecipesScheduled.Add(rs);
			await rs.InsertAsync(AppContext.Instance.Database);
		}

		private void SetItems()
		{
			// Replaces Items with new wrappers over the shared collection, so each call reflects
			// its current contents.
			this.Items = AppContext.Instance.RecipesScheduled.Select(x => new RecipesScheduledItemViewModel(x)).ToList();
		}

		private async Task Delete(RecipesScheduledItemViewModel item)
		{
			var answer = await AppContext.Instance.ShowQuestionAsync(BravedorResources.GetString("Question_DeleteSchedule"), BravedorResources.GetString("Command_Cancel"), BravedorResources.GetString("Command_Delete"));
			// Nothing changes unless the question returns true.
			if (answer)
			{
				await AppContext.Instance.DeleteRecipeScheduledAsync(item.RecipeScheduled);
				// If this is null, the alarm loop and the empty-list cleanup are skipped, but the
				// schedule is still deleted and the list rebuilt.
				var alarmManager = GALVEFEN.MobileFramework.Services.ServiceManager.GetService<GALVEFEN.MobileFramework.IAlarmManagerService>();
				// Its alarms were set per day as OriginalRecipeID*100+day; they are cancelled before
				// SetItems re-arms the remaining schedules.
				for (int day = 0; day < 7 && alarmManager != null; day++)
					alarmManager.RemoveScheduleDailyAlarm(item.RecipeScheduled.OriginalRecipeID * 100 + day);
				this.SetItems();
				if (alarmManager != null)
				{
					// After the last schedule is removed, the service's remove-all call also runs.
					if (this.Items.Count == 0)
					{
						alarmManager.RemoveAllScheduleDailyAlarm();
					}
				}
			}
		}

		private void Expand(RecipesScheduledItemViewModel item)
		{
			// Only sets the item's Collapsed flag; Collapse sets it back to true.
			item.Collapsed = false;
		}

		private void Collapse(RecipesScheduledItemViewModel item)
		{
			item.Collapsed = true;
		}
	}
}
