/*
 * Drives the stream screen: on construction it decides whether to offer machine connection, wires
 * four commands to navigation actions and starts a background load of news and recipes.
 * RefreshData runs the news and recipe feed reads concurrently and shows a single error message if
 * either fails. The news path publishes a list of StreamNews and then fills missing images on a
 * worker task. ShowWait and ShowRecipesWait are raised around each feed read and lowered only
 * after it succeeds. Brewing converts a StreamRecipe to a Recipe and opens the recipe screen,
 * reporting errors to the user.
 */
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.MVVM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using static GALVEFEN.Bravedor.Common.LocatorFeed;
using static GALVEFEN.Bravedor.Common.RecipesFeed;
using GALVEFEN.Bravedor.Common;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class StreamViewModel : BaseViewModel
    {
        // Variables

        private bool showWait;
        /// <summary>
        /// Indicates if the control is waiting the initial download from feed
        /// </summary>
        public bool ShowWait
        {
            get { return showWait; }
            private set
            {
                ChangeProperty(ref showWait, value);
            }
        }

        private bool showRecipesWait;
        /// <summary>
        /// Indicates if Recipes are being downloaded and user should wait
        /// </summary>
        public bool ShowRecipesWait
        {
            get { return showRecipesWait; }
            private set
            {
                ChangeProperty(ref showRecipesWait, value);
            }
        }

        /// <summary>
        /// True when no machine was connected at construction; nothing in this class changes it
        /// afterwards.
        /// </summary>
        private bool showMachineControl;
        public bool ShowMachineControl
        {
            get { return showMachineControl; }
            private set
            {
                ChangeProperty(ref showMachineControl, value);
            }
        }

        private List<StreamNews> news = new List<StreamNews>();
        /// <summary>
        /// Latest news to show
        /// </summary>
        public List<StreamNews> News
        {
            get { return news; }
            private set
            {
                ChangeProperty(ref news, value);
            }
        }

        private List<StreamRecipe> recipes = new List<StreamRecipe>();
        /// <summary>
        /// Latest recipes to display
        /// </summary>
        public List<StreamRecipe> Recipes
        {
            get { return recipes; }
            private set
            {
                ChangeProperty(ref recipes, value);
            }
        }

        /// <summary>
        /// Handles quick brew button press
        /// </summary>
        public ICommand CommandQuickBrew { get; set; }

        /// <summary>
        /// Handles show news press
        /// </summary>
        public ICommand CommandShowNews { get; set; }

        public ICommand CommandConnectMachine { get; set; }

        /// <summary>
        /// Brews the selected recipe
        /// </summary>
        public ICommand CommandBrewRecipe { get; set; }

        public StreamViewModel() : base(BravedorResources.GetString("NavBar_Stream"), "menu", "menu")
        {
            // Assigns the field directly, so the setter and ChangeProperty are bypassed while the
            // object is still being built.
            showMachineControl = AppContext.Instance.Machine == null;

            // The task from QuickBrewAsync is not awaited; the command returns as soon as the
            // dialog is requested.
            CommandQuickBrew = CreateCommand(() =>
            {
                QuickBrewAsync();
            });

            // Show a news file
            CommandShowNews = CreateCommand<StreamNews>((StreamNews n) =>
            {
                ShowNews(n);
            });

            // Open the machine search
            CommandConnectMachine = CreateCommand(() =>
            {
                ConnectMachine();
            });


            // Press recipe
            CommandBrewRecipe = CreateCommand<StreamRecipe>(async (StreamRecipe r) =>
            {
                BrewRecipe(r);
            });

            // Trigger data reload. No await.
            RefreshData();
        }

        /// <summary>
        /// Keeps only feed entries whose details carry non-empty machine_data, so every result
        /// passes the null check in ToRecipe; title, instructions and ingredients are HTML-decoded,
        /// e.g. "Caf&amp;eacute;" becomes "Café", and Description is left null.
        /// </summary>
        List<StreamRecipe> GetRecipes(IList<RecipeInfo> recipeInfos)
        {
            List<StreamRecipe> recipes = new List<StreamRecipe>();
            foreach (var ri in recipeInfos)
            {
                if (!string.IsNullOrEmpty(ri.details.machine_data))
                {
                    recipes.Add(new StreamRecipe()
                    {
                        ImageURL = ri.recipe_thumbnail_image_url,
                        ImageData = ri.recipe_thumbnail_image,
                        Title = System.Net.WebUtility.HtmlDecode(ri.title),
                        MachineData = ri.details.machine_data,
                        Instructions = WebUtility.HtmlDecode(ri.details.instructions),
                        Ingradients = WebUtility.HtmlDecode(ri.details.ingredients),
                    });
                }
            }
            return recipes;
        }

        /// <summary>
        /// Copies only Id and Title from each category; ImageURL and ImageData stay null.
        /// </summary>
        List<StreamNews> GetNews(List<LocatorCategory> newsItems)
        {
            List<StreamNews> news = new List<StreamNews>();
            foreach (LocatorCategory newsItem in newsItems)
            {
                news.Add(new StreamNews()
                    {
                        Id = newsItem.Id,
                        Title = newsItem.Title,
                    });
            }
            return news;
        }

        /// <summary>
        /// Runs on a thread-pool task and walks the current News list; each item with a URL and no
        /// image data starts Utils.GetHttpImage, whose callback stores the bytes through the
        /// notifying ImageData setter.
        /// </summary>
        async Task LazyDownloadNewsImages()
        {
            await Task.Factory.StartNew(() =>
            {
                foreach (var n in News)
                {
                    if (!string.IsNullOrWhiteSpace(n.ImageURL) && n.ImageData == null)
                    {
                        Utils.GetHttpImage(n.ImageURL, (byte[] r) =>
                        {
                            n.ImageData = r;
                        });
                    }
                }
            });
        }

        // Methods
        async void RefreshData()
        {
            try
            {
                // Both tasks start before either is awaited, so the two feeds download in
                // parallel; Task.WhenAll rethrows if either faults, and the single catch shows one
                // generic error.
                var downloadNews = refreshNews();
                var downloadRecipes = refreshRecipes();
                await Task.WhenAll(downloadNews, downloadRecipes);
            }
            catch (Exception)
            {
                AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("Error_StreamData"), true);
            }
        }

        async Task refreshNews()
        {
            try
            {
                // News
                ShowWait = true;
                // If ReadFeed throws, the reset of ShowWait below is skipped and the flag stays
                // true while the exception propagates to RefreshData.
                var newsInfos = await LocatorFeed.ReadFeed(BravedorResources.GetCulture(), BravedorResources.GetString("InspiringURL"));
                News = GetNews(newsInfos);

                ShowWait = false;

                // News is published and the wait flag cleared before images load, so the list can
                // appear without pictures.
                await LazyDownloadNewsImages();
            }
            catch (Exception)
            {
                throw;
            }
        }

        async Task refreshRecipes()
        {
            try
            {
                // Recipes
                ShowRecipesWait = true;
                var recipeInfos = await RecipesFeed.ReadFeed(BravedorResources.GetString("RecipesURL"), "en", null);
                Recipes = null;
                // Cleared only when ReadFeed completes without throwing.
                ShowRecipesWait = false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        async Task QuickBrewAsync()
        {
            // A new QuickBrewViewModel is created for every press.
            await AppContext.Instance.NavigationManager.OpenDialog<QuickBrewViewModel>("QuickBrew", new QuickBrewViewModel());
        }

        void ShowNews(StreamNews news)
        {
            // Opens a modal StreamNewsViewModel built from the tapped item.
            AppContext.Instance.NavigationManager.NavigateModalTo<StreamNewsViewModel>("StreamNews", new StreamNewsViewModel(news));
        }

        void ConnectMachine()
        {
            AppContext.Instance.NavigationManager.NavigateModalTo("MachineSearching");
        }

        /// <summary>
        /// Since nothing awaits this async void method, every exception from ToRecipe or navigation
        /// is caught here and its message shown to the user.
        /// </summary>
        async void BrewRecipe(StreamRecipe streamRecipe)
        {
            try
            {
                var r = streamRecipe.ToRecipe();
                await AppContext.Instance.NavigationManager.NavigateModalTo<RecipeViewModel>("Recipe", new RecipeViewModel(r));
            }
            catch (Exception e)
            {
                AppContext.Instance.ShowErrorAsync(e.Message, true);
            }
        }

        protected override void Dispose(bool disposing)
        {
        }
    }
}
