/*
 * Holds one snapshot of the machine's digital inputs and outputs, working mode, temperatures,
 * dispensed water and heater powers. The overall machine state is not stored. StatoMacchina works
 * it out on every read from the working mode and the internal step number, using a static table
 * that the static constructor fills once. Each table entry links a state to a mode and an
 * inclusive step range. A mode and step pair that matches no entry gives Sconosciuto.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public partial struct MachineStatusAndMeasures
    {
        public DigitalInputStates StatoIngressiDigitali; //inputs
        public DigitalOutputStates StatoUsciteDigitali; //outputs
        public WorkingMode ModoFunzionamento; //working mode
        /// <summary>
        /// Backing field for the step number within the current working mode.
        /// </summary>
        int roStatoFunzionamentoInterno;
        public double TemperaturaCaffe; //temperatura area caffe
        public double TemperaturaVapore; //temperatura area vapore
        public FunctionalBits BitmapFunzionali; //functional bit field
        public double AcquaErogata; //acqua erogata
        public double PotenzaResistenzaCadaiaCaffe; //potenza resistenza boiler caffe
        public double PotenzaResistenzaCadaiaVapore; //potenza resistenza boiler vapore

        /// <summary>
        /// Callers can set the raw step, but they can only read it indirectly through
        /// StatoMacchina.
        /// </summary>
        public int StatoFunzionamentoInterno {
            private get {
                return roStatoFunzionamentoInterno;
            }
            set {
                roStatoFunzionamentoInterno = value;
            }
        }
        /// <summary>
        /// Recomputed on each read, and the setter discards its value. For example,
        /// ModoErogazioneCaffe with step 3 gives ErogazioneCaffe. Step 6 falls in the 4 to 8 range
        /// and gives ErogazioneFine. Step 9 matches nothing and gives Sconosciuto.
        /// </summary>
        public MachineState StatoMacchina {
            get {
                return GetMachineState(ModoFunzionamento, StatoFunzionamentoInterno);
            }
            private set { }
        }



        /// <summary>
        /// Shared by all instances. Each key is a state, and its value is the mode and step range
        /// that produce that state.
        /// </summary>
        static Dictionary<MachineState, MachineStateValue> machineStates;
        class MachineStateValue
        {
            public WorkingMode Mode;
            /// <summary>
            /// FromStep and ToStep are both inclusive bounds.
            /// </summary>
            public int FromStep;
            public int ToStep;
            public MachineStateValue(WorkingMode mode, int fromStep, int toStep)
            {
                this.Mode = mode;
                this.FromStep = fromStep;
                this.ToStep = toStep;
            }
        }


        /// <summary>
        /// Scans the table in order. The ranges within each mode do not overlap, so at most one
        /// entry can match and the dictionary's enumeration order does not change the result.
        /// </summary>
        static MachineState GetMachineState(WorkingMode modo, int step)
        {
            MachineState ret = MachineState.Sconosciuto;
            // Projecting to an anonymous type makes FirstOrDefault return null when nothing
            // matches. A KeyValuePair is a struct and would yield a default pair instead, which
            // the null check could not detect.
            var r = machineStates.Where(x => x.Value.Mode == modo && x.Value.FromStep <= step && x.Value.ToStep >= step)
                                 .Select(x => new { Key = x.Key, Value = x.Value })
                                 .FirstOrDefault();
            if (r != null)
                ret = r.Key;

            return ret;
        }

        /// <summary>
        /// Runs once, before the type is first used. Gaps in the table fall through to Sconosciuto:
        /// ModoOff only maps step 0, and ModoErogazioneVapore stops at step 7.
        /// </summary>
        static MachineStatusAndMeasures()
        {
            machineStates = new Dictionary<MachineState, MachineStateValue>()
            {
                {MachineState.MacchinaSpenta,new MachineStateValue(WorkingMode.ModoOff,0,0) },
                {MachineState.AccensioneInCorso,new MachineStateValue(WorkingMode.ModoAccensione,0,2) },
                {MachineState.Programmazione,new MachineStateValue(WorkingMode.ModoProgrammazione,0,0) },
                {MachineState.ProgrammazioneTemperatura,new MachineStateValue(WorkingMode.ModoProgrammazione,1,1) },
                {MachineState.ProgrammazionePowerSave,new MachineStateValue(WorkingMode.ModoProgrammazione,2,2) },
                {MachineState.Pronta,new MachineStateValue(WorkingMode.ModoErogazioneCaffe,0,0) },
                {MachineState.ErogazionePreInfusione,new MachineStateValue(WorkingMode.ModoErogazioneCaffe,1,1) },
                {MachineState.ErogazionePausaPreInfusione,new MachineStateValue(WorkingMode.ModoErogazioneCaffe,2,2) },
                {MachineState.ErogazioneCaffe,new MachineStateValue(WorkingMode.ModoErogazioneCaffe,3,3) },
                {MachineState.ErogazioneFine,new MachineStateValue(WorkingMode.ModoErogazioneCaffe,4,8) },

                {MachineState.Decalcificazione,new MachineStateValue(WorkingMode.ModoDecalcificazione,0,1) },
                {MachineState.DecalcificazioneErogazioneAcqua,new MachineStateValue(WorkingMode.ModoDecalcificazione,2,2) },
                {MachineState.DecalcificazionePausa,new MachineStateValue(WorkingMode.ModoDecalcificazione,3,4) },
                {MachineState.DecalcificazioneFine,new MachineStateValue(WorkingMode.ModoDecalcificazione,5,7) },

                {MachineState.Risciacquo,new MachineStateValue(WorkingMode.ModoRisciacquo,0,1) },
                {MachineState.RisciacquoErogazioneAcqua,new MachineStateValue(WorkingMode.ModoRisciacquo,2,2) },
                {MachineState.RisciacquoPausa,new MachineStateValue(WorkingMode.ModoRisciacquo,3,4) },
                {MachineState.RisciacquoFine,new MachineStateValue(WorkingMode.ModoRisciacquo,5,7) },

                {MachineState.VaporeAttesa,new MachineStateValue(WorkingMode.ModoErogazioneVapore,0,1) },
                {MachineState.VaporeErogazione,new MachineStateValue(WorkingMode.ModoErogazioneVapore,2,2) },
                {MachineState.VaporeFine,new MachineStateValue(WorkingMode.ModoErogazioneVapore,3,7) },

                {MachineState.AcquaCaldaAttesa,new MachineStateValue(WorkingMode.ModoErogazioneAcquaCalda,0,1) },
                {MachineState.AcquaCaldaErogazione,new MachineStateValue(WorkingMode.ModoErogazioneAcquaCalda,2,2) },
                {MachineState.AcquaCaldaFine,new MachineStateValue(WorkingMode.ModoErogazioneAcquaCalda,3,7) },

            };
        }
    }
}
