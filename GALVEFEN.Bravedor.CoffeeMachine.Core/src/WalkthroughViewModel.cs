/*
 * View model for a walkthrough of ten pages, each page carrying only its index. Both constructors
 * funnel into InitializeToys, which builds the page list and the two commands. The navigateBack
 * flag chosen at construction decides where Skip leads: back to the previous page, or forward to
 * the automatic machine connection page.
 */
using System.Collections.Generic;
using GALVEFEN.MobileFramework.MVVM;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using System.Threading.Tasks;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    [ExcludeFromCodeCoverage]
    public class WalkthroughViewModel : BaseViewModel, IListViewModel<WalkthroughPage>
    {
        #region public variables
        /// <summary>
        /// Public fields rather than properties, assigned once in InitializeToys.
        /// </summary>
        public ICommand Skip;
        public ICommand BrowsePage;

        private bool _ShowGoButton;
        public bool ShowGoButton
        {
            get
            {
                return (_ShowGoButton);
            }
            // The private setter means only this class changes the flag.
            private set
            {
                this.ChangeProperty(ref _ShowGoButton, value);
            }
        }
        #endregion public variables

        #region private variables
        List<WalkthroughPage> walkthroughPages = new List<WalkthroughPage>();
        #endregion private variables

        #region Initializations

        public WalkthroughViewModel() : base("TO REMOVE", "back", "back", null, false)
        {
            this.InitializeToys(false);
        }

        public WalkthroughViewModel(bool navigateBack) : base("TO REMOVE", "back", "back", null, false)
        {
            this.InitializeToys(navigateBack);
        }

        private void InitializeToys(bool navigateBack)
        {
            InitializeWalkthroughPages();
            // The lambda captures navigateBack, so Skip's destination is fixed for the instance's
            // lifetime.
            Skip = CreateCommand(async () =>
            {
                await SkipCommand(navigateBack);
            });
            // The command takes the page index as an int parameter.
            BrowsePage = CreateCommand<int>((i) =>
            {
                this.BrowsePageCommand(i);
            });
        }

        async Task SkipCommand(bool navigateBack)
        {
            if (navigateBack)
            {
                await AppContext.Instance.NavigationManager.NavigateBack();
            }
            else
            {
                await AppContext.Instance.NavigationManager.NavigateTo("AutoConnectMachine");
            }
        }

        private void InitializeWalkthroughPages()
        {
            // Pages get IDs 0 through 9 in order, so Items[i].PageID equals i.
            for (int i = 0; i < 10; i ++)
            {
                walkthroughPages.Add(new WalkthroughPage(i));
            }
        }
        #endregion Initializations

        void BrowsePageCommand(int pageIndex)
        {
            ShowGoButton = false;
        }

        public IList<WalkthroughPage> Items
        {
            get
            {
                return walkthroughPages;
            }
            // The empty setter ignores assignments, so the list built at construction is always
            // the one returned.
            set { }
        }
    }

    [ExcludeFromCodeCoverage]
    public class WalkthroughPage : BaseObject
    {
        private int _PageID;
        public int PageID
        {
            get
            {
                return (_PageID);
            }
            set { }
        }

        /// <summary>
        /// The constructor is the only place the ID is set, since PageID's setter does nothing.
        /// </summary>
        public WalkthroughPage(int pageID)
        {
            _PageID = pageID;
        }

    }
}
