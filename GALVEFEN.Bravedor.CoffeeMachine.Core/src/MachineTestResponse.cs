/*
 * Pairs both status replies, measures and alarms, in one value.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public struct MachineTestResponse
	{
		public MachineStatusAndMeasures MachineStatusAndMeasures;
		public MachineStatusAndAlarms MachineStatusAndAlarms;
	}
}
