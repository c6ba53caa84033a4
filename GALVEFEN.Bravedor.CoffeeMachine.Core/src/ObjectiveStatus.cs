/*
 * Objective progress states; Failed, Completed and Succeeded continue implicitly as 3, 4, 5.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public enum ObjectiveStatus
	{
		Obtained = 0,
		ToComplete = 1,
		ToUnlock = 2,
		Failed, Completed, Succeeded
	}
}
