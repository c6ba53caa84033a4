/*
 * A news entry shown in the stream list; only ImageData announces its changes, so the view can
 * pick up an image set after the item is already listed.
 */
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class StreamNews : ListViewModelItem
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ImageURL { get; set; }
        private byte[] imageData;
        public byte[] ImageData
        {
            get { return imageData; }
            set
            {
                // Assigning the same array reference returns early and raises no change
                // notification.
                if (imageData == value) return;
                imageData = value;
                NotifyPropertyChanged("ImageData");
            }
        }

        protected override void Dispose(bool disposing)
        {
        }
    }
}
