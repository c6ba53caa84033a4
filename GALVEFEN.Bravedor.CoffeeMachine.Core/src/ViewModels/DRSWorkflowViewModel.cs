/*
 * Decides, for the logged-in user and the current machine's serial number, which DRS page or
 * dialog the app shows next. CheckMachineEligibilityAndAvailabiliy starts a chain of requests:
 * GetAvailableDRS, then GetDevice, then, for an unregistered device, either registration to the
 * given location or GetAllLocation followed by a location picker. Each step passes its result to
 * the next private handler. Every handler branches on WorkflowType: MachineTriggered mostly falls
 * back to the Recipes page, while the other types show dialogs and end on the DRS replenishment
 * page or a location dashboard. CheckMachineIsPreregistered is a separate entry point that looks
 * for a preregistered DRS id and opens a modal page for it. All state comes from
 * AppContext.Instance (logged user, machine data, navigation), so the view model keeps no fields
 * of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using GALVEFEN.MobileFramework;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.Bravedor.Common.DRS;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
	public class DRSWorkflowViewModel : BaseViewModel
	{
		/// <summary>
		/// Handlers only compare against MachineTriggered and UserTriggered, so Pairing takes the
		/// same else branches as UserTriggered, except in HandleGetDeviceResultNotRegistered, where
		/// the branch for a given location runs only for UserTriggered.
		/// </summary>
		public enum WorkflowType { MachineTriggered, UserTriggered, Pairing }

		public DRSWorkflowViewModel ()
		{
		}
			
		/// <summary>
		/// Sends the machine id and serial number to DRS. On Android the machine id is the third
		/// argument and on iPhone the second, with null in the other slot.
		/// </summary>
		public async Task SetDeviceSerialNumber()
		{
			Exceptional<GALVEFEN.Bravedor.Common.DRS.DRS.DRSResultMessage> resultSetDeviceSerialNumberNumber = null;
			if (AppContext.Instance.ApplicationUtils.GetPlatform() == GALVEFEN.MobileFramework.Services.AppPlatform.Android)
			{
				resultSetDeviceSerialNumberNumber = await GALVEFEN.Bravedor.Common.DRS.DRS.SetDeviceSerialNumber(AppContext.Instance.LoggedUser.BravedorUserID, null, AppContext.Instance.DataMachine.MachineID, AppContext.Instance.DataMachine.SerialNumber);
			}
			else if (AppContext.Instance.ApplicationUtils.GetPlatform() == GALVEFEN.MobileFramework.Services.AppPlatform.IPhone)
			{
				resultSetDeviceSerialNumberNumber = await GALVEFEN.Bravedor.Common.DRS.DRS.SetDeviceSerialNumber(AppContext.Instance.LoggedUser.BravedorUserID, AppContext.Instance.DataMachine.MachineID, null, AppContext.Instance.DataMachine.SerialNumber);
			}

			if (resultSetDeviceSerialNumberNumber.IsGenericFault() || resultSetDeviceSerialNumberNumber.IsWebFault())
			{
				var HTTPStatusCode = resultSetDeviceSerialNumberNumber.HTTPStatusCode;
			}
		}

		/// <summary>
		/// Shared fault path for the GetAvailableDRS and GetDevice calls. For non-machine
		/// workflows, a NotFound status is shown as "machine not eligible", not as a server error.
		/// For example, a 404 with a location given ends on that location's dashboard, and a 500
		/// shows "ServerError" with the error message appended and goes back to replenishment.
		/// </summary>
		async void HandleResultFault(WorkflowType workflowType, GALVEFEN.Bravedor.Common.DRS.DRS.DRSLocationInfo locationInfo, System.Net.HttpStatusCode HTTPStatusCode, string errorMessage)
		{
			if (WorkflowType.MachineTriggered == workflowType)
			{
				await AppContext.Instance.NavigationManager.NavigateTo(PageSectionKeys.Recipes);
			}
			else
			{
				if (HTTPStatusCode == System.Net.HttpStatusCode.NotFound)
				{
					await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("MachineNotEligible"), BravedorResources.GetString("MachineNotEligibleMessage"));
					// Without a location the flow was not started from a dashboard, so it returns
					// to the replenishment page. Otherwise it reopens the dashboard of the
					// location passed in.
					if (locationInfo == null)
					{
						await AppContext.Instance.NavigationManager.NavigateTo(PageSectionKeys.DRSReplenishment);
					}
					else
					{
						var viewModel = new DRSLocationDashboardViewModel(locationInfo.name, locationInfo.uuid, PageSectionKeys.Recipes);
						await AppContext.Instance.NavigationManager.NavigateTo<DRSLocationDashboardViewModel>(PageSectionKeys.DRSLocationDashboard, viewModel);
					}
				}
				else
				{
					await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("ServerError") + errorMessage);
					await AppContext.Instance.NavigationManager.NavigateTo(PageSectionKeys.DRSReplenishment);
				}
			}
		}

		/// <summary>
		/// An empty GetAvailableDRS list gets the same "not eligible" treatment as a NotFound fault
		/// in HandleResultFault.
		/// </summary>
		async void HandleGetAvailableDRSResultListEmpty(WorkflowType workflowType, GALVEFEN.Bravedor.Common.DRS.DRS.DRSLocationInfo locationInfo)
		{
			if (WorkflowType.MachineTriggered == workflowType)
			{
				await AppContext.Instance.NavigationManager.NavigateTo(PageSectionKeys.Recipes);
			}
			else
			{
				await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("MachineNotEligible"), BravedorResources.GetString("MachineNotEligibleMessage"));
				if (locationInfo == null)
				{
					await AppContext.Instance.NavigationManager.NavigateTo(PageSectionKeys.DRSReplenishment);
				}
				else
				{
					var viewModel = new DRSLocationDashboardViewModel(locationInfo.name, locationInfo.uuid, PageSectionKeys.Recipes);
					await AppContext.Instance.NavigationManager.NavigateTo<DRSLocationDashboardViewModel>(PageSectionKeys.DRSLocationDashboard, viewModel);
				}
			}
		}

		/// <summary>
		/// Runs only after GetAvailableDRS returned at least one entry. The device's registered
		/// flag chooses between the "not available" path and the registration path. A fault here
		/// also goes through HandleResultFault, so a 404 from GetDevice is reported as "not
		/// eligible".
		/// </summary>
		async void HandleGetAvailableDRSResultListNotEmpty(WorkflowType workflowType, GALVEFEN.Bravedor.Common.DRS.DRS.DRSLocationInfo locationInfo)
		{
			Exceptional<GALVEFEN.Bravedor.Common.DRS.DRS.DRSDeviceInfo> resultGetDevice = await GALVEFEN.Bravedor.Common.DRS.DRS.GetDevice(AppContext.Instance.LoggedUser.BravedorUserID, AppContext.Instance.DataMachine.SerialNumber);

			if (resultGetDevice.IsGenericFault() || resultGetDevice.IsWebFault())
			{
				this.HandleResultFault(workflowType, locationInfo, resultGetDevice.HTTPStatusCode, resultGetDevice.Error.Message);
			}
			else if (resultGetDevice.Value.registered)
			{
				this.HandleGetDeviceResultRegistered(workflowType, locationInfo, resultGetDevice.Value);
			}
			else
			{ 
				this.HandleGetDeviceResultNotRegistered(workflowType, locationInfo);
			}
		}

		async void HandleGetDeviceResultRegistered(WorkflowType workflowType, GALVEFEN.Bravedor.Common.DRS.DRS.DRSLocationInfo locationInfo, GALVEFEN.Bravedor.Common.DRS.DRS.DRSDeviceInfo deviceInfo)
		{
			if (WorkflowType.MachineTriggered == workflowType)
			{
			 	await AppContext.Instance.NavigationManager.NavigateTo(PageSectionKeys.Recipes);
			}
			else
			{
				// A device paired with another user gets a fixed message. Otherwise the message is
				// formatted with the device's own locationName, which can differ from
				// locationInfo.
				if (deviceInfo.pairedWithAnotherUser)
				{
					await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("MachineNotAvailable"), BravedorResources.GetString("MachineNotAvailablePaired"));
				}
				else
				{
					await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("MachineNotAvailable"), string.Format(BravedorResources.GetString("MachineNotAvailableNotPaired"), deviceInfo.locationName));
				}

				// After the message, navigation follows the same rule as the other handlers:
				// replenishment without a location, or that location's dashboard.
				if (locationInfo == null)
				{
					await AppContext.Instance.NavigationManager.NavigateTo(PageSectionKeys.DRSReplenishment);
				}
				else
				{
					var viewModel = new DRSLocationDashboardViewModel(locationInfo.name, locationInfo.uuid, PageSectionKeys.Recipes);
					await AppContext.Instance.NavigationManager.NavigateTo<DRSLocationDashboardViewModel>(PageSectionKeys.DRSLocationDashboard, viewModel);
				}
			}
		}

		/// <summary>
		/// Handles a device that is not yet registered. With no location given, the user must pick
		/// or create one. With a location given and a UserTriggered workflow, the user confirms and
		/// the device is registered directly to that location.
		/// </summary>
		async void HandleGetDeviceResultNotRegistered(WorkflowType workflowType, GALVEFEN.Bravedor.Common.DRS.DRS.DRSLocationInfo locationInfo)
		{
			if (locationInfo == null)
			{
				var resultGetAllLocation = await GALVEFEN.Bravedor.Common.DRS.DRS.GetAllLocation(AppContext.Instance.LoggedUser.BravedorUserID);
				if (resultGetAllLocation.IsGenericFault() || resultGetAllLocation.IsWebFault())
				{
					this.HandleGetAllLocationResultFault(workflowType, resultGetAllLocation.Error.Message);
				}
				else
				{
					// A non-empty list opens the picker. An empty list means the user has no
					// location yet, so the flow leads to a location-creation page instead.
					if (resultGetAllLocation.Value.Any())
					{
						this.HandleGetAllLocationResultListNotEmpty(workflowType, resultGetAllLocation.Value);
					}
					else
					{
						if (WorkflowType.MachineTriggered == workflowType)
						{
							await AppContext.Instance.NavigationManager.NavigateTo(PageSectionKeys.DRSMachineTriggeredNoLocation);
						}
						else
						{
							// The view model gets PageSectionKeys.DRSReplenishment as its
							// constructor argument.
							await AppContext.Instance.NavigationManager.NavigateTo<DRSCreateLocationWithHintsViewModel>(PageSectionKeys.DRSCreateLocationWithHints, new DRSCreateLocationWithHintsViewModel(PageSectionKeys.DRSReplenishment));
						}
					}
				}
			}
			else if (WorkflowType.UserTriggered == workflowType)
			{
				var confirmViewModel = await AppContext.Instance.ShowDialogConfirmAsync(BravedorResources.GetString("MessageAreYouSure"), string.Format(BravedorResources.GetString("MachineAddedPlace"), locationInfo.name), "", "");
				// Registration runs only on confirmation. Whatever the answer or the registration
				// outcome, the flow then continues to the location's dashboard.
				if (confirmViewModel.IsOk)
				{
					var result = await GALVEFEN.Bravedor.Common.DRS.DRS.RegisterDeviceToLocation(AppContext.Instance.LoggedUser.BravedorUserID, locationInfo.uuid, AppContext.Instance.DataMachine.SerialNumber);
					if (result.IsGenericFault() || result.IsWebFault())
					{
						await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("MachineNotAdded"), string.Format(BravedorResources.GetString("MachineNotAddedMessage"), locationInfo.name));
					}
					else
					{
						await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("MachineAdded"), string.Format(BravedorResources.GetString("MachineAddedMessage"), locationInfo.name));
					}
				}

				var viewModel = new DRSLocationDashboardViewModel(locationInfo.name, locationInfo.uuid, PageSectionKeys.Recipes);
				await AppContext.Instance.NavigationManager.NavigateTo<DRSLocationDashboardViewModel>(PageSectionKeys.DRSLocationDashboard, viewModel);
			}
		}

		/// <summary>
		/// Used only when GetAllLocation fails in HandleGetDeviceResultNotRegistered. A
		/// machine-triggered flow skips the error dialog and returns to Recipes.
		/// </summary>
		async void HandleGetAllLocationResultFault(WorkflowType workflowType, string errorMessage)
		{
			if (WorkflowType.MachineTriggered == workflowType)
			{
				await AppContext.Instance.NavigationManager.NavigateTo(PageSectionKeys.Recipes);
			}
			else
			{
				await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("ServerError") + errorMessage);
				await AppContext.Instance.NavigationManager.NavigateTo(PageSectionKeys.DRSReplenishment);
			}
		}

		/// <summary>
		/// Acts on the picker's exit state. Dismiss and CreateLocation only navigate, with
		/// DRSCreateLocationViewModel given Recipes or DRSReplenishment depending on the workflow.
		/// Only SelectedLocation calls DRS again.
		/// </summary>
		async void HandleGetAllLocationResultListNotEmpty(WorkflowType workflowType, List<GALVEFEN.Bravedor.Common.DRS.DRS.DRSLocationInfo> locations)
		{
			var selectLocationViewModel = await this.ShowDialogSelectLocation(locations);
			switch(selectLocationViewModel.ExitState)
			{
				case SelectLocationState.Dismiss:
					if (WorkflowType.MachineTriggered == workflowType)
					{
						await AppContext.Instance.NavigationManager.NavigateTo(PageSectionKeys.Recipes);
					}
					else
					{
						await AppContext.Instance.NavigationManager.NavigateTo(PageSectionKeys.DRSReplenishment);
					}
				break;
					
				case SelectLocationState.CreateLocation:
					if (WorkflowType.MachineTriggered == workflowType)
					{
						await AppContext.Instance.NavigationManager.NavigateTo<DRSCreateLocationViewModel>(PageSectionKeys.DRSCreateLocation, new DRSCreateLocationViewModel(PageSectionKeys.Recipes));
					}
					else
					{
						await AppContext.Instance.NavigationManager.NavigateTo<DRSCreateLocationViewModel>(PageSectionKeys.DRSCreateLocation, new DRSCreateLocationViewModel(PageSectionKeys.DRSReplenishment));
					}
				break;
					
				case SelectLocationState.SelectedLocation:
					// A location qualifies when it has a drsId and drsPaused is unset or false.
					// For example, drsId 5 with drsPaused null registers the device. drsId 5 with
					// drsPaused true, or drsId null, shows the "not active" message.
					if (selectLocationViewModel.SelectedLocationInfo.drsId.HasValue &&
						(!selectLocationViewModel.SelectedLocationInfo.drsPaused.HasValue || 
							(selectLocationViewModel.SelectedLocationInfo.drsPaused.HasValue && !selectLocationViewModel.SelectedLocationInfo.drsPaused.Value)))
					{
						var result = await GALVEFEN.Bravedor.Common.DRS.DRS.RegisterDeviceToLocation(AppContext.Instance.LoggedUser.BravedorUserID, selectLocationViewModel.SelectedLocationInfo.uuid, AppContext.Instance.DataMachine.SerialNumber);
						// A failed registration shows the location name in the message and returns
						// to Recipes or replenishment, without opening a dashboard.
						if (result.IsGenericFault() || result.IsWebFault())
						{
							await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("MachineNotAdded"), string.Format(BravedorResources.GetString("MachineNotAddedMessage"), selectLocationViewModel.SelectedLocationInfo.name));

							if (WorkflowType.MachineTriggered == workflowType)
							{
								await AppContext.Instance.NavigationManager.NavigateTo(PageSectionKeys.Recipes);
							}
							else
							{
								await AppContext.Instance.NavigationManager.NavigateTo(PageSectionKeys.DRSReplenishment);
							}
						}
						else
						{
							await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("MachineAdded"), string.Format(BravedorResources.GetString("MachineAddedMessage"), selectLocationViewModel.SelectedLocationInfo.name));

							// The dashboard's page argument follows the workflow: Recipes for
							// machine-triggered, replenishment otherwise.
							var page = workflowType == WorkflowType.MachineTriggered ? PageSectionKeys.Recipes : PageSectionKeys.DRSReplenishment;

							var viewModel = new DRSLocationDashboardViewModel(selectLocationViewModel.SelectedLocationInfo.name, selectLocationViewModel.SelectedLocationInfo.uuid, page, isSecondStep:false);
							await AppContext.Instance.NavigationManager.NavigateTo<DRSLocationDashboardViewModel>(PageSectionKeys.DRSLocationDashboard, viewModel);
						}
					}
					else
					{
						await AppContext.Instance.ShowDialogInfoAsync(BravedorResources.GetString("MachineNotAdded"), string.Format(BravedorResources.GetString("MachineNotAddedMessageNotActive"), selectLocationViewModel.SelectedLocationInfo.name));
						if (WorkflowType.MachineTriggered == workflowType)
						{
							await AppContext.Instance.NavigationManager.NavigateTo(PageSectionKeys.Recipes);
						}
						else
						{
							await AppContext.Instance.NavigationManager.NavigateTo(PageSectionKeys.DRSReplenishment);
						}
					}
				break;
			}
		}

		/// <summary>
		/// Entry point of the eligibility chain. The handlers it calls are async void, so awaiting
		/// this method completes once GetAvailableDRS has returned and a handler has started, not
		/// when its navigation is finished. An empty result list counts as "not eligible". A
		/// non-empty list moves on to the device lookup.
		/// </summary>
		public async Task CheckMachineEligibilityAndAvailabiliy(WorkflowType workflowType, GALVEFEN.Bravedor.Common.DRS.DRS.DRSLocationInfo locationInfo = null)
		{
			var resultAvailableDRS = await GALVEFEN.Bravedor.Common.DRS.DRS.GetAvailableDRS(AppContext.Instance.LoggedUser.BravedorUserID, AppContext.Instance.DataMachine.SerialNumber);

			if (resultAvailableDRS.IsGenericFault() || resultAvailableDRS.IsWebFault())
			{
				this.HandleResultFault(workflowType, locationInfo, resultAvailableDRS.HTTPStatusCode, resultAvailableDRS.Error.Message);
			}
			else if (!resultAvailableDRS.Value.Any())
			{
				this.HandleGetAvailableDRSResultListEmpty(workflowType, locationInfo);
			}
			else
			{
				this.HandleGetAvailableDRSResultListNotEmpty(workflowType, locationInfo);
			}
		}

		// return true when is present a drs preregistered, that will be the result of the entire methods
		// false = continue working w/ prepairing
		public async Task<bool> CheckMachineIsPreregistered(WorkflowType workflowType)
		{
			// The serial number is read once and reused for the trace, GetDevice and
			// PreregisteredDevice, so all three see the same value.
			string serialNumber = AppContext.Instance.DataMachine.SerialNumber;
			AppContext.Instance.LogService.Trace("DRSWorkflowViewModel.CheckMachineIsPreregistered: verify machine preregistered with serial [" + serialNumber + "]");
			Exceptional<GALVEFEN.Bravedor.Common.DRS.DRS.DRSDeviceInfo> deviceInfoResult = await Bravedor.Common.DRS.DRS.GetDevice(AppContext.Instance.LoggedUser.BravedorUserID, serialNumber);
			// Preregistered means GetDevice returned a value with a non-blank preregisteredDrsId.
			// A failed GetDevice counts as not preregistered, and the method returns false without
			// showing an error.
			bool isPreregistered = deviceInfoResult.HasValue && !string.IsNullOrWhiteSpace(deviceInfoResult.Value.preregisteredDrsId);
			if (isPreregistered)
			{
				Exceptional<Bravedor.Common.DRS.DRS.DRSLocationInfo> infoResult = await GALVEFEN.Bravedor.Common.DRS.DRS.PreregisteredDevice(AppContext.Instance.LoggedUser.BravedorUserID, serialNumber, deviceInfoResult.Value.preregisteredDrsId);
				if (!infoResult.HasValue)
				{
					// The message reads as the "ServerError" text, then "(PreregisteredDevice)",
					// then the error message, or " ???" when the result carries no error.
					var message = $"{BravedorResources.GetString("ServerError")} (PreregisteredDevice) {(infoResult.HasError ? infoResult.Error.Message : " ???")}";
					await AppContext.Instance.ShowErrorAsync(message, true);
					// Returns false after the error dialog, even though the device is
					// preregistered, so the caller treats this as "continue with pairing".
					return false;
				}
				else
				{
					Exceptional<List<GALVEFEN.Bravedor.Common.DRS.DRS.DRSLocationInfo>> resultGetAllLocation = await GALVEFEN.Bravedor.Common.DRS.DRS.GetAllLocation(AppContext.Instance.LoggedUser.BravedorUserID);
					if (!resultGetAllLocation.HasValue)
					{
						var message = $"{BravedorResources.GetString("ServerError")} (GetAllLocation) {(resultGetAllLocation.HasError ? resultGetAllLocation.Error.Message : " ???")}";
						await AppContext.Instance.ShowErrorAsync(message, true);
						return false;
					}
					else
					{
						// If any of the user's locations already has a device, the second-machine
						// page opens. Otherwise the rename page opens. Both pages receive the
						// preregistration info and the full location list.
						bool existRegistered = resultGetAllLocation.HasValue ? await this.CheckForRegisteredMachine(resultGetAllLocation.Value) : false;
						if (existRegistered)
						{
							var viewModel = new DRSPreregisteredSecondMachineLocationViewModel(infoResult.Value, resultGetAllLocation.Value, "back");
							await AppContext.Instance.NavigationManager.NavigateModalTo<DRSPreregisteredSecondMachineLocationViewModel>(PageSectionKeys.DRSPreregisteredSecondMachineLocation, viewModel);
						}
						else
						{
							var viewModel = new DRSPreregisteredRenameLocationViewModel(infoResult.Value, resultGetAllLocation.Value, "back");
							await AppContext.Instance.NavigationManager.NavigateModalTo<DRSPreregisteredRenameLocationViewModel>(PageSectionKeys.DRSPreregisteredRenameLocation, viewModel);
						}
					}
				}
			}

			// Reached after a modal page was opened, in which case it returns true, or when the
			// device is not preregistered, in which case it returns false.
			return isPreregistered;
		}

		/// <summary>
		/// Queries devices one location at a time and stops at the first location that has any
		/// device. For example, with three locations where the second has a device, only two
		/// requests are made and the result is true. A failed lookup counts as no devices, so
		/// repeated failures end in false.
		/// </summary>
		async Task<bool> CheckForRegisteredMachine(List<GALVEFEN.Bravedor.Common.DRS.DRS.DRSLocationInfo> locations)
		{
			foreach (var info in locations)
			{
				Exceptional<List<GALVEFEN.Bravedor.Common.DRS.DRS.DRSDeviceForLocationInfo>> deviceForLocations = await GALVEFEN.Bravedor.Common.DRS.DRS.GetDevicesForLocation(AppContext.Instance.LoggedUser.BravedorUserID, info.uuid);
				if (!deviceForLocations.HasError && deviceForLocations.HasValue)
				{
					if (deviceForLocations.Value.Any())
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// The awaited view model is what the caller reads ExitState and SelectedLocationInfo from.
		/// The dialog is opened by the string key "DRSDialogSelectLocation", not by a
		/// PageSectionKeys value.
		/// </summary>
		async Task<DRSDialogSelectLocationViewModel> ShowDialogSelectLocation(List<GALVEFEN.Bravedor.Common.DRS.DRS.DRSLocationInfo> locations)
		{
			var viewModel = new DRSDialogSelectLocationViewModel(locations);
			return await AppContext.Instance.NavigationManager.OpenDialog<DRSDialogSelectLocationViewModel>("DRSDialogSelectLocation", viewModel);
		}
	}
}
