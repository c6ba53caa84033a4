/*
 * Loads a feed of categories as soon as the view model is built. The feed is read from a
 * culture-specific URL, and each category is mapped into a FeedDetailList with its items, stored
 * in CardGeneral. CreateSubList then builds Card, a shortened copy with at most three items per
 * section plus a trailing "DiscoveryMore" card. After that, item images are downloaded in the
 * background. ShowWait is true while the feed is read, and ToggleOnOff switches machine power
 * based on the current IsTurnedOn state.
 */
using GALVEFEN.Bravedor.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class RecipeFeedDetailViewModel : BaseViewModel
    {
        #region Properties
        private bool _ShowWait;
        public bool ShowWait
        {
            get { return _ShowWait; }
            private set { ChangeProperty(ref _ShowWait, value); }
        }
        /// <summary>
        /// Sections as displayed, built by CreateSubList from CardGeneral; this is the list
        /// DownloadCardImages walks.
        /// </summary>
        public List<FeedDetailList> Card
        {
            get { return _Cards; }
            private set { ChangeProperty(ref _Cards, value); }
        }
        /// <summary>
        /// Full feed as read, with one FeedDetailList per category holding all its items.
        /// </summary>
        public List<FeedDetailList> CardGeneral
        {
            get { return _CardGeneral; }
            private set { ChangeProperty(ref _CardGeneral, value); }
        }
        private List<FeedDetailList> _Cards = new List<FeedDetailList>();
        private List<FeedDetailList> _CardGeneral = new List<FeedDetailList>();
        #endregion // Properties

        #region Startup
        public RecipeFeedDetailViewModel()
            : base(
                title: BravedorResources.GetString("NavBar_Inspiring"),
                leftButtonCommand: "menu",
                rightButton3Command: "menu",
                startupData: null,
                visibleHeader: true
            )
        {
            // RefreshData is async void, so the constructor returns while the feed is still
            // loading and sets the header button visibility right away.
            RefreshData();
            NavigationBar.RightButton3Visible = AppContext.Instance.MachineManager.IsConnected;
        }

        /// <summary>
        /// On a read or mapping failure the error is shown and CardGeneral keeps its earlier value
        /// (an empty list on first run), so Card is still rebuilt, here with no sections.
        /// </summary>
        private async void RefreshData()
        {
            try
            {
                ShowWait = true;
                var categories = await LocatorFeed.ReadFeed(BravedorResources.GetCulture(), BravedorResources.GetString("InspiringURL"));
                CardGeneral = categories.Select(ld => new FeedDetailList
                {
                    TitleSectionCard = ld.Title,
                    CardItems = ld.News.Select(n => new FeedRecipeDetailItem
                    {
                        TitleItem = n.Title,
                        DescriptionItem = n.Description,
                        ImageUrl = n.ImageURL,
                        IsLastItem = false
                    }).ToList()
                }).ToList();
            }
            catch (Exception)
            {
                AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("Error_StreamData"), true);
            }
            // Runs after both the success path and the failure path, so the wait indicator is
            // cleared once the feed attempt ends.
            Card = CreateSubList(CardGeneral);
            ShowWait = false;
            await LazyDownloadNewsImages();
        }

        private async Task LazyDownloadNewsImages()
        {
            // Runs the download loop on a worker task; each image then arrives later through its
            // GetHttpImage callback.
            await Task.Factory.StartNew(DownloadCardImages);
        }

        private async Task ToggleOnOff()
        {
            if (AppContext.Instance.MachineManager.IsTurnedOn)
                await AppContext.Instance.MachineManager.TurnOffAsync();
            else
                await AppContext.Instance.MachineManager.TurnOnAsync();
        }
        #endregion // Startup

        #region Helpers
        /// <summary>
        /// Example: a section of 5 items becomes 4 entries (items 0 to 2 plus a "DiscoveryMore"
        /// card), and one of 2 items becomes 3 entries. The copied entries are the same item
        /// objects as in CardGeneral, so images set on them show in both lists.
        /// </summary>
        private List<FeedDetailList> CreateSubList(List<FeedDetailList> primaryList)
        {
            List<FeedDetailList> subList = new List<FeedDetailList>();
            foreach (var section in primaryList)
            {
                if (section.CardItems.Count > 3)
                {
                    FeedDetailList shortSection = new FeedDetailList();
                    List<FeedRecipeDetailItem> items = new List<FeedRecipeDetailItem>();
                    for (int i = 0; i < 3; i++)
                    {
                        items.Add(section.CardItems[i]);
                    }
                    // The appended card has no ImageUrl, so DownloadCardImages skips it;
                    // IsLastItem marks it as the "more" entry for the template.
                    items.Add(new FeedRecipeDetailItem
                    {
                        TitleItem = BravedorResources.GetString("DiscoveryMore"),
                        DescriptionItem = "description",
                        ImageUrl = null,
                        IsLastItem = true
                    });
                    shortSection.CardItems = items;
                    shortSection.TitleSectionCard = section.TitleSectionCard;
                    subList.Add(shortSection);
                }
                else
                {
                    FeedDetailList fullSection = new FeedDetailList();
                    // Copies the list, not the items, so appending the extra card leaves the
                    // section in CardGeneral unchanged.
                    List<FeedRecipeDetailItem> items = new List<FeedRecipeDetailItem>(section.CardItems);
                    items.Add(new FeedRecipeDetailItem
                    {
                        TitleItem = BravedorResources.GetString("DiscoveryMore"),
                        DescriptionItem = "description",
                        ImageUrl = null,
                        IsLastItem = true
                    });
                    fullSection.CardItems = items;
                    fullSection.TitleSectionCard = section.TitleSectionCard;
                    subList.Add(fullSection);
                }
            }
            return subList;
        }

        private void DownloadCardImages()
        {
            foreach (var section in Card)
            {
                foreach (var itemCard in section.CardItems)
                {
                    // Blank URLs, such as those of the appended cards, are skipped; the callback
                    // writes the bytes into ImageData, which notifies the bound view.
                    if (!String.IsNullOrWhiteSpace(itemCard.ImageUrl))
                        Utils.GetHttpImage(itemCard.ImageUrl, (r) => { itemCard.ImageData = r; });
                }
            }
        }
        #endregion // Helpers
    }
}
