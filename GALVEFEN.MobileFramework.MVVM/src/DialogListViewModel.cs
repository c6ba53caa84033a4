/*
 * Dialog view model exposing an item list, a tap command and one selected item, on top of the
 * dialog result, dismiss event and navigation bar of its base. Each setter raises PropertyChanged
 * only when the value really changes.
 */
using System.Collections.Generic;


namespace GALVEFEN.MobileFramework.MVVM
{
    public class DialogListViewModel<T> : DialogViewModelWithNavigationBarBase, IListViewModel<T> where T : ListViewModelItem
    {
        private IList<T> items;
        private System.Windows.Input.ICommand itemTap;
        private T itemSelected;

        public DialogListViewModel()
        {
            items = new List<T>();
        }

        public virtual IList<T> Items
        {
            get
            {
                return items;
            }

            set
            {
                if (items == value)
                    return;
                items = value;
                NotifyPropertyChanged("Items");
            }
        }

        public virtual System.Windows.Input.ICommand ItemTap
        {
            get
            {
                return itemTap;
            }
            set
            {
                if (itemTap == value)
                    return;
                itemTap = value;
                NotifyPropertyChanged("ItemTap");
            }
        }

        public virtual T ItemSelected
        {
            get
            {
                return itemSelected;
            }

            set
            {
                // Selecting B while A is selected sets A.IsSelected false, then B.IsSelected true,
                // then raises ItemSelected; null only clears the old item, and the current item
                // changes nothing.
                if (itemSelected == value)
                    return;

                if (itemSelected != null)
                    itemSelected.IsSelected = false;

                itemSelected = value;

                if (itemSelected != null)
                    itemSelected.IsSelected = true;

                NotifyPropertyChanged("ItemSelected");
            }
        }


        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
