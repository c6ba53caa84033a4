/*
 * Screen model for a single recipe. It wraps a RecipeViewModel and builds a RecipeEditViewModel
 * for the same recipe, and it forwards AttachView and DetachView to both after the base call. The
 * navigation bar's third right button toggles machine power through the shared MachineManager.
 */
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Bindings;
using GALVEFEN.MobileFramework.MVVM;
using System;
using System.Text;
using System.Threading.Tasks;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class RecipeGeneralViewModel : BaseViewModel
    {
        public RecipeViewModel recipeGeneralViewModel;
        private RecipeEditViewModel recipeEdit;

        public System.Windows.Input.ICommand CommandToggleOnOff { get; set; }

        public RecipeGeneralViewModel(RecipeViewModel RecipeViewModelDetail) : base(BravedorResources.GetString("NavBar_Home"), "back", "Recipes", new RightButtonsConfig() { RightButton3Image = "power_button", }, true)
        {
            if (RecipeViewModelDetail != null && RecipeViewModelDetail.Recipe != null)
            {
                // The title switches to the recipe name only when both the view model and its
                // recipe are present.
                NavigationBar.Title = RecipeViewModelDetail.Recipe.Name;
            }
            RecipesGeneralViewModel = RecipeViewModelDetail;

            // This reads the recipe through the property assigned just above, so the assignment
            // must stay first.
            RecipeEdit = new RecipeEditViewModel(RecipesGeneralViewModel.Recipe);

            CommandToggleOnOff = CreateCommand(async () =>
            {
                await ToggleOnOff();
            });
                        
            // Visibility is read once, from the connection state at construction time.
            NavigationBar.RightButton3Visible = AppContext.Instance.MachineManager.IsConnected;
            NavigationBar.RightButton3Tapped = CommandToggleOnOff;
        }

        private async Task ToggleOnOff()
        {
            // The current power state decides the call: a machine that is on is turned off,
            // otherwise it is turned on.
            if (AppContext.Instance.MachineManager.IsTurnedOn)
            {
                await AppContext.Instance.MachineManager.TurnOffAsync();
            }
            else
            {
                await AppContext.Instance.MachineManager.TurnOnAsync();
            }
        }

        public override void AttachView()
        {
            base.AttachView();
            this.recipeGeneralViewModel.AttachView();
            this.recipeEdit.AttachView();
        }

        public override void DetachView()
        {
            base.DetachView();
            this.recipeGeneralViewModel.DetachView();
            this.recipeEdit.DetachView();
        }

        /// <summary>
        /// Both setters return early on the same reference and only store the value; they raise no
        /// change notification.
        /// </summary>
        public RecipeViewModel RecipesGeneralViewModel
        {
            get { return this.recipeGeneralViewModel;  }
            set
            {
                if (this.recipeGeneralViewModel == value)
                    return;

                this.recipeGeneralViewModel = value;
            }
        }

        public RecipeEditViewModel RecipeEdit
        {
            get { return this.recipeEdit; }
            set
            {
                if (this.recipeEdit == value)
                    return;

                this.recipeEdit = value;
            }
        }
    }
}
