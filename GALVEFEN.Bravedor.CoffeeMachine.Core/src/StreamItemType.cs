/*
 * Marks a stream entry as news (0) or a recipe (1).
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public enum StreamItemType
	{
		News = 0,
		Recipe = 1
	}
}
