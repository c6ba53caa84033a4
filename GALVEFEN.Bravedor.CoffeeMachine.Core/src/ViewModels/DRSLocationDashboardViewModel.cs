/*
 * Drives a location dashboard for a DRS replenishment service: it loads the location, its orders,
 * its DRS details and its machines, and exposes commands that change them. The constructor builds
 * four dashboard sections and the commands, then starts LoadLocationInfo without waiting for it.
 * LoadLocationInfo fills the shared fields locationInfo, drsInfo and slots, which the command
 * handlers read later. Most handlers return without doing anything while locationInfo is still
 * null, that is, before the location load succeeds. A typical handler asks for confirmation, calls
 * a DRS endpoint, shows a success or failure dialog, and then navigates or refreshes the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.Bravedor.Common.DRS;
using static GALVEFEN.Bravedor.Common.DRS.DRS;
using GALVEFEN.MobileFramework.MVVM;
using System.Windows.Input;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
    /// <summary>
    /// Properties use private setters that go through ChangeProperty, so the view is notified and
    /// only this class changes them.
    /// </summary>
    public class DRSLocationDashboardViewModel : BaseViewModel
    {
        /// <summary>
        /// Same string as the route that OnOrderNow and OnDeleteDRS pass to NavigateTo to reopen
        /// this dashboard.
        /// </summary>
        public const string Name = "DRSLocationDashboard";

        /// <summary>
        /// Only OnAddNewMachine uses this, when a machine is already known, to run the eligibility
        /// and availability check for the current location.
        /// </summary>
        private DRSWorkflowViewModel drsWorkflowViewModel;

        /// <summary>
        /// Gets one entry per non-cancelled order while the location loads, and is handed to the
        /// set-stock screen by OnUpdateStockNow. Entries are only ever added.
        /// </summary>
        List<DRSSlotInfo> slots;
        /// <summary>
        /// Stays null until GetLocation succeeds, and the command handlers use that null as their
        /// "not loaded yet" guard.
        /// </summary>
        DRSLocationInfo locationInfo;

        /// <summary>
        /// Set only when the location has a drsId and GetDRS succeeds. OnEditDRS does nothing while
        /// it is null.
        /// </summary>
        DRSDRSInfo drsInfo;

        private bool _ShowUpdateStockNowButton;
        /// <summary>
        /// Comes only from the constructor argument and is not recalculated from the loaded data.
        /// </summary>
        public bool ShowUpdateStockNowButton
        {
            get { return _ShowUpdateStockNowButton; }
            private set { ChangeProperty(ref _ShowUpdateStockNowButton, value); }
        }

        private List<DRSStockItemViewModel> _orders = new List<DRSStockItemViewModel>();
        /// <summary>
        /// A flat list with one item per product package, taken from the selected products of every
        /// order that is not cancelled.
        /// </summary>
        public List<DRSStockItemViewModel> Orders
        {
            get { return _orders; }
            private set { ChangeProperty(ref _orders, value); }
        }

        private List<DRSLocationDashboardDeviceItemViewModel> _devices = new List<DRSLocationDashboardDeviceItemViewModel>();
        public List<DRSLocationDashboardDeviceItemViewModel> Devices
        {
            get { return _devices; }
            private set { ChangeProperty(ref _devices, value); }
        }

        private string _LocationName;
        public string LocationName
        {
            get { return _LocationName; }
            private set { ChangeProperty(ref _LocationName, value); }
        }

        private bool _IsDRSRegistered;
        /// <summary>
        /// Becomes true only when the loaded location has a drsId. Nothing in this class sets it
        /// back to false.
        /// </summary>
        public bool IsDRSRegistered
        {
            get { return _IsDRSRegistered; }
            private set { ChangeProperty(ref _IsDRSRegistered, value); }
        }

        private bool _IsDRSPaused;
        /// <summary>
        /// A null drsPaused from the service counts as not paused.
        /// </summary>
        public bool IsDRSPaused
        {
            get { return _IsDRSPaused; }
            private set { ChangeProperty(ref _IsDRSPaused, value); }
        }

        private string _DRSName;
        public string DRSName
        {
            get { return _DRSName; }
            private set { ChangeProperty(ref _DRSName, value); }
        }

        private DRSOrderInfo _NextOrder;
        /// <summary>
        /// The planned order that has the fewest days to replenish. It is null when no order
        /// qualifies, and then OnOrderNow does nothing.
        /// </summary>
        public DRSOrderInfo NextOrder
        {
            get { return _NextOrder; }
            private set { ChangeProperty(ref _NextOrder, value); }
        }

        private byte[] _ProviderImageData;
        /// <summary>
        /// The setter is public and raises the notification by hand. Its != check compares array
        /// references, so assigning the same array instance again raises nothing.
        /// </summary>
        public byte[] ProviderImageData
        {
            get { return _ProviderImageData; }
            set
            {
                if (_ProviderImageData != value)
                {
                    _ProviderImageData = value;
                    NotifyPropertyChanged("ProviderImageData");
                }
            }
        }

        /// <summary>
        /// Starts as true so the loader shows during the first load. LoadLocationInfo clears it at
        /// the end.
        /// </summary>
        private bool _ShowLoader = true;
        public bool ShowLoader
        {
            get { return _ShowLoader; }
            private set { ChangeProperty(ref _ShowLoader, value); }
        }
        
        public ICommand CommandDeleteLocation { get; private set; }
        public ICommand CommandOrderNow { get; private set; }

        public ICommand CommandDeleteDRS { get; private set; }
        public ICommand CommandEditDRS { get; private set; }
        public ICommand CommandDeleteMachine { get; private set; }
        public ICommand CommandAddNewMachine { get; private set; }
        public ICommand CommandAddDRS { get; private set; }

        public ICommand CommandUpdateStockNow { get; private set; }


        /// <summary>
        /// DRS Dashboard initializer
        /// </summary>
        public DRSLocationDashboardViewModel(string navBarLabel, string locationUUID, string originPage, bool showUpdateStockNowButton = false, bool fromPayment = false, bool isSecondStep = false) : base(navBarLabel, "back", originPage, null, true)
        {
            // All four sections start collapsed. LoadLocationInfo may later remove MyOrder and
            // MySettings, depending on the DRS state.
            DashboardSections = new List<DashboardSectionEntry>
            {
                new DashboardSectionEntry() { SectionType = DashboardSection.MyPlace, Collapsed = true },
                new DashboardSectionEntry() { SectionType = DashboardSection.MyOrder, Collapsed = true },
                new DashboardSectionEntry() { SectionType = DashboardSection.MySettings, Collapsed = true },
                new DashboardSectionEntry() { SectionType = DashboardSection.MyMachines, Collapsed = true }
            };

            drsWorkflowViewModel = new DRSWorkflowViewModel();

            slots = new List<DRSSlotInfo>();

            ShowUpdateStockNowButton = showUpdateStockNowButton;

            CommandDeleteLocation = CreateCommand(async () => await OnDeleteLocation());

            CommandOrderNow = CreateCommand(async () => await OnOrderNow());

            CommandDeleteDRS = CreateCommand(async () => await OnDeleteDRS());
            CommandEditDRS = CreateCommand(async () => await OnEditDRS());
            CommandDeleteMachine = CreateCommand<DRSLocationDashboardDeviceItemViewModel>(async (device) => await OnDeleteMachine(device));
            CommandAddNewMachine = CreateCommand(async () => await OnAddNewMachine());
            CommandAddDRS = CreateCommand(async () => await OnAddDRS());

            CommandUpdateStockNow = CreateCommand(async () => await OnUpdateStockNow());

            // LoadLocationInfo is async void, so the constructor returns before any data arrives
            // and cannot catch exceptions from the load. Bound properties fill in as each awaited
            // call finishes.
            LoadLocationInfo(locationUUID);
        }

        /// <summary>
        /// The steps run in a fixed order: location, then orders, DRS details and image when a DRS
        /// is registered, then devices, then section pruning, and last the loader. A failed
        /// sub-request skips only its own step. A failed location request skips everything except
        /// hiding the loader.
        /// </summary>
        private async void LoadLocationInfo(string locationUUID)
        {
            var locationInfoResult = await DRS.GetLocation(AppContext.Instance.LoggedUser.BravedorUserID, locationUUID);
            if (!locationInfoResult.IsGenericFault() && !locationInfoResult.IsWebFault())
            {
                locationInfo = locationInfoResult.Value;
                LocationName = locationInfo.name;
                // drsId is nullable, and its presence is what marks the location as registered to
                // a DRS.
                if (locationInfo.drsId != null)
                {
                    IsDRSRegistered = true;
                    IsDRSPaused = locationInfo.drsPaused ?? false;
                    DRSName = locationInfo.drsName;

                    var ordersResult = await DRS.GetOrders(AppContext.Instance.LoggedUser.BravedorUserID, locationInfo.uuid);
                    if (!ordersResult.IsGenericFault() && !ordersResult.IsWebFault())
                    {
                        var orders = new List<DRSStockItemViewModel>();
                        foreach (var drsOrderInfo in ordersResult.Value)
                        {
                            // Cancelled orders are left out of both Orders and slots. All other
                            // statuses are included.
                            if (drsOrderInfo.status != "ORDER_CANCELLED")
                            {
                                // For example, an order with two productDrs entries, one of them
                                // selected with three packages, adds three stock items.
                                var selectedProducts = drsOrderInfo.productDrs.Where(x => x.selected).ToList();
                                foreach (var product in selectedProducts)
                                {
                                    orders.AddRange(product.productPackage.Select(p => new DRSStockItemViewModel(drsOrderInfo.capsuleType, p)));
                                }
                                // The slot keeps the full productDrs list, not just the selected
                                // products, so the set-stock screen sees every product.
                                slots.Add(new DRSSlotInfo() { id = drsOrderInfo.slotEnabledId, capsuleType = drsOrderInfo.capsuleType, productDrs = drsOrderInfo.productDrs });
                            }
                        }

                        Orders = orders;

                        // This uses the unfiltered results, but only PLANNED orders with a
                        // daysToReplenish qualify. For example, with values 5, 2 and null it picks
                        // the order with 2. OrderBy is stable, so on a tie the earlier order in
                        // the list wins.
                        NextOrder = ordersResult.Value.Where(drsOrderInfo => drsOrderInfo.status == "PLANNED" && drsOrderInfo.daysToReplenish.HasValue).OrderBy(drsOrderInfo => drsOrderInfo.daysToReplenish).FirstOrDefault();
                    }

                    // Runs even if the orders request failed, so the DRS details and the image can
                    // load without orders.
                    var drsResult = await DRS.GetDRS(AppContext.Instance.LoggedUser.BravedorUserID, locationInfo.drsId.Value);

                    if (!drsResult.IsGenericFault() && !drsResult.IsWebFault())
                    {
                        drsInfo = drsResult.Value;

                        // The ProviderImageData null check means the image is downloaded at most
                        // once per instance. The callback sets the property when the bytes arrive.
                        if (!string.IsNullOrWhiteSpace(drsInfo.imageUrl) && ProviderImageData == null)
                        {
                            await Utils.GetHttpImage(drsInfo.imageUrl, new Action<byte[]>(v => ProviderImageData = v));
                        }
                    }
                }

                // Devices are fetched whether or not a DRS is registered, so the machines section
                // always has data when this request succeeds.
                var locationDevicesResult = await DRS.GetDevicesForLocation(AppContext.Instance.LoggedUser.BravedorUserID, locationInfo.uuid);
                if (!locationDevicesResult.IsGenericFault() && !locationDevicesResult.IsWebFault())
                {
                    Devices = locationDevicesResult.Value.Select(x => new DRSLocationDashboardDeviceItemViewModel(x)).ToList();
                }

                // Three outcomes: when not registered, MyOrder and MySettings are removed. When
                // registered but paused, only MyOrder is removed. When registered and active, all
                // four sections stay.
                if(!IsDRSRegistered || IsDRSPaused)
                {
                    
                    DashboardSections.RemoveAll(drsSection => drsSection.SectionType == DashboardSection.MyOrder);

                    if (!IsDRSRegistered)
                    {
                        
                        DashboardSections.RemoveAll(drsSection => drsSection.SectionType == DashboardSection.MySettings);
                        
                    }
                    
                }

            }

            // Also runs when the location request failed, so the loader never stays up after the
            // load ends.
            ShowLoader = false;
        }


        /// <summary>
        /// The loader covers only the delete request, not the dialogs. After a successful delete it
        /// navigates to DRSReplenishment. After a failure the user stays on this dashboard.
        /// </summary>
        private async Task OnDeleteLocation()
        {
            if (locationInfo != null)
            {
                var dialogResult = await AppContext.Instance.ShowDialogConfirmAsync(BravedorResources.GetString("DRSLocationDashboardViewModel_AreYouSure"), BravedorResources.GetString("DRSLocationDashboardViewModel_DeleteQuestion", locationInfo.name), "", "");
                if (dialogResult.IsOk)
                {
                    ShowLoader = true;
                    var result = await DRS.DeleteLocation(AppContext.Instance.LoggedUser.BravedorUserID, locationInfo.uuid);
                    ShowLoader = false;
                    if (result.IsGenericFault() || result.IsWebFault())
                    {
                        await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("DRSLocationDashboardViewModel_PlaceNotDelete"), BravedorResources.GetString("DRSLocationDashboardViewModel_PlaceNotDeleteMsg", locationInfo.name), "OK");
                    }
                    else
                    {
                        await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("DRSLocationDashboardViewModel_PlaceDelete"), BravedorResources.GetString("DRSLocationDashboardViewModel_PlaceDeletedMsg", locationInfo.name), "OK");
                        await AppContext.Instance.NavigationManager.NavigateTo("DRSReplenishment");
                    }
                }
            }
        }

        /// <summary>
        /// Needs a loaded location and a NextOrder that has a slotEnabledId. The order is created
        /// for that slot at this location.
        /// </summary>
        private async Task OnOrderNow()
        {
            if (locationInfo != null && NextOrder != null && NextOrder.slotEnabledId != null)
            {
                var dialogResult = await AppContext.Instance.ShowDialogConfirmAsync(BravedorResources.GetString("DRSLocationDashboardViewModel_OrderNow"), BravedorResources.GetString("DRSLocationDashboardViewModel_OrderNowQuestion", NextOrder.capsuleType.type), "", "");
                if (dialogResult.IsOk)
                {
                    var result = await DRS.CreateOrder(AppContext.Instance.LoggedUser.BravedorUserID, locationInfo.uuid, NextOrder.slotEnabledId);
                    if (result.IsGenericFault() || result.IsWebFault())
                    {
                        await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("DRSLocationDashboardViewModel_NotOrdered"), BravedorResources.GetString("DRSLocationDashboardViewModel_NotOrderedMsg", NextOrder.capsuleType.type), "OK");
                    }
                    else
                    {
                        await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("DRSLocationDashboardViewModel_Ordered"), BravedorResources.GetString("DRSLocationDashboardViewModel_OrderedMsg", NextOrder.capsuleType.type), "OK");
                        // A fresh view model, rather than a reload of this one, refetches every
                        // piece of data and rebuilds all four sections.
                        var dashboardViewModel = new DRSLocationDashboardViewModel(locationInfo.name, locationInfo.uuid, "DRSReplenishment", false);
                        await AppContext.Instance.NavigationManager.NavigateTo("DRSLocationDashboard", dashboardViewModel);
                    }
                }
            }
        }


        /// <summary>
        /// Deregisters the DRS from this location. On success it opens a new dashboard instance,
        /// whose load no longer sees a drsId and so removes the order and settings sections.
        /// </summary>
        private async Task OnDeleteDRS()
        {
            if (locationInfo != null && locationInfo.drsId != null)
            {
                var dialogResult = await AppContext.Instance.ShowDialogConfirmAsync(BravedorResources.GetString("DRSLocationDashboardViewModel_AreYouSure"), BravedorResources.GetString("DRSLocationDashboardViewModel_AutoTerminateMsg", locationInfo.name), "", "");
                if (dialogResult.IsOk)
                {
                    ShowLoader = true;
                    var result = await DRS.DeregisterDRSFromLocation(AppContext.Instance.LoggedUser.BravedorUserID, locationInfo.uuid, locationInfo.drsId.Value);
                    ShowLoader = false;
                    if (result.IsGenericFault() || result.IsWebFault())
                    {
                        await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("DRSLocationDashboardViewModel_ServiceNotDeleted"), BravedorResources.GetString("DRSLocationDashboardViewModel_ServiceNotDeletedMsg", locationInfo.name), "OK");
                    }
                    else
                    {
                        await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("DRSLocationDashboardViewModel_ServiceDeleted"), BravedorResources.GetString("DRSLocationDashboardViewModel_ServiceDeletedMsg", locationInfo.name), "OK");
                        var dashboardViewModel = new DRSLocationDashboardViewModel(locationInfo.name, locationInfo.uuid, "DRSReplenishment", false);
                        await AppContext.Instance.NavigationManager.NavigateTo("DRSLocationDashboard", dashboardViewModel);
                    }
                }
            }
        }

        /// <summary>
        /// Opens a web page for the DRS settings, using the change-settings URL and callback URL
        /// from drsInfo. It needs both the location and the DRS details to have loaded.
        /// </summary>
        private async Task OnEditDRS()
        {
            if (locationInfo != null && drsInfo != null)
            {
                var drsReplenishmentWebViewModel = new DRSReplenishmentWebViewModel(drsInfo.name, drsInfo.changeSettingsUrl, null, locationInfo, null, drsInfo.changeSettingsCallbackUrl, "Recipes");
                await AppContext.Instance.NavigationManager.NavigateTo("DRSReplenishmentWeb", drsReplenishmentWebViewModel);
            }
        }

        /// <summary>
        /// Removes the machine by its serial number and, on success, refetches the device list
        /// instead of editing Devices in place. Any exception is only written to the trace log, and
        /// the user sees no message for it.
        /// </summary>
        private async Task OnDeleteMachine(DRSLocationDashboardDeviceItemViewModel device)
        {
            if (locationInfo != null)
            {
                try
                {
                    var dialogResult = await AppContext.Instance.ShowDialogConfirmAsync(BravedorResources.GetString("DRSLocationDashboardViewModel_AreYouSure"), BravedorResources.GetString("DRSLocationDashboardViewModel_MachineAvailableNew", locationInfo.name), "", "");
                    if (dialogResult.IsOk)
                    {
                        var result = await DRS.DeregisterDeviceFromLocation(AppContext.Instance.LoggedUser.BravedorUserID, locationInfo.uuid, device.DRSDevice.serialNumber);
                        if (result.IsGenericFault() || result.IsWebFault())
                        {
                            await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("DRSLocationDashboardViewModel_MachineNotRemoved"), BravedorResources.GetString("DRSLocationDashboardViewModel_MachineNotRemovedMsg", device.Name, locationInfo.name), "OK");
                        }
                        else
                        {
                            await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("DRSLocationDashboardViewModel_MachineRemoved"), BravedorResources.GetString("DRSLocationDashboardViewModel_MachineRemovedMsg", device.Name, locationInfo.name), "OK");

                            // If this refetch fails, Devices keeps the old list, which still
                            // contains the removed machine.
                            var locationDevicesResult = await DRS.GetDevicesForLocation(AppContext.Instance.LoggedUser.BravedorUserID, locationInfo.uuid);
                            if (!locationDevicesResult.IsGenericFault() && !locationDevicesResult.IsWebFault())
                            {
                                Devices = locationDevicesResult.Value.Select(x => new DRSLocationDashboardDeviceItemViewModel(x)).ToList();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    AppContext.Instance.LogService.Trace("Exception : " + ex.Message);
                }
            }
        }

        private async Task OnAddNewMachine()
        {
            if (locationInfo != null)
            {
                // If machine already selected, show working workflow, else show find machine workflow
                if (AppContext.Instance.DataMachine.MachineID == null && AppContext.Instance.Machine == null)
                {
                    // When no machine is known, the search is user-triggered and carries the
                    // location so the workflow can attach the machine to it.
                    var machinesSearchingModalViewModel = new MachineSearchingViewModel(DRSWorkflowViewModel.WorkflowType.UserTriggered, locationInfo);
                    await AppContext.Instance.NavigationManager.NavigateModalTo("MachineSearching", machinesSearchingModalViewModel);
                }
                else
                {
                    await drsWorkflowViewModel.CheckMachineEligibilityAndAvailabiliy(DRSWorkflowViewModel.WorkflowType.UserTriggered, locationInfo);
                }
            }
        }

        /// <summary>
        /// Adding a DRS needs a current machine that is already one of this location's devices.
        /// Otherwise it starts a machine search or shows a mismatch dialog.
        /// </summary>
        private async Task OnAddDRS()
        {
            if (locationInfo == null)
            {
                return;
            }

            // If machine already selected, show working workflow, else show find machine workflow
            if (AppContext.Instance.DataMachine.MachineID == null && AppContext.Instance.Machine == null)
            {
                // This search is machine-triggered and passes no location, unlike the one in
                // OnAddNewMachine.
                var machinesSearchingModalViewModel = new MachineSearchingViewModel(DRSWorkflowViewModel.WorkflowType.MachineTriggered, null);
                await AppContext.Instance.NavigationManager.NavigateModalTo("MachineSearching", machinesSearchingModalViewModel);
                return;
            }

            // Matches the current machine's serial number against each device's serial using
            // case-sensitive string equality.
            if (Devices.Any(device => device.DRSDevice.serialNumber.Equals(AppContext.Instance.DataMachine.SerialNumber)))
            {
                ShowLoader = true;

                List<DRSDRSInfo> allDRSs = new List<DRSDRSInfo>();
                GALVEFEN.Bravedor.Common.Exceptional<List<DRSDRSInfo>> result = await DRS.GetAvailableDRS(AppContext.Instance.LoggedUser.BravedorUserID, AppContext.Instance.DataMachine.SerialNumber);

                // A fixed two-second wait comes after the request finishes, and the loader stays
                // visible during it.
                await Task.Delay(2000);

                if (!result.IsGenericFault() && !result.IsWebFault())
                {
                    // A successful but empty result gives the same "no service available" message
                    // as a 404 fault below.
                    if (!result.Value.Any())
                    {
                        await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("DRSLocationDashboardViewModel_NoServiceAvailable"), false);
                        ShowLoader = false;
                    }
                    else
                    {
                        allDRSs = result.Value;
                        ShowLoader = false;
                        // The DRS choices go to the selection screen together with this location.
                        var DRSSelectViewModel = new DRSSelectDRSViewModel(allDRSs, locationInfo, "Recipes");
                        await AppContext.Instance.NavigationManager.NavigateTo("DRSSelectDRS", DRSSelectViewModel);
                    }
                }
                else if (result.HTTPStatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("DRSLocationDashboardViewModel_NoServiceAvailable"), false);
                    ShowLoader = false;
                }
                else
                {
                    await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("DRSLocationDashboardViewModel_SystemNotAvailable"), false);
                    ShowLoader = false;
                }
            }
            else
            {
                // The current machine is not among this location's devices, so its serial number
                // and the location name appear in the message.
                await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("DRSLocationDashboardViewModel_MachineNotMatched"), BravedorResources.GetString("DRSLocationDashboardViewModel_MachineNotMatchedMsg", AppContext.Instance.DataMachine.SerialNumber, locationInfo.name), "OK");
            }

        }

        /// <summary>
        /// Has no guard for a null locationInfo. If it runs before the load finishes, it passes
        /// whatever slots have been collected so far, possibly none.
        /// </summary>
        private async Task OnUpdateStockNow()
        {
            var setStockViewModel = new DRSSetStockViewModel(slots, locationInfo, "MachineStatus", false);
            await AppContext.Instance.NavigationManager.NavigateTo("DRSSetStock", setStockViewModel);
        }


        /// <summary>
        /// Each value names one dashboard section. Its entry may be removed from DashboardSections
        /// depending on the DRS state.
        /// </summary>
        public enum DashboardSection
        {
            MyPlace,
            MyOrder,
            MySettings,
            MyMachines
        }

        /// <summary>
        /// Pairs a section with its collapsed flag. Both are public fields with no change
        /// notification.
        /// </summary>
        public class DashboardSectionEntry
        {
            public DashboardSection SectionType;
            public bool Collapsed;
        }

        /// <summary>
        /// Filled with all four sections by the constructor, then pruned in place by
        /// LoadLocationInfo.
        /// </summary>
        public List<DashboardSectionEntry> DashboardSections;

        /// <summary>
        /// Name and ModelType are copied from the service record at construction, so later changes
        /// to DRSDevice are not reflected in them.
        /// </summary>
        public class DRSLocationDashboardDeviceItemViewModel : ListViewModelItem
        {
            public DRSDeviceForLocationInfo DRSDevice
            {
                get;
            }

            public string Name
            {
                get;
                private set;
            }

            public string ModelType
            {
                get;
                private set;
            }

            public DRSLocationDashboardDeviceItemViewModel(DRSDeviceForLocationInfo DRSDevice)
            {
                this.DRSDevice = DRSDevice;

                Name = DRSDevice.machineName;
                ModelType = DRSDevice.bravedorModelTypeName;
            }

            protected override void Dispose(bool disposing)
            {
                
            }
        }
    }
}
