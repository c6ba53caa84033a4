/*
 * Runs without user input when a scheduled recipe is due. The constructor hides the navigation bar
 * and starts an async sequence that scans for machines, pauses, then connects. If a machine is
 * already connected, it is turned on if needed and the recipe page opens, or the recipe list when
 * no recipe was given. Otherwise each discovered machine is tried in turn until one can be
 * accessed, turned on and reaches the Pronta state. Failures show a message or end on the machine
 * status page, and one CancellationTokenSource is shared by every wait and check.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    using System;
    using System.Text;
    using System.Threading.Tasks;
    using System.Threading;
    using GALVEFEN.Bravedor.Common;

    public class RecipesScheduledAlarmViewModel : BaseViewModel
    {

        /// <summary>
        /// May be null. MachineConnect then opens the recipe list instead of a single recipe.
        /// </summary>
        private Recipe recipe;
        private string time;
        private string name;
        public string Time
        {
            get
            {
                return time;
            }
            private set
            {
                ChangeProperty(ref time, value);
            }
        }
        public string Name
        {
            get
            {
                return name;
            }
            private set
            {
                ChangeProperty(ref name, value);
            }
        }


        /// <summary>
        /// One token for the whole run. The loop checks it between steps and passes it to the
        /// access checks and status waits.
        /// </summary>
        private CancellationTokenSource tokenSource = new CancellationTokenSource();
        /// <summary>
        /// The fields are assigned directly rather than through the private setters, and this
        /// happens before Execute starts. Time and Name then expose them.
        /// </summary>
        public RecipesScheduledAlarmViewModel(string time, string name, Recipe recipe) :
            base("", "", "", null, true)
        {
            this.time = time;
            this.name = name;
            this.recipe = recipe;
            // The alarm screen takes the whole view: the bar is hidden, given zero height and its
            // menu disabled.
            NavigationBar.IsMenuEnabled = false;
            NavigationBar.IsVisible = false;
            NavigationBar.Height = 0;
            // Execute is async void and not awaited, so the constructor returns at its first
            // pending await.
            Execute();
        }


        /// <summary>
        /// Discovery runs for two seconds and a further two-second pause follows, so about four
        /// seconds plus the start of discovery pass before the first connection attempt.
        /// </summary>
        private async void Execute()
        {
            await MachineDiscovery();
            await Task.Delay(2000);
            await MachineConnect(recipe);
        }

        /// <summary>
        /// Bounded by time, not by results: discovery is stopped after two seconds whatever has
        /// been found.
        /// </summary>
        private async Task MachineDiscovery()
        {
            await AppContext.Instance.StartDiscoverAsync();

            await Task.Delay(2000);
            AppContext.Instance.StopDiscover();
        }

        private async Task MachineConnect(Recipe recipe)
        {
            // An existing connection skips the machine list entirely.
            if (AppContext.Instance.MachineManager.IsConnected)
            {
                // Here the wait for Pronta allows 240 seconds, twice the 120 seconds allowed after
                // a fresh connection below.
                if (AppContext.Instance.MachineManager.IsTurnedOn == false)
                {
                    try
                    {
                        await AppContext.Instance.MachineManager.TurnOnAsync();
                        await AppContext.Instance.MachineManager.WaitForStatus(MachineState.Pronta, tokenSource.Token, TimeSpan.FromSeconds(240), true);
                    }
                    catch (Exception ex)
                    {
                        AppContext.Instance.LogService.Trace("RecipesScheduledAlarmViewModel: exception turning on connected machine [" + ex.Message + "]");
                        // A TimeoutException fills the info text placeholder with TIMEOUT, and any
                        // other failure with NOK.
                        await AppContext.Instance.ShowMessageAsync(BravedorResources.GetString("ConnectingFailureCaptionText"), string.Format(BravedorResources.GetString("ConnectingFailureInfoText"), ex is TimeoutException ? "TIMEOUT" : "NOK"));
                        await AppContext.Instance.NavigationManager.NavigateTo("MachineStatus");
                        return;
                    }
                }
                // Navigation errors are only logged; the method returns either way.
                try
                {
                    if (recipe != null)
                        await AppContext.Instance.NavigationManager.NavigateModalTo<RecipeGeneralViewModel>("Recipe", new RecipeGeneralViewModel(new RecipeViewModel(recipe)));
                    else
                        await AppContext.Instance.NavigationManager.NavigateTo("Recipes");
                }
                catch (Exception ex)
                {
                    AppContext.Instance.LogService.Trace("RecipesScheduledAlarmViewModel: exception with machine connected [" + ex + "]");
                }
               return;
            }

            // Machines are tried in enumeration order, and the first that is accessed and reaches
            // Pronta ends the search.
            var machines = AppContext.Instance.Machines.GetEnumerator();
            while (machines.MoveNext())
            {
                Exception error = null;
                bool isTimeout = false;

                var machine = machines.Current;
                // Checked before each machine, so a cancelled run stops the scan and falls through
                // to the status page.
                if (tokenSource.IsCancellationRequested) break;

                // Entries with a blank name are skipped as well.
                if (machine.Name == "Simulator" || string.IsNullOrWhiteSpace(machine.Name)) continue;// Simulator disabled

                try
                {
                    // Each stage gets ten seconds. A failed check moves on to the next machine,
                    // while a failed access ends the whole run.
                    if (await AppContext.Instance.CheckAccessMachineAsync(machine, tokenSource.Token, TimeSpan.FromSeconds(10)))
                    {
                        AppContext.Instance.LogService.Trace("RecipesScheduledAlarmViewModel: machine [" + machine.Name + "] can be accessed by device");

                        // Once a machine passes the check, the loop never moves on. Success
                        // navigates and returns, an access failure shows NOK and returns, and a
                        // turn-on error breaks out.
                        if (await AppContext.Instance.AccessMachineAsync(machine, tokenSource.Token, TimeSpan.FromSeconds(10)))
                        {
                            try
                            {
                                AppContext.Instance.LogService.Trace("RecipesScheduledAlarmViewModel: machine [" + machine.Name + "] connection ok - turning on");
                                await AppContext.Instance.MachineManager.TurnOnAsync();

                                AppContext.Instance.LogService.Trace("RecipesScheduledAlarmViewModel: machine [" + machine.Name + "] connection ok - machine ready");
                                await AppContext.Instance.MachineManager.WaitForStatus(MachineState.Pronta, tokenSource.Token, TimeSpan.FromSeconds(120), true);
                            }
                            catch (Exception ex)
                            {
                                // Breaking here leaves the loop and lands on the machine status
                                // page without showing a message.
                                AppContext.Instance.LogService.Trace("AutoConnectMachineViewModel: machine [" + machine.Name + "] connection exception [" + ex.Message + "]");
                                break;
                            }

                            if (recipe != null)
                                await AppContext.Instance.NavigationManager.NavigateModalTo<RecipeGeneralViewModel>("Recipe", new RecipeGeneralViewModel(new RecipeViewModel(recipe)));
                            else
                                await AppContext.Instance.NavigationManager.NavigateTo("Recipes");
                            return;
                        }
                        else
                        {
                            if (tokenSource.IsCancellationRequested) break;
                            AppContext.Instance.LogService.Trace("RecipesScheduledAlarmViewModel: machine [" + machine.Name + "] cannot be paired by device (NOK)");
                            await AppContext.Instance.ShowMessageAsync(BravedorResources.GetString("ConnectingFailureCaptionText"), string.Format(BravedorResources.GetString("ConnectingFailureInfoText"), "NOK"));
                            await AppContext.Instance.NavigationManager.NavigateTo("MachineStatus");
                            return;
                        }
                    }
                    else
                    {
                        // A machine that fails the check is only logged, and the next one is
                        // tried.
                        if (tokenSource.IsCancellationRequested) break;
                        AppContext.Instance.LogService.Trace("RecipesScheduledAlarmViewModel: machine [" + machine.Name + "] cannot be accessed by device (NOK)");
                    }
                }
                catch (TimeoutException exception)
                {
                    // The timeout is kept and reported after the try block. Other exceptions are
                    // only logged, and in both cases the loop moves on to the next machine.
                    isTimeout = true;
                    error = exception;
                }
                catch (Exception exception)
                {
                    if (!tokenSource.IsCancellationRequested)
                        AppContext.Instance.LogService.Trace("RecipesScheduledAlarmViewModel: exception [" + exception.Message + "]");
                }

                if (isTimeout)
                {
                    TimeoutException exception = (TimeoutException)error;
                    // When cancelled, the timeout is neither logged nor shown. The loop goes on,
                    // and the check at its top then breaks out if another machine remains.
                    if (tokenSource.IsCancellationRequested) continue;
                    AppContext.Instance.LogService.Trace("RecipesScheduledAlarmViewModel: timeout-exception [" + exception.Message + "]");
                    await AppContext.Instance.ShowMessageAsync(BravedorResources.GetString("ConnectingFailureCaptionText"), string.Format(BravedorResources.GetString("ConnectingFailureInfoText"), "TIMEOUT"));
                }
            }

            // Reached when no machine connected: the list ran out, a break left the loop, or
            // cancellation stopped the scan.
            await AppContext.Instance.NavigationManager.NavigateTo("MachineStatus");
            return;
        }
    }

}
