/*
 * Edits a recipe's preparation text, keeping the typed text apart from the recipe until the user
 * confirms saving. On confirmation it writes the text to the recipe, stores it in the database and
 * closes the page. The save button shows only while the text differs from the stored description.
 */
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Bindings;
using GALVEFEN.MobileFramework.MVVM;
using System;
using System.Text;
using System.Threading.Tasks;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class RecipeEditTextViewModel : BaseViewModel
    {
        public Recipe Recipe { get; set; }

        private string _RecipeText;
        /// <summary>
        /// Each assignment rechecks against the recipe, so the save button reappears or hides as
        /// the text moves away from or back to the stored description.
        /// </summary>
        public string RecipeText { get { return _RecipeText; } set { ChangeProperty(ref _RecipeText, value, "NO_NEED_TO_NOTIFY"); EnableControls(); } }

        public System.Windows.Input.ICommand CommandSave { get; set; }

        public RecipeEditTextViewModel(Recipe recipe) : base(BravedorResources.GetString("NavBar_EditHowToRecipe"), "back", "back", new RightButtonsConfig() { RightButton3Image = "save" }, true)
        {
            Recipe = recipe;
            // The backing field is set directly, so EnableControls does not run and the button
            // stays hidden as set below.
            _RecipeText = recipe.HowToPrepareDescription;
            CommandSave = CreateCommand(() => Save());
            NavigationBar.RightButton3Visible = false;
            NavigationBar.RightButton3Tapped = CommandSave;
        }

        private void EnableControls()
        {
            NavigationBar.RightButton3Visible = RecipeText != Recipe.HowToPrepareDescription;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private async Task Save()
        {
            if (await AppContext.Instance.ShowQuestionAsync(BravedorResources.GetString("Question_Save"), BravedorResources.GetString("Command_Cancel"), BravedorResources.GetString("Command_Save")))
            {
                Recipe.HowToPrepareDescription = RecipeText;
                await Recipe.UpdateAsync(AppContext.Instance.Database);
                AppContext.Instance.NavigationManager.NavigateBack();
            }
        }
    }
}
