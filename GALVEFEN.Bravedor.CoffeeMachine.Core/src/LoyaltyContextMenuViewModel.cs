using System;
using System.Windows.Input;
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class LoyaltyContextMenuViewModel : ViewModel
    {
        public enum LoyaltyContextMenuItemSelected
        {
            Results,
            Goals
        }

        private LoyaltyContextMenuItemSelected _ItemSelected = LoyaltyContextMenuItemSelected.Results;

        public LoyaltyContextMenuItemSelected ItemSelected
        {
            get { return _ItemSelected; }
            set { this.ChangeProperty(ref _ItemSelected, value); }
        }
        public ICommand CommandResults { get; set; }
        public ICommand CommandGoals { get; set; }

        public LoyaltyContextMenuViewModel()
        {
            CommandResults = BaseViewModel.CreateCommand(() => { ShowResults(); });
            CommandGoals = BaseViewModel.CreateCommand(() => { ShowGoals(); });
        }

        private void ShowResults()
        {
            _ItemSelected = LoyaltyContextMenuItemSelected.Results;
            AppContext.Instance.NavigationManager.NavigateTo("Loyalty");
        }
        private void ShowGoals()
        {
            _ItemSelected = LoyaltyContextMenuItemSelected.Goals;
            AppContext.Instance.NavigationManager.NavigateTo("LoyaltyCategories");
        }

        protected override void Dispose(bool disposing)
        {
        }
    }
}
