/*
 * Shows the logged-in user's replenishment locations as a list and sends the user to the next
 * screen from it. The constructor sets up the commands and starts LoadLocationList without
 * awaiting it. That load wraps each returned location in a DRSPlaceItem, whose localized status
 * comes from the location's id and paused flags. Its finally block then sets the loader, list and
 * empty-state flags. Selecting an item opens that location's dashboard. The search/add command
 * opens machine search when no machine is known, and otherwise runs the eligibility check on the
 * shared workflow view model.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using GALVEFEN.MobileFramework;
using GALVEFEN.Bravedor.Common;
using System.Windows.Input;
using GALVEFEN.Bravedor.Common.DRS;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
   public class DRSReplenishmentViewModel : BaseListViewModel<DRSReplenishmentViewModel.DRSPlaceItem>
   {
      #region items

      public class DRSPlaceItem : GALVEFEN.MobileFramework.MVVM.ListViewModelItem
      {
         public DRS.DRSLocationInfo LocationInfo { get; private set; }

         public string Name { get; private set; }
         public string Status { get; private set; }
         public bool IsActive { get; private set; }

         public DRSPlaceItem(GALVEFEN.Bravedor.Common.DRS.DRS.DRSLocationInfo locationInfo)
         {

            this.LocationInfo = locationInfo;
            this.Name = locationInfo.name;

            // A location with a drsId counts as active even when paused; a null drsPaused is shown
            // as active, and only a missing drsId gives the inactive status.
            if (locationInfo.drsId.HasValue)
            {
               if (locationInfo.drsPaused.HasValue)
                  this.Status = locationInfo.drsPaused.Value ? BravedorResources.GetString("DRSReplenishmentViewModel_StatusPaused") : BravedorResources.GetString("DRSReplenishmentViewModel_StatusActive");
               else
                  this.Status = BravedorResources.GetString("DRSReplenishmentViewModel_StatusActive");

               IsActive = true;
            }
            else
            {
               this.Status = BravedorResources.GetString("DRSReplenishmentViewModel_StatusInactive");
               IsActive = false;
            }
         }

         protected override void Dispose(bool disposing)
         {
         }
      }
      #endregion

      #region props


      /// <summary>
      /// This one instance is reused for every eligibility check started from this screen.
      /// </summary>
      DRSWorkflowViewModel drsWorkflowViewModel;

      private bool _ShowConfiguredLocations = false;
      public bool ShowConfiguredLocations
      {
         get { return _ShowConfiguredLocations; }
         private set
         {
            ChangeProperty(ref _ShowConfiguredLocations, value);
         }
      }

      private bool _ShowLoader = true;
      public bool ShowLoader
      {
         get { return _ShowLoader; }
         private set
         {
            ChangeProperty(ref _ShowLoader, value);
         }
      }

      private bool _ShowNoLocations = false;
      public bool ShowNoLocations
      {
         get { return _ShowNoLocations; }
         private set
         {
            ChangeProperty(ref _ShowNoLocations, value);
         }
      }

      public ICommand CommandSelectLocation { get; private set; }
      public ICommand CommandSearchAdd { get; private set; }

      #endregion

      public DRSReplenishmentViewModel() : base(BravedorResources.GetString("NavBar_Replenishment"), backPage: "menu", cancelPage: "menu", leftFooterMenu: null, showSolletiaLogo: true, chromeless: false)
      {

         // Created before the commands so OnSearchAdd never sees it unset.
         this.drsWorkflowViewModel = new DRSWorkflowViewModel();

         this.CommandSelectLocation = CreateCommand<DRSPlaceItem>(i => { this.OnSelectLocation(i); });
         this.CommandSearchAdd = CreateCommand(async () => { await this.OnSearchAdd(); });

         // This is not awaited, so the constructor returns at the first await and the loader stays
         // visible until the finally block in LoadLocationList runs.
         this.LoadLocationList();
      }


      /// <summary>
      /// As an async void method, its only guard against exceptions is the catch below; the finally
      /// block clears the loader on success, on a server fault and on an exception alike.
      /// </summary>
      async void LoadLocationList()
      {
         try
         {
            var result = await DRS.GetAllLocation(AppContext.Instance.LoggedUser.BravedorUserID);

            if (result.IsGenericFault() || result.IsWebFault())
            {
               // The early return still passes through finally, so the loader is hidden after the
               // error is shown.
               await AppContext.Instance.ShowErrorAsync("Server error: " + result.Error.Message);
               return;
            }

            // An empty result leaves Items unassigned, so the empty-state flag depends on the null
            // check below.
            if (result.Value.Any())
            {
               this.Items = result.Value
               .Select(x => new DRSPlaceItem(x))
               .ToList();
            }

         }
         catch (Exception)
         {
         }
         finally
         {
            this.ShowLoader = false;
            // If Items is still null, for example after a fault or an empty result, neither flag
            // is changed and both keep their false defaults.
            if(this.Items != null)
            {
               this.ShowConfiguredLocations = this.Items.Any();
               this.ShowNoLocations = !this.Items.Any();
            }
            
         }
      }

      async void OnSelectLocation(DRSPlaceItem selectedItem)
      {
         // Only the location's name and uuid are passed; the dashboard is told it came from this
         // page and not from payment.
         var vm = new DRSLocationDashboardViewModel(selectedItem.LocationInfo.name, selectedItem.LocationInfo.uuid, originPage: "DRSReplenishment", fromPayment: false);
         await AppContext.Instance.NavigationManager.NavigateTo("DRSLocationDashboard", vm);
      }

      private async Task OnSearchAdd()
      {
         // Machine search is used only when both the stored machine id and the current machine are
         // null; either one being set goes straight to the eligibility check.
         if (AppContext.Instance.DataMachine.MachineID == null && AppContext.Instance.Machine == null)
         {
            var machineSearchingVM = new MachineSearchingViewModel(DRSWorkflowViewModel.WorkflowType.UserTriggered);
            await AppContext.Instance.NavigationManager.NavigateModalTo("MachineSearching", machineSearchingVM);
         }
         else
         {
            await this.drsWorkflowViewModel.CheckMachineEligibilityAndAvailabiliy(DRSWorkflowViewModel.WorkflowType.UserTriggered);
         }
      }
   }
}
