/*
 * Drives a screen for one recipe: it shows the recipe and its chosen capsule to the view, and
 * wires command objects to handlers. Those handlers step through or pick capsules from the shared
 * AppContext capsule list, toggle the favorite flag, open edit, info, brew and scheduling screens,
 * and save changes through Recipe.UpdateAsync on AppContext's database. Brew availability is
 * recomputed from the machine manager's status and brewability flags while a view is attached,
 * because AttachView binds those three values and DetachView unbinds them. A PropertyChanged
 * handler added in the constructor and removed in Dispose re-announces the first/last capsule
 * flags whenever Capsule changes.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.Bravedor.Common;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    /// <summary>
    /// The position used for capsule paging is wherever this Capsule sits in
    /// AppContext.Instance.Capsules.
    /// </summary>
    public class RecipeViewModel : BaseViewModel, IListViewModel<Capsule>
    {
        Capsule _Capsule;
        public bool _BrewEnabled;

        public Recipe Recipe
        {
            get;
            set;
        }

        public string CapsuleID
        {
            get
            {
                // With no capsule set, the view gets an empty string rather than a null reference;
                // CapsuleName below does the same.
                if (Capsule == null)
                    return "";
                return Capsule.CapsuleID;
            }
        }

        public string CapsuleName
        {
            get
            {
                if (Capsule == null)
                    return "";
                return Capsule.Name;
            }
        }


        public Capsule Capsule
        {
            get { return _Capsule; }
            set
            {
                // CapsuleID and CapsuleName have no setters and read through Capsule, so they get
                // notifications of their own here, raised when ChangeProperty returns false.
                if (!ChangeProperty(ref _Capsule, value))
                {
                    this.NotifyPropertyChanged("CapsuleID");
                    this.NotifyPropertyChanged("CapsuleName");
                }
            }
        }

        #region IListViewModel

        #region IListViewModel<Capsule>
        /// <summary>
        /// The setter discards its value, so Items always reflects the shared AppContext capsule
        /// list.
        /// </summary>
        public IList<Capsule> Items { get { return AppContext.Instance.Capsules; } set { } }
        /// <summary>
        /// IndexOf returns -1 for a capsule not in the list, so this is then false; e.g. with 3
        /// capsules and the second selected, index 1 gives false here, and 1 != 2 gives false for
        /// IsCapsuleMax too.
        /// </summary>
        public bool IsCapsuleMin { get { return AppContext.Instance.Capsules.IndexOf(this.Capsule) == 0; } }
        /// <summary>
        /// For an empty list Count - 1 is -1, which equals IndexOf's not-found result, so this is
        /// then true.
        /// </summary>
        public bool IsCapsuleMax { get { return AppContext.Instance.Capsules.IndexOf(this.Capsule) == AppContext.Instance.Capsules.Count - 1; } }

        /// <summary>
        /// Stays false except while the notification raised by ScheduleRecipeShotTimePicker is
        /// being handled.
        /// </summary>
        public bool ShowScheduleTimePicker { get; set; }

        public bool BrewEnabled
        {
            get 
            { 
                return _BrewEnabled;
            }
            set
            {
                ChangeProperty(ref _BrewEnabled, value);
            }
        }
        #endregion

        #endregion

        #region "Command"
        public ICommand CommandBrew { get; set; }
        public ICommand CommandModify { get; set; }
        public ICommand CommandEditHowToPrepare { get; set; }
        public ICommand CommandPreviousCapsule { get; set; }
        public ICommand CommandDiscover { get; set; }
        public ICommand CommandNextCapsule { get; set; }
        public ICommand CommandInfo { get; set; }
        public ICommand CommandToggleFavorite { get; set; }
        [Obsolete]
        public ICommand CommandScheduleRecipe { get; set; }
        public ICommand CommandScheduleRecipeExtended { get; set; }
        public ICommand CommandSetCapsule { get; set; }
        public ICommand ShotScheduleTimePicker { get; set; }
        #endregion

        /// <summary>
        /// recipe must not be null, because its Name is read for the base title before the body
        /// runs; the star button starts outlined and is set from IsFavorite below.
        /// </summary>
        public RecipeViewModel(Recipe recipe)
            : base(recipe.Name, "back", "back", new RightButtonsConfig() { RightButton2Image = "clock", RightButton3Image = "star_outline", }, true)
        { 

            this.Recipe = recipe;
            // Assigned before the PropertyChanged handler is attached at the end of the
            // constructor, so that handler does not see this first change.
            this.Capsule = recipe.Capsule;

            this.CommandBrew = CreateCommand(() => { Brew(); });
            this.CommandModify = CreateCommand(() => { Modify(); });
            this.CommandEditHowToPrepare = CreateCommand(() => { EditHowToPrepare(); });
            this.CommandPreviousCapsule = CreateCommand(() => { PreviousCapsule(); });
            this.CommandDiscover = CreateCommand(async () => { await DiscoverAsync(); });
            this.CommandNextCapsule = CreateCommand(() => { NextCapsule(); });
            this.CommandInfo = CreateCommand(() => { ShowInfoAsync(); });
            this.CommandToggleFavorite = CreateCommand(async () => { await ToggleFavoriteAsync(); });
            this.CommandScheduleRecipe = CreateCommand<DateTime>((DateTime dt) => { ScheduleRecipe(dt); });
            this.CommandScheduleRecipeExtended = CreateCommand<AlarmTime>((AlarmTime dt) => { ScheduleRecipeExtended(dt); });
            this.CommandSetCapsule = CreateCommand<Capsule>((Capsule cap) => { SetCapsule(cap); });
            this.ShotScheduleTimePicker = CreateCommand(() => ScheduleRecipeShotTimePicker());

            if (Recipe.IsFavorite)
            {
                NavigationBar.RightButton3Image = "star_full";
            }
            else
            {
                NavigationBar.RightButton3Image = "star_outline";
            }

            this.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Brewing is allowed only when the status is Pronta and each resource the recipe type
        /// needs is available: coffee or water needs IsCoffeeBrewable, and milk needs
        /// IsVaporBrewable. E.g. status Pronta, a type needing only milk and IsVaporBrewable false
        /// gives false; a type needing none of them depends on the status alone.
        /// </summary>
        void UpdateBrewEnabledStatus()
        {
            bool brewEnabled = AppContext.Instance.MachineManager.Status == MachineState.Pronta;           

            if (this.Recipe.RecipeType.RequiresCoffee || this.Recipe.RecipeType.RequiresWater)
            {
                brewEnabled = brewEnabled && AppContext.Instance.MachineManager.IsCoffeeBrewable;
            }

            if (this.Recipe.RecipeType.RequiresMilk)
            {
                brewEnabled = brewEnabled && AppContext.Instance.MachineManager.IsVaporBrewable;
            }

            this.BrewEnabled = brewEnabled;
        }

        public override void AttachView()
        {
            base.AttachView();

            // Each binding reruns UpdateBrewEnabledStatus when its value changes and ignores the
            // value passed in, because the method reads all three values itself.
            BindManager.Bind(this, AppContext.Instance.MachineManager, () => AppContext.Instance.MachineManager.Status, (v)=>UpdateBrewEnabledStatus());
            BindManager.Bind(this, AppContext.Instance.MachineManager, () => AppContext.Instance.MachineManager.IsCoffeeBrewable, (v)=>UpdateBrewEnabledStatus());
            BindManager.Bind(this, AppContext.Instance.MachineManager, () => AppContext.Instance.MachineManager.IsVaporBrewable, (v)=>UpdateBrewEnabledStatus());

        }

        public override void DetachView()
        {
            base.DetachView();

            // Unbinds the same three expressions bound in AttachView, so the view model stops
            // reacting to machine changes once the view is gone.
            BindManager.UnBind(this, () => AppContext.Instance.MachineManager.Status);
            BindManager.UnBind(this, () => AppContext.Instance.MachineManager.IsCoffeeBrewable);
            BindManager.UnBind(this, () => AppContext.Instance.MachineManager.IsVaporBrewable);

        }


        async Task DiscoverAsync()
        {
            // Opens details for the capsule stored on the Recipe, which SetCapsuleAsync and
            // SetCapsule keep equal to this.Capsule.
            await AppContext.Instance.NavigationManager.NavigateModalTo<CapsuleViewModel>("Capsule", new CapsuleViewModel(this.Recipe.Capsule));
        }


        async Task ShowInfoAsync()
        {
            await AppContext.Instance.ShowMessageAsync(BravedorResources.GetString("NavBar_Capsule"), AppContext.Instance.CapsuleInfoText);
        }

        async Task ToggleFavoriteAsync()
        {
            // The flag is flipped and the star image updated before the save is awaited, so the
            // navigation bar changes before the database write completes.
            this.Recipe.IsFavorite = !this.Recipe.IsFavorite;
            if (Recipe.IsFavorite)
            {
                this.NavigationBar.RightButton3Image = "star_full";
            }
            else
            {
                this.NavigationBar.RightButton3Image = "star_outline";
            }

            await this.Recipe.UpdateAsync(AppContext.Instance.Database);
        }

        /// <summary>
        /// Pulses the flag: a listener handling this notification reads true, then the flag returns
        /// to false without another notification, so the next call raises the change again.
        /// </summary>
        private void ScheduleRecipeShotTimePicker()
        {
            ShowScheduleTimePicker = true;
            this.NotifyPropertyChanged("ShowScheduleTimePicker");
            ShowScheduleTimePicker = false;
        }

        [Obsolete]
        private void ScheduleRecipe(object param)
        {
            // The cast throws InvalidCastException unless param is a boxed DateTime.
            DateTime dt = (DateTime)param;

            AppContext.Instance.NavigationManager.NavigateTo<RecipesScheduledViewModel>("RecipesScheduled", new RecipesScheduledViewModel(dt, this.Recipe));
        }

        private void ScheduleRecipeExtended(AlarmTime param)
        {
            // The schedule entry is created active and copies the repeat flag and each weekday
            // flag from the AlarmTime picked in the view.
            RecipeScheduled r = new RecipeScheduled(param.TimeOfDay, this.Recipe.Name, this.Recipe.RecipeID) { Active = true};

            r.Repeat = param.Repeat;
            r.ActiveMon = param.Mon;
            r.ActiveTue = param.Tue;
            r.ActiveWed = param.Wed;
            r.ActiveThu = param.Thu;
            r.ActiveFri = param.Fri;
            r.ActiveSat = param.Sat;
            r.ActiveSun = param.Sun;

            // Opens the recipes screen on its third tab and hands it a RecipesScheduledViewModel
            // already built around the new entry.
            AppContext.Instance.NavigationManager.NavigateTo<TabRecipesViewModel>("Recipes", new TabRecipesViewModel(TabRecipesViewModel.IndexToShow.ThirdTab) { RecipesSchedule = new RecipesScheduledViewModel(r) });
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Removes the handler added in the constructor.
            this.PropertyChanged -= OnPropertyChanged;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // IsCapsuleMin and IsCapsuleMax are computed from Capsule's position and have no
            // notification of their own, so a Capsule change is forwarded to both.
            if (e.PropertyName == "Capsule")
            {
                this.NotifyPropertyChanged("IsCapsuleMin");
                this.NotifyPropertyChanged("IsCapsuleMax");
            }
        }

        void Brew()
        {
            AppContext.Instance.NavigateModalToBrewAsync(this.Recipe);
        }

        void Modify()
        {
            RecipeEditViewModel rvm = new RecipeEditViewModel(this.Recipe);
            AppContext.Instance.NavigationManager.NavigateModalTo<RecipeEditViewModel>("RecipeEdit", rvm);
            
        }

        void EditHowToPrepare()
        {

            RecipeEditTextViewModel rvm = new RecipeEditTextViewModel(this.Recipe);
            AppContext.Instance.NavigationManager.NavigateModalTo<RecipeEditTextViewModel>("RecipeEditText", rvm);
            
        }


        /// <summary>
        /// Steps back one place in the shared capsule list and saves, staying on the first capsule
        /// when already there. With an empty list, index 0 makes the indexer in SetCapsuleAsync
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        async Task PreviousCapsule()
        {
            // IndexOf gives -1 when the current capsule is not in the list; then, as at index 0,
            // the first capsule is set and saved again.
            int index = AppContext.Instance.Capsules.IndexOf(this.Capsule);
            if (index > 0)
                index--;
            else
                index = 0;

            await SetCapsuleAsync(index);

        }

        /// <summary>
        /// Steps forward one place and stops at the last capsule; a capsule not in the list gives
        /// -1, which becomes 0, the first capsule. E.g. with 3 capsules at index 2, 2 &lt; 2 fails,
        /// so the third capsule is set and saved again.
        /// </summary>
        async Task NextCapsule()
        {
            List<Capsule> ls = AppContext.Instance.Capsules;
            int index = ls.IndexOf(this.Capsule);
            if (index < ls.Count - 1)
                index++;

            await SetCapsuleAsync(index);
        }

        /// <summary>
        /// Keeps the view model's Capsule, the Recipe's Capsule and the Recipe's CapsuleID in step
        /// before the recipe is saved; index must lie within the list.
        /// </summary>
        async Task SetCapsuleAsync(int index)
        {
            this.Capsule = AppContext.Instance.Capsules[index];
            this.Recipe.Capsule = this.Capsule;
            this.Recipe.CapsuleID = this.Capsule.CapsuleID;

            await this.Recipe.UpdateAsync(AppContext.Instance.Database);
        }

        /// <summary>
        /// Does the same update as SetCapsuleAsync for a capsule passed in directly. A null cap
        /// throws NullReferenceException when its CapsuleID is read, after Capsule and
        /// Recipe.Capsule have already been set to null.
        /// </summary>
        async Task SetCapsule(Capsule cap)
        {
            this.Capsule = cap;
            this.Recipe.Capsule = this.Capsule;
            this.Recipe.CapsuleID = this.Capsule.CapsuleID;

            await this.Recipe.UpdateAsync(AppContext.Instance.Database);
        }
    }
}
