/*
 * Milk amounts; 0 to 4 are explicit, NotVisible through Q4 follow as 5 to 9.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public enum MilkQuantity
	{
		LessLess = 0,
		Less = 1,
		Normal = 2,
		More = 3,
		MoreMore = 4,
		NotVisible, Q1, Q2, Q3, Q4
	}
}
