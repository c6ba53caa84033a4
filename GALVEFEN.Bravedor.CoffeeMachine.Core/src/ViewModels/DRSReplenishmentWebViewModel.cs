/*
 * Builds the address of an embedded web page for one location and decides where to go when the
 * page finishes or is cancelled. The query carries the location uuid, an optional device model and
 * the UI language. A non-null device model marks the flow as a registration, which makes Done load
 * and open the stock screen instead of the location dashboard. Cancel, including the navigation
 * bar's back tap, returns to device selection when a device list was given, and to Recipes
 * otherwise.
 */
using System;
using System.Collections.Generic;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.Bravedor.Common.DRS;
using System.Windows.Input;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
   public class DRSReplenishmentWebViewModel : BaseViewModel
   {
      #region props

      private List<DRS.DRSDRSInfo> DRSs;
      public string URL { get; private set; }
      public string BaseCallbackURL { get; private set; }
      public string CancelCallbackURL { get { return this.CANCEL_CALLBACK_URL; } }

      DRS.DRSLocationInfo locationInfo;
      private string CANCEL_CALLBACK_URL = "https://services.example/ui/amazon/register_error.jsp";
      private bool DRSRegistration = false;

      public ICommand CommandDone { get; private set; }
      public ICommand CommandCancel { get; private set; }

      #endregion

      public DRSReplenishmentWebViewModel(string navBarLabel, string baseURL, List<DRS.DRSDRSInfo> DRSs, GALVEFEN.Bravedor.Common.DRS.DRS.DRSLocationInfo locationInfo, string deviceModelId, string baseCallbackURL, string backPage)
          : base(navBarLabel, leftButtonIcon: "back", backPage: backPage)
      {
         this.DRSs = DRSs;
         this.locationInfo = locationInfo;
         // Example: base "b", uuid "u", model "m", culture "en" gives
         // "b?locationUUID=u&deviceModelId=m&lang=en"; values are inserted as-is without escaping.
         this.URL = String.Format("{0}?locationUUID={1}", baseURL, this.locationInfo.uuid);
         if (deviceModelId != null)
         {
            this.URL += String.Format("&deviceModelId={0}", deviceModelId);
            this.DRSRegistration = true;
         }

         this.URL += "&lang=" + BravedorResources.GetCulture();
         this.BaseCallbackURL = baseCallbackURL;

         this.CommandDone = CreateCommand(() => { this.OnDone(); });
         this.CommandCancel = CreateCommand(() => { this.OnCancel(); });

         // The back tap runs OnCancel, so it follows the same route as the cancel command rather
         // than going straight to backPage.
         NavigationBar.BackTapped = CreateCommand(() => { OnCancel(); });
      }

      /// <summary>
      /// Maps machineType to the device model, backendUrl to the callback base and originViewCode
      /// to the back page; the null device list makes Cancel go to Recipes.
      /// </summary>
      public DRSReplenishmentWebViewModel(GALVEFEN.Bravedor.Common.DRS.DRS.DRSLocationInfo location, string webCode, string webViewUrl, string webViewTitle, string machineType, string backendUrl, string originViewCode)
          : this(webViewTitle, webViewUrl, null, location, machineType, backendUrl, originViewCode)
      {
      }

      async void OnCancel()
      {
         if (this.DRSs == null)
            await AppContext.Instance.NavigationManager.NavigateTo("Recipes");
         else
         {
            var vm = new DRSSelectDRSViewModel(this.DRSs, this.locationInfo, backPage: "Recipes");
            await AppContext.Instance.NavigationManager.NavigateTo<DRSSelectDRSViewModel>("DRSSelectDRS", vm);
         }
      }

      async void OnDone()
      {
         if (this.DRSRegistration)
         {
            var vm = new DRSStockViewModel(this.locationInfo, backPage: "Recipes");
            // Stock items are loaded before navigating, so the stock screen opens with its data
            // already present.
            await vm.LoadStockItems();
            await AppContext.Instance.NavigationManager.NavigateTo<DRSStockViewModel>("DRSStock", vm);
            vm = null;
         }
         else
         {
            var vm = new DRSLocationDashboardViewModel(locationInfo.name, locationInfo.uuid, originPage: "Recipes", fromPayment: false);
            await AppContext.Instance.NavigationManager.NavigateTo<DRSLocationDashboardViewModel>("DRSLocationDashboard", vm);
         }

      }
   }
}
