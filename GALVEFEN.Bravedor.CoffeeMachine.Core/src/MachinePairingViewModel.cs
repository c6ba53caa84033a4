/*
 * Connects the phone to a chosen coffee machine, then either starts the DRS registration checks
 * for a logged-in user or opens the Recipes screen. AuthorizeOrPair first asks whether the device
 * may access the machine and, if so, connects, turns it on and briefly waits for the ready state.
 * If access is refused on iOS or Android, it listens to Bluetooth signal-strength readings for a
 * limited time and retries the connection from inside that callback once the machine reads -70 or
 * stronger; if time runs out, it opens the machine-searching page. A static
 * CancellationTokenSource is shared by AuthorizeOrPair, the signal callback and StopPairing:
 * cancelling it ends the wait, and most failure messages and navigations are skipped once it is
 * cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GALVEFEN.MobileFramework.Bluetooth;
using GALVEFEN.MobileFramework.Services;
using GALVEFEN.Bravedor.Common.DRS;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    /// <summary>
    /// Built with the machine to pair, the DRS workflow type and an optional location; the base
    /// constructor receives a localized nav-bar title and two fixed strings.
    /// </summary>
    public class MachinePairingViewModel : BaseViewModel
    {
        /// <summary>
        /// Static, so it is shared by every instance: each AuthorizeOrPair call replaces it, and
        /// StopPairing on any instance acts on the most recently created source.
        /// </summary>
        private static CancellationTokenSource tokenSource;

        /// <summary>
        /// Created with the view model and used only after a successful connection, for the
        /// preregistration, serial-number and eligibility steps.
        /// </summary>
        private DRSWorkflowViewModel drsWorkflowViewModel = new DRSWorkflowViewModel();
        /// <summary>
        /// Kept from the constructor and passed unchanged to the eligibility check and to the
        /// machine-searching view model.
        /// </summary>
        private DRSWorkflowViewModel.WorkflowType drsWorkflowType;
        /// <summary>
        /// May be null when the caller gives no location; it is passed through to the eligibility
        /// check as is.
        /// </summary>
        private DRS.DRSLocationInfo location;

        public Machine Machine { get; set; }

        private string _statusMessage;
        /// <summary>
        /// Text shown to the user at each step; it is also written from inside the signal-strength
        /// callback.
        /// </summary>
        public string StatusMessage
        {
            get { return _statusMessage; }
            set { ChangeProperty(ref _statusMessage, value); }
        }

        public MachinePairingViewModel(Machine machine, DRSWorkflowViewModel.WorkflowType drsWorkflowType, DRS.DRSLocationInfo location = null) : base(BravedorResources.GetString("NavBar_MachinePairing"), "cross", "MachineStatus")
        {
            this.Machine = machine;
            this.drsWorkflowType = drsWorkflowType;
            this.location = location;
        }

        //called by "modal" back button and from back navigation interface
        public void StopPairing()
        {
            // Nothing is done when StopPairing is called before any AuthorizeOrPair has created a
            // source.
            if (tokenSource != null)
            {
                if (tokenSource.IsCancellationRequested)
                {
                    //here if this method is called two times by the UI
                    return;
                }

                // The feed is stopped before cancelling, so later readings fail the IsRSSIFeeding
                // check in the callback and cannot start a new connection attempt; Cancel then
                // ends the Task.Delay in AuthorizeOrPair through TaskCanceledException.
                AppContext.Instance.EcoSystem.StopFeedRSSI();
                tokenSource.Cancel();
            }
        }

        public async Task AuthorizeOrPair()
        {
            // Each call starts with a fresh, uncancelled token, so an earlier StopPairing does not
            // affect this attempt.
            tokenSource = new CancellationTokenSource();

            StatusMessage = String.Format(BravedorResources.GetString("connect_machine_connecting"), Machine.Name);

            try
            {
                // Both the access check and the connection use a 10-second timeout; a
                // TimeoutException from either reaches the outer catch, which shows the TIMEOUT
                // message.
                if (await AppContext.Instance.CheckAccessMachineAsync(this.Machine, tokenSource.Token, TimeSpan.FromSeconds(10)) == true)
                {
                    AppContext.Instance.LogService.Trace("MachinePairingViewModel: machine [" + Machine.Name + "] can be accessed by device");

                    // A false result here does not throw; it falls through to the NOK handling
                    // after this block.
                    if (await AppContext.Instance.AccessMachineAsync(this.Machine, tokenSource.Token, TimeSpan.FromSeconds(10)) == true)
                    {
                        // Failures while turning the machine on or waiting for readiness are only
                        // logged, because the connection itself has already succeeded and the user
                        // or DRS step should still run.
                        try
                        {
                            AppContext.Instance.LogService.Trace("MachinePairingViewModel: machine [" + Machine.Name + "] connection ok - turning on");

                            await AppContext.Instance.MachineManager.TurnOnAsync();

                            AppContext.Instance.LogService.Trace("MachinePairingViewModel: machine [" + Machine.Name + "] connection ok - machine ready");

                            //watchdog will put machine in MachineState.Pronta
                            StatusMessage = String.Format(BravedorResources.GetString("connect_machine_connected"), Machine.Name);

                            // After the pause, WaitForStatus waits up to 3 seconds for Pronta; it
                            // is called with throwsTimeoutException set to false, and any
                            // exception it does throw is caught below.
                            await Task.Delay(2000); //to show the machine-name

                            //... wait for MachineState.Pronta
                            await AppContext.Instance.MachineManager.WaitForStatus(MachineState.Pronta, tokenSource.Token, TimeSpan.FromSeconds(3), throwsTimeoutException: false);
                        }
                        catch (Exception exc)
                        {
                            AppContext.Instance.LogService.Trace("MachinePairingViewModel: machine [" + Machine.Name + "] connection exception [" + exc.Message + "]");

                            //can not retrieve HW status, but machine is paired -> manage next coding steps
                        }

                        // With a logged-in user the DRS checks run; without one, the app goes
                        // straight to Recipes.
                        if (AppContext.Instance.LoggedUser != null)
                        {
                            StatusMessage = String.Format(BravedorResources.GetString("connect_machine_afterConnected"), Machine.Name);

                            await Task.Delay(2000); //to show the machine-name

                            // The preregistration check always uses MachineTriggered, whatever
                            // type was stored. When the machine is already preregistered, nothing
                            // further happens here.
                            if (await drsWorkflowViewModel.CheckMachineIsPreregistered(DRSWorkflowViewModel.WorkflowType.MachineTriggered) == false)
                            {
                                // The serial number is set before the eligibility check that
                                // follows.
                                drsWorkflowViewModel.SetDeviceSerialNumber();

                                await drsWorkflowViewModel.CheckMachineEligibilityAndAvailabiliy(this.drsWorkflowType, this.location);
                            }
                        }
                        else
                        {
                            await AppContext.Instance.NavigationManager.NavigateTo("Recipes");
                        }

                        // Returning here keeps the NOK handling below from running after a
                        // successful connection.
                        return;
                    }

                    // AccessMachineAsync returned false; when that is because StopPairing
                    // cancelled the attempt, the method leaves without showing an error.
                    if (tokenSource.IsCancellationRequested == true)
                    {
                        return;
                    }

                    AppContext.Instance.LogService.Trace("MachinePairingViewModel: machine [" + Machine.Name + "] cannot be paired by device (NOK) (1)");

                    // The message shows NOK, then the user is sent back to MachineStatus.
                    await AppContext.Instance.ShowMessageAsync(BravedorResources.GetString("ConnectingFailureCaptionText"), String.Format(BravedorResources.GetString("ConnectingFailureInfoText"), "NOK"));

                    await AppContext.Instance.NavigationManager.NavigateTo("MachineStatus");
                }
                else
                {
                    // The access check returned false; a cancelled attempt leaves without a
                    // message or navigation.
                    if (tokenSource.IsCancellationRequested == true)
                    {
                        return;
                    }

                    AppContext.Instance.LogService.Trace("MachinePairingViewModel: machine [" + Machine.Name + "] cannot be accessed by device (NOK)");

                    // Only the platform query and a status update run between before and after, so
                    // the elapsed time is small. For example, on iOS with 5 ms elapsed,
                    // questTimeDelay is 60 s minus 5 ms, about 59.995 s.
                    DateTime before = DateTime.Now;
                    
                    // return to search machines
                    TimeSpan waitQuestTimeDelay;
                    // iOS waits 60 seconds with the wait-available text, Android 30 seconds with
                    // the too-far text; any other platform gets 0, skips the scan and goes
                    // straight to machine searching.
                    if (AppContext.Instance.ApplicationUtils.GetPlatform() == AppPlatform.iOS)
                    {
                        waitQuestTimeDelay = TimeSpan.FromSeconds(60);
                        
                        StatusMessage = String.Format(BravedorResources.GetString("connect_machine_waitAvailable"), Machine.Name);
                    }
                    else if (AppContext.Instance.ApplicationUtils.GetPlatform() == AppPlatform.Android)
                    {
                        waitQuestTimeDelay = TimeSpan.FromSeconds(30);

                        StatusMessage = String.Format(BravedorResources.GetString("connect_machine_tooFar"), Machine.Name);
                    }
                    else
                    {
                        waitQuestTimeDelay = TimeSpan.FromSeconds(0);
                    }

                    DateTime after = DateTime.Now;

                    TimeSpan questTimeDelay = waitQuestTimeDelay - (after - before);

                    // The scan runs only when some wait time remains.
                    if (questTimeDelay.TotalMilliseconds > 0)
                    {
                        // The callback runs for each reading, but acts only while the feed is
                        // still active and the reading comes from the device whose address equals
                        // Machine.MachineID.
                        AppContext.Instance.EcoSystem.StartFeedRSSI(async (device, rssi) =>
                        {
                            if (AppContext.Instance.EcoSystem.IsRSSIFeeding == true)
                            {
                                if (device.Address == Machine.MachineID)
                                {
                                    AppContext.Instance.LogService.Trace("MachinePairingViewModel-DeviceRSSIHandler: machine [" + Machine.Name + "] RSSI [" + rssi + "]");

                                    // The too-far text is set on every matching reading; a close
                                    // enough reading replaces it with the pairing text below.
                                    StatusMessage = String.Format(BravedorResources.GetString("connect_machine_tooFar"), Machine.Name);

                                    // Readings of 0 or above are ignored. From -70 to -1 a
                                    // connection is tried: for example, -65 connects, while -80
                                    // only logs too far.
                                    if (rssi < 0)
                                    {
                                        if (rssi >= -70)
                                        {
                                            AppContext.Instance.LogService.Trace("MachinePairingViewModel-DeviceRSSIHandler: machine [" + Machine.Name + "] near enough to be paired by device");

                                            // This blocks a new attempt after StopPairing or after
                                            // an earlier attempt has cancelled the token. The feed
                                            // is stopped first so further readings are ignored
                                            // during the connection.
                                            if (tokenSource.IsCancellationRequested == false)
                                            {
                                                AppContext.Instance.EcoSystem.StopFeedRSSI();

                                                StatusMessage = String.Format(BravedorResources.GetString("connect_machine_pairing"), Machine.Name);

                                                try
                                                {
                                                    if (await AppContext.Instance.AccessMachineAsync(this.Machine, tokenSource.Token, TimeSpan.FromSeconds(10)) == true)
                                                    {
                                                        // Cancelling on success ends the outer Task.Delay,
                                                        // so AuthorizeOrPair returns without opening the
                                                        // machine-searching page.
                                                        tokenSource.Cancel();

                                                        try
                                                        {
                                                            AppContext.Instance.LogService.Trace("MachinePairingViewModel-DeviceRSSIHandler: machine [" + Machine.Name + "] connection ok - turning on");

                                                            await AppContext.Instance.MachineManager.TurnOnAsync();

                                                            AppContext.Instance.LogService.Trace("MachinePairingViewModel-DeviceRSSIHandler: machine [" + Machine.Name + "] connection ok - machine ready");

                                                            //watchdog will put machine in MachineState.Pronta
                                                            StatusMessage = String.Format(BravedorResources.GetString("connect_machine_connected"), Machine.Name);

                                                            await Task.Delay(2000); //to show the machine-name

                                                            //... wait for MachineState.Pronta
                                                            await AppContext.Instance.MachineManager.WaitForStatus(MachineState.Pronta, tokenSource.Token, TimeSpan.FromSeconds(3), throwsTimeoutException: false);

                                                        }
                                                        catch (Exception exc)
                                                        {
                                                            AppContext.Instance.LogService.Trace("MachinePairingViewModel-DeviceRSSIHandler: machine [" + Machine.Name + "] connection exception [" + exc.Message + "]");

                                                            //can not retrieve HW status, but machine is paired -> manage next coding steps
                                                        }

                                                        if (AppContext.Instance.LoggedUser != null)
                                                        {
                                                            StatusMessage = String.Format(BravedorResources.GetString("connect_machine_afterConnected"), Machine.Name);

                                                            await Task.Delay(2000); //to show the machine-name

                                                            // Unlike the direct path, this path does not check
                                                            // preregistration before setting the serial number
                                                            // and checking eligibility.
                                                            drsWorkflowViewModel.SetDeviceSerialNumber();
                                                            
                                                            await drsWorkflowViewModel.CheckMachineEligibilityAndAvailabiliy(this.drsWorkflowType, this.location);
                                                        }
                                                        else
                                                        {
                                                            await AppContext.Instance.NavigationManager.NavigateTo("Recipes");
                                                        }

                                                    }
                                                    else
                                                    {
                                                        // Cancelling ends the outer wait before the NOK
                                                        // pairing message is shown and the user is sent back
                                                        // to MachineStatus.
                                                        if (tokenSource.IsCancellationRequested == false)
                                                        {
                                                            tokenSource.Cancel();

                                                            AppContext.Instance.LogService.Trace("MachinePairingViewModel-DeviceRSSIHandler: machine [" + Machine.Name + "] cannot be paired by device (NOK) (2)");

                                                            await AppContext.Instance.ShowMessageAsync(BravedorResources.GetString("PairingFailureCaptionText"), String.Format(BravedorResources.GetString("PairingFailureInfoText"), "NOK"));

                                                            await AppContext.Instance.NavigationManager.NavigateTo("MachineStatus");
                                                        }
                                                    }
                                                }
                                                catch (TimeoutException to)
                                                {
                                                    // A timed-out connection shows the pairing failure
                                                    // with TIMEOUT, unless the attempt was already
                                                    // cancelled.
                                                    if (tokenSource.IsCancellationRequested == false)
                                                    {
                                                        tokenSource.Cancel();

                                                        AppContext.Instance.LogService.Trace("MachinePairingViewModel-DeviceRSSIHandler: timeout-exception [" + to.Message + "]");

                                                        await AppContext.Instance.ShowMessageAsync(BravedorResources.GetString("PairingFailureCaptionText"), String.Format(BravedorResources.GetString("PairingFailureInfoText"), "TIMEOUT"));

                                                        await AppContext.Instance.NavigationManager.NavigateTo("MachineStatus");
                                                    }
                                                }
                                                catch (Exception exc)
                                                {
                                                    // Other exceptions lead back to MachineStatus
                                                    // without a message.
                                                    if (tokenSource.IsCancellationRequested == false)
                                                    {
                                                        tokenSource.Cancel();

                                                        AppContext.Instance.LogService.Trace("MachinePairingViewModel-DeviceRSSIHandler: exception [" + exc.Message + "]");

                                                        await AppContext.Instance.NavigationManager.NavigateTo("MachineStatus");
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            AppContext.Instance.LogService.Trace("MachinePairingViewModel-DeviceRSSIHandler: machine [" + Machine.Name + "] too far to be paired by device");
                                        }
                                    }
                                }
                            }
                        });

                        try
                        {
                            // The wait ends early when StopPairing or the signal callback cancels
                            // the token; in both cases the method returns here, so it does not
                            // navigate to the searching page.
                            await Task.Delay(questTimeDelay, tokenSource.Token);
                        }
                        catch (TaskCanceledException)
                        {
                            AppContext.Instance.LogService.Trace("MachinePairingViewModel: TaskCanceledException by StopPairing() or by the handler (lambda-function) of StartFeedRSSI");

                            return; 
                        }
                        
                        // The time ran out without a close-enough reading, so the feed is stopped
                        // and the flow continues to machine searching.
                        AppContext.Instance.EcoSystem.StopFeedRSSI();
                    }

                    // The searching page gets the same DRS workflow type, so that flow continues
                    // after the machine is found again.
                    var viewModel = new MachineSearchingViewModel(this.drsWorkflowType);
                    //warning: navigating from a "modal"-page -> CurrentBasePage is not set in "new" page -> buttons of nav-bar will be unavailable
                    await AppContext.Instance.NavigationManager.NavigateModalTo<MachineSearchingViewModel>("MachineSearching", viewModel);

                    return;
                }
            }
            catch (TimeoutException te)
            {
                // TimeoutExceptions from the first access check or the direct connection land
                // here; turn-on failures are already caught by the inner handler.
                if (tokenSource.IsCancellationRequested == false)
                {
                    AppContext.Instance.LogService.Trace("MachinePairingViewModel: timeout-exception [" + te.Message + "]");

                    await AppContext.Instance.ShowMessageAsync(BravedorResources.GetString("ConnectingFailureCaptionText"), String.Format(BravedorResources.GetString("ConnectingFailureInfoText"), "TIMEOUT"));

                    await AppContext.Instance.NavigationManager.NavigateTo("MachineStatus");
                }
            }
            catch (Exception exc)
            {
                // Unexpected errors lead back to MachineStatus without a message, and are ignored
                // when the attempt was cancelled.
                if (tokenSource.IsCancellationRequested == false)
                {
                    AppContext.Instance.LogService.Trace("MachinePairingViewModel: exception [" + exc.Message + "]");

                    await AppContext.Instance.NavigationManager.NavigateTo("MachineStatus");
                }
            }
        }
    }
}
