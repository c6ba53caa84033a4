/*
 * Runs one navigation test for the replenishment screens and dialogs, started by the screen's
 * single command. The command awaits TestCommandAsync, which awaits one chosen test method. Each
 * test method builds the target screen's view model, often from the logged-in user's locations
 * fetched through DRS.GetAllLocation. It then hands that view model to the app-wide navigation
 * manager under a string key. Every location-based test reads AppContext.Instance.LoggedUser, so a
 * user must be logged in before those tests run.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.Bravedor.Common.DRS;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
	public class TestViewModel : BaseViewModel
	{
		/// <summary>
		/// Exposed for binding; it is assigned once in the constructor, and the private setter
		/// keeps outside code from replacing it.
		/// </summary>
		public ICommand CommandTest { get; private set; }

		public TestViewModel() : base(BravedorResources.GetString("NavBar_Stream"), "menu", "menu", null, true)
		{
            // The lambda awaits the test, so CreateCommand receives an async delegate rather than
            // a synchronous action.
            this.CommandTest = CreateCommand(async () =>
			{
				await TestCommandAsync();
			});
		}

		/// <summary>
		/// This is the command's entry point; change the single awaited call here to choose which
		/// test screen opens.
		/// </summary>
		async Task TestCommandAsync()
		{
			await this.TestDRSPreregisteredRenameLocation();
		}

		#region Test - DRS

		async Task TestDRSCreateLocationView()
		{
			DRSCreateLocationViewModel viewModel = new DRSCreateLocationViewModel("TestView");
			await AppContext.Instance.NavigationManager.NavigateTo<DRSCreateLocationViewModel>("DRSCreateLocation", viewModel);
		}

		async Task TestDRSCreateLocationWithHintView()
		{
			DRSCreateLocationWithHintsViewModel viewModel = new DRSCreateLocationWithHintsViewModel("TestView");
			await AppContext.Instance.NavigationManager.NavigateTo<DRSCreateLocationWithHintsViewModel>("DRSCreateLocationWithHints", viewModel);
		}

		/// <summary>
		/// Indexing Value[0] requires the user to have at least one location; with an empty list
		/// the indexer throws before navigation starts.
		/// </summary>
		async Task TestDRSStockView()
		{
			var locations = await DRS.GetAllLocation(AppContext.Instance.LoggedUser.BravedorUserID);
			DRSStockViewModel viewModel = new DRSStockViewModel(locations.Value[0], "TextView");
			await AppContext.Instance.NavigationManager.NavigateTo<DRSStockViewModel>("DRSStock", viewModel);
		}

		async Task TestDRSMachineTriggeredNoLocationView()
		{
			DRSMachineTriggeredNoLocationViewModel viewModel = new DRSMachineTriggeredNoLocationViewModel();
			await AppContext.Instance.NavigationManager.NavigateTo<DRSMachineTriggeredNoLocationViewModel>("DRSMachineTriggeredNoLocation", viewModel);
		}

		async Task TestDRSWebViewRegisterView()
		{
			var locations = await DRS.GetAllLocation(AppContext.Instance.LoggedUser.BravedorUserID);

			DRSReplenishmentWebViewModel viewModel = new DRSReplenishmentWebViewModel(
				webCode: "AMAZON",
				webViewUrl: "https://services.example/ui/amazon/register.xhtml",
				webViewTitle: null,
				location: locations.Value[0],
				machineType: "Y5_1_mymachine",
				backendUrl: "https://services.example/api/mobile/drs/amazon/registration",
				originViewCode: "Recipes");
			await AppContext.Instance.NavigationManager.NavigateTo<DRSReplenishmentWebViewModel>("DRSReplenishmentWeb", viewModel);
		}

		/// <summary>
		/// This uses Value[1], so the test needs at least two locations for the user; with only one
		/// it throws an out-of-range error.
		/// </summary>
		async Task TestDRSWebViewChangeSettingsView()
		{
			var locations = await DRS.GetAllLocation(AppContext.Instance.LoggedUser.BravedorUserID);

			DRSReplenishmentWebViewModel viewModel = new DRSReplenishmentWebViewModel(
				webCode: "AMAZON",
				webViewUrl: "https://services.example/ui/amazon/settings.xhtml",
				webViewTitle: null,
				location: locations.Value[1],
				machineType: null,
				backendUrl: "https://services.example/api/mobile/drs/amazon/settings",
				originViewCode: "Recipes");
			await AppContext.Instance.NavigationManager.NavigateTo<DRSReplenishmentWebViewModel>("DRSReplenishmentWeb", viewModel);
		}

		async Task TestDialogInfo()
		{
			await AppContext.Instance.ShowDialogInfoAsync("Machine added", BravedorResources.GetString("MachineNotEligibleMessage"), "OK");
		}

		async Task TestDialogConfirm()
		{
			await AppContext.Instance.ShowDialogConfirmAsync("Are you sure?", "Your machine <b>Device</b> will be removed from your<br><b>HOME</b> place and will become avaialble for other places or users.", "", "");
		}

		async Task TestDialogSelectPlace()
		{
			var locations = await DRS.GetAllLocation(AppContext.Instance.LoggedUser.BravedorUserID);

			// The full location list is passed rather than one element, so the dialog receives
			// every location the query returned.
			DRSDialogSelectLocationViewModel viewModel = new DRSDialogSelectLocationViewModel(locations.Value);
			// OpenDialog shows the screen as a dialog instead of navigating to a page, unlike the
			// other view tests here.
			await AppContext.Instance.NavigationManager.OpenDialog<DRSDialogSelectLocationViewModel>("DRSDialogSelectLocation", viewModel);
		}

		async Task TestDRSSelectDRSView()
		{
			var locations = await DRS.GetAllLocation(AppContext.Instance.LoggedUser.BravedorUserID);
			// The available-DRS query is keyed by the user and a fixed identifier string. Both
			// this result and the location list must be awaited before the view model is built.
			var drs = await DRS.GetAvailableDRS(AppContext.Instance.LoggedUser.BravedorUserID, "0602701711860005");
			DRSSelectDRSViewModel viewModel = new DRSSelectDRSViewModel(drs.Value, locations.Value[0], "TestView");
			await AppContext.Instance.NavigationManager.NavigateTo<DRSSelectDRSViewModel>("DRSSelectDRS", viewModel);
		}

		async Task TestDRSSetStockView()
		{
			var locations = await DRS.GetAllLocation(AppContext.Instance.LoggedUser.BravedorUserID);
			// Slots are requested for the first location's uuid, and the same location object is
			// passed to the view model, so both refer to one place.
			var slots = await DRS.GetSlotEnabledForLocation(AppContext.Instance.LoggedUser.BravedorUserID, locations.Value[0].uuid);
			DRSSetStockViewModel viewModel = new DRSSetStockViewModel(slots.Value, locations.Value[0], "TextView",false);
			await AppContext.Instance.NavigationManager.NavigateTo<DRSSetStockViewModel>("DRSSetStock", viewModel);
		}

		async Task TestDRSShowStockView()
		{
			var locations = await DRS.GetAllLocation(AppContext.Instance.LoggedUser.BravedorUserID);
			DRSStockViewModel viewModel = new DRSStockViewModel(locations.Value[0], "TestView");
			await AppContext.Instance.NavigationManager.NavigateTo<DRSStockViewModel>("DRSStock", viewModel);
		}

		async Task TestDRSLocationDashboardView()
		{
			var locations = await DRS.GetAllLocation(AppContext.Instance.LoggedUser.BravedorUserID);

			// This builds a sample push payload as an interpolated verbatim string. Doubled braces
			// yield literal braces and doubled quotes yield literal quotes, while the first
			// location's name and uuid are spliced in. Trim strips the leading newline before
			// parsing.
			var payload = DRSPushNotificationExtension.ParsePushNotificationPayload($@"
{{
    data : {{
        ""notificationType"": ""ILLYCLOUD_NOTIFICATION_SECOND_CANCELLATION"",
        ""capsuleType"": {{
            ""id"": 1,
            ""type"": ""ESPRESSO""
        }},
        ""locationName"": ""{locations.Value[0].name}"",
        ""locationUuid"": ""{locations.Value[0].uuid}"",
        ""orderId"": 123456
    }}
}}".Trim());
			// Navigation happens only when parsing returns a payload and its type matches the
			// cancellation value, so a null result or any other type does nothing.
			if (payload != null && payload.NotificationType == "ILLYCLOUD_NOTIFICATION_SECOND_CANCELLATION")
			{
				DRSLastOrderDeletedViewModel viewModel = new DRSLastOrderDeletedViewModel(payload.LocationName, payload.LocationUUID, payload.CapsuleType, payload.OrderID);
				await AppContext.Instance.NavigationManager.NavigateTo<DRSLastOrderDeletedViewModel>("DRSLastOrderDeleted", viewModel);
			}
		}

		async Task TestDRSPreregisteredRenameLocation()
		{
			// Both leading arguments are null here, and NavigateModalTo opens the screen modally
			// instead of with the plain NavigateTo used elsewhere.
			DRSPreregisteredSecondMachineLocationViewModel viewModel = new DRSPreregisteredSecondMachineLocationViewModel(null, null, "back");
			await AppContext.Instance.NavigationManager.NavigateModalTo<DRSPreregisteredSecondMachineLocationViewModel>("DRSPreregisteredSecondMachineLocation", viewModel);
		}

		#endregion
	}
}
