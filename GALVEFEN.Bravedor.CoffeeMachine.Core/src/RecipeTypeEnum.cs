/*
 * Recipe kinds starting at 1, so a zeroed value matches no member; names after HotMilk continue as
 * 7 to 16.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public enum RecipeTypeEnum
	{
		Espresso = 1,
		EspressoLungo = 2,
		Cappuccino = 3,
		LatteMacchiato = 4,
		HotWater = 5,
		HotMilk = 6,
		AmericanCoffee, DoubleEspresso, Macchiato, Americano,
		HOTCOFFEE, HOTRISTRETTO, HOTLUNGO, ICEDCOFFEE, ICEDRISTRETTO, ICEDLUNGO
	}
}
