/*
 * Lists the loyalty objectives of one category at a time, along with the category names available
 * for selection. RefreshData logs in, fills LoyaltyCategoryNames in DisplayOrder and assigns the
 * first name to SelectedCategory. The SelectedCategory setter calls BuildObjectiveList on the
 * branch where ChangeProperty returns false. BuildObjectiveList looks the name up in the stored
 * login response and rebuilds CategoryObjectives. Each LoyaltyCategoryObjective row has a
 * ShowBadges command that opens LoyaltyBadgesViewModel modally. BuildObjectiveList dereferences
 * loyaltyWebResponse, so it depends on RefreshData having stored a response first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using GALVEFEN.MobileFramework.Bindings;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Navigation;
using GALVEFEN.MobileFramework.Services;
using GALVEFEN.Bravedor.Common;
using static GALVEFEN.Bravedor.Common.Loyalty;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class LoyaltyCategoriesViewModel : BaseListViewModel<LoyaltyCategoryObjective>
    {
        #region Fields
        /// <summary>
        /// Kept after login so BuildObjectiveList can look up categories later without sending
        /// another request.
        /// </summary>
        private LoginOutputParameters loyaltyWebResponse;
        private List<string> loyaltyCategoryNames;
        private List<LoyaltyCategoryObjective> categoryObjectives;
        private string selectedCategory;
        private bool loaderVisible;
        #endregion

        #region Bindings
        /// <summary>
        /// The setter compares by reference: assigning a new list with the same names still
        /// notifies, but changing the current list in place does not.
        /// </summary>
        public List<string> LoyaltyCategoryNames
        { 
            get { return loyaltyCategoryNames; }
            set 
            {
                if (loyaltyCategoryNames == value)
                    return;
                loyaltyCategoryNames = value;
                NotifyPropertyChanged ("LoyaltyCategoryNames");
            }
        }

        /// <summary>
        /// Same reference check as LoyaltyCategoryNames; BuildObjectiveList always assigns a new
        /// list, so each rebuild notifies.
        /// </summary>
        public List<LoyaltyCategoryObjective> CategoryObjectives
        {
            get { return categoryObjectives; }
            set 
            {
                if (categoryObjectives == value)
                    return;
                categoryObjectives = value;
                NotifyPropertyChanged ("CategoryObjectives");
            }
        }

        public string SelectedCategory
        {
            get { return selectedCategory; }
            set 
            {
                // BuildObjectiveList runs only on the branch where ChangeProperty returns false,
                // so ChangeProperty's return value decides which assignments rebuild the list.
                if (!ChangeProperty (ref selectedCategory, value))
                    BuildObjectiveList ();
            }
        }

        public bool LoaderVisible
        {
            get { return loaderVisible; }
            private set { ChangeProperty (ref loaderVisible, value); }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The filter button opens the loyalty context menu with Goals preselected;
        /// LoyaltyViewModel opens the same menu with Results.
        /// </summary>
        public LoyaltyCategoriesViewModel()
            : base (BravedorResources.GetString("NavBar_LoyaltyCategories"), "menu", "menu", new BaseViewModel.RightButtonsConfig() { RightButton3Image = "filter", RightButton3TapAction = () => AppContext.Instance.NavigationManager.OpenContextMenu<LoyaltyContextMenuViewModel>("LoyaltyContextMenu", new LoyaltyContextMenuViewModel() { ItemSelected = LoyaltyContextMenuViewModel.LoyaltyContextMenuItemSelected.Goals})})
        {
            // Both lists start empty rather than null, so the bindings have something to show
            // before RefreshData finishes.
            loyaltyCategoryNames = new List<string>();
            categoryObjectives = new List<LoyaltyCategoryObjective>();
            RefreshData ();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Runs from the constructor without being awaited, so the lists start empty and fill in
        /// later; a failed Login hides the loader and leaves them empty.
        /// </summary>
        private async void RefreshData ()
        {
            LoaderVisible = true;

            try
            {
                loyaltyWebResponse = await Loyalty.Login ("TEST.USER@MAIL.EXAMPLE", "0000000000000", "it-IT", 'C');
            }
            catch (Exception)
            {
                loyaltyWebResponse = null;
            }
            // A thrown error, or the null that RestAPI answers a transport or HTTP error with,
            // ends the refresh.
            if (loyaltyWebResponse?.ExtentedContactInfo == null)
            {
                LoaderVisible = false;
                return;
            }

            // Names follow DisplayOrder. Example: category A with DisplayOrder 2 and category B
            // with DisplayOrder 1 give the list [B, A].
            LoyaltyCategoryNames = loyaltyWebResponse.ExtentedContactInfo.ObjectiveCategories.OrderBy (c => c.DisplayOrder).Select (ct => ct.ObjectiveCategoryName).ToList ();
            // With no categories the selection is set to an empty string instead of indexing into
            // an empty list.
            SelectedCategory = (LoyaltyCategoryNames != null && LoyaltyCategoryNames.Count > 0) ? LoyaltyCategoryNames[0] : "";

            LoaderVisible = false;
        }

        private void BuildObjectiveList ()
        {
            // If names repeat, the first category with an equal name wins; with no match,
            // CategoryObjectives keeps its previous list.
            var objectiveCategory = loyaltyWebResponse.ExtentedContactInfo.ObjectiveCategories.Where (c => c.ObjectiveCategoryName == selectedCategory).FirstOrDefault();
            if (objectiveCategory != null)
            {
                // Objectives keep the service order here, unlike the categories and badges, which
                // are sorted by DisplayOrder. VoucherValue is turned into display text by
                // Utils.FormatCurrency.
                CategoryObjectives = objectiveCategory.Objectives.Select (o => new LoyaltyCategoryObjective
                {
                    Id = o.ObjectiveId,
                    Name = o.ObjectiveName,
                    ImageURL = o.SmallImageUrl,
                    Value = Utils.FormatCurrency (o.VoucherValue),
                    Obtained = o.Obtained
                }).ToList ();
            }
        }

        protected override void Dispose (bool disposing)
        {
        }
        #endregion
    }

    public class LoyaltyCategoryObjective : ListViewModelItem
    {
        #region Bindings
        public int Id { get; set; }

        public string Name { get; set; }

        public string ImageURL { get; set; }

        public string Value { get; set; }

        public bool Obtained { get; set; }

        public ICommand ShowBadges { get; private set; }
        #endregion

        #region Constructor
        public LoyaltyCategoryObjective()
        {
            // The command parameter is passed straight through to OnShowBadges, which uses it as
            // the category name.
            ShowBadges = Command<object>.of (p =>
              {
                  this.OnShowBadges (p);
              });
        }
        #endregion

        #region Methods
        private void OnShowBadges (object args)
        {
            // A parameter that is not a string becomes null here and is passed on as the category
            // name.
            var category = args as string;
            var navigation = ServiceManager.GetService<INavigationManager> ();
            // The objective id comes from this row's Id and the category from the command
            // parameter; the new view model starts its own login in its constructor.
            navigation.NavigateModalTo<LoyaltyBadgesViewModel> ("LoyaltyBadges", new LoyaltyBadgesViewModel (category, this.Id));
        }

        protected override void Dispose (bool disposing)
        {
        }
        #endregion
    }
}
