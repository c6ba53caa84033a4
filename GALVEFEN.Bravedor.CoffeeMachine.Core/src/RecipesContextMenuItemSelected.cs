/*
 * Recipe list filter choice: all, favorites, recents or scheduled, numbered 0 to 3.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public enum RecipesContextMenuItemSelected
	{
		All = 0,
		Favorites = 1,
		Recents = 2,
		Scheduled = 3
	}
}
