/*
 * Coffee volume choices; 0 to 4 are explicit, later members continue as 5, 6, 7.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public enum CoffeeQuantity
	{
		VeryRistretto = 0,
		Ristretto = 1,
		Normal = 2,
		Lungo = 3,
		VeryLungo = 4,
		NotVisible, Espresso, AmericanCoffee
	}
}
