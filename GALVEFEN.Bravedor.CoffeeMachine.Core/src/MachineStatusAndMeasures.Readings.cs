/*
 * Five byte readings plus a MachineState, the type SendRequestDataZeroAsync returns.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public partial struct MachineStatusAndMeasures
	{
		public byte TemperaturaA;
		public byte TemperaturaB;
		public byte PressoreA;
		public byte PressoreB;
		public byte Flusso;
		public MachineState Stato;
	}
}
