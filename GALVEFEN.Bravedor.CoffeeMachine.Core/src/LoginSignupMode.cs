/*
 * Distinguishes an existing account (0) from one still to register (1).
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public enum LoginSignupMode
	{
		AlreadyRegister = 0,
		ToRegister = 1
	}
}
