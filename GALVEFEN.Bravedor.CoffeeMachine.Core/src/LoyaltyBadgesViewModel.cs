/*
 * Shows the badges of one loyalty objective, chosen by the category name and objective id given to
 * the constructor. The constructor starts RefreshData without awaiting it. RefreshData logs in
 * through Loyalty.Login, finds the category by exact name and the objective by id inside it, then
 * sets Status and fills Items with LoyaltyBadge rows sorted by DisplayOrder. LoaderVisible stays
 * true while this runs. LoyaltyBadge is a plain row whose values are copied field by field from
 * the service badge.
 */
using System;
using System.Linq;
using System.Text;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Services;
using GALVEFEN.Bravedor.Common;
using static GALVEFEN.Bravedor.Common.Loyalty;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class LoyaltyBadgesViewModel : BaseListViewModel<LoyaltyBadge>
    {
        #region Fields
        /// <summary>
        /// Holds the login response read by RefreshData; it is set to null when the login throws.
        /// </summary>
        private LoginOutputParameters loyaltyWebResponse;
        /// <summary>
        /// Category name and objective id used as lookup filters; they are set once in the
        /// constructor and never changed afterwards.
        /// </summary>
        private string objectiveCategory;
		private int objectiveId;
        private ObjectiveStatus status;
        private string description;
        private bool loaderVisible;
        #endregion

        #region Bindings

        public ObjectiveStatus Status
        {
            get { return status; }
            private set { ChangeProperty (ref status, value); }
        }

        public string Description
        {
            get { return description; }
            private set { ChangeProperty (ref description, value); }
        }

        public bool LoaderVisible
        {
            get { return loaderVisible; }
            private set { ChangeProperty (ref loaderVisible, value); }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The objectiveCategory argument is compared with ObjectiveCategoryName using string ==,
        /// which is ordinal, so case and spacing must match the service data exactly.
        /// </summary>
        public LoyaltyBadgesViewModel(string objectiveCategory, int objectiveId)
            : base (BravedorResources.GetString ("NavBar_LoyaltyBadges"), "back", "back", null)
        {
            this.objectiveCategory = objectiveCategory;
			this.objectiveId = objectiveId;
            // This call is not awaited, so the constructor returns before any data arrives and the
            // bindings first show their default values.
            RefreshData ();
        }
        #endregion

        #region Methods
        /// <summary>
        /// A failed Login ends here with the loader hidden; exceptions from the lookups are not
        /// caught, and LoaderVisible then stays true.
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
            // If no category matches, the block is skipped and Status, Description and Items keep
            // whatever values they already had.
            var objectiveCategory = loyaltyWebResponse.ExtentedContactInfo.ObjectiveCategories.Where (c => c.ObjectiveCategoryName == this.objectiveCategory).FirstOrDefault ();
            if (objectiveCategory != null)
            {
                var objective = objectiveCategory.Objectives.Where (o => o.ObjectiveId == this.objectiveId).FirstOrDefault ();
                // Status is chosen in this order: an obtained objective gives Obtained; otherwise
                // a single obtained badge is enough for ToComplete; no obtained badge gives
                // ToUnlock. Example: an unobtained objective whose badges are [false, true, false]
                // gets ToComplete.
                if (objective.Obtained)
                    Status = ObjectiveStatus.Obtained;
                else
                {
                    if (objective.Badges.Any (b => b.Obtained))
                        Status = ObjectiveStatus.ToComplete;
                    else
                        Status = ObjectiveStatus.ToUnlock;
                }
                Description = "";
                // Badges are sorted by DisplayOrder before they are copied, so list position
                // follows the service order field rather than arrival order, and the new list
                // replaces Items as a whole.
                Items = objective.Badges.OrderBy (b => b.DisplayOrder).Select (bdg => new LoyaltyBadge
                {
                    Id = bdg.BadgeId,
                    Name = bdg.BadgeName,
                    Description = bdg.BadgeDescription,
                    Obtained = bdg.Obtained,
                    IsJolly = bdg.IsJolly,
                    SmallImageUrl = bdg.SmallImageUrl,
                    MediumImageUrl = bdg.MediumImageUrl,
                    LargeImageUrl = bdg.LargeImageUrl
                }).ToList ();
            }
            // Also reached when no category matched, so the loader is hidden in that case too.
            LoaderVisible = false;
        }

        protected override void Dispose (bool disposing)
        {
        }
        #endregion
    }

    /// <summary>
    /// These auto-properties raise no change notification of their own, and RefreshData sets them
    /// only inside the object initializer.
    /// </summary>
    public class LoyaltyBadge : ListViewModelItem
    {
        #region Bindigns
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool Obtained { get; set; }

        public bool IsJolly { get; set; }

        public string SmallImageUrl { get; set; }

        public string MediumImageUrl { get; set; }

        public string LargeImageUrl { get; set; }
        #endregion

        #region Methods
        protected override void Dispose (bool disposing)
        {
        }
        #endregion
    }
}
