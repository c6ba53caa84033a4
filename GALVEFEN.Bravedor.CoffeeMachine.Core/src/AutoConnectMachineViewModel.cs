/*
 * Connects the app to a coffee machine over Bluetooth automatically. StartAutoConnect checks the
 * adapter, runs a timed discovery, then tries each listed machine in turn until one is accessed. A
 * connected machine is turned on; then either the DRS workflow runs for a logged-in user or the
 * Recipes page opens. Every access call shares one CancellationTokenSource, which StopAutoConnect
 * cancels to end the scan with Aborted.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class AutoConnectMachineViewModel : BaseViewModel
	{
		DRSWorkflowViewModel drsWorkflowViewModel;
		private string _statusMessage;
		public string StatusMessage { 
			get
			{ 
				return _statusMessage;
			}
			set
			{
				ChangeProperty(ref _statusMessage, value);
			}
		}

		/// <summary>
		/// Created once per instance and never replaced, so after a stop every later scan on this
		/// instance breaks out at once and returns Aborted, unless a machine is already connected.
		/// </summary>
		CancellationTokenSource tokenSource = new CancellationTokenSource();

		public AutoConnectMachineViewModel() : base (BravedorResources.GetString("NavBar_AutoConnectMachine"),"cross","MachineStatus")
		{
			NavigationBar.IsMenuEnabled = false;
			drsWorkflowViewModel = new DRSWorkflowViewModel();
		}

		/// <summary>
		/// Returns Ko when Bluetooth is off and turns any exception into Ko. The fixed delays add
		/// about 6 seconds to the connect time: 2 inside discovery, 2 after it and 2 after
		/// connecting.
		/// </summary>
		public async Task<AutoConnectResult> StartAutoConnect()
		{
			try
			{
				if(AppContext.Instance.BluetoothAdapter.IsEnabled == false)
				{
					return AutoConnectResult.Ko;
				}
			
				await MachineDiscovery();
				await Task.Delay(2000);
				var result = await MachineConnect();
				await Task.Delay(2000);

				return result;

			}
			catch 
			{
				return AutoConnectResult.Ko;
			}
		}

		public void StopAutoConnect()
		{
			if (tokenSource.IsCancellationRequested)
				return;
			
			tokenSource.Cancel();
		}

		/// <summary>
		/// Discovery runs for a fixed 2 seconds and is stopped before any connection attempt
		/// starts.
		/// </summary>
		private async Task MachineDiscovery()
		{
			await AppContext.Instance.StartDiscoverAsync();

			await Task.Delay(2000);

			AppContext.Instance.StopDiscover();
		}

		private async Task<AutoConnectResult> MachineConnect()
		{
			try
			{
				// An existing connection skips the scan and goes straight to Recipes, even if the
				// token is already cancelled.
				if (AppContext.Instance.MachineManager.IsConnected)
				{
					await AppContext.Instance.NavigationManager.NavigateTo("Recipes");
					return AutoConnectResult.Ok;
				}


				foreach (var machine in AppContext.Instance.Machines)
				{
					try
					{
						if (tokenSource.IsCancellationRequested)
							break;
						
						if (machine.Name == "Simulator" || string.IsNullOrWhiteSpace(machine.Name))
							continue;
					
						StatusMessage = string.Format(BravedorResources.GetString("connect_machine_connecting"),machine.Name);

						// A failed check only logs and moves on to the next machine. The check and
						// the access are each bounded by 10 seconds and the shared token.
						if (await AppContext.Instance.CheckAccessMachineAsync(machine, tokenSource.Token, TimeSpan.FromSeconds(10)))
						{
							AppContext.Instance.LogService.Trace ("AutoConnectMachineViewModel: machine [" + machine.Name + "] can be accessed by device");

							if (await AppContext.Instance.AccessMachineAsync(machine, tokenSource.Token, TimeSpan.FromSeconds(10)))
							{
								// Errors while turning on, or while waiting up to 3 seconds for
								// Pronta, are only logged, so the attempt still returns Ok.
								try
								{
									AppContext.Instance.LogService.Trace ("AutoConnectMachineViewModel: machine [" + machine.Name + "] connection ok - turning on");

									await AppContext.Instance.MachineManager.TurnOnAsync();

									AppContext.Instance.LogService.Trace ("AutoConnectMachineViewModel: machine [" + machine.Name + "] connection ok - machine ready");

									StatusMessage = string.Format(BravedorResources.GetString("connect_machine_connected"),machine.Name);
									await Task.Delay(2000);
									await AppContext.Instance.MachineManager.WaitForStatus(MachineState.Pronta, tokenSource.Token,TimeSpan.FromSeconds (3));
								}
								catch(Exception ex)
								{
								AppContext.Instance.LogService.Trace("AutoConnectMachineViewModel: machine [" + machine.Name + "] connection exception [" + ex.Message + "]");
							}


								// With a user logged in there is no navigation here. Only a
								// machine that is not preregistered gets the serial number set and
								// the eligibility check.
								if (AppContext.Instance.LoggedUser != null)
								{
									StatusMessage = string.Format(BravedorResources.GetString("connect_machine_afterConnected"),machine.Name);
									await Task.Delay(2000);

									bool isMachinePreregistred = await drsWorkflowViewModel.CheckMachineIsPreregistered(DRSWorkflowViewModel.WorkflowType.MachineTriggered);

									if(!isMachinePreregistred)
									{
										drsWorkflowViewModel.SetDeviceSerialNumber();
										await drsWorkflowViewModel.CheckMachineEligibilityAndAvailabiliy(DRSWorkflowViewModel.WorkflowType.MachineTriggered);
									}

								}
								else
									await AppContext.Instance.NavigationManager.NavigateTo("Recipes");																

								return AutoConnectResult.Ok;
							}

							// A machine that passes the check but cannot be accessed ends the
							// whole scan with a message and Ko. If cancelled, the loop goes on and
							// the scan returns Aborted.
							if (!tokenSource.IsCancellationRequested)
							{
								AppContext.Instance.LogService.Trace ("AutoConnectMachineViewModel: machine [" + machine.Name + "] cannot be paired by device (NOK)");
								await AppContext.Instance.ShowMessageAsync (BravedorResources.GetString("ConnectingFailureCaptionText"), string.Format(BravedorResources.GetString("ConnectingFailureInfoText"),"NOK"));
								return AutoConnectResult.Ko;
							}
						}
						else
						{
							if (!tokenSource.IsCancellationRequested)
								AppContext.Instance.LogService.Trace ("AutoConnectMachineViewModel: machine [" + machine.Name + "] cannot be accessed by device (NOK)");
						}
					}
					catch(TimeoutException ex)
					{
						// Exceptions are caught per machine, so the next machine is still tried.
						if (!tokenSource.IsCancellationRequested)
							AppContext.Instance.LogService.Trace ("AutoConnectMachineViewModel: timeout-exception [" + ex.Message + "]");
					}
					catch(Exception ex)
					{
						if (!tokenSource.IsCancellationRequested)
							AppContext.Instance.LogService.Trace ("AutoConnectMachineViewModel: exception [" + ex.Message + "]");
					}
				}


				if (tokenSource.IsCancellationRequested)
					return AutoConnectResult.Aborted;
				else
					return AutoConnectResult.Ko;


			}
			catch(Exception ex)
			{
				// Errors outside the per-machine handlers, such as from the first navigation, show
				// the failure message and return Ko.
				await AppContext.Instance.ShowMessageAsync (BravedorResources.GetString("ConnectingFailureCaptionText"), string.Format(BravedorResources.GetString("ConnectingFailureInfoText"),"NOK"));
				return AutoConnectResult.Ko;
			}
		}
	}
}
