namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Windows.Input;
	using System.Linq;
	using System.Threading.Tasks;

    public class RecipesViewModel : BaseListViewModel<RecipesItemViewModel>
	{
		/// <summary>
		/// Mode
		/// </summary>
		public enum ShowMode { All, Favorites, Recents, Main, Custom, RecipesInStock_Mode };

		#region PROPERTIES

		int descalingLevel;

		/// <summary>
		/// Gets the command edit.
		/// </summary>
		/// <value>
		/// The command edit.
		/// </value>
		public ICommand CommandEdit { get; private set; }

		/// <summary>
		/// Gets the command brew.
		/// </summary>
		/// <value>
		/// The command brew.
		/// </value>
		public ICommand CommandBrew { get; private set; }

		/// <summary>
		/// Gets the command toggle favorite.
		/// </summary>
		/// <value>
		/// The command toggle favorite.
		/// </value>
		public ICommand CommandToggleFavorite { get; private set; }

		/// <summary>
		/// Gets the command delete.
		/// </summary>
		/// <value>
		/// The command delete.
		/// </value>
		public ICommand CommandDelete { get; private set; }

		/// <summary>
		/// Gets the command schedule.
		/// </summary>
		/// <value>
		/// The command schedule.
		/// </value>
		public ICommand CommandSchedule { get; private set; }
        /// <summary>
        /// Gets the command schedule recipe.
        /// </summary>
        [Obsolete]
		public ICommand CommandScheduleRecipe { get; private set; }
		
		/// <summary>
		/// Gets the command schedule extended.
		/// </summary>
		/// <value>
		/// The command schedule extended.
		/// </value>
		public ICommand CommandScheduleRecipeExtended { get; private set; }

		/// <summary>
		/// Gets or sets the command toggle on off.
		/// </summary>
		/// <value>
		/// The command
		/// </value>
		public ICommand CommandToggleOnOff { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [show schedule time picker].
		/// </summary>
		/// <value>
		///   <c>true</c> if [show schedule time picker]; otherwise, <c>false</c>.
		/// </value>
		public bool ShowScheduleTimePicker { get; set; }

		#endregion

		#region CONSTRUCTORS

		/// <summary>
		/// Construye una instancia de <see cref="RecipesViewModel"/>.
		/// </summary>
		public RecipesViewModel()
			: this(ShowMode.All)
		{
			// The chained constructor already starts this read, so the parameterless path requests
			// the threshold twice.
			GetMachineInfo();
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="RecipesViewModel"/> class.
		/// </summary>
		/// <param name="mode">The mode.</param>
		public RecipesViewModel(ShowMode mode)
			: base(BravedorResources.GetString("NavBar_Home"), "menu", "menu", new BaseViewModel.RightButtonsConfig { RightButton1Image = "power_button" }, subTitleVisibility: true)
		{
			// Custom and Main have no menu entry of their own, so the context menu shows All for
			// them.
			switch(mode)
			{
				case ShowMode.Recents: RecipesContextMenuViewModel.SetItemSelected(RecipesContextMenuItemSelected.Recents); break;
				case ShowMode.Favorites: RecipesContextMenuViewModel.SetItemSelected(RecipesContextMenuItemSelected.Favorites); break;
				case ShowMode.Custom:
				case ShowMode.Main:
				case ShowMode.All:
				default: RecipesContextMenuViewModel.SetItemSelected(RecipesContextMenuItemSelected.All); break;
			}

			this.mode = mode;

			CommandEdit = CreateCommand<RecipesItemViewModel>(obj => Edit(obj));
			CommandBrew = CreateCommand<RecipesItemViewModel>(obj => Brew(obj));
			CommandToggleFavorite = CreateCommand<RecipesItemViewModel>(obj => ToggleFavorite(obj));
			CommandDelete = CreateCommand<RecipesItemViewModel>(obj => Delete(obj));
			CommandSchedule = CreateCommand<RecipesItemViewModel>(obj => Schedule(obj));
			CommandScheduleRecipe = CreateCommand<DateTime>(dt => ScheduleRecipe(dt));
			CommandScheduleRecipeExtended = CreateCommand<AlarmTime>(at => ScheduleRecipeExtended(at));
			CommandToggleOnOff = CreateCommand(async () =>
				{
					await ToggleOnOff();
				});

			// The list rebuilds whenever the shared recipe collection changes; Dispose removes
			// this handler so the singleton does not keep the view model alive.
			AppContext.Instance.RecipesChanged += RecipesChanged;

			SetItems(this.mode);
			// The power button is shown only if the machine was connected at construction; it is
			// not updated later here.
			NavigationBar.RightButton1Visible = AppContext.Instance.MachineManager.IsConnected;
			NavigationBar.RightButton1Tapped = CommandToggleOnOff;
			// The threshold is fetched without awaiting, so until it arrives DescalingLevel is 0
			// and Brew skips the descaling dialog.
			GetMachineInfo();
		}

		async Task ToggleOnOff()
		{
			// The branch follows the state cached in the manager, so a stale IsTurnedOn sends the
			// opposite command.
			if (AppContext.Instance.MachineManager.IsTurnedOn)
			{
				await AppContext.Instance.MachineManager.TurnOffAsync();
			}
			else
			{
				await AppContext.Instance.MachineManager.TurnOnAsync();
			}
		}

		void RecipesChanged(object sender, EventArgs e)
		{
			SetItems(mode);
		}

		#endregion
		#region COMMANDS EXECUTION

		/// <summary>
		/// Edits the selected recipe
		/// </summary>
		/// <param name="item"></param>
		void Edit(RecipesItemViewModel item)
		{
			ItemSelected = item;

			var recipeViewModel = new RecipeViewModel(item.Recipe);
			AppContext.Instance.NavigationManager.NavigateModalTo<RecipeGeneralViewModel>("Recipe", new RecipeGeneralViewModel(recipeViewModel));
		}


		/// <summary>
		/// Brews the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		void Brew(RecipesItemViewModel item)
		{
			// Brewing is held back by the descaling dialog only when the threshold read from the
			// machine is above 80 and the connected machine is not the one named "Simulator"; at
			// 80 or below the brew screen opens directly.
			if (DescalingLevel > 80 && AppContext.Instance.DataMachine.OriginalName != "Simulator")
			{
				ShowDialogDescaling(item.Recipe);
			}
			else
			{
				AppContext.Instance.NavigateModalToBrewAsync(item.Recipe);
			}
		}

		/// <summary>
		/// Toggles the favorite.
		/// </summary>
		/// <param name="item">The item.</param>
		async Task ToggleFavorite(RecipesItemViewModel item)
		{
			item.Recipe.IsFavorite = !item.Recipe.IsFavorite;
			await item.Recipe.UpdateAsync(AppContext.Instance.Database);
		}

		/// <summary>
		/// Deletes the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		async Task Delete(RecipesItemViewModel item)
		{
			var recipe = item.Recipe;

			// Only user-edited recipes may be deleted; built-in ones get an error message and
			// stay.
			if (!recipe.IsEditedByUser)
			{
				await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("Error_RecipesCannotBeDeleted"));
				return;
			}

			var conf = await AppContext.Instance.ShowQuestionAsync(BravedorResources.GetString("Question_DeleteRecipe"), BravedorResources.GetString("Command_Cancel"), BravedorResources.GetString("Command_Delete"));
			if (conf)
			{
				await AppContext.Instance.DeleteRecipeAsync(recipe);
				// The list is rebuilt straight after deletion rather than waiting for
				// RecipesChanged.
				SetItems(mode);
			}
		}

		/// <summary>
		/// Schedules the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		async Task Schedule(RecipesItemViewModel item)
		{
            // The picker flag is raised only for the property-changed notification and then
            // lowered again, so each Schedule call signals the view once without leaving the flag
            // set for the next one.
            ShowScheduleTimePicker = true;
            // The item is remembered here because the scheduling commands receive only a time and
            // must look up the recipe from this field.
            recipeItemToSchedule = item;
			NotifyPropertyChanged("ShowScheduleTimePicker");
            ShowScheduleTimePicker = false;
		}

		private RecipesItemViewModel recipeItemToSchedule;
		
		void ScheduleRecipe(object param)
		{
            var alarmDateTime = (DateTime)param;

            // This assumes Schedule ran first; if no item was remembered, reading its Recipe
            // throws.
            var recipeScheduled = new RecipesScheduledViewModel(alarmDateTime, recipeItemToSchedule.Recipe);
            AppContext.Instance.NavigationManager.NavigateTo<RecipesScheduledViewModel>("RecipesScheduled", recipeScheduled);
        }

		void ScheduleRecipeExtended(AlarmTime param)
		{
			// Scheduling commands can fire before any item was chosen through Schedule; without a
			// remembered item there is no recipe to schedule, so nothing happens.
			if (recipeItemToSchedule == null)
				return;

			var recipesScheduledModel = new RecipeScheduled(param.TimeOfDay, 
														recipeItemToSchedule.Recipe.Name, 
														recipeItemToSchedule.Recipe.RecipeID)
			{
				Active = true,
				Repeat = param.Repeat,
				ActiveMon = param.Mon,
				ActiveTue = param.Tue,
				ActiveWed = param.Wed,
				ActiveThu = param.Thu,
				ActiveFri = param.Fri,
				ActiveSat = param.Sat,
				ActiveSun = param.Sun,
			};

			// The new alarm starts active and copies the repeat flag and each weekday flag from
			// the picker, and is shown on the third tab of the recipes page.
			var tabRecipesViewModel = new TabRecipesViewModel(TabRecipesViewModel.IndexToShow.ThirdTab)
			{
				RecipesSchedule = new RecipesScheduledViewModel(recipesScheduledModel)
			};

			AppContext.Instance.NavigationManager.NavigateTo<TabRecipesViewModel>("Recipes", tabRecipesViewModel);
		}

		void SetItems(ShowMode mode)
		{
			switch(mode)
			{
				case ShowMode.Main:
					// Main and Custom split the recipes on IsEditedByUser, and every mode orders
					// by RecipeID, so the list order stays stable across refreshes.
					Items = AppContext.Instance.Recipes.Where(x => !x.IsEditedByUser).OrderBy(x => x.RecipeID).Select(x => new RecipesItemViewModel(x)).ToList();
					break;
				case ShowMode.Custom:
					Items = AppContext.Instance.Recipes.Where(x => x.IsEditedByUser).OrderBy(x => x.RecipeID).Select(x => new RecipesItemViewModel(x)).ToList();
					break;
				default:
					// All, Favorites and Recents share this filter; IsVisible reads the mode
					// field, not the argument, so both must agree.
					Items = AppContext.Instance.Recipes.Where(x => IsVisible(x)).OrderBy(x => x.RecipeID).Select(x => new RecipesItemViewModel(x)).ToList();
					break;
			}
		}

		bool IsVisible(Recipe recipe)
		{
			bool visible = false;

			switch (mode)
			{
				case ShowMode.All:
					visible = true;
					break;
				case ShowMode.Favorites:
					visible = recipe.IsFavorite;
					break;
				case ShowMode.Recents:
					// A recipe never brewed has no time, which becomes DateTime.MinValue and is
					// filtered out; otherwise it counts as recent when brewed within the last 24
					// hours in UTC, so stored brewing times must be UTC too.
					visible = (recipe.LastBrewingTime.GetValueOrDefault() >= DateTime.UtcNow.AddDays(-1.0d));
					break;
				// Main and Custom never reach this switch through SetItems; any other value shows
				// nothing.
				default:
					visible = false;
					break;
			}

			return visible;
		}

		#endregion

		#region INTERFACE

		public ShowMode mode;
		/// <summary>
		/// Sets page show mode (mode ALL / FAVORITES / SHOWS ONLY recipes)
		/// </summary>
		/// <value>
		/// The get show mode.
		/// </value>
		public ShowMode GetShowMode
		{
			get
			{
				return this.mode;
			}
			set
			{
				// Setting the mode does not rebuild Items; the list keeps its old filter until
				// SetItems runs again.
				if (mode == value)
					return;

				mode = value;
			}
		}

        public int DescalingLevel
        {
            get
            {
                return descalingLevel;
            }
            set
            {
                if (descalingLevel == value)
                    return;

                descalingLevel = value;
           }
        }


        /// <summary>
        /// Disposes the data context.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            AppContext.Instance.RecipesChanged -= RecipesChanged;
        }

        async Task GetMachineInfo()
        {
            var ct = new CancellationToken(false);
            var machine = AppContext.Instance.DataMachine;
            this.DescalingLevel = await AppContext.Instance.MachineManager.GetMachineDecalcifyThreshold(machine, ct);
        }

        async Task ShowDialogDescaling(Recipe recipe)
        {
			await AppContext.Instance.NavigationManager.OpenDialog<DialogDescalingViewModel>("DialogDescaling", new DialogDescalingViewModel(recipe, BravedorResources.GetString("DialogDescalingTitle"), BravedorResources.GetString("DialogDescalingText"), DescalingLevel));
        }

        #endregion
    }
}
