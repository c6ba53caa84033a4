/*
 * Result of an automatic connection attempt: success, failure or abort.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public enum AutoConnectResult
	{
		Ok,
		Ko,
		Aborted
	}
}
