/*
 * Dialog list view models get the same navigation bar setup as other screens through
 * BaseViewModel.SetNavigationBar.
 */
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class BaseDialogListViewModel<T> : DialogListViewModel<T>
		where T: ListViewModelItem
	{
		public BaseDialogListViewModel (string title, string image, string page,
			BaseViewModel.RightButtonsConfig rightButtonsCfg = null,
			bool barVisible = true, bool isEditTextVisible = false)
			: base()
		{
			BaseViewModel.SetNavigationBar (this, title, image, page, rightButtonsCfg, barVisible, isEditTextVisible);

			// The back button closes the dialog through dismiss instead of navigating back.
			NavigationBar.BackTapped = BaseViewModel.CreateCommand (() => dismiss ());
		}
	}
}
