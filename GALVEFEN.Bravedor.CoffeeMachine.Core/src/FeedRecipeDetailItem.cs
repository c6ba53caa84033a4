/*
 * Bindable entry for one feed card: title, description, image URL, downloaded image bytes and a
 * flag marking the trailing "more" card. Only ImageData raises change notifications, so the image
 * can arrive after the card is shown.
 */
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    /*
     * Description:Classe per binding ritornata dall'Oservable<FeedDetailList>. CardItems del primo feature 
     * using: RecipeFeedDetailViewModel
    */
    public class FeedRecipeDetailItem : ListViewModelItem
    {
        private byte[] _ImageData;
        public byte[] ImageData
        {
            get
            {
                return _ImageData;
            }
            set
            {
                // Compares array references, not contents, so assigning the same array again
                // raises no notification.
                if (value == _ImageData) return;
                _ImageData = value;
                NotifyPropertyChanged("ImageData");
            }
        }
        public string ImageUrl { get; set; }

        public string TitleItem { get; set; }

        public string DescriptionItem { get; set; }

        public bool IsLastItem {get;set;}

        protected override void Dispose(bool disposing)
        {
            
        }
    }
}
