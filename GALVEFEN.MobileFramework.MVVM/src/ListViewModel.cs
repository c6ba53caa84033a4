/*
 * Defines a selectable list item and a navigable list view model holding items, a tap command and
 * the selected item. Setting ItemSelected keeps each item's IsSelected flag in step with the
 * selection, so a view can bind to either. Disposal tears down the navigation bar first, then the
 * items.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace GALVEFEN.MobileFramework.MVVM
{
    public abstract class ListViewModelItem : ViewModel
    {
        private bool selected = false;

        public bool IsSelected
        {
            get
            {
                return selected;
            }
            set
            {
                if (selected == value)
                    return;
                selected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }
    }

    public abstract class ListViewModel<T> : NavigableViewModel, IListViewModel<T> where T : ListViewModelItem
    {
        private IList<T> items;
        private ICommand itemTap;
        private T itemSelected;

        protected ListViewModel()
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

        public virtual ICommand ItemTap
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
                // then raises ItemSelected; null only clears the old item, and re-assigning the
                // same item does nothing.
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
            // Runs the navigation-bar cleanup of NavigableViewModel before the items are released.
            base.Dispose(disposing);
            // Clean-up
            itemTap = null;
            itemSelected = null;
            // Items are disposed only on an explicit Dispose, while the list is cleared and
            // released on the finalizer path as well.
            if (disposing && items != null)
            {
                foreach (T item in items)
                    item.Dispose();
            }
            if (items != null)
            {
                items.Clear();
                items = null;
            }
        }
    }
}
