/*
 * Water amounts; 0 to 2 are explicit, then Q1 to Q3 follow as 3 to 5.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public enum WaterQuantity
	{
		Less = 0,
		Normal = 1,
		More = 2,
		Q1, Q2, Q3
	}
}
