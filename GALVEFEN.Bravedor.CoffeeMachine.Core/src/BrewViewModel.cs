/*
 * Runs the brewing screen for one recipe. Building the view model starts a brew at once, and its
 * commands let the user stop, brew again, save the recipe under a new name or go home. StartAsync
 * creates a fresh cancellation token source for each brew and sets BrewInProgress and
 * ReBrewVisible around the awaited brew. On failure it shows the error and navigates back. While a
 * view is attached, changes to the machine's status and brewability decide whether rebrewing is
 * offered. DetachView removes the three bindings that AttachView registers.
 */
using GALVEFEN.MobileFramework.Services;
using GALVEFEN.MobileFramework.MVVM;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class BrewViewModel : BaseViewModel
    {
        private string _StatusDescription;

        private bool brewInProgress;

        private bool reBrewVisible;

        /// <summary>
        /// Set only while AttachView registers its bindings, so any callback raised during
        /// registration leaves ReBrewVisible as it is.
        /// </summary>
        private bool dontEvaluateRebrewVisible;

        /// <summary>
        /// Replaced on every StartAsync call, and its token is passed to BrewAsync.
        /// </summary>
        private System.Threading.CancellationTokenSource tokenSource;

        public Recipe Recipe { get; set; }

        public ICommand CommandStart { get; set; }

        public ICommand CommandStop { get; set; }

        public ICommand ReBrew { get; set; }

        public ICommand SaveBrew { get; set; }

        public ICommand GoToHome { get; set; }

        public string StatusDescription
        {
            get { return _StatusDescription; }
            set { this.ChangeProperty(ref _StatusDescription, value); }
        }

        public bool BrewInProgress
        {
            get { return this.brewInProgress; }
            set { this.ChangeProperty(ref this.brewInProgress, value); }
        }
        
        public bool ReBrewVisible
        {
            get { return this.reBrewVisible; }
            set { this.ChangeProperty(ref this.reBrewVisible, value); }
        }

        /// <summary>
        /// The navigation bar is hidden, and the brew starts before any view is attached.
        /// </summary>
        public BrewViewModel(Recipe recipe) : base(BravedorResources.GetString("NavBar_Brewing"), "back", "back")
        {
            this.Recipe = recipe;

            this.CommandStart = BaseViewModel.CreateCommand(() => StartAsync());
            this.CommandStop = BaseViewModel.CreateCommand(() => StopAsync());
            // ReBrew goes through the StartBrew wrapper, while CommandStart wraps the StartAsync
            // task directly.
            this.ReBrew = BaseViewModel.CreateCommand(() => this.StartBrew());
            this.SaveBrew = BaseViewModel.CreateCommand(() => SaveAsync());
            this.GoToHome = BaseViewModel.CreateCommand(() => this.goToHome());

            this.NavigationBar.IsVisible = false;
            this.StartBrew();
        }

        /// <summary>
        /// Async void lets the constructor and ReBrew start a brew without awaiting it. Exceptions
        /// from the brew are handled inside StartAsync.
        /// </summary>
        private async void StartBrew()
        {
            await StartAsync();
        }

        /// <summary>
        /// Rebrew is offered only when the machine is Pronta and every resource the recipe type
        /// needs is brewable. Coffee or water needs IsCoffeeBrewable, and milk needs
        /// IsVaporBrewable. For example, a milk-only recipe with Pronta, IsCoffeeBrewable false and
        /// IsVaporBrewable true gives true.
        /// </summary>
        private void UpdateBrewEnabledStatus()
        {
            if (dontEvaluateRebrewVisible)
            {
                return;
            }

            bool b = AppContext.Instance.MachineManager.Status == MachineState.Pronta;
            
            if (this.Recipe.RecipeType.RequiresCoffee || this.Recipe.RecipeType.RequiresWater)
            {
                b = b && AppContext.Instance.MachineManager.IsCoffeeBrewable;
            }

            if (this.Recipe.RecipeType.RequiresMilk)
            {
                b = b && AppContext.Instance.MachineManager.IsVaporBrewable;
            }

            this.ReBrewVisible = b;
        }

        public override void AttachView()
        {
            this.dontEvaluateRebrewVisible = true;
            BindManager.Bind(this, AppContext.Instance.MachineManager, () => AppContext.Instance.MachineManager.Status, v => UpdateBrewEnabledStatus());
            BindManager.Bind(this, AppContext.Instance.MachineManager, () => AppContext.Instance.MachineManager.IsCoffeeBrewable, v => UpdateBrewEnabledStatus());
            BindManager.Bind(this, AppContext.Instance.MachineManager, () => AppContext.Instance.MachineManager.IsVaporBrewable, v => UpdateBrewEnabledStatus());
            this.dontEvaluateRebrewVisible = false;
        }

        public override void DetachView()
        {
            // Unbinds the same three properties that AttachView bound.
            BindManager.UnBind(this, () => AppContext.Instance.MachineManager.Status);
            BindManager.UnBind(this, () => AppContext.Instance.MachineManager.IsCoffeeBrewable);
            BindManager.UnBind(this, () => AppContext.Instance.MachineManager.IsVaporBrewable);
        }

        private async Task StartAsync()
        {
            this.BrewInProgress = true;
            // After a successful brew, ReBrewVisible becomes true again only through the bound
            // machine-state callbacks.
            this.ReBrewVisible = false;

            this.tokenSource = new System.Threading.CancellationTokenSource();

            try
            {
                this.StatusDescription = "";

                await AppContext.Instance.BrewAsync(this.Recipe, this.tokenSource.Token);

                this.StatusDescription = BravedorResources.GetString("Info_Enjoy");

                // Cleared before the milk spout question, so the screen no longer shows brewing
                // while the dialog waits.
                this.BrewInProgress = false;

                if (this.Recipe.RecipeType.RequiresMilk)
                {
                    var result = await AppContext.Instance.ShowMilkSpoutQuestionAsync(BravedorResources.GetString("NavBar_MilkSpout"), BravedorResources.GetString("Question_MilkSpout"), BravedorResources.GetString("MilkSpout_Skip"), BravedorResources.GetString("MilkSpout_Clean"));

                    // A true answer opens the localized milk spout URL through the
                    // IApplicationUtils service.
                    if (result)
                    {
                        var url = BravedorResources.GetString("MilkSpoutURL");
                        var service = ServiceManager.GetService<IApplicationUtils>(null);
                        service.NavigateToURL(url);
                    }
                }
            }
            catch (Exception e)
            {
                // Shows the brew's own exception message, then leaves the screen.
                await AppContext.Instance.ShowErrorAsync(e.Message);

                await AppContext.Instance.NavigationManager.NavigateBack();
            }
        }

        /// <summary>
        /// Any failure to stop is reported as no machine being connected, whatever the exception.
        /// BrewInProgress is cleared whether or not stopping succeeded.
        /// </summary>
        private async Task StopAsync()
        {
            try
            {
                await AppContext.Instance.StopBrew();
            }
            catch (Exception e)
            {
                await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("Error_NoMachineConnected"));

                await AppContext.Instance.NavigationManager.NavigateBack();
            }

            this.BrewInProgress = false;
        }

        private async Task SaveAsync()
        {
            string name = await AppContext.Instance.ShowEditAsync(BravedorResources.GetString("Question_SaveRecipe"), "", BravedorResources.GetString("SaveRecipe_Name"), BravedorResources.GetString("Command_Save"));
            // A null result saves nothing and shows no error.
            if (name != null)
            {
                if (name == "")
                {
                    await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("Error_RecipeNameMissing"));
                }
                else if (AppContext.Instance.Recipes.FirstOrDefault(x => string.Compare(x.Name, name, StringComparison.OrdinalIgnoreCase) == 0) != null)
                {
                    await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("Error_RecipeNamePresent"));
                }
                else
                {
                    // The copy is marked as user-edited and given the new name, and the favourite
                    // flag is copied from the current recipe.
                    Recipe newRecipe = this.Recipe.Clone();
                    newRecipe.IsEditedByUser = true;
                    newRecipe.Name = name;
                    newRecipe.IsFavorite = this.Recipe.IsFavorite;

                    await AppContext.Instance.AddRecipeAsync(newRecipe);

                    // Opens the recipes screen on its second tab, where the saved recipe is
                    // listed.
                    AppContext.Instance.NavigationManager.NavigateTo<TabRecipesViewModel>("Recipes", new TabRecipesViewModel(TabRecipesViewModel.IndexToShow.SecondTab));
                }
            }
        }
        private async Task goToHome()
        {
            await AppContext.Instance.NavigationManager.NavigateTo("Recipes");
        }
    }
}
