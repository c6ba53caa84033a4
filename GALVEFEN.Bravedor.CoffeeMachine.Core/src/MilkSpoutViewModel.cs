namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    using GALVEFEN.MobileFramework.MVVM;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// MilkSpoutViewModel.cs
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MilkSpoutViewModel : BaseViewModel, IListViewModel<MilkSpoutPage>
    {
        List<MilkSpoutPage> milkSpoutPages = new List<MilkSpoutPage>();

        /// <summary>
        /// Initializes a new instance of the <see cref="GALVEFEN.Bravedor.CoffeeMachine.Core.MilkSpoutViewModel"/> class.
        /// </summary>
        public MilkSpoutViewModel() : base(BravedorResources.GetString("NavBar_MilkSpout"), "cross", "back", null, true)
        {
            // The pages are built once, here, and the list is never replaced afterwards.
            this.InitializeMilkSpoutPages();
        }

        /// <summary>
        /// Initializes the milk spout pages.
        /// </summary>
        private void InitializeMilkSpoutPages() {
            // Builds exactly two pages, with ids 0 and 1. Views that pick content by PageID must
            // handle both ids.
            for (int i = 0; i < 2; i ++) {
                milkSpoutPages.Add(new MilkSpoutPage(i));
            }
        }

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        public IList<MilkSpoutPage> Items
        {
            get
            {
                return milkSpoutPages;
            }
            // Assignments are ignored, so Items always returns the list built in the constructor.
            set { }
        }
    }

    /// <summary>
    /// MilkSpoutPage.cs
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MilkSpoutPage : BaseObject
    {
        /// <summary>
        /// The page identifier.
        /// </summary>
        private int _PageID;

        /// <summary>
        /// Gets or sets the page identifier.
        /// </summary>
        public int PageID
        {
            get
            {
                return this._PageID;
            }
            // Assignments are ignored, so the page id can only be set through the constructor.
            set { }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GALVEFEN.Bravedor.CoffeeMachine.Core.MilkSpoutPage"/> class.
        /// </summary>
        /// <param name="pageID">Page identifier.</param>
        public MilkSpoutPage(int pageID)
        {
            this._PageID = pageID;
        }
    }
}
