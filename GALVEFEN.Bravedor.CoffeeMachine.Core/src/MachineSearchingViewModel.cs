/*
 * Holds a search page that starts and stops machine discovery through the shared AppContext, then
 * hands its workflow type and optional location on to the machine selection page.
 */
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using System.Threading.Tasks;
using GALVEFEN.Bravedor.Common.DRS;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class MachineSearchingViewModel : BaseViewModel
    {
        DRSWorkflowViewModel.WorkflowType drsWorkflowType = DRSWorkflowViewModel.WorkflowType.Pairing;

        DRS.DRSLocationInfo location;

        bool cancel;

        /// <summary>
        /// The "back" image and "back" page give a back button that calls NavigateBack; location
        /// may stay null.
        /// </summary>
        public MachineSearchingViewModel(DRSWorkflowViewModel.WorkflowType drsWorkflowType, DRS.DRSLocationInfo location = null)
            : base(BravedorResources.GetString("NavBar_MachineSearching"), "back", "back", null, true)
        {
            this.drsWorkflowType = drsWorkflowType;

            this.location = location;
        }

        public async Task StartDiscoverAsync()
        {
            await AppContext.Instance.StartDiscoverAsync();
        }

        public void StopDiscover()
        {
            AppContext.Instance.StopDiscover();
        }

        /// <summary>
        /// Navigates away from this page to the next page
        /// </summary>
        public void ShowMachineSelection()
        {
            // Opened modally under the key "MachineSelection"; the new page receives the same
            // workflow type and location.
            MachineSelectionViewModel viewModel = new MachineSelectionViewModel(drsWorkflowType, location);
            AppContext.Instance.NavigationManager.NavigateModalTo<MachineSelectionViewModel>("MachineSelection", viewModel);
        }
    }
}
