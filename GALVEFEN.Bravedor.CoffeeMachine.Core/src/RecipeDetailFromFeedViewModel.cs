using System.Threading.Tasks;
using System.Windows.Input;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    /// <summary>
    /// Show the recipe detail from Feed.
    /// </summary>
    public class RecipeDetailFromFeedViewModel : BaseViewModel
    {
        /// <summary>
        /// The image data.
        /// </summary>
        byte[] imageData;

        /// <summary>
        /// true if status is waiting, false otherwise.
        /// </summary>
        bool waitingStatus;

        /// <summary>
        /// The title recipe.
        /// </summary>
        string titleRecipe;

        /// <summary>
        /// The ingredient recipe.
        /// </summary>
        string ingredientRecipe;

        /// <summary>
        /// The description recipe.
        /// </summary>
        string descriptionRecipe;

        /// <summary>
        /// The video URL.
        /// </summary>
        string videoUrl;

        /// <summary>
        /// Gets the go to video URL.
        /// </summary>
        /// <value>The go to video.</value>
        public ICommand GoToVideo
        {
            get; private set;
        }

        /// <summary>
        /// Gets a value indicating whether <see
        /// cref="GALVEFEN.Bravedor.CoffeeMachine.Core.RecipeDetailFromFeedViewModel"/> video available.
        /// </summary>
        /// <value><c>true</c> if video available; otherwise, <c>false</c>.</value>
        public bool VideoAvailable
        {
            get; private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GALVEFEN.Bravedor.CoffeeMachine.Core.RecipeDetailFromFeedViewModel"/> class.
        /// </summary>
        public RecipeDetailFromFeedViewModel(string titleRecipe, string ingredientRecipe, string textRecipe, byte[] image, string videoData) :
        base(BravedorResources.GetString("NavBar_Stream"), "back", "back", null, true)
        {
            imageData = image;
            this.titleRecipe = titleRecipe;
            this.ingredientRecipe = ingredientRecipe;
            this.descriptionRecipe = textRecipe;
            // The page starts in the waiting state until something clears WaitingStatus.
            waitingStatus = true;
            this.videoUrl = videoData;
            // A null, empty or whitespace-only video string counts as no video.
            VideoAvailable = !string.IsNullOrWhiteSpace(videoData);

            // The command reads VideoUrl when it runs, so a later change to VideoUrl is the one
            // opened.
            GoToVideo = CreateCommand(() =>
            {
                NavigateToPageVideo();
            });
        }

        /// <summary>
        /// Gets or sets the image data.
        /// </summary>
        /// <value>The image data.</value>
        public byte[] ImageData
        {
            get
            {
                return imageData;
            }
            set
            {
                // This compares references only, so assigning a different array with the same
                // bytes still raises the notification.
                if (imageData == value) return;
                imageData = value;
                NotifyPropertyChanged("ImageData");
            }
        }

        /// <summary>
        /// Gets or sets the waiting status.
        /// </summary>
        /// <value>The waiting status.</value>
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
        /// Gets or sets the title recipe.
        /// </summary>
        /// <value>The title recipe.</value>
        public string TitleRecipe
        {
            get
            {
                return titleRecipe;
            }
            set
            {
                if (titleRecipe == value) return;
                titleRecipe = value;
                NotifyPropertyChanged("TitleRecipe");
            }
        }

        /// <summary>
        /// Gets or sets the ingredients recipe.
        /// </summary>
        /// <value>The ingredients recipe.</value>
        public string IngredientsRecipe
        {
            get
            {
                return ingredientRecipe;
            }
            set
            {
                if (ingredientRecipe == value) return;
                ingredientRecipe = value;
                NotifyPropertyChanged("IngredientsRecipe");
            }
        }

        /// <summary>
        /// Gets or sets the desctiption recipe.
        /// </summary>
        /// <value>The desctiption recipe.</value>
        public string DesctiptionRecipe
        {
            get
            {
                return descriptionRecipe;
            }
            set
            {
                if (descriptionRecipe == value) return;
                descriptionRecipe = value;
                NotifyPropertyChanged("DescriptionRecipe");
            }
        }

        /// <summary>
        /// Gets or sets the video URL.
        /// </summary>
        /// <value>The video URL.</value>
        public string VideoUrl
        {
            get
            {
                return videoUrl;
            }
            set
            {
                if (videoUrl == value) return;
                videoUrl = value;
                NotifyPropertyChanged("VideoUrl");
            }
        }

        /// <summary>
        /// Navigates to page video.
        /// </summary>
        async Task NavigateToPageVideo()
        {
            // Opens the video modally in the WebBrowserVideo page, with the current VideoUrl.
            await AppContext.Instance.NavigationManager.NavigateModalTo<UrlVideoViewModel>("WebBrowserVideo",
            new UrlVideoViewModel
            {
                URL = VideoUrl
            });
        }
    }
}
