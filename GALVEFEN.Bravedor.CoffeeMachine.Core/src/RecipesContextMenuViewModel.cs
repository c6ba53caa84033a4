/*
 * Keeps the recipes menu selection in a static field, so every instance of this menu sees the same
 * value, and SetItemSelected and Reset let other code change it without an instance. The three
 * list commands turn a RecipesViewModel.ShowMode into the matching menu entry and open the recipes
 * page with a new tab model filtered by that mode. The scheduled command opens its own page by
 * key.
 */
using System;
using System.Linq;
using System.Windows.Input;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class RecipesContextMenuViewModel : ViewModel
    {
        /// <summary>
        /// Static, so the choice carries over when a new menu instance is created. The instance
        /// property reads and writes this same field.
        /// </summary>
        private static RecipesContextMenuItemSelected _ItemSelected = RecipesContextMenuItemSelected.All;
        public static void SetItemSelected(RecipesContextMenuItemSelected item) { _ItemSelected = item;} 

        public RecipesContextMenuItemSelected ItemSelected
        {
            get { return _ItemSelected; }
            private set { this.ChangeProperty(ref _ItemSelected, value); }
        }
        public ICommand CommandAll { get; set; }
        public ICommand CommandFavorites { get; set; }
        public ICommand CommandRecents { get; set; }
        public ICommand CommandScheduled { get; set; }

        /// <summary>
        /// Returns the shared selection to All, the value it starts with.
        /// </summary>
        public static void Reset()
        {
            _ItemSelected = RecipesContextMenuItemSelected.All;
        }


        public RecipesContextMenuViewModel()
        {
            CommandAll = BaseViewModel.CreateCommand(() => { Show(RecipesViewModel.ShowMode.All); });
            CommandFavorites = BaseViewModel.CreateCommand(() => { Show(RecipesViewModel.ShowMode.Favorites); });
            CommandRecents = BaseViewModel.CreateCommand(() => { Show(RecipesViewModel.ShowMode.Recents); });
            CommandScheduled = BaseViewModel.CreateCommand(() => { ShowScheduled(); });
        }

        private void Show(RecipesViewModel.ShowMode mode)
        {
            // Only the three list modes are mapped. Any other mode leaves the previous selection
            // in place but still navigates below.
            switch (mode)
            {
                case RecipesViewModel.ShowMode.All: _ItemSelected = RecipesContextMenuItemSelected.All; break;
                case RecipesViewModel.ShowMode.Favorites: _ItemSelected = RecipesContextMenuItemSelected.Favorites; break;
                case RecipesViewModel.ShowMode.Recents: _ItemSelected = RecipesContextMenuItemSelected.Recents; break;
            }

            // The filtered list is the first tab of the recipes page, which takes a TabRecipesViewModel.
            var vm = new TabRecipesViewModel(TabRecipesViewModel.IndexToShow.FirstTab) { RecipesMain = new RecipesViewModel(mode) };
            AppContext.Instance.NavigationManager.NavigateTo<TabRecipesViewModel>("Recipes", vm);
        }
        /// <summary>
        /// Scheduled has no ShowMode counterpart, so it is handled separately and opened by page
        /// key alone.
        /// </summary>
        private void ShowScheduled()
        {
            _ItemSelected = RecipesContextMenuItemSelected.Scheduled;
            AppContext.Instance.NavigationManager.NavigateTo("RecipesScheduled");
        }

        protected override void Dispose(bool disposing)
        {
        }
    }
}
