/*
 * Keeps an observable copy of a coffee machine's state and sends it commands over a pluggable
 * connection. After ConnectAsync or SetActiveConnection, a background loop polls two data requests
 * every half second and updates Status, DigitalInputs, the brewable flags, DispensingType and
 * Alarms, each of which raises change notifications through BaseObject. Every exchange with the
 * machine, polling included, goes through a one-slot AsyncSemaphore, so a command and a poll never
 * use the connection at the same time. The long operations send a command, release the semaphore,
 * and then wait on Status, which only the polling loop moves forward. Parameter reads are also
 * turned into consumption figures for a Machine object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;


using System.Threading;

using GALVEFEN.MobileFramework.Services;

using GALVEFEN.MobileFramework.Threading;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    /// <summary>
    /// Algorithm manager to control the coffee maching
    /// </summary>
    public class CoffeeMachineManager : BaseObject
    {
        /// <summary>
        /// Upper bound for the machine to reach Pronta after a turn-on request, used by BrewAsync
        /// and PairingAsync.
        /// </summary>
        readonly TimeSpan TIMEOUT_ACCENSIONE = TimeSpan.FromSeconds(180);
        /// <summary>
        /// After a brew command, how long to wait for the machine to leave Pronta; this wait is
        /// called with its exception flag false.
        /// </summary>
        readonly TimeSpan TIMEOUT_INIZIO_EROGAZIONE = TimeSpan.FromSeconds(30);
        /// <summary>
        /// How long a started brew may take to bring the machine back to Pronta.
        /// </summary>
        readonly TimeSpan TIMEOUT_EROGAZIONE = TimeSpan.FromSeconds(240);
        /// <summary>
        /// Pause between two polling rounds; it is also how stale Status can be when a WaitFor
        /// method checks it.
        /// </summary>
        readonly TimeSpan PERIOD_RICHIESTA_STATO = TimeSpan.FromMilliseconds(500);
        /// <summary>
        /// Base count for RemainingRunsToDecalcify: parameter 14 is subtracted from it and the
        /// result is clamped at zero.
        /// </summary>
        readonly uint SUGGESTED_RUNS_DESCALING = 55;

        /// <summary>
        /// Static, so every CoffeeMachineManager instance shares this one connection, and
        /// SetConnection on any instance replaces it for all of them.
        /// </summary>
        private static ICoffeeMachineConnection coffeeMachineConnection;

        /// <summary>
        /// Starts as Sconosciuto until the first poll, so IsTurnedOn already reports true before
        /// any data arrives.
        /// </summary>
        private MachineState status = MachineState.Sconosciuto;
        public MachineState Status
        {
            get { return status; }
            private set
            {
                // The description is rebuilt only when ChangeProperty reports a new value, so
                // StatusDescription always matches the last state that was set.
                if (ChangeProperty(ref status, value))
                {
                    StatusDescription = GetStatusDescription(status);
                }
            }
        }

        /// <summary>
        /// Created with one slot: whoever holds it has sole use of the connection, and every
        /// command and polling round must release it in a finally block or all later calls block.
        /// </summary>
        private AsyncSemaphore semaphore;

        /// <summary>
        /// Token passed to the constructor; it ends the polling loop for good, whereas
        /// requestStatusTokenSource ends only the current connection's loop.
        /// </summary>
        private CancellationToken token;

        /// <summary>
        /// Recreated on each connect; DisconnectAsync cancels it, so DisconnectAsync needs
        /// ConnectAsync or SetActiveConnection to have run first.
        /// </summary>
        private CancellationTokenSource
            requestStatusTokenSource;

        ILogService logService;

        /// <summary>
        /// Filled once per instance when it is built, by resource lookups; the three Pausa states
        /// and most Fine states share texts.
        /// </summary>
        private readonly Dictionary<MachineState, string> machineStatusText =
            new Dictionary<MachineState, string>()
                {
                    { MachineState.Sconosciuto, BravedorResources.GetString("Status_Unknown") },
                    { MachineState.MacchinaSpenta, BravedorResources.GetString("Status_Off") },
                    { MachineState.AccensioneInCorso, BravedorResources.GetString("Status_TurningOn") },
                    { MachineState.Programmazione, BravedorResources.GetString("Status_Programming") },
                    { MachineState.ProgrammazioneTemperatura, BravedorResources.GetString("Status_ProgramminTemp") },
                    { MachineState.ProgrammazionePowerSave, BravedorResources.GetString("Status_ProgramminPowerSave") },
                    { MachineState.Pronta, BravedorResources.GetString("Status_Ready") },

                    { MachineState.ErogazionePreInfusione, BravedorResources.GetString("Status_PreInfusion") },
                    { MachineState.ErogazionePausaPreInfusione, BravedorResources.GetString("Status_Pause") },
                    { MachineState.ErogazioneCaffe, BravedorResources.GetString("Status_BrewingCoffee") },
                    { MachineState.ErogazioneFine, BravedorResources.GetString("Status_Completing") },

                    { MachineState.Decalcificazione, BravedorResources.GetString("Status_Descaling") },
                    { MachineState.DecalcificazioneErogazioneAcqua, BravedorResources.GetString("Status_BrewingWater") },
                    { MachineState.DecalcificazionePausa, BravedorResources.GetString("Status_Pause") },
                    { MachineState.DecalcificazioneFine, BravedorResources.GetString("Status_DescalingEnded") },

                    { MachineState.Risciacquo, BravedorResources.GetString("Status_Flushing") },
                    { MachineState.RisciacquoErogazioneAcqua, BravedorResources.GetString("Status_BrewingWater") },
                    { MachineState.RisciacquoPausa, BravedorResources.GetString("Status_Pause") },
                    { MachineState.RisciacquoFine, BravedorResources.GetString("Status_Completing") },

                    { MachineState.VaporeAttesa, BravedorResources.GetString("Status_WaitingSteam") },
                    { MachineState.VaporeErogazione, BravedorResources.GetString("Status_BrewingSteam") },
                    { MachineState.VaporeFine, BravedorResources.GetString("Status_Completing") },

                    { MachineState.AcquaCaldaAttesa, BravedorResources.GetString("Status_WaitingHotWater") },
                    { MachineState.AcquaCaldaErogazione, BravedorResources.GetString("Status_BrewingHotWater") },
                    { MachineState.AcquaCaldaFine, BravedorResources.GetString("Status_Completing") }
                };

        private Alarms alarms;
        /// <summary>
        /// Set only by the polling loop from the second data request.
        /// </summary>
        public Alarms Alarms
        {
            get { return alarms; }
            private set
            {
                if (ChangeProperty(ref alarms, value))
                {
                    // Only the AllarmeBloccoMacchina flag produces text, so a value with any other
                    // flags gives an empty AlarmsDescription.
                    AlarmsDescription = GetAlarmsDescription(alarms);
                }
            }
        }

        private DigitalInputStates _DigitalInputs;
        public DigitalInputStates DigitalInputs
        {
            get
            {
                return _DigitalInputs;
            }
            set
            {
                // IsHeadOpen and IsMilBeakPresent are computed from this value and have no fields
                // of their own, so their notifications are raised here whenever the inputs change.
                if (ChangeProperty(ref _DigitalInputs, value))
                {
                    this.OnPropertyChanged("IsHeadOpen");
                    this.OnPropertyChanged("IsMilBeakPresent");
                }
            }
        }

        bool _IsConnected = false;
        public bool IsConnected
        {
            get
            {
                return _IsConnected;
            }
            set
            {
                ChangeProperty(ref _IsConnected, value);
            }
        }

        bool _isCoffeeBrewable = false;
        public bool IsCoffeeBrewable
        {
            get
            {
                return _isCoffeeBrewable;
            }
            set
            {
                ChangeProperty(ref _isCoffeeBrewable, value);
            }
        }
        bool _isVaporBrewable = false;
        public bool IsVaporBrewable
        {
            get
            {
                return _isVaporBrewable;
            }
            set
            {
                ChangeProperty(ref _isVaporBrewable, value);
            }
        }

        /// <summary>
        /// Any state other than MacchinaSpenta counts as on, including Sconosciuto and the brewing
        /// states.
        /// </summary>
        public bool IsTurnedOn
        {
            get
            {
                return Status != MachineState.MacchinaSpenta;
            }
        }

        public bool IsHeadOpen
        {
            get
            {
                // True when the TestaAperta bit is set in the last polled inputs.
                return DigitalInputs.HasFlag(DigitalInputStates.TestaAperta);
            }
        }

        public bool IsMilBeakPresent
        {
            get
            {
                return DigitalInputs.HasFlag(DigitalInputStates.BeccoLatteInserito);
            }
        }

        /// <summary>
        /// Written by the polling loop from TipoErogazione and raises no change notification,
        /// unlike the other polled values.
        /// </summary>
        public DispensingType DispensingType { get; set; }

        string _StatusDescription;
        public string StatusDescription
        {
            get
            {
                return _StatusDescription;
            }
            set { ChangeProperty(ref _StatusDescription, value); }
        }

        string _ConnectionDescription;
        public string ConnectionDescription
        {
            get
            {
                return _ConnectionDescription;
            }
            set { ChangeProperty(ref _ConnectionDescription, value); }
        }

        string _AlarmsDescription;
        public string AlarmsDescription
        {
            get
            {
                return _AlarmsDescription;
            }
            set { ChangeProperty(ref _AlarmsDescription, value); }
        }

        public event EventHandler Disconnected;

        /// <summary>
        /// Starts disconnected and does not poll; a connection must be supplied and connected
        /// before the polling and the commands work.
        /// </summary>
        public CoffeeMachineManager(CancellationToken token)
        {
            logService = ServiceManager.GetService<ILogService>(null);

            this.token = token;

            ConnectionDescription = BravedorResources.GetString("Machine_NotConnected");

            semaphore = new AsyncSemaphore(1);
        }

        /// <summary>
        /// Only stores the connection: nothing is connected and no polling starts, so a later
        /// ConnectAsync is needed.
        /// </summary>
        public void SetConnection(ICoffeeMachineConnection connection)
        {
            coffeeMachineConnection = connection;
        }

        /// <summary>
        /// For a connection that is already open: it skips ConnectAsync, marks the manager
        /// connected and starts polling right away.
        /// </summary>
        public void SetActiveConnection(ICoffeeMachineConnection connection)
        {
            coffeeMachineConnection = connection;

            IsConnected = true;
            ConnectionDescription = BravedorResources.GetString("Machine_Connected");

            requestStatusTokenSource = new CancellationTokenSource();

            // The loop blocks its thread on Wait calls, so it runs on the thread pool and the
            // caller returns at once.
            Task.Run(() => this.RequestStatusLoop());
        }

        public async Task ConnectAsync()
        {
            // If connecting throws, the flags stay unchanged and no polling starts.
            await coffeeMachineConnection.ConnectAsync();

            IsConnected = true;
            ConnectionDescription = BravedorResources.GetString("Machine_Connected");

            requestStatusTokenSource = new CancellationTokenSource();

            // Polling starts only after a successful connect; the loop gets a fresh token source
            // and checks it on each pass.
            Task.Run(() => this.RequestStatusLoop());
        }

        /// <summary>
        /// Also called from inside the polling loop when the link is found dead; that call happens
        /// while the loop holds the semaphore, which works because this method does not take it.
        /// </summary>
        public async Task DisconnectAsync()
        {
            //stop receiving data
            requestStatusTokenSource.Cancel();
            await coffeeMachineConnection.DisconnectAsync();

            IsConnected = false;
            ConnectionDescription = BravedorResources.GetString("Machine_NotConnected");

            // Subscribers are notified after IsConnected is already false, so a handler sees the
            // disconnected state.
            if (Disconnected != null)
            {
                Disconnected(this, new EventArgs());
            }
        }

        /// <summary>
        /// One pass: take the semaphore, check the link, send the Data0 request, then the Data1
        /// request, release, and sleep PERIOD_RICHIESTA_STATO; this repeats until either token is
        /// cancelled or the link is found dead.
        /// </summary>
        private void RequestStatusLoop()
        {
            while (!token.IsCancellationRequested && !requestStatusTokenSource.Token.IsCancellationRequested)
            {
                // Blocks this pool thread until no command holds the connection, so a poll never
                // interleaves with a command.
                semaphore.WaitAsync().Wait();
                try
                {
                    // A dead link ends polling for good: DisconnectAsync cancels the loop's token
                    // source and raises Disconnected, and the break leaves the loop; the finally
                    // block still releases the semaphore.
                    if (!coffeeMachineConnection.IsAlive())
                    {
                        DisconnectAsync().Wait();
                        break;
                    }

                    // request Data0
                    var task = coffeeMachineConnection.SendRequestDataZeroAsync();
                    task.Wait();
                    var result = task.Result;

                    // Each assignment raises notifications only when the value changed; these are
                    // the values the WaitFor methods check.
                    Status = result.StatoMacchina;
                    DigitalInputs = result.StatoIngressiDigitali;
                    // Both flags come from one FunctionalBits bitmap, so they always reflect the
                    // same reply.
                    IsCoffeeBrewable = result.BitmapFunzionali.HasFlag(FunctionalBits.BrewCoffeeEnabled);
                    IsVaporBrewable = result.BitmapFunzionali.HasFlag(FunctionalBits.BrewVaporEnabled);

                    logService.Trace(string.Format("Machine status: [{0}] IsCoffeBrewable [{1}] IsVaporBrewable [{2}]",
                        Status.ToString(), IsCoffeeBrewable, IsVaporBrewable));

                    // request Data1
                    var task1 = coffeeMachineConnection.SendRequestDataUnoAsync();
                    task1.Wait();
                    var result1 = task1.Result;

                    this.DispensingType = result1.TipoErogazione;
                    this.Alarms = result1.Allarmi;
                }
                catch (NoResponseException) { }
                catch (Exception ex)
                {
                    logService.Trace("RequestStatusLoop: exception [{0}]", ex.ToString());
                }
                finally
                {
                    semaphore.Release();
                }

                try
                {
                    // Only the constructor token cancels this delay; its cancellation exception is
                    // swallowed and the while condition then ends the loop, while cancelling
                    // requestStatusTokenSource takes effect at the next check, at most one period
                    // later.
                    Task.Delay(PERIOD_RICHIESTA_STATO, token).Wait();
                }
                catch { }
            }
        }

        private void NotifyDisconnected()
        {
            if (Disconnected != null)
            {
                Disconnected(this, new EventArgs());
            }
        }

        /// <summary>
        /// Holds the semaphore while the action runs on the thread pool, and blocks the thread
        /// continuing after the wait until the action ends; Wait wraps any failure of the action in
        /// an AggregateException.
        /// </summary>
        public async Task ExecuteSemaphorizedAsync(Func<Task> action)
        {
            await semaphore.WaitAsync();

            try
            {
                Task.Run(action).Wait();
            }
            finally
            {
                semaphore.Release();
            }
        }

        public string GetStatusDescription(MachineState status)
        {
            // States missing from the dictionary fall back to the enum member's name.
            return machineStatusText.ContainsKey(status) ? machineStatusText[status] : status.ToString();
        }

        public string GetAlarmsDescription(Alarms alarms)
        {
            var strings = new List<string>();

            // Only this one alarm flag is turned into text; if no flag matches, the result is an
            // empty string.
            if (alarms.HasFlag(Alarms.AllarmeBloccoMacchina))
            {
                strings.Add(BravedorResources.GetString("Alarm_Generic"));
            }

            return string.Join(", ", strings);
        }

        /// <summary>
        /// Brews in three phases: turn the machine on if needed, send the recipe under the
        /// semaphore, then follow the brew through Status; the semaphore is released before each
        /// wait so the polling loop can keep updating Status.
        /// </summary>
        public async Task BrewAsync(int brewType, CoffeeMachineBrewParams brewParameters, CancellationToken token)
        {
            // start only when coffee machine is ready
            if (Status != MachineState.Pronta)
            {
                await semaphore.WaitAsync();

                try
                {
                    // turn on
                    await coffeeMachineConnection.TurnOn();
                }
                finally
                {
                    semaphore.Release();
                }

                // Waits outside the semaphore: if it were held here the polling loop could not run
                // and Status would never reach Pronta.
                await WaitForStatus(MachineState.Pronta, token, TIMEOUT_ACCENSIONE, true);
            }

            await semaphore.WaitAsync();

            try
            {
                // army of ifs
                if (brewType == 1)
                {
                    await coffeeMachineConnection.Espresso(brewParameters);
                }
                else if (brewType == 2)
                {
                    await coffeeMachineConnection.EspressoLungo(brewParameters);
                }
                else if (brewType == 3)
                {
                    await coffeeMachineConnection.Cappuccino(brewParameters);
                }
                else if (brewType == 4)
                {
                    await coffeeMachineConnection.LatteMacchiato(brewParameters);
                }
                else if (brewType == 5)
                {
                    await coffeeMachineConnection.HotWater(brewParameters);
                }
                else if (brewType == 6)
                {
                    await coffeeMachineConnection.HotMilk(brewParameters);
                }

            }
            finally
            {
                semaphore.Release();
            }

            // Waits up to 30 s for the machine to leave Pronta; with the flag false the code goes
            // on to the next wait even if Pronta is never left.
            await WaitForNotStatus(MachineState.Pronta, token, TIMEOUT_INIZIO_EROGAZIONE, false);

            // For example, a 60 s brew: Status leaves Pronta, the polling loop sees it return
            // after about 60 s, and this wait ends well inside its 240 s limit.
            await WaitForStatus(MachineState.Pronta, token, TIMEOUT_EROGAZIONE, true);
        }

        /// <summary>
        /// Does not take the semaphore, so the stop request is sent even while another call holds
        /// it, including a polling round.
        /// </summary>
        public async Task StopBrewAsync()
        {
            await coffeeMachineConnection.StopAsync();
        }

        /// <summary>
        /// Uses the same turn-on step as BrewAsync, then sends the pairing request while holding
        /// the semaphore, so polling pauses for as long as pairing takes, up to the given timeout.
        /// </summary>
        public async Task<bool> PairingAsync(CancellationToken token, TimeSpan timeout, string macAddress)
        {
            // start only when coffee machine is ready
            if (Status != MachineState.Pronta)
            {
                await semaphore.WaitAsync();

                try
                {
                    // turn on
                    await coffeeMachineConnection.TurnOn();
                }
                finally
                {
                    semaphore.Release();
                }

                await WaitForStatus(MachineState.Pronta, token, TIMEOUT_ACCENSIONE, true);
            }

            await semaphore.WaitAsync();

            try
            {
                return await coffeeMachineConnection.PairAsync(token, timeout, macAddress);
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Takes the semaphore; the token is not used.
        /// </summary>
        public async Task DescalingAsync(CancellationToken token)
        {
            await semaphore.WaitAsync();
            try
            {
                // start the descaling cycle only when the connection is alive
                if (coffeeMachineConnection.IsAlive())
                {
                    await coffeeMachineConnection.Descaling();
                }
                else
                {
                    logService.Trace("DescalingAsync: machine connection lost");
                }
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Same flow as DescalingAsync but sends the rinse command; the token is not used.
        /// </summary>
        public async Task RinseAsync(CancellationToken token)
        {
            await semaphore.WaitAsync();
            try
            {
                // start the rinse cycle only when the connection is alive
                if (coffeeMachineConnection.IsAlive())
                {
                    await coffeeMachineConnection.Rinse();
                }
                else
                {
                    logService.Trace("RinseAsync: machine connection lost");
                }
            }
            finally
            {
                semaphore.Release();
            }
        }

        public async Task TurnOnAsync()
        {
            // With no connection set, the call does nothing and completes normally; TurnOffAsync
            // behaves the same way.
            if (coffeeMachineConnection != null)
            {
                await semaphore.WaitAsync();
                try
                {
                    await coffeeMachineConnection.TurnOn();
                }
                finally
                {
                    semaphore.Release();
                }
            }
        }

        public async Task TurnOffAsync()
        {
            if (coffeeMachineConnection != null)
            {
                await semaphore.WaitAsync();
                try
                {
                    await coffeeMachineConnection.TurnOff();
                }
                finally
                {
                    semaphore.Release();
                }
            }
        }

        /// <summary>
        /// The token is not used; a failure of the read propagates, so the initial 0 is not
        /// returned for a failed read.
        /// </summary>
        public async Task<uint> ReadParameterAsync(int index, CancellationToken token)
        {
            uint result = 0;

            await semaphore.WaitAsync();
            try
            {
                result = await coffeeMachineConnection.ReadParameterAsync(index);
            }
            finally
            {
                semaphore.Release();
            }

            return result;
        }

        public async Task WriteParameterAsync(int index, uint value, CancellationToken token)
        {
            // Goes through ExecuteSemaphorizedAsync rather than taking the semaphore here, so a
            // failed write reaches the caller as an AggregateException.
            await ExecuteSemaphorizedAsync(async delegate
            {
                await coffeeMachineConnection.WriteParameterAsync(index, value);
            });
        }

        /// <summary>
        /// Adds five energy terms into one Wh total. Example: param20 = 3600 gives 3600 × 12 / 3600
        /// = 12 Wh, param22 = 9000 gives 1 Wh, and 10 hot-water runs give 1.5 Wh, so 14.5 Wh when
        /// the other inputs are 0.
        /// </summary>
        private float CalculatePowerWh(uint zcdRiscCaffeParam20, uint zcdRiscVaporeParam11, uint zcdPompaCaffeParam22, uint zcdPompaVaporeParam13, uint numErogAcquaCaldaParam8)
        {
            float energiaRiscaldamentoCaffe = Convert.ToSingle(zcdRiscCaffeParam20) * 12.0f / 3600.0f; // zcd * 12 (V) / 3600 (Ws/Wh) -> {Wh}
            float energiaRiscaldamentoVapore = Convert.ToSingle(zcdRiscVaporeParam11) * 12.0f / 3600.0f; // zcd * 12 (V) / 3600 (Ws/Wh) -> {Wh}
            float energiaPompaCaffe = Convert.ToSingle(zcdPompaCaffeParam22) * 12.0f / 108000.0f; // zcd * 12 (V) / 108000 (Ws/Wh) -> {Wh}
            float energiaPompaVapore = Convert.ToSingle(zcdPompaVaporeParam13) * 12.0f / 270000.0f; // zcd * 12 (V) / 270000 (Ws/Wh) -> {Wh}
            float energiaPompaAcqua = Convert.ToSingle(numErogAcquaCaldaParam8) * 0.15f; // numero erogazioni * 0.15 (Wh) -> {Wh}
            float totalPower = energiaRiscaldamentoCaffe + energiaRiscaldamentoVapore + energiaPompaCaffe + energiaPompaVapore + energiaPompaAcqua;

            return totalPower;
        }

        /// <summary>
        /// Multiplies each drink count by a fixed per-drink volume in ml and divides the sum by
        /// 1000. Example: 10 espressos and 2 cappuccinos give 500 + 120 = 620 ml, returned as 0.62
        /// L.
        /// </summary>
        private float CalculateWaterLitres(uint caffeTotaliParam0, uint cappuccinoParam5, uint latteMacchiatoParam6, uint latteCaldoParam7, uint acquaCaldaParam8)
        {
            float waterEspresso = caffeTotaliParam0 * 50; // numero erogazioni * 50 (ml + ml)
            float waterCappuccino = cappuccinoParam5 * 60; // numero erogazioni * 60 (ml + ml)
            float waterLatteMacchiato = latteMacchiatoParam6 * 60; // numero erogazioni * 60 (ml + ml)
            float waterLatteHot = latteCaldoParam7 * 20; // numero erogazioni * 20 (ml + ml)
            float waterHotWater = acquaCaldaParam8 * 80; // numero erogazioni * 80 (ml + ml)
            float totalWater = waterEspresso + waterCappuccino + waterLatteMacchiato + waterLatteHot + waterHotWater;

            return totalWater / 1000.0f; // ml -> L
        }

        /// <summary>
        /// Holds the semaphore for all sixteen reads, so polling pauses until they finish; the
        /// Machine fields are written only after every read succeeded, so a failing read leaves
        /// them unchanged and the exception reaches the caller.
        /// </summary>
        public async Task GetMachineConsumptions(Machine machine, CancellationToken token)
        {
            await semaphore.WaitAsync();

            try
            {
                var caffeTotaliParam0 = await coffeeMachineConnection.ReadParameterAsync(0);
                var brewedCoffeeParam27 = await coffeeMachineConnection.ReadParameterAsync(27);
                var cappuccinoParam5 = await coffeeMachineConnection.ReadParameterAsync(5);
                var latteMacchiatoParam6 = await coffeeMachineConnection.ReadParameterAsync(6);
                var latteCaldoParam7 = await coffeeMachineConnection.ReadParameterAsync(7);
                var acquaCaldaParam8 = await coffeeMachineConnection.ReadParameterAsync(8);
                var zcdRiscCaffeParam20 = await coffeeMachineConnection.ReadParameterAsync(20);
                var zcdRiscVaporeParam11 = await coffeeMachineConnection.ReadParameterAsync(11);
                var zcdPompaCaffeParam22 = await coffeeMachineConnection.ReadParameterAsync(22);
                var zcdPompaVaporeParam13 = await coffeeMachineConnection.ReadParameterAsync(13);
                var numerodecalcificazioneParam14 = await coffeeMachineConnection.ReadParameterAsync(14);
                await coffeeMachineConnection.ReadParameterAsync(15);
                await coffeeMachineConnection.ReadParameterAsync(200);
                await coffeeMachineConnection.ReadParameterAsync(201);
                await coffeeMachineConnection.ReadParameterAsync(202);
                await coffeeMachineConnection.ReadParameterAsync(203);
                
                machine.TotalCoffeeEspresso = (int)caffeTotaliParam0; // numero cooppe di caffe totali fatte
                machine.TotalCoffeeBrewed = (int)brewedCoffeeParam27; // numero tazze di caffe americano erogato
                // The total is the sum of parameters 0 and 27 after each is cast to int.
                machine.TotalCoffee = machine.TotalCoffeeEspresso + machine.TotalCoffeeBrewed;
                machine.TotalWater = CalculateWaterLitres(caffeTotaliParam0, cappuccinoParam5, latteMacchiatoParam6, latteCaldoParam7, acquaCaldaParam8);
                // Parameter 8, the hot-water count, is used both for water volume and for the pump
                // energy term.
                machine.TotalPower = CalculatePowerWh(zcdRiscCaffeParam20, zcdRiscVaporeParam11, zcdPompaCaffeParam22, zcdPompaVaporeParam13, acquaCaldaParam8);
                // The subtraction is done in long because 55 minus a larger uint would wrap
                // around; with parameter 14 at 20 the result is 35, and at 60 it is clamped to 0.
                machine.RemainingRunsToDecalcify = (int)Math.Max(0L, (long)SUGGESTED_RUNS_DESCALING - numerodecalcificazioneParam14);
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Reads only parameter 14 and applies the same clamped formula as GetMachineConsumptions.
        /// </summary>
        public async Task GetMachineRemainingRunsToDecalcify(Machine machine, CancellationToken token)
        {
            await semaphore.WaitAsync();

            try
            {
                var numerodecalcificazioneParam14 = await coffeeMachineConnection.ReadParameterAsync(14);

                machine.RemainingRunsToDecalcify = (int)Math.Max(0L, (long)SUGGESTED_RUNS_DESCALING - numerodecalcificazioneParam14);
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Returns a whole percentage of parameter 14 against parameter 62; the token is not used.
        /// </summary>
        public async Task<int> GetMachineDecalcifyThreshold(Machine machine, CancellationToken token)
        {
            int result = 0;

            await semaphore.WaitAsync();
            try
            {
                double numerodecalcificazioneTotaliParam15 = await coffeeMachineConnection.ReadParameterAsync(14);
                double decalcificationThreshold = await coffeeMachineConnection.ReadParameterAsync(62);
                
                var ratio = 100;
                // When parameter 62 is not above parameter 14, including when it is 0, the ratio
                // stays at 100. Example: 30 against 60 gives Truncate(50.0) = 50, and 59 against
                // 60 gives 98.
                if (decalcificationThreshold > numerodecalcificazioneTotaliParam15)
                {
                    ratio = (int) Math.Truncate(numerodecalcificazioneTotaliParam15 / decalcificationThreshold * 100);
                }

                result = ratio;
            }
            catch (Exception)
            {
            }
            finally
            {
                semaphore.Release();
            }

            return result;
        }

        /// <summary>
        /// The condition reads Status, which only the polling loop changes, so this wait cannot
        /// succeed unless polling is running and the caller does not hold the semaphore.
        /// </summary>
        public async Task WaitForStatus(MachineState desiredStatus, CancellationToken token, TimeSpan timeout, bool throwsTimeoutException = true)
        {
            await GALVEFEN.MobileFramework.AsyncUtilities.WaitFor(() => this.Status == desiredStatus, token, timeout, throwsTimeoutException);
        }

        /// <summary>
        /// Used by BrewAsync to notice that the machine has left Pronta; the desired status is the
        /// one to be left.
        /// </summary>
        public async Task WaitForNotStatus(MachineState desiredStatus, CancellationToken token, TimeSpan timeout, bool throwException)
        {
            await GALVEFEN.MobileFramework.AsyncUtilities.WaitFor(() => this.Status != desiredStatus, token, timeout, throwException);
        }

        /// <summary>
        /// IsCoffeeBrewable is refreshed from Data0 on each polling round, so it also needs the
        /// polling loop; the vapor wait below works the same way.
        /// </summary>
        public async Task WaitForCoffeeBrewable(CancellationToken token, TimeSpan timeout, bool throwException)
        {
            await GALVEFEN.MobileFramework.AsyncUtilities.WaitFor(() => this.IsCoffeeBrewable, token, timeout, throwException);
        }

        public async Task WaitForVaporBrewable(CancellationToken token, TimeSpan timeout, bool throwException)
        {
            await GALVEFEN.MobileFramework.AsyncUtilities.WaitFor(() => this.IsVaporBrewable, token, timeout, throwException);
        }
    }
}
