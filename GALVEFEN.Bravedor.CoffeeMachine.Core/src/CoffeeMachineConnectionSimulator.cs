/*
 * Simulates a coffee machine link in memory: commands start background sequences that move a
 * shared mode and step over time, status queries read those fields, and parameters live in a
 * 300-slot array. Each brewing or power command hands a Simulate* method to Task.Run and returns
 * without waiting for it. Simulate sets the mode, then walks the step counter through a range with
 * a delay between values, stopping early if the shared token is cancelled. StopAsync cancels that
 * token, then replaces the source. Connection and pairing calls either do nothing or succeed after
 * a fixed delay.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class CoffeeMachineConnectionSimulator
        : ICoffeeMachineConnection
    {
        private WorkingMode mode;
        /// <summary>
        /// Reported as StatoFunzionamentoInterno; Simulate sets it to each value from fromStep to
        /// toStep in turn.
        /// </summary>
        private int step;
        /// <summary>
        /// Shared by every sequence; each Simulate call and each multi-phase sequence captures the
        /// token at entry, so replacing the source only affects work started afterwards.
        /// </summary>
        private CancellationTokenSource tokenSource;
        /// <summary>
        /// Valid indices are 0 to 299; any other index makes the array access throw
        /// IndexOutOfRangeException.
        /// </summary>
        private uint[] parameters;
        /// <summary>
        /// Set at the start of each drink sequence and set back to Nessuna at its end; reported by
        /// SendRequestDataUnoAsync.
        /// </summary>
        private DispensingType dispensingType;

        public CoffeeMachineConnectionSimulator()
        {
            mode = WorkingMode.ModoOff;
            step = 0;
            tokenSource = new CancellationTokenSource();
            parameters = new uint[300];
            dispensingType = DispensingType.Nessuna;

            // Starting values for a few slots; every other slot reads as zero until written.
            parameters[0] = 150;
            parameters[5] = 30;
            parameters[6] = 20;
            parameters[7] = 10;
            parameters[8] = 50;
            parameters[20] = 10;
            parameters[11] = 20;
            parameters[22] = 30;
            parameters[13] = 40;
        }

        public async Task ConnectAsync()
        {

        }

        public async Task DisconnectAsync()
        {
        }

        public async Task SendRequestConnectionAsync()
        {

        }

        /// <summary>
        /// Builds a new snapshot from the current mode and step; the functional bits and digital
        /// inputs are fixed values.
        /// </summary>
        public async Task<MachineStatusAndMeasures> SendRequestDataZeroAsync()
        {
            return new MachineStatusAndMeasures
            {
                ModoFunzionamento = mode,
                StatoFunzionamentoInterno = step,
                BitmapFunzionali = FunctionalBits.BrewCoffeeEnabled | FunctionalBits.BrewVaporEnabled,
                StatoIngressiDigitali = DigitalInputStates.BeccoLatteInserito
            };
        }

        public async Task<MachineStatusAndAlarms> SendRequestDataUnoAsync()
        {
            return new MachineStatusAndAlarms
            {
                TipoErogazione = dispensingType,
                Allarmi = Alarms.Nessuno
            };
        }

        public async Task SendCommandAsync(params byte[] data)
        {

        }

        public async Task TurnOn()
        {
            // Not awaited, so the caller sees progress only by polling the status queries.
            Task.Run(SimulateTurnOn);
        }

        public async Task TurnOff()
        {
            Task.Run(SimulateTurnOff);
        }

        /// <summary>
        /// brewParameters is not used; the two espresso commands differ only in the dispensingType
        /// they report.
        /// </summary>
        public async Task Espresso(CoffeeMachineBrewParams brewParameters)
        {
            Task.Run(SimulateEspresso);
        }

        public async Task EspressoLungo(CoffeeMachineBrewParams brewParameters)
        {
            Task.Run(SimulateEspressoLungo);
        }

        public async Task HotMilk(CoffeeMachineBrewParams brewParameters)
        {
            Task.Run(SimulateHotMilk);
        }

        public async Task HotWater(CoffeeMachineBrewParams brewParameters)
        {
            Task.Run(SimulateHotWater);
        }

        public async Task Cappuccino(CoffeeMachineBrewParams brewParameters)
        {
            Task.Run(SimulateCappuccino);
        }

        public async Task LatteMacchiato(CoffeeMachineBrewParams brewParameters)
        {
            Task.Run(SimulateLatteMacchiato);
        }

        public async Task Descaling()
        {
            Task.Run(SimulateDescaling);
        }

        public async Task Rinse()
        {
            Task.Run(SimulateRinse);
        }

        /// <summary>
        /// Cancels the running sequence, then, once its loops have seen the cancel, swaps in a
        /// fresh token source so later commands are not cancelled at once by the old one.
        /// </summary>
        public async Task StopAsync()
        {
            tokenSource.Cancel();
            await Task.Delay(50);
            tokenSource = new CancellationTokenSource();

            // A cancelled sequence still runs its final phase, but with the old token that loop
            // never runs, so only the mode changes and step stays where it stopped; this call runs
            // under the new token and sets step to 0.
            Task.Run(SimulateStop);
        }

        /// <summary>
        /// Indices 14 and 62 return a fresh value from 0 to 99 on each read and ignore the stored
        /// slot.
        /// </summary>
        public async Task<uint> ReadParameterAsync(int index)
        {
            var rand = new Random(Environment.TickCount);

            await Task.Delay(50);

            if (index == 14)
            {
                return (uint)rand.Next(100);
            }

            if (index == 62)
            {
                return (uint)rand.Next(100);
            }

            return parameters[index];
        }

        /// <summary>
        /// A write to 14 or 62 is stored, but reads of those indices still return random values.
        /// </summary>
        public async Task WriteParameterAsync(int index, uint value)
        {
            await Task.Delay(50);

            parameters[index] = value;
        }

        public bool IsAlive()
        {
            return true;
        }

        /// <summary>
        /// token, timeout and macAddress are ignored; the result is true after half a second.
        /// </summary>
        public async Task<bool> CheckAuthorizeConnectionAsync(CancellationToken token, TimeSpan timeout, string macAddress)
        {
            await Task.Delay(500);
            return true;
        }

        public async Task<bool> PairAsync(CancellationToken token, TimeSpan timeout, string macAddress)
        {
            await Task.Delay(3000);
            return true;
        }

        /// <summary>
        /// Example: (ModoAccensione, 0, 2, 2000) sets step 0, waits 2 s, sets 1, waits 2 s, sets 2
        /// and returns, about 4 s in total. With fromStep equal to toStep no wait occurs.
        /// </summary>
        private void Simulate(WorkingMode mode, int fromStep, int toStep, int ms)
        {
            this.mode = mode;

            // The loop stops early once the token it started with is cancelled, so a cancelled
            // sequence leaves step at whatever it last reached; the sequences check that token
            // before a further brewing step.
            var token = tokenSource.Token;
            for (int s = fromStep; s <= toStep && !token.IsCancellationRequested; s++)
            {
                step = s;
                if (s < toStep)
                {
                    try
                    {
                        // Blocks the pool thread; on cancellation Wait throws, the exception is
                        // swallowed and the loop condition then ends the loop.
                        Task.Delay(ms, token).Wait();
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void SimulateTurnOn()
        {
            // The second call leaves the machine in ModoErogazioneCaffe at step 0, the same idle
            // state every drink sequence ends in.
            Simulate(WorkingMode.ModoAccensione, 0, 2, 2000);
            Simulate(WorkingMode.ModoErogazioneCaffe, 0, 0, 0);
        }

        private void SimulateTurnOff()
        {
            Simulate(WorkingMode.ModoOff, 0, 0, 0);
        }

        private void SimulateEspresso()
        {
            dispensingType = DispensingType.CaffeCorto;
            // Nine steps with 1 s between them take about 8 s.
            Simulate(WorkingMode.ModoErogazioneCaffe, 0, 8, 1000);
            Simulate(WorkingMode.ModoErogazioneCaffe, 0, 0, 0);
            dispensingType = DispensingType.Nessuna;
        }

        private void SimulateEspressoLungo()
        {
            dispensingType = DispensingType.CaffeLungo;
            Simulate(WorkingMode.ModoErogazioneCaffe, 0, 8, 1000);
            Simulate(WorkingMode.ModoErogazioneCaffe, 0, 0, 0);
            dispensingType = DispensingType.Nessuna;
        }

        private void SimulateHotMilk()
        {
            dispensingType = DispensingType.LatteCaldo;
            // Steam mode runs steps 0 to 7, about 7 s.
            Simulate(WorkingMode.ModoErogazioneVapore, 0, 7, 1000);
            Simulate(WorkingMode.ModoErogazioneCaffe, 0, 0, 0);
            dispensingType = DispensingType.Nessuna;
        }

        private void SimulateHotWater()
        {
            dispensingType = DispensingType.AcquaCalda;
            // Captured before the first phase, so the check after it still sees a cancel even
            // though StopAsync has by then swapped in a new source.
            var token = tokenSource.Token;
            Simulate(WorkingMode.ModoErogazioneAcquaCalda, 0, 6, 1000);
            if (!token.IsCancellationRequested)
                Simulate(WorkingMode.ModoErogazioneAcquaCalda, 7, 7, 1000);
            Simulate(WorkingMode.ModoErogazioneCaffe, 0, 0, 0);
            dispensingType = DispensingType.Nessuna;
        }

        private void SimulateCappuccino()
        {
            dispensingType = DispensingType.Cappuccino;
            var token = tokenSource.Token;
            // Coffee steps 0 to 8 and then steam steps 0 to 7, about 15 s in all.
            Simulate(WorkingMode.ModoErogazioneCaffe, 0, 8, 1000);
            if (!token.IsCancellationRequested)
                Simulate(WorkingMode.ModoErogazioneVapore, 0, 7, 1000);
            Simulate(WorkingMode.ModoErogazioneCaffe, 0, 0, 0);
            dispensingType = DispensingType.Nessuna;
        }

        private void SimulateLatteMacchiato()
        {
            dispensingType = DispensingType.LatteMacchiato;
            var token = tokenSource.Token;
            // Same phases as cappuccino in reverse order: steam first, then coffee.
            Simulate(WorkingMode.ModoErogazioneVapore, 0, 7, 1000);
            if (!token.IsCancellationRequested)
                Simulate(WorkingMode.ModoErogazioneCaffe, 0, 8, 1000);
            Simulate(WorkingMode.ModoErogazioneCaffe, 0, 0, 0);
            dispensingType = DispensingType.Nessuna;
        }

        private void SimulateDescaling()
        {
            // No final phase follows, so the mode stays ModoDecalcificazione at step 5 until
            // another command runs.
            Simulate(WorkingMode.ModoDecalcificazione, 0, 5, 1000);
        }

        private void SimulateRinse()
        {
            Simulate(WorkingMode.ModoRisciacquo, 0, 5, 1000);
            Simulate(WorkingMode.ModoErogazioneCaffe, 0, 0, 0);
        }

        private void SimulateStop()
        {
            Simulate(WorkingMode.ModoErogazioneCaffe, 0, 0, 0);
        }
    }
}
