/*
 * Sets up the navigation bar of list screens by handing the constructor arguments to the static
 * BaseViewModel.SetNavigationBar, so list screens and plain screens share one bar setup.
 */
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    /// <summary>
    /// List screen base that applies the shared navigation bar setup, including the edit text
    /// option.
    /// </summary>
    public class BaseListViewModel<T> : ListViewModel<T> where T : ListViewModelItem
    {
        public BaseListViewModel(string title, string image, string page, BaseViewModel.RightButtonsConfig rightButtonsCfg = null, bool barVisible = true, bool isEditTextVisible = false, bool enableSwipeMenu = false, bool enableEditButton = false, bool subTitleVisibility = false)
            : base()
        {
            BaseViewModel.SetNavigationBar(this, title, image, page, rightButtonsCfg, barVisible, isEditTextVisible);
        }

        /// <summary>
        /// backPage serves as both the back image and the back target, so "back" shows the back
        /// button and pops the stack; the bar is hidden when chromeless is true.
        /// </summary>
        public BaseListViewModel(string title, string backPage, string cancelPage, object leftFooterMenu, bool showSolletiaLogo, bool chromeless)
            : this(title, backPage, backPage, null, !chromeless)
        {
        }
    }
}
