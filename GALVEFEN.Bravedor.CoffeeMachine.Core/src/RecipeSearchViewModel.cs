/*
 * A searchable dialog list of recipes, rebuilt from AppContext.Instance.Recipes on construction
 * and on each change to the navigation bar's edit text. Picking a row stamps the recipe's search
 * time, saves it, stores it in SelectedRecipe and closes the dialog as accepted. That stamp is
 * what makes the recipe reappear when the search box is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class RecipeSearchViewModel : BaseDialogListViewModel<RecipeSearchItemViewModel>
    {
        #region Commands

        public ICommand CommandSelect { get; set; }

        #endregion

        #region Constructor

        public RecipeSearchViewModel()
            : base(BravedorResources.GetString("NavBar_SearchRecipe"), "back", "back", null, true, true)
        {
            CommandSelect = CreateCommand<RecipeSearchItemViewModel>(obj => { var task = Select(obj.Recipe); });
            NavigationBar.EditTextChanged += EditTextChanged;
            SetItems();
        }

        #endregion
        #region Event handlers

        void EditTextChanged(object sender, EventArgs e)
        {
            SetItems();
        }

        #endregion

        async Task Select(Recipe recipe)
        {
            recipe.LastSearchingTime = DateTime.UtcNow;
            await recipe.UpdateAsync(AppContext.Instance.Database);
            // SelectedRecipe is assigned before dismiss, so it is already set when the dialog
            // starts to close.
            SelectedRecipe = recipe;
            IsOk = true; 
            dismiss();
        }

        public Recipe SelectedRecipe { get; set; }

        /// <summary>
        /// Each rebuild replaces Items with a new list sorted by name. Every row gets the same
        /// IsLastSearching flag, taken from the current query.
        /// </summary>
        void SetItems()
        {
            Items = AppContext.Instance.Recipes
                              .Where(x => IsVisible(x))
                              .OrderBy(x => x.Name)
                              .Select(x => new RecipeSearchItemViewModel(x, IsEmptySearch()))
                              .ToList();
        }

        bool IsVisible(Recipe recipe)
        {
            bool isVisible = false;
            if(IsEmptySearch())
            {
                // With an empty query, only recipes searched in the last 24 hours show. A recipe
                // that was never searched has a null time, which becomes DateTime.MinValue and is
                // hidden.
                isVisible = recipe.LastSearchingTime.GetValueOrDefault() >= DateTime.UtcNow.AddDays(-1);

            }else
            {
                // Otherwise the name is matched as a case-insensitive substring, so "esp" matches
                // "Espresso".
                isVisible = recipe.Name.IndexOf(NavigationBar.EditText, StringComparison.OrdinalIgnoreCase) >= 0;
            }
            return isVisible;
        }

        bool IsEmptySearch()
        {
            return NavigationBar.EditText == "";
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Unsubscribing stops the navigation bar from calling SetItems on this list after
            // disposal.
            NavigationBar.EditTextChanged -= EditTextChanged;
        }
    }
}
