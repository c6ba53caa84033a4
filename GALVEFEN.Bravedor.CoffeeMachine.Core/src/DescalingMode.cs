/*
 * Selects the descaling cycle (0) or the rinse cycle (1).
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public enum DescalingMode
	{
		Descaling = 0,
		Rinse = 1
	}
}
