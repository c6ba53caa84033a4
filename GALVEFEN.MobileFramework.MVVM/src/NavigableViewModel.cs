/*
 * Base for view models that own a navigation bar, created with the view model and disposed with it
 * only on an explicit Dispose; the finalizer path just drops the reference.
 */
using GALVEFEN.MobileFramework.Navigation;



namespace GALVEFEN.MobileFramework.MVVM
{
    public abstract class NavigableViewModel : ViewModel, INavigableViewModel
    {
        private NavigationBarViewModel navigationBar = new NavigationBarViewModel();
        public NavigationBarViewModel NavigationBar
        {
            get
            {
                return navigationBar;
            }
        }

        protected NavigableViewModel()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && navigationBar != null)
            {
                navigationBar.Dispose();
            }
            navigationBar = null;
        }
    }
}
