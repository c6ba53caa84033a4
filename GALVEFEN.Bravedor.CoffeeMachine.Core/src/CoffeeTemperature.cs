/*
 * Temperature choices; 0 to 4 are explicit, Low through Cold follow as 5 to 9.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public enum CoffeeTemperature
	{
		MinusMinus = 0,
		Minus3 = 1,
		Normal = 2,
		Plus3 = 3,
		PlusPlus = 4,
		Low, Optimised, High, SuperHigh, Cold
	}
}
