using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    /// <summary>
    /// ViewModel of recipe edit screen.
    /// </summary>
    public class RecipeEditViewModel : BaseViewModel
    {
        #region Private fields

        /// <summary>
        /// Level of descaling indicator.
        /// </summary>
        private int descalingLevel;

        /// <summary>
        /// Value describing, if values of recipe have been changed.
        /// </summary>
        private bool isDirty;

        private int countLevelCoffee;
        private int countLevelMilk;
        private int countLevelTemperature;
        private int countLevelWater;

        private Recipe originalRecipe;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets edited/copied recipe.
        /// </summary>
        public Recipe Recipe { get; set; }

        /// <summary>
        /// Gets current coffee quantity as text.
        /// </summary>
        public string CoffeeQuantityText
        {
            get
            {
                return Recipe.CoffeeQuantity.ToString();
            }
        }

        /// <summary>
        /// Gets current milk quantity as text.
        /// </summary>
        public string MilkQuantityText
        {
            get
            {
                switch (this.Recipe.MilkQuantity)
                {
                    case MilkQuantity.LessLess:
                        return BravedorResources.GetString("MilkQuantity_LessLess");

                    case MilkQuantity.Less:
                        return BravedorResources.GetString("MilkQuantity_Less");

                    case MilkQuantity.More:
                        return BravedorResources.GetString("MilkQuantity_More");

                    case MilkQuantity.MoreMore:
                        return BravedorResources.GetString("MilkQuantity_MoreMore");

                    default:
                        return BravedorResources.GetString("MilkQuantity_Normal");
                }
            }
        }

        /// <summary>
        /// Gets current coffee temperature as text.
        /// </summary>
        public string CoffeeTemperatureText
        {
            get
            {
                switch (this.Recipe.CoffeeTemperature)
                {
                    case CoffeeTemperature.Minus3:
                        return BravedorResources.GetString("CoffeeTemperature_Minus3");

                    case CoffeeTemperature.Normal:
                        return BravedorResources.GetString("CoffeeTemperature_Normal");

                    default:
                        return BravedorResources.GetString("CoffeeTemperature_Plus3");
                }
            }
        }

        /// <summary>
        /// Gets current water quantity as text.
        /// </summary>
        public string WaterQuantityText
        {
            get
            {
                return Recipe.WaterQuantity.ToString();
            }
        }

        /// <summary>
        /// Flag indicating, that coffee is on min value.
        /// </summary>
        public bool IsCoffeeMin { get; set; }

        /// <summary>
        /// Flag indicating, that coffee is on max value.
        /// </summary>
        public bool IsCoffeeMax { get; set; }

        /// <summary>
        /// Flag indicating, that milk is on min value.
        /// </summary>
        public bool IsMilkMin { get; set; }

        /// <summary>
        /// Flag indicating, that milk is on max value.
        /// </summary>
        public bool IsMilkMax { get; set; }

        /// <summary>
        /// Flag indicating, that temperature is on min value.
        /// </summary>
        public bool IsTemperatureMin { get; set; }

        /// <summary>
        /// Flag indicating, that temperature is on max value.
        /// </summary>
        public bool IsTemperatureMax { get; set; }

        /// <summary>
        /// Flag indicating, that water is on min value.
        /// </summary>
        public bool IsWaterMin { get; set; }

        /// <summary>
        /// Flag indicating, that water is on max value.
        /// </summary>
        public bool IsWaterMax { get; set; }

        /// <summary>
        /// Flag indicating, that date and time picker for scheduling recipe should be shown.
        /// </summary>
        public bool ShowScheduleTimePicker { get; set; }

        /// <summary>
        /// Flag indicating, that button "delete recipe" should be visible.
        /// </summary>
        public bool ShowDeleteRecipe { get; private set; }

        /// <summary>
        /// Gets or sets brew command for bind.
        /// </summary>
        public ICommand CommandBrew { get; set; }

        /// <summary>
        /// Gets or sets command for set coffee quantity on previous value for bind.
        /// </summary>
        public ICommand CommandPreviousCoffee { get; set; }

        /// <summary>
        /// Gets or sets command for set coffee quantity on next value for bind.
        /// </summary>
        public ICommand CommandNextCoffee { get; set; }

        /// <summary>
        /// Gets or sets command for set coffee quantity on required value for bind.
        /// </summary>
        public ICommand CommandSetCoffee { get; set; }

        /// <summary>
        /// Gets or sets command for show info about coffee quantity for bind.
        /// </summary>
        public ICommand CommandCoffeeInfo { get; set; }

        /// <summary>
        /// Gets or sets command for set milk quantity on previous value for bind.
        /// </summary>
        public ICommand CommandPreviousMilk { get; set; }

        /// <summary>
        /// Gets or sets command for set milk quantity on next value for bind.
        /// </summary>
        public ICommand CommandNextMilk { get; set; }

        /// <summary>
        /// Gets or sets command for set milk quantity on required value for bind.
        /// </summary>
        public ICommand CommandSetMilk { get; set; }

        /// <summary>
        /// Gets or sets command for show info about milk quantity for bind.
        /// </summary>
        public ICommand CommandMilkInfo { get; set; }

        /// <summary>
        /// Gets or sets command for set temperature on previous value for bind.
        /// </summary>
        public ICommand CommandPreviousTemperature { get; set; }

        /// <summary>
        /// Gets or sets command for set temperature on next value for bind.
        /// </summary>
        public ICommand CommandNextTemperature { get; set; }

        /// <summary>
        /// Gets or sets command for set temperature on required value for bind.
        /// </summary>
        public ICommand CommandSetTemperature { get; set; }

        /// <summary>
        /// Gets or sets command for show info about temperature for bind.
        /// </summary>
        public ICommand CommandTemperatureInfo { get; set; }

        /// <summary>
        /// Gets or sets command for set water quantity on previous value for bind.
        /// </summary>
        public ICommand CommandPreviousWater { get; set; }

        /// <summary>
        /// Gets or sets command for set water quantity on next value for bind.
        /// </summary>
        public ICommand CommandNextWater { get; set; }

        /// <summary>
        /// Gets or sets command for set water quantity on required value for bind.
        /// </summary>
        public ICommand CommandSetWater { get; set; }

        /// <summary>
        /// Gets or sets command for show info about water quantity for bind.
        /// </summary>
        public ICommand CommandWaterInfo { get; set; }

        /// <summary>
        /// Gets or sets command for save recipe for bind.
        /// </summary>
        public ICommand CommandSave { get; set; }

        /// <summary>
        /// Gets or sets command for delete recipe for bind.
        /// </summary>
        public ICommand CommandDelete { get; set; }

        /// <summary>
        /// Gets or sets command for schedule recipe for bind.
        /// </summary>
        [Obsolete]
        public ICommand CommandScheduleRecipe { get; set; }

        public ICommand CommandScheduleRecipeExtended { get; set; }

        /// <summary>
        /// Gets or sets command for toggle favorite recipe for bind.
        /// </summary>
        public ICommand CommandToggleFavorite { get; set; }

        /// <summary>
        /// Gets bindable lists for coffee quantity.
        /// </summary>
        public MeasureViewModel<CoffeeQuantity> CoffeeQuantities { get; private set; }

        /// <summary>
        /// Gets bindable lists for milk quantity.
        /// </summary>
        public MeasureViewModel<MilkQuantity> MilkQuantities { get; private set; }

        /// <summary>
        /// Gets bindable lists for water quantity.
        /// </summary>
        public MeasureViewModel<WaterQuantity> WaterQuantities { get; private set; }

        /// <summary>
        /// Gets bindable lists for coffee temperature.
        /// </summary>
        public MeasureViewModel<CoffeeTemperature> CoffeeTemperatures { get; private set; }

        /// <summary>
        /// Number of coffee levels this recipe offers, filled by availableCoffeeQuantities. Setting
        /// the same value raises no notification.
        /// </summary>
        public int CountLevelCoffee
        {
            get
            {
                return this.countLevelCoffee;
            }

            set
            {
                if (this.countLevelCoffee == value)
                    return;

                this.countLevelCoffee = value;
                NotifyPropertyChanged("CountLevelCoffee");
            }
        }

        public int CountLevelTemperature
        {
            get
            {
                return this.countLevelTemperature;
            }

            set
            {
                if (this.countLevelTemperature == value)
                    return;

                this.countLevelTemperature = value;
                NotifyPropertyChanged("CountLevelTemperature");
            }
        }

        public int CountLevelWater
        {
            get
            {
                return this.countLevelWater;
            }

            set
            {
                if (this.countLevelWater == value)
                    return;

                this.countLevelWater = value;
                NotifyPropertyChanged("CountLevelWater");
            }
        }

        public int CountLevelMilk
        {
            get
            {
                return this.countLevelMilk;
            }

            set
            {
                if (this.countLevelMilk == value)
                    return;

                this.countLevelMilk = value;
                NotifyPropertyChanged("CountLevelMilk");
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes new instance of <see cref="RecipeEditViewModel"/>.
        /// </summary>
        /// <param name="recipe">Edited recipe.</param>
        public RecipeEditViewModel(Recipe recipe) : base(
            recipe.Name,
            "back",
            "back",
            new RightButtonsConfig { RightButton1Image = "save", RightButton2Image = "clock", RightButton3Image = "star_outline" },
            true)
        {
            // The caller's recipe is kept untouched for favourite toggling and deletion; all edits
            // go to the clone below, so discarding the screen leaves the stored recipe unchanged.
            this.originalRecipe = recipe;

            this.Recipe = recipe.Clone();
            // The clone is marked as user edited so that saving it stores a user recipe, while the
            // delete button depends on the original's flag, not this one.
            this.Recipe.IsEditedByUser = true;
            // Delete is offered only when the opened recipe was already a user recipe; the clone's
            // flag set above never affects this.
            this.ShowDeleteRecipe = this.originalRecipe.IsEditedByUser;

            // configure bindable lists.
            this.CoffeeQuantities = MeasureViewModel<CoffeeQuantity>.Create(availableCoffeeQuantities().Select(e => new MeasureItem<CoffeeQuantity>(e, e.ToString())));

            this.MilkQuantities = MeasureViewModel<MilkQuantity>.Create(availableMilkQuantities().Select(en =>
            {
                string v;
                switch (en)
                {
                    case MilkQuantity.LessLess:
                        v = BravedorResources.GetString("MilkQuantity_LessLess");
                        break;

                    case MilkQuantity.Less:
                        v = BravedorResources.GetString("MilkQuantity_Less");
                        break;

                    case MilkQuantity.More:
                        v = BravedorResources.GetString("MilkQuantity_More");
                        break;

                    case MilkQuantity.MoreMore:
                        v = BravedorResources.GetString("MilkQuantity_MoreMore");
                        break;

                    default:
                        v = BravedorResources.GetString("MilkQuantity_Normal");
                        break;
                }
                return new MeasureItem<MilkQuantity>(en, v);
            }));

            this.WaterQuantities = MeasureViewModel<WaterQuantity>.Create(availableWaterQuantities().Select(e => new MeasureItem<WaterQuantity>(e, e.ToString())));

            this.CoffeeTemperatures = MeasureViewModel<CoffeeTemperature>.Create(availableCoffeeTemperatures().Select(e =>
            {
                string v;
                switch (e)
                {
                    case CoffeeTemperature.Minus3:
                        v = BravedorResources.GetString("CoffeeTemperature_Minus3");
                        break;

                    case CoffeeTemperature.Normal:
                        v = BravedorResources.GetString("CoffeeTemperature_Normal");
                        break;

                    default:
                        v = BravedorResources.GetString("CoffeeTemperature_Plus3");
                        break;
                }
                return new MeasureItem<CoffeeTemperature>(e, v);
            }));

            // vytvorime commandy.
            this.CommandBrew = CreateCommand(() => this.Brew());
            this.CommandPreviousCoffee = CreateCommand(() => this.PreviousNextCoffee(-1));
            this.CommandNextCoffee = CreateCommand(() => this.PreviousNextCoffee(+1));
            this.CommandCoffeeInfo = CreateCommand(async () => this.ShowCoffeeInfoAsync());
            this.CommandSetCoffee = CreateCommand<CoffeeQuantity>(q => this.SetCoffee((int)q));

            this.CommandPreviousMilk = CreateCommand(() => this.PreviousNextMilk(-1));
            this.CommandNextMilk = CreateCommand(() => this.PreviousNextMilk(+1));
            this.CommandMilkInfo = CreateCommand(async () => this.ShowMilkInfoAsync());
            this.CommandSetMilk = CreateCommand<MilkQuantity>(q => this.SetMilk((int)q));

            this.CommandPreviousTemperature = CreateCommand(() => this.PreviousNextTemperature(-1));
            this.CommandNextTemperature = CreateCommand(() => this.PreviousNextTemperature(+1));
            this.CommandTemperatureInfo = CreateCommand(async () => this.ShowTemperatureInfoAsync());
            this.CommandSetTemperature = CreateCommand<CoffeeTemperature>(q => this.SetTemperature((int)q));

            this.CommandPreviousWater = CreateCommand(() => this.PreviousNextWater(-1));
            this.CommandNextWater = CreateCommand(() => this.PreviousNextWater(+1));
            this.CommandWaterInfo = CreateCommand(async () => this.ShowWaterInfoAsync());
            this.CommandSetWater = CreateCommand<WaterQuantity>(q => this.SetWater((int)q));

            this.CommandSave = CreateCommand(async () => await SaveAsync());
            this.CommandDelete = CreateCommand(async () => await DeleteAsync());

            this.CommandScheduleRecipe = CreateCommand<DateTime>(dt => ScheduleRecipe(dt));
            this.CommandScheduleRecipeExtended = CreateCommand<AlarmTime>(at => ScheduleRecipeExtended(at));
            this.CommandToggleFavorite = CreateCommand(async () => await ToggleFavoriteAsync());

            // configure navigation bar.
            this.NavigationBar.RightButton1Visible = false;
            // The save button starts hidden and SetDirty reveals it after the first real change.
            this.NavigationBar.RightButton1Tapped = this.CommandSave;

            this.NavigationBar.RightButton2Tapped = CreateCommand(() => this.ScheduleRecipeShotTimePicker());

            this.NavigationBar.RightButton3Tapped = this.CommandToggleFavorite;

            // The star image follows the favourite flag at open time and is switched again by
            // ToggleFavoriteAsync.
            if (this.Recipe.IsFavorite)
                this.NavigationBar.RightButton3Image = "star_full";
            else
                this.NavigationBar.RightButton3Image = "star_outline";

            // nastavime aktualne vybranu kvalitu.
            this.PreviousNextCoffee(0);
            // PreviousNextMilk is async void and can open the extra milk warning from here when a
            // cappuccino already has more than level 2 of milk.
            this.PreviousNextMilk(0);
            this.PreviousNextTemperature(0);
            this.PreviousNextWater(0);

            // set selected value for dropdown button.
            this.CoffeeQuantities.SelectedValue = this.Recipe.CoffeeQuantity;
            this.MilkQuantities.SelectedValue = this.Recipe.MilkQuantity;
            this.CoffeeTemperatures.SelectedValue = this.Recipe.CoffeeTemperature;
            this.WaterQuantities.SelectedValue = this.Recipe.WaterQuantity;

            // subscribe property changed event to synchronize measures.
            this.Recipe.PropertyChanged += this.Recipe_PropertyChanged;

            // Not awaited, so the descaling threshold stays zero until the machine answers. A brew
            // started earlier passes the threshold check.
            this.GetMachineInfo();
        }

        #endregion

        #region Command handlers

        async Task ShowCoffeeInfoAsync()
        {
            // show text.
            await AppContext.Instance.ShowMessageAsync(BravedorResources.GetString("NavBar_CoffeeQuantity"), AppContext.Instance.CoffeeInfoText);
        }

        async Task ShowMilkInfoAsync()
        {
            await AppContext.Instance.ShowMessageAsync(BravedorResources.GetString("NavBar_MilkQuantity"), AppContext.Instance.MilkInfoText);
        }

        async Task ShowTemperatureInfoAsync()
        {
            await AppContext.Instance.ShowMessageAsync(BravedorResources.GetString("NavBar_Temperature"), AppContext.Instance.TemperatureInfoText);
        }

        async Task ShowWaterInfoAsync()
        {
            await AppContext.Instance.ShowMessageAsync(BravedorResources.GetString("NavBar_WaterQuantity"), AppContext.Instance.WaterInfoText);
        }

        async Task ToggleFavoriteAsync()
        {
            // toggle loaded recipe
            this.originalRecipe.IsFavorite = !this.originalRecipe.IsFavorite;
            // also toggle favorite in scheduled recipe
            this.Recipe.IsFavorite = this.originalRecipe.IsFavorite;

            if (this.originalRecipe.IsFavorite)
                this.NavigationBar.RightButton3Image = "star_full";
            else
                this.NavigationBar.RightButton3Image = "star_outline";

           await this.originalRecipe.UpdateAsync(AppContext.Instance.Database);
        }

        private void SetDirty()
        {
            if (!this.isDirty)
            {
                this.isDirty = true;
                this.NavigationBar.RightButton1Visible = true;
            }
        }

        async Task SaveAsync()
        {
            // zobrazime obrazovku pro zadani nazvu.
            var name = await AppContext.Instance.ShowEditAsync(BravedorResources.GetString("Question_SaveRecipe"), "", BravedorResources.GetString("SaveRecipe_Name"), BravedorResources.GetString("Command_Save"));
            // A null name means the user cancelled the prompt, so nothing is saved. An empty name
            // is rejected with an error.
            if (name == null)
                return;

            if (name == "")
            {
                // je potreba nazev receptu.
                await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("Error_RecipeNameMissing"), true);
                return;
            }

            // zkontrolujeme, ci uz recept neexistuje.
            var item = AppContext.Instance.Recipes.FirstOrDefault(x => string.Compare(x.Name, name, StringComparison.OrdinalIgnoreCase) == 0);
            if (item != null)
            {
                // ptame se na zmenu jmena.
                if (await AppContext.Instance.ShowQuestionAsync(BravedorResources.GetString("RecipeEdit_UpdateQuestion"), BravedorResources.GetString("RecipeEdit_UpdateQuestion_No"), BravedorResources.GetString("RecipeEdit_UpdateQuestion_Yes")) == true)
                    await AppContext.Instance.DeleteRecipeAsync(item);
            }

            // ulozim aktualny recept.
            this.Recipe.Name = name;
            // The favourite flag is copied from the original because it may have been toggled on
            // this screen after the clone was made.
            this.Recipe.IsFavorite = this.originalRecipe.IsFavorite;
            await AppContext.Instance.AddRecipeAsync(this.Recipe);

            // aktualizujem obrazovku.
            AppContext.Instance.NavigationManager.NavigateTo("Recipes", new TabRecipesViewModel(TabRecipesViewModel.IndexToShow.SecondTab));
        }

        private async Task DeleteAsync()
        {
            // ukazeme otazku na zmazanie.
            if (await AppContext.Instance.ShowQuestionAsync(BravedorResources.GetString("Question_DeleteRecipe"), BravedorResources.GetString("Command_Cancel"), BravedorResources.GetString("Command_Delete")) == true)
            {
                // The original is deleted, not the clone, because only the original is the stored
                // recipe.
                await AppContext.Instance.DeleteRecipeAsync(this.originalRecipe);
                // aktualizujem obrazovku.
                AppContext.Instance.NavigationManager.NavigateTo("Recipes", new TabRecipesViewModel(TabRecipesViewModel.IndexToShow.SecondTab));
            }
        }

        #endregion

        #region Public methods

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            this.Recipe.PropertyChanged -= this.Recipe_PropertyChanged;
        }

        /// <summary>
        /// Input value changed on some measure.
        /// </summary>
        private void Recipe_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // notify text members.
            NotifyPropertyChanged("CoffeeQuantityText");
            NotifyPropertyChanged("MilkQuantityText");
            NotifyPropertyChanged("CoffeeTemperatureText");
            NotifyPropertyChanged("WaterQuantityText");

            // notify flags members.
            NotifyPropertyChanged("IsCoffeeMin");
            NotifyPropertyChanged("IsCoffeeMax");
            NotifyPropertyChanged("IsMilkMin");
            NotifyPropertyChanged("IsMilkMax");
            NotifyPropertyChanged("IsTemperatureMin");
            NotifyPropertyChanged("IsTemperatureMax");
            NotifyPropertyChanged("IsWaterMin");
            NotifyPropertyChanged("IsWaterMax");

            // set selected value.
            this.CoffeeQuantities.SelectedValue = this.Recipe.CoffeeQuantity;
            this.MilkQuantities.SelectedValue = this.Recipe.MilkQuantity;
            this.CoffeeTemperatures.SelectedValue = this.Recipe.CoffeeTemperature;
            this.WaterQuantities.SelectedValue = this.Recipe.WaterQuantity;
        }

        /// <summary>
        /// Start brewing.
        /// </summary>
        private void Brew()
        {
            // Brewing goes ahead while the descaling threshold is at most 80. Above that the
            // descaling dialog is shown instead, except on the machine named "Simulator", which
            // always brews.
            if (DescalingLevel <= 80 || AppContext.Instance.DataMachine.OriginalName == "Simulator")
            {
                // start brewing for this recipe.
                AppContext.Instance.NavigateModalToBrewAsync(this.Recipe);
            }
            else
            {
                // The dialog task is not awaited, so Brew returns before the dialog closes.
                this.ShowDialogDescaling(this.Recipe);
            }
        }

        public int DescalingLevel
        {
            get
            {
                return this.descalingLevel;
            }

            // The setter raises no change notification, so bindings on DescalingLevel do not
            // update when the machine value arrives.
            set
            {
                if (this.descalingLevel == value)
                    return;
                this.descalingLevel = value;
            }
        }

        private async Task GetMachineInfo()
        {
            // A default token can never be cancelled, so the request runs until the machine
            // manager finishes it.
            CancellationToken cancelToken = new CancellationToken();
            Machine machineData = AppContext.Instance.DataMachine;
            this.DescalingLevel = await AppContext.Instance.MachineManager.GetMachineDecalcifyThreshold(machineData, cancelToken);
        }

        async Task ShowDialogDescaling(Recipe recipe)
        {
            // show dialog.
            await AppContext.Instance.NavigationManager.OpenDialog<DialogDescalingViewModel>(
                    "DialogDescaling",
                    new DialogDescalingViewModel(recipe, BravedorResources.GetString("DialogDescalingTitle"), BravedorResources.GetString("DialogDescalingText"), this.DescalingLevel));
        }

        /// <summary>
        /// Show picker for scheduling recipe.
        /// </summary>
        private void ScheduleRecipeShotTimePicker()
        {
            // The flag is raised, announced and then cleared without a second notification, so
            // each tap sends a fresh true pulse to the view. The view sees true, and the cleared
            // value lets the next tap fire again.
            this.ShowScheduleTimePicker = true;
            NotifyPropertyChanged("ShowScheduleTimePicker");
            this.ShowScheduleTimePicker = false;
        }

        /// <summary>
        /// Schedule recipe to time.
        /// </summary>
        /// <param name="param">Time, when recipe should be made.</param>
        [Obsolete]
        private void ScheduleRecipe(object param)
        {
            DateTime timeOfDate = (DateTime)param;
            AppContext.Instance.NavigationManager.NavigateTo("RecipesScheduled", new RecipesScheduledViewModel(timeOfDate, Recipe));
        }

        private void ScheduleRecipeExtended(AlarmTime param)
        {
            // A new active alarm is built from the picker's time and weekday flags, referring to
            // the recipe by name and ID. It is passed on to the scheduled recipes screen, not
            // stored here.
            var alarm = new RecipeScheduled(param.TimeOfDay, Recipe.Name, Recipe.RecipeID)
            {
                Active = true,
                Repeat = param.Repeat,
                ActiveMon = param.Mon,
                ActiveTue = param.Tue,
                ActiveWed = param.Wed,
                ActiveThu = param.Thu,
                ActiveFri = param.Fri,
                ActiveSat = param.Sat,
                ActiveSun = param.Sun
            };

            AppContext.Instance.NavigationManager.NavigateTo("RecipesScheduled", new RecipesScheduledViewModel(alarm));
        }
        #endregion

        #region Private helpers

        /// <summary>
        /// Change current coffee quantity.
        /// </summary>
        /// <param name="delta">Increase or decrease current value.</param>
        private void PreviousNextCoffee(int delta)
        {
            this.SetCoffee((int)this.Recipe.CoffeeQuantity + delta);
        }

        /// <summary>
        /// Set new coffee quantity.
        /// </summary>
        /// <param name="index">Required quantity.</param>
        private void SetCoffee(int index)
        {
            var avail = this.availableCoffeeQuantities();
            if (avail.ToArray().Length == 0)
                return;

            var qmin = avail.Min(x => (int)x);
            var qmax = avail.Max(x => (int)x);

            if (index < qmin || index > qmax)
                return;

            var qty = (CoffeeQuantity)index;

            // The min and max flags are plain auto properties with no notification of their own.
            // The view learns of them through Recipe_PropertyChanged, which runs when the recipe
            // property below changes.
            this.IsCoffeeMin = (index == qmin);
            this.IsCoffeeMax = (index == qmax);

            // The dirty flag is set before the assignment because the comparison needs the old
            // value; setting the same value keeps the save button hidden.
            if (qty != this.Recipe.CoffeeQuantity)
                this.SetDirty();

            this.Recipe.CoffeeQuantity = qty;
        }

        /// <summary>
        /// Change current milk quantity.
        /// </summary>
        /// <param name="delta">Increase or decrease current value.</param>
        private async void PreviousNextMilk(int delta)
        {
            this.SetMilk((int)this.Recipe.MilkQuantity + delta);
            RecipeTypeEnum type = this.Recipe.RecipeTypeID;
            // The warning is shown only for cappuccino when milk is above level 2, and only while
            // the dialog key "warning_more_milk" has not been recorded by HasDialog. The check
            // runs even when the step was rejected at the range limit.
            if (type == RecipeTypeEnum.Cappuccino && !await AppContext.Instance.HasDialog("warning_more_milk") && (int)this.Recipe.MilkQuantity > 2)
                await AppContext.Instance.NavigationManager.OpenDialog<DialogWarningMoreMilkViewModel>("DialogWarningMoreMilk", new DialogWarningMoreMilkViewModel(BravedorResources.GetString("Dialog_WarningMoreMilk_Message"), "warning_more_milk"));
        }

        /// <summary>
        /// Set new milk quantity.
        /// </summary>
        /// <param name="index">Required quantity.</param>
        private void SetMilk(int index)
        {
            var avail = this.availableMilkQuantities();
            if (avail.ToArray().Length == 0)
                return;

            var qmin = avail.Min(x => (int)x);
            var qmax = avail.Max(x => (int)x);

            if (index < qmin || index > qmax)
                return;

            var qty = (MilkQuantity)index;

            this.IsMilkMin = (index == qmin);
            this.IsMilkMax = (index == qmax);
            
            if (qty != this.Recipe.MilkQuantity)
                this.SetDirty();

            this.Recipe.MilkQuantity = qty;
        }

        /// <summary>
        /// Change current temperature.
        /// </summary>
        /// <param name="delta">Increase or decrease current value.</param>
        private void PreviousNextTemperature(int delta)
        {
            this.SetTemperature((int)this.Recipe.CoffeeTemperature + delta);
        }

        /// <summary>
        /// Set new temperature.
        /// </summary>
        /// <param name="index">Required value.</param>
        private void SetTemperature(int index)
        {
            var avail = this.availableCoffeeTemperatures();
            if (avail.ToArray().Length == 0)
                return;

            var qmin = avail.Min(x => (int)x);
            var qmax = avail.Max(x => (int)x);

            if (index < qmin || index > qmax)
                return;

            var qty = (CoffeeTemperature)index;

            this.IsTemperatureMin = (index == qmin);
            this.IsTemperatureMax = (index == qmax);

            if (qty != this.Recipe.CoffeeTemperature)
                this.SetDirty();

            this.Recipe.CoffeeTemperature = qty;
        }

        /// <summary>
        /// Change current water quantity.
        /// </summary>
        /// <param name="delta">Increase or decrease current value.</param>
        private void PreviousNextWater(int delta)
        {
            this.SetWater((int)this.Recipe.WaterQuantity + delta);
        }

        /// <summary>
        /// Set new water quantity.
        /// </summary>
        /// <param name="index">Required quantity.</param>
        private void SetWater(int index)
        {
            var avail = this.availableWaterQuantities();
            if (avail.ToArray().Length == 0)
                return;

            var qmin = avail.Min(x => (int)x);
            var qmax = avail.Max(x => (int)x);

            if (index < qmin || index > qmax)
                return;
            
            var qty = (WaterQuantity)index;

            this.IsWaterMin = (index == qmin);
            this.IsWaterMax = (index == qmax);

            if (qty != this.Recipe.WaterQuantity)
                this.SetDirty();

            this.Recipe.WaterQuantity = qty;
        }

        #region Available settings loaders.

        /// <summary>
        /// Loads available values for coffee quantity.
        /// </summary>
        private IEnumerable<CoffeeQuantity> availableCoffeeQuantities()
        {
            CountLevelCoffee = this.Recipe.CountLevelsCofeeByRecipeId.ToArray().Length;
            return this.Recipe.CountLevelsCofeeByRecipeId;
        }

        /// <summary>
        /// Loads available values for milk quantity.
        /// </summary>
        private IEnumerable<MilkQuantity> availableMilkQuantities()
        {
            CountLevelMilk = this.Recipe.CountLevelsMilkByRecipeId.ToArray().Length;
            return this.Recipe.CountLevelsMilkByRecipeId;
        }

        /// <summary>
        /// Loads available values for temperature.
        /// </summary>
        private IEnumerable<CoffeeTemperature> availableCoffeeTemperatures()
        {
            CountLevelTemperature = this.Recipe.CountLevelsTemperatureByRecipeId.ToArray().Length;
            return this.Recipe.CountLevelsTemperatureByRecipeId;
        }

        /// <summary>
        /// Loads available values for water quantity.
        /// </summary>
        private IEnumerable<WaterQuantity> availableWaterQuantities()
        {
            CountLevelWater = this.Recipe.CountLevelsWaterByRecipeId.ToArray().Length;
            return this.Recipe.CountLevelsWaterByRecipeId;
        }
        #endregion

        #endregion
    }
}
