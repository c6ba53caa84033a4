/*
 * Reply of SendRequestDataUnoAsync: a dispensing kind plus combinable alarm flags.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public struct MachineStatusAndAlarms
	{
		public DispensingType TipoErogazione;
		public Alarms Allarmi;
	}
}
