/*
 * Loads the slots enabled for one location from the DRS server and turns each package of each
 * selected product into a stock row. It then lets the user either report that no capsules are
 * available or go on to enter stock. The slots list is filled by LoadStockItems and read by both
 * commands, so the commands work on whatever the last successful load stored. Before any load,
 * that list is empty.
 */
using GALVEFEN.Bravedor.Common;
using GALVEFEN.Bravedor.Common.DRS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
    public class DRSStockViewModel : BaseListViewModel<DRSStockItemViewModel>
    {
        private DRS.DRSLocationInfo locationInfo;
        /// <summary>
        /// Starts empty and is replaced only after a successful, non-empty server response.
        /// </summary>
        private List<DRS.DRSSlotInfo> slots = new List<DRS.DRSSlotInfo>();

        private int _triggerForList;
        public int TriggerForList
            { get { return _triggerForList; } private set { ChangeProperty(ref _triggerForList, value); } }


        public ICommand CommandNo { get; private set; }
        public ICommand CommandYes { get; private set; }

        public async Task LoadStockItems()
        {
            var resultCA = await DRS.GetSlotEnabledForLocation(AppContext.Instance.LoggedUser.BravedorUserID, locationInfo.uuid);

            // A Conflict status is handled as a case that sends the user back to the replenishment
            // page, not as an error. Either way the method returns before the stored slots or the
            // list are touched.
            if (resultCA.IsGenericFault() || resultCA.IsWebFault())
            {
                if (resultCA.HTTPStatusCode == System.Net.HttpStatusCode.Conflict)
                {
                    await AppContext.Instance.NavigationManager.NavigateTo("DRSReplenishment");
                }
                else
                {
                    await AppContext.Instance.ShowErrorAsync($"Server error: {resultCA.Error.Message}");
                }
                return;
            }

            if (!resultCA.Value.Any())
            {
                await AppContext.Instance.NavigationManager.NavigateTo("DRSReplenishment");
                return;
            }

            slots = resultCA.Value;
            var items = new List<DRSStockItemViewModel>();

            foreach (var drsSlotInfo in slots)
            {
                // Only products flagged as selected contribute rows. For example, a slot with one
                // selected product holding 3 packages and one unselected product yields 3 rows,
                // all tagged with that slot's capsule type.
                var capsules = drsSlotInfo.productDrs.Where(x => x.selected == true).ToList();
                foreach (var capsule in capsules)
                {
                    items.AddRange(capsule.productPackage.Select(p => new DRSStockItemViewModel(drsSlotInfo.capsuleType, p)));
                }
            }

            this.Items = items;
            // Incrementing the counter goes through ChangeProperty, so observers see a new value
            // each time Items is replaced.
            TriggerForList++;

            // This can happen even though slots came back non-empty, when no product is selected
            // or the selected products have no packages.
            if (Items.Count() == 0)
            {
                await AppContext.Instance.ShowErrorAsync("No capsule data available");
            }
        }
        public DRSStockViewModel(DRS.DRSLocationInfo locationInfo, string backPage) : base(BravedorResources.GetString("NavBar_Replenishment"), "back", backPage)
        {
            this.locationInfo = locationInfo;
            CommandNo = CreateCommand(async () => await OnNo());
            CommandYes = CreateCommand(async () => await OnYes());
        }

        async Task OnNo()
        {
            var response = await AppContext.Instance.ShowDialogConfirmAsync(BravedorResources.GetString("DRSStockViewModel_AreYouSure"), BravedorResources.GetString("DRSStockViewModel_NoCapsuleAvailable"));
            if (response.IsOk)
            {
                //send info to server
                Dictionary<DRS.DRSCapsuleType, int> capsuleDictionary = new Dictionary<DRS.DRSCapsuleType, int>();

                foreach (var slot in slots)
                {
                    // Add throws if two slots share a capsule type, so each slot must carry a
                    // distinct type here.
                    capsuleDictionary.Add(slot.capsuleType, 0);
                }

                var list = new List<DRS.DRSCapsuleStatus>();
                // Every capsule type is reported with a count of zero, matching the confirmed
                // answer that no capsules are available.
                foreach (var item in capsuleDictionary)
                {
                    list.Add(new DRS.DRSCapsuleStatus { capsuleType = item.Key, capsuleCount = item.Value });
                }

                Exceptional<DRS.DRSResultMessage> result;

                result = await GALVEFEN.Bravedor.Common.DRS.DRS.SetStock(AppContext.Instance.LoggedUser.BravedorUserID, locationInfo.uuid, list, true);

                if (result.IsGenericFault() || result.IsWebFault())
                {
                    await AppContext.Instance.ShowErrorAsync($"Server error: {result.Error.Message}");
                    return;
                }
                await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("DRSStockViewModel_SetupCompleted"), BravedorResources.GetString("DRSStockViewModel_SetupCompletedMsg", locationInfo.name), BravedorResources.GetString("DRSStockViewModel_Continue"));
                // The dashboard is opened only after the server accepted the stock and the user
                // dismissed the info dialog.
                DRSLocationDashboardViewModel vm = new DRSLocationDashboardViewModel(locationInfo.name, locationInfo.uuid, "Recipes", false);
                await AppContext.Instance.NavigationManager.NavigateTo<DRSLocationDashboardViewModel>("DRSLocationDashboard", vm);
            }
        }

        async Task OnYes()
        {
            // Hands over the slots from the last load so the next page can ask for counts per
            // slot.
            DRSSetStockViewModel vm = new DRSSetStockViewModel(slots, locationInfo, "Recipes", false);
            await AppContext.Instance.NavigationManager.NavigateTo<DRSSetStockViewModel>("DRSSetStock", vm);
        }
    }
}
