/*
 * Holds a fixed list of value and label pairs and tracks which one is selected. The selection can
 * be set by item or by value. Only changes to SelectedItem raise a notification, and SelectedValue
 * is derived from it.
 */
using System.Collections.Generic;
using System.Linq;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Services;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class MeasureViewModel<K> : ViewModel, IListViewModel<MeasureItem<K>>
    {
        public static MeasureViewModel<K> Create(IEnumerable<MeasureItem<K>> items)
        {
            return new MeasureViewModel<K>(items);
        }
        private MeasureItem<K> selected;

        public MeasureViewModel(IEnumerable<MeasureItem<K>> items)
        {
            // Copied into a list so the source sequence is enumerated only once.
            this.Items = items.ToList();
        }

        public IList<MeasureItem<K>> Items
        {
            get;
            set;
        }

        public MeasureItem<K> SelectedItem
        {
            get
            {
                return selected;
            }
            set
            {
                // Assigning the item already selected raises no notification.
                if (selected == value)
                {
                    return;
                }

                selected = value;

                NotifyPropertyChanged("SelectedItem");
            }
        }

        public K SelectedValue
        {
            get
            {
                if (selected == null)
                {
                    // With nothing selected, this returns default(K), for example 0 for int.
                    return default(K);
                }
                return selected.Value;
            }
            set
            {
                // Selects the first item whose value equals the given one under the default
                // comparer. With no match the selection becomes null.
                SelectedItem = Items.FirstOrDefault(i => EqualityComparer<K>.Default.Equals(i.Value, value));
            }
        }

        protected override void Dispose(bool disposing)
        {
        }
    }

    public class MeasureItem<T>
    {
        public MeasureItem(T value, string text)
        {
            this.Value = value;
            this.Text = text;
        }

        public T Value { get; private set; }

        public string Text { get; private set; }
    }
}
