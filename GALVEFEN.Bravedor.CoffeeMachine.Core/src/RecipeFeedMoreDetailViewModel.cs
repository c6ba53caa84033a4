/*
 * Shows one card picked by position from a section, with its image held in this view model. An
 * image already on the card is reused; otherwise WaitingStatus is raised and the image is fetched
 * in the background, and the callback stores the bytes and clears WaitingStatus.
 */
using GALVEFEN.Bravedor.Common;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class RecipeFeedMoreDetailViewModel : BaseViewModel
    {
            #region Properties
       byte[] imageData;
       bool waitingStatus;
       public FeedDetailList CardListItemSelected
       {
           get;
           set;
       }
       public int PositionCardSelected
       {
           get;
           set;
       }

            #endregion // Properties

            #region Startup

       public byte[] ImageData
       {
           get
           {
               return imageData;
           }
           set
           {
               // Reference comparison, so only a different array raises a notification.
               if (imageData == value) return;
               imageData = value;
               NotifyPropertyChanged("ImageData");
           }
       }
       public bool WaitingStatus
       {
           get
           {
               return waitingStatus;
           }
           set
           {
               if (waitingStatus == value) return;
               waitingStatus = value;
               NotifyPropertyChanged("WaitingStatus");
           }
       }


            /// <summary> 
            /// Initializes a new instance of the RecipeFeedMoreDetailViewModel
            /// </summary>
       public RecipeFeedMoreDetailViewModel(FeedDetailList List, int cardItem, string titleActionBar)
           : base(
               title: BravedorResources.GetString("NavBar_Stream"),
               leftButtonCommand: "back",
               rightButton3Command: "back",
               startupData: null,
               visibleHeader: true
              
           )
        {
            // cardItem must be a valid index into List.CardItems, or the lookup below throws
            // ArgumentOutOfRangeException before any download starts.
            CardListItemSelected = List;
            PositionCardSelected = cardItem;
            NavigationBar.Title = titleActionBar;
            NavigationBar.RightButton3Visible = AppContext.Instance.MachineManager.IsConnected;
            // Downloaded bytes are stored only in this view model, not written back to the card
            // item.
            ImageData = CardListItemSelected.CardItems[PositionCardSelected].ImageData;
            if (ImageData == null)
            {
                WaitingStatus = true;
                LazyDownloadNewsImages(CardListItemSelected.CardItems[PositionCardSelected].ImageUrl);
            }
        }
        private Task LazyDownloadNewsImages(string imageUrl)
        {
            return Task.Factory.StartNew(
                () =>
                {
                    // The callback sets ImageData before clearing WaitingStatus, so the image is
                    // in place when the wait indicator is hidden.
                    if (!String.IsNullOrWhiteSpace(imageUrl) && ImageData==null)
                        Utils.GetHttpImage(imageUrl, (r) => { ImageData = r;WaitingStatus = false; });
                }
            );
        }
            #endregion // Startup


            #region Helpers

            #endregion // Helpers
    }
}
