/*
 * Shows every item of one feed section passed in by the caller, titled with the given category
 * name instead of the resource title. Images are fetched on a background task right after
 * construction, and each one reaches the view through the item's own ImageData notification.
 */
using GALVEFEN.Bravedor.Common;
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class RecipeFeedListDetailViewModel : BaseViewModel
    {
            #region Properties
            /// <summary>
            /// Lista dei feed per pagina
            /// </summary>
            private FeedDetailList _Recipes = new FeedDetailList();
            private bool _ShowWait;
            public bool ShowWait
            {
                get { return _ShowWait; }
                private set { ChangeProperty(ref _ShowWait, value); }
            }
            public FeedDetailList Recipes
            {
                get { return _Recipes; }
                private set { ChangeProperty(ref _Recipes, value); }
            }
         public ICommand CommandToggleOnOff { get; set; }
            #endregion // Properties

            #region Startup

            /// <summary> 
            /// Initializes a new instance of the RecipeFeedListDetailViewModel
            /// </summary>
         public RecipeFeedListDetailViewModel(FeedDetailList detailList,string titleCategory)
            : base(
                title: BravedorResources.GetString("NavBar_Stream"),
                leftButtonCommand: "back",
                rightButton3Command: "back",
                startupData: null,
                visibleHeader: true
            )
        {
            NavigationBar.Title = titleCategory;
            NavigationBar.RightButton3Visible = AppContext.Instance.MachineManager.IsConnected;
            NavigationBar.RightButton3Tapped = CommandToggleOnOff;
                // Assigned through the field, so no change notification is raised for Recipes.
                _Recipes = detailList;
                LazyDownloadNewsImages();

        }
        private Task LazyDownloadNewsImages()
        {
            return Task.Factory.StartNew(
                () =>
                {
                    foreach (var item in _Recipes.CardItems)
                    {
                        // Items that already carry image bytes are not fetched again, which
                        // matters when the same item objects were filled earlier; blank URLs, like
                        // the appended "more" card's, are skipped.
                        if (!String.IsNullOrWhiteSpace(item.ImageUrl) && item.ImageData == null)
                            Utils.GetHttpImage(item.ImageUrl, (r) => { item.ImageData = r; });
                    }
                }
            );
        }
            #endregion // Startup
    }
}
