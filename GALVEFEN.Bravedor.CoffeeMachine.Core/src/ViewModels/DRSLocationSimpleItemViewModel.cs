/*
 * List item that holds one location name as its display text; its Dispose override does nothing.
 */
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
    public class DRSLocationSimpleItemViewModel : ListViewModelItem
    {
        public string Text { get; private set; }

        public DRSLocationSimpleItemViewModel(string locationName)
        {
            Text = locationName;
        }

        protected override void Dispose(bool disposing)
        {
        }
    }
}
