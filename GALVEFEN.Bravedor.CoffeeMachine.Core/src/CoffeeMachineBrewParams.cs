/*
 * Plain holder for one brew's coffee, milk and water quantities and temperature. Every field
 * starts at zero.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class CoffeeMachineBrewParams
	{
		public uint CoffeeQty;
		public uint MilkQty;
		public uint Temperature;
		public uint WaterQty;
		public CoffeeMachineBrewParams ()
		{
		}
	}
}
