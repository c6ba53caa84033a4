/*
 * Stands in for a real coffee machine: it returns the name and address given to its constructor
 * and creates a new simulated connection on each CreateConnection call.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class CoffeeMachineSimulator : ICoffeeMachine
    {
        private string name;
        private string address;

        public CoffeeMachineSimulator(string name, string address)
        {
            this.name = name;
            this.address = address;
        }

        public ICoffeeMachineConnection CreateConnection()
        {
            return new CoffeeMachineConnectionSimulator();
        }

        public string Name => name;
        public string Address => address;
    }
}
