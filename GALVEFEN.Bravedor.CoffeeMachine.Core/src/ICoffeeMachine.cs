/*
 * A machine's name and address, and a factory for its connection.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public interface ICoffeeMachine
	{
		string Name { get; }
        string Address { get; }  // Mac Address

		ICoffeeMachineConnection CreateConnection();
	}
}
