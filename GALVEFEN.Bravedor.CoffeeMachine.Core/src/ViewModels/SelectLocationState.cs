/*
 * Result codes 0 to 2 for location selection: dismissed, creating or selected.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
	public enum SelectLocationState
	{
		Dismiss = 0,
		CreateLocation = 1,
		SelectedLocation = 2
	}
}
