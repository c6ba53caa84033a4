/*
 * Signature of the CoffeeMachineDiscovered event declared on ICoffeeMachineEcosystem.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public delegate void CoffeeMachineDiscoveredEventHandler(object sender, CoffeeMachineDiscoveredEventArgs e);
}
