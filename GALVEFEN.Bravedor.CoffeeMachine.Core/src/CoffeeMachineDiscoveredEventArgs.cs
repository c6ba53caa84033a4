/*
 * Event data for a discovery notification, carrying a machine, an exception and an elapsed scan
 * estimate, all set once by the constructor and read-only after.
 */
using System;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class CoffeeMachineDiscoveredEventArgs : EventArgs
	{
		public CoffeeMachineDiscoveredEventArgs(ICoffeeMachine lastMachineFound, ProgramException lastException, TimeSpan scanEstimateElapsed)
		{
			LastMachineFound = lastMachineFound;
			LastException = lastException;
			ScanEstimateElapsed = scanEstimateElapsed;
		}

		public ICoffeeMachine LastMachineFound { get; }
		public ProgramException LastException { get; }
		public TimeSpan ScanEstimateElapsed { get; }
	}
}
