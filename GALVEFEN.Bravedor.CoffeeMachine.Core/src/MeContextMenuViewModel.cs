/*
 * Backs a two-entry menu. Each command records which entry was chosen and then asks the shared
 * navigation manager to open the matching page by its key.
 */
using System;
using System.Windows.Input;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class MeContextMenuViewModel : ViewModel
    {
        public enum MeContextMenuItemSelected
        {
            MyCups,
            Machine
        }

        /// <summary>
        /// Starts on MyCups, so that entry counts as chosen before any command runs.
        /// </summary>
        private MeContextMenuItemSelected  _ItemSelected  = MeContextMenuItemSelected.MyCups;

        public MeContextMenuItemSelected ItemSelected
        {
            get { return _ItemSelected; }
            set { this.ChangeProperty(ref _ItemSelected, value); }
        }
        public ICommand CommandMyCups { get; set; }
        public ICommand CommandMachine { get; set; }


        /// <summary>
        /// Commands are built once here. Each lambda defers to a private method that records the
        /// choice before navigating.
        /// </summary>
        public MeContextMenuViewModel()
        {
            CommandMyCups = BaseViewModel.CreateCommand(() => { ShowMyCups(); });
            CommandMachine = BaseViewModel.CreateCommand(() => { ShowMachine(); });
        }

        private void ShowMyCups()
        {
            _ItemSelected = MeContextMenuItemSelected.MyCups;
            AppContext.Instance.NavigationManager.NavigateTo("MeMyCups");
        }
        private void ShowMachine()
        {
            _ItemSelected = MeContextMenuItemSelected.Machine;
            AppContext.Instance.NavigationManager.NavigateTo("MeMachine");
        }

        protected override void Dispose(bool disposing)
        {
        }
    }
}
