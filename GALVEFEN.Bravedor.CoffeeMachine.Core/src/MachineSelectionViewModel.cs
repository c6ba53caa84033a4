/*
 * Builds the list of selectable machines once, at construction, from stored machines that match
 * discovered ones. Picking one opens the pairing page and passes on the workflow type and
 * location.
 */
using System.Windows.Input;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using System;
using GALVEFEN.MobileFramework.Bindings;
using GALVEFEN.Bravedor.Common.DRS;
using System.Threading.Tasks;
using System.Linq;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class MachineSelectionViewModel : BaseListViewModel<MachineSelectionItemViewModel>
    {
        public ICommand CommandSelectMachine { get; private set; }

        private DRSWorkflowViewModel.WorkflowType drsWorkflowType = DRSWorkflowViewModel.WorkflowType.Pairing;

        private DRS.DRSLocationInfo location;

        /// <summary>
        /// Unlike the searching page, the back button here navigates to "MachineStatus" instead of
        /// going back.
        /// </summary>
        public MachineSelectionViewModel(DRSWorkflowViewModel.WorkflowType drsWorkflowType, DRS.DRSLocationInfo location = null)
            : base(BravedorResources.GetString("NavBar_MachineSearching"), "back", "MachineStatus", null, true)
        {
            this.drsWorkflowType = drsWorkflowType;
            this.location = location;

            this.CommandSelectMachine = BaseViewModel.CreateCommand<MachineSelectionItemViewModel>(async (obj) => await this.SelectMachine(obj));

            this.SetItems();
        }

        private async Task SelectMachine(MachineSelectionItemViewModel itemSelected)
        {
            // The tapped item becomes ItemSelected, and its stored Machine record goes to the
            // pairing page.
            this.ItemSelected = itemSelected;

            MachinePairingViewModel viewModel = new MachinePairingViewModel(itemSelected.Machine, this.drsWorkflowType, this.location);

            await AppContext.Instance.NavigationManager.NavigateModalTo<MachinePairingViewModel>("MachinePairing", viewModel);
        }

        /// <summary>
        /// Loads the data from the Datastore and search for machines already discovered.
        /// </summary>
        private void SetItems()
        {
            // Join the tables.
            var joinTable = AppContext.Instance.DataMachines.Join(AppContext.Instance.Machines, dm => dm.MachineID, mn => mn.Address, (dm, mn) => dm);

            // The join keeps each stored record whose MachineID equals a discovered machine's
            // Address. For example, stored IDs {A, B} and discovered addresses {B, C} give one
            // item, B, and an address discovered twice yields that record twice. Each item shows
            // the stored name, uses MachineID as its address and wraps the stored record.
            this.Items = joinTable.Select(x => new MachineSelectionItemViewModel(x.Name, x.MachineID, x)).ToList();
        }
    }
}
