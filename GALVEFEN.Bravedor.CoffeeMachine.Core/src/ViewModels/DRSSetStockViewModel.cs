/*
 * Shows the selected product packages of a set of DRS slots as editable stock items, tracks
 * whether any quantity has been entered, and sends per-capsule-type totals to the server. The
 * constructor turns each slot's selected products into one item per package and subscribes to each
 * item's modification event so IsModified stays current. Unless the screen was opened after a push
 * notification, the update command first asks for confirmation. It then sums quantities per slot
 * capsule type, calls DRS.SetStock, shows a result dialog and navigates to the location dashboard.
 * Dispose removes the handlers added in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using GALVEFEN.MobileFramework.MVVM;
using System.Windows.Input;
using GALVEFEN.MobileFramework;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.Bravedor.Common.DRS;
using static GALVEFEN.Bravedor.Common.DRS.DRS;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
    public class DRSSetStockViewModel : BaseListViewModel<DRSStockItemViewModel>
    {
        public const string Name = "DRSSetStock";

        /// <summary>
        /// Kept so OnUpdateStock can total the entered quantities for each slot's capsule type.
        /// </summary>
        private List<DRSSlotInfo> slots = new List<DRSSlotInfo>();
        private GALVEFEN.Bravedor.Common.DRS.DRS.DRSLocationInfo locationInfo;
        /// <summary>
        /// When true, the confirmation dialog is skipped and a stock-updated message replaces the
        /// setup-completed message.
        /// </summary>
        private bool stockUpdateAfterPushNotification;

        #region Properties

        private bool _IsModified;
        /// <summary>
        /// Gets or sets whether value has been modified.
        /// </summary>
        public bool IsModified
        {
            get
            {
                return _IsModified;
            }
            private set
            {
                ChangeProperty(ref _IsModified, value);
            }
        }
       /// <summary>
       /// Gets the update stock command.
       /// </summary>
        public ICommand CommandUpdateStock { get; private set; }
        #endregion

        #region Constructors

        public DRSSetStockViewModel(List<DRSSlotInfo> slots, GALVEFEN.Bravedor.Common.DRS.DRS.DRSLocationInfo locationInfo, string backPage, bool stockUpdateAfterPushNotification = false)
            : base(BravedorResources.GetString("NavBar_Replenishment"),"back", backPage)
        {
            this.slots = slots;
            List<DRSStockItemViewModel> items = new List<DRSStockItemViewModel>();

            foreach (var drsSlotInfo in this.slots)
            {
                // Only products with selected set contribute, and each of their packages becomes
                // one item tagged with the slot's capsule type.
                foreach (var p in drsSlotInfo.productDrs.Where(x => x.selected).ToList())
                {
                    items.AddRange(p.productPackage.Select(p1 =>
                    {
                        var i = new DRSStockItemViewModel(drsSlotInfo.capsuleType, p1);
                        // Each subscription added here is removed again in Dispose.
                        i.OnItemModified += OnItemModified;
                        return i;
                    }));
                }
            }

            Items = items;
            this.locationInfo = locationInfo;
            this.stockUpdateAfterPushNotification = stockUpdateAfterPushNotification;

            // Starts false and changes only when an item raises OnItemModified.
            IsModified = false;
            CommandUpdateStock = CreateCommand(async () =>
            {
                await OnUpdateStock();
            });
        }
        #endregion

        #region Methods

        /// <summary>
        /// Update stock and back to location configuration.
        /// </summary>
        private async Task OnUpdateStock()
        {
            DialogConfirmViewModel confirm = null;
            if (!stockUpdateAfterPushNotification)
            {
                confirm = await AppContext.Instance.ShowDialogConfirmAsync(BravedorResources.GetString("DRSSetStockViewModel_FinishSetStock"), BravedorResources.GetString("DRSSetStockViewModel_FinishSetStockMsg"),
                    BravedorResources.GetString("DRSSetStockViewModel_Back"),
                    "");
            }

            // Continues when opened from a push notification or when the user confirmed; otherwise
            // the method ends without sending anything.
            if (stockUpdateAfterPushNotification || (confirm != null && confirm.IsOk))
            {
                Dictionary<DRSCapsuleType, int> d = new Dictionary<DRSCapsuleType, int>();
                foreach (var drsSlotInfo in this.slots)
                {
                    // An item belongs to a slot when the capsule ids are equal and the type
                    // strings match ignoring case. A blank quantity counts as zero, and int.Parse
                    // throws on non-numeric text, so quantities "3", "" and "5" give a total of 8.
                    int capsuleCount = Items.Where(x => x.DRSCapsuleType.id == drsSlotInfo.capsuleType.id && string.Compare(x.DRSCapsuleType.type, drsSlotInfo.capsuleType.type, StringComparison.InvariantCultureIgnoreCase)==0)
                        .Sum<DRSStockItemViewModel>(x => string.IsNullOrWhiteSpace(x.Quantity) ? 0 : int.Parse(x.Quantity));
                    // Two slots with an equal capsuleType key make Add throw, because dictionary
                    // keys must be unique.
                    d.Add(drsSlotInfo.capsuleType, capsuleCount);
                }

                List<DRSCapsuleStatus> l = new List<DRSCapsuleStatus>();
                foreach (var k in d)
                {
                    l.Add(new DRSCapsuleStatus()
                    {
                        capsuleType = k.Key,
                        capsuleCount = k.Value,
                    });
                }


                // On a generic or web fault, the server message is shown and the method returns
                // without any dialog or navigation.
                var exceptional = await DRS.SetStock(AppContext.Instance.LoggedUser.BravedorUserID, locationInfo.uuid, l, true);
                if (exceptional.IsGenericFault() || exceptional.IsWebFault())
                {
                    await AppContext.Instance.ShowErrorAsync("Server error: " + exceptional.Error.Message);
                    return;
                }


                if (!stockUpdateAfterPushNotification)
                {
                    //Show Alert where user clicks continue        
                    await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("DRSSetStockViewModel_SetupCompleted"),
                                                                BravedorResources.GetString("DRSSetStockViewModel_SetupCompletedMsg", locationInfo.name),
                                                                BravedorResources.GetString("DRSSetStockViewModel_Continue"));
                }
                else
                {
                    // The message names the capsule type of the first status in l, which comes
                    // from the first slot.
                    await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("DRSSetStockViewModel_StockUpdated"),
                        BravedorResources.GetString("DRSSetStockViewModel_StockUpdatedMsg", l.FirstOrDefault().capsuleType.type), "OK");
                }

                //The method navigates back to location dashboard
                DRSLocationDashboardViewModel vm = new DRSLocationDashboardViewModel(locationInfo.name, locationInfo.uuid, "Recipes");
                // The dashboard is built with the location's name and uuid and uses "Recipes" as
                // its back page.
                await AppContext.Instance.NavigationManager.NavigateTo<DRSLocationDashboardViewModel>("DRSLocationDashboard", vm);

            }
        }

        /// <summary>
        /// Handle event when an item of the list is modified.
        /// </summary>
        public void OnItemModified(object sender, EventArgs e)
        {
            // True while at least one item has a non-blank quantity, so clearing every quantity
            // resets it to false.
            IsModified = Items.Any(x => string.IsNullOrWhiteSpace(x.Quantity) == false);
        }

        /// <summary>
        /// Dispose class.
        /// </summary>
        /// <param name="disposing">If the method has been called from the Dispose or from the destructor.</param>
        protected override void Dispose(bool disposing)
        {
            // Detaches the handlers so the items stop calling back into this view model before the
            // base class disposes.
            foreach (var i in Items)
            {
                i.OnItemModified -= OnItemModified;
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
