/*
 * Shows a message built from a capsule type and offers two ways on: back to the location
 * dashboard, or an update-stock flow. That flow fetches the location, then its orders, picks the
 * order whose id was passed to the constructor and wraps it as one slot for the set-stock screen.
 * Server failures or a missing order show an error, hide the loader and keep the user on this
 * screen.
 */
using GALVEFEN.Bravedor.Common;
using GALVEFEN.Bravedor.Common.DRS;
using GALVEFEN.MobileFramework.MVVM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
    public class DRSLastOrderDeletedViewModel : BaseViewModel
    {
        string locationName;
        string locationUUID;
        int orderId;
        DRS.DRSLocationInfo locationInfo;
        /// <summary>
        /// Filled by LoadStockItems and passed as-is to the set-stock screen.
        /// </summary>
        List<DRS.DRSSlotInfo> slots = new List<DRS.DRSSlotInfo>();

        bool _ShowLoader = false;
        public bool ShowLoader { get { return _ShowLoader; } private set { ChangeProperty(ref _ShowLoader, value); } }

        string _Message;
        public string Message { get { return _Message; } set { ChangeProperty(ref _Message, value); } }

        public ICommand CommandUpdateStockNow { get; private set; }

        public DRSLastOrderDeletedViewModel(string locationName, string locationUUID, DRS.DRSCapsuleType capsuleType, int orderId) : base(BravedorResources.GetString("NavBar_Replenishment"), "cross", "MachineStatus")
        {
            this.locationName = locationName;
            this.locationUUID = locationUUID;
            this.orderId = orderId;

            NavigationBar.BackTapped = CreateCommand(async () =>
            {
                await OnBackTapped();
            });

            CommandUpdateStockNow = CreateCommand(async () =>
            {
                await OnUpdateStockNow();
            });

            // The capsule type is used only here; its type string fills the resource text's format
            // placeholder.
            Message = string.Format(BravedorResources.GetString("DRS_last_order_deleted"), capsuleType.type);
        }

        async Task OnBackTapped()
        {
            DRSLocationDashboardViewModel viewModel = new DRSLocationDashboardViewModel(locationName, locationUUID, "MachineStatus");
            await AppContext.Instance.NavigationManager.NavigateTo(DRSLocationDashboardViewModel.Name, viewModel);
        }

        async Task OnUpdateStockNow()
        {
            // The loader stays on for both server calls; the final assignment below hides it on
            // every path, including the failure paths that skip navigation.
            ShowLoader = true;
            await LoadLocationInfo();

            // A failed lookup returns without assigning locationInfo and has already shown its
            // error, so the stock load is skipped.
            if (locationInfo != null)
            {
                bool success = await LoadStockItems();
                if (success)
                {
                    ShowLoader = false;

                    DRSSetStockViewModel setStockVM = new DRSSetStockViewModel(slots, locationInfo, "MachineStatus");
                    await AppContext.Instance.NavigationManager.NavigateTo(DRSSetStockViewModel.Name, setStockVM);
                }
            }

            ShowLoader = false;
        }

        async Task LoadLocationInfo()
        {
            Exceptional<DRS.DRSLocationInfo> locationResult = await DRS.GetLocation(AppContext.Instance.LoggedUser.BravedorUserID, locationUUID);

            // Only generic and web faults count as failure; any other result is taken as success
            // and its Value stored.
            if (locationResult.IsGenericFault() || locationResult.IsWebFault())
            {
                await AppContext.Instance.ShowErrorAsync("Server error: " + locationResult.Error.Message);
                return;
            }
            else
                locationInfo = locationResult.Value;
        }

        async Task<bool> LoadStockItems()
        {
            // Orders are requested with the uuid from the fetched location, not the locationUUID
            // given to the constructor.
            Exceptional<List<DRS.DRSOrderInfo>> getOrdersResult = await DRS.GetOrders(AppContext.Instance.LoggedUser.BravedorUserID, locationInfo.uuid);
            if (getOrdersResult.IsGenericFault() || getOrdersResult.IsWebFault())
            {
                // Both branches show the same text, so a 409 Conflict is reported like any other
                // fault.
                if (getOrdersResult.HTTPStatusCode == System.Net.HttpStatusCode.Conflict)
                    await AppContext.Instance.ShowErrorAsync("Server error: " + getOrdersResult.Error.Message);
                else
                    await AppContext.Instance.ShowErrorAsync("Server error: " + getOrdersResult.Error.Message);

                return false;
            }

            // An empty order list and a list without the stored orderId both end with the same
            // not-found error and false.
            if (!getOrdersResult.Value.Any())
            {
                await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("DRSLastOrderDeletedViewModel_ErrOrderNotFound"));
                return false;
            }

            DRS.DRSOrderInfo recoverOrder = getOrdersResult.Value.FirstOrDefault(o => o.orderId == orderId);

            if (recoverOrder == null)
            {
                await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("DRSLastOrderDeletedViewModel_ErrOrderNotFound"));
                return false;
            }

            // The matching order becomes a single slot: its slotEnabledId is the slot id, and its
            // capsule type and product are copied over.
            slots.Add(new DRS.DRSSlotInfo() { id = recoverOrder.slotEnabledId, capsuleType = recoverOrder.capsuleType, productDrs = recoverOrder.productDrs });

            return true;
        }
    }
}
