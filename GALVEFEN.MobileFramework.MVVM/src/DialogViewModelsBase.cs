/*
 * Base classes for dialogs: DialogViewModelBase adds an IsOk flag and a Dismiss event that
 * subclasses raise through dismiss(), and the navigation-bar variant owns a
 * NavigationBarViewModel. On disposal the base first drops every Dismiss subscriber, then the bar
 * is disposed.
 */
using System;

using GALVEFEN.MobileFramework.Navigation;

namespace GALVEFEN.MobileFramework.MVVM
{
    public abstract class DialogViewModelWithNavigationBarBase : DialogViewModelBase, INavigableViewModel
    {
        private NavigationBarViewModel navigationBar = new NavigationBarViewModel();
        public NavigationBarViewModel NavigationBar
        {
            get
            {
                return navigationBar;
            }
        }

        protected DialogViewModelWithNavigationBarBase()
        {

        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The bar is disposed only on an explicit Dispose; on the finalizer path only the
            // reference is dropped.
            if (disposing && navigationBar != null)
            {
                navigationBar.Dispose();
            }
            navigationBar = null;
        }


    }

    public abstract class DialogViewModelBase : ViewModel, IDialogResult
    {
        private Boolean isOk;

        public DialogViewModelBase()
        {
            // The field already starts false, so this hits the early return and raises nothing.
            IsOk = false;
        }

        public virtual Boolean IsOk
        {
            get
            {
                return isOk;
            }
            set
            {
                if (isOk == value)
                    return;
                isOk = value;
                NotifyPropertyChanged("IsOk");
            }
        }

        public event EventHandler Dismiss;

        public virtual void cancelDialog()
        {
        }

        protected void dismiss()
        {
            if (Dismiss != null)
            {
                Dismiss(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // remove closedialog observer
            if (Dismiss != null)
            {
                // Removing each delegate empties the event, so the dialog no longer holds its
                // subscribers.
                foreach (EventHandler del in Dismiss.GetInvocationList())
                {
                    Dismiss -= del;
                }
            }
        }
    }
}
