/*
 * Wraps one recipe as a row in the search list. It also carries a flag that says whether the list
 * shows recently searched recipes, which happens for an empty query, or name matches. Dispose does
 * nothing here.
 */
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class RecipeSearchItemViewModel : ListViewModelItem
    {
        public Recipe Recipe { get; set; }

        public bool IsLastSearching { get; set; }

        public RecipeSearchItemViewModel(Recipe recipe, bool isLastSearching)
        {
            Recipe = recipe;
            IsLastSearching = isLastSearching;
        }

        protected override void Dispose(bool disposing)
        {
        }
    }
}
