/*
 * Loyalty summary screen showing objective counts and the saved and earned benefit amounts. The
 * constructor sets every binding to zero or "0€" and then starts RefreshData without awaiting it,
 * so those placeholders show until the login returns. RefreshData copies the counts from
 * ContactBaseInfo and formats the two amounts with Utils.FormatCurrency, keeping ShowWait true
 * meanwhile.
 */
using System;
using System.Text;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Services;
using GALVEFEN.Bravedor.Common;
using static GALVEFEN.Bravedor.Common.Loyalty;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class LoyaltyViewModel : BaseViewModel
    {
        #region Fields
        private bool showWait;
        /// <summary>
        /// Backing fields for the count bindings; they are written only through the private
        /// setters.
        /// </summary>
        private int total, obtained, toComplete, toUnlock;
        private string saved, earned;
        #endregion

        #region Bindings
        public bool ShowWait
        {
            get { return showWait; }
            private set { ChangeProperty (ref showWait, value); }
        }

        public int Total
        {
            get { return total; }
            private set { ChangeProperty (ref total, value); }
        }

        public int Obtained
        {
            get { return obtained; }
            private set { ChangeProperty (ref obtained, value); }
        }

        public int ToComplete
        {
            get { return toComplete; }
            private set { ChangeProperty (ref toComplete, value); }
        }

        public int ToUnlock
        {
            get { return toUnlock; }
            private set { ChangeProperty (ref toUnlock, value); }
        }

        public string Saved
        {
            get { return saved; }
            private set { ChangeProperty (ref saved, value); }
        }

        public string Earned
        {
            get { return earned; }
            private set { ChangeProperty (ref earned, value); }
        }
        #endregion

        /// <summary>
        /// Any error inside the login block is swallowed, leaving the placeholder values in place.
        /// ShowWait is still reset because that line comes after the inner catch, so the outer
        /// catch only covers the two ShowWait assignments.
        /// </summary>
        private async void RefreshData()
        {
            try
            {
                ShowWait = true;

                // LOGIN
                try
                {
                    // If Login returns null, the next line throws a NullReferenceException, which
                    // the inner catch absorbs.
                    var user = await Loyalty.Login ("TEST.USER@MAIL.EXAMPLE", "0000000000000", "it-IT", 'C');

                    Total = user.ContactBaseInfo.TotalNoOfObjectives;
                    Obtained = user.ContactBaseInfo.NoOfObtainedObjectives;
                    // ToComplete reads the unlocked count and ToUnlock the locked count.
                    ToComplete = user.ContactBaseInfo.NoOfUnlockedObjectives;
                    ToUnlock = user.ContactBaseInfo.NoOfLockedObjectives;
                    // Saved holds the used benefit total and Earned holds the full benefit total.
                    Saved = Utils.FormatCurrency (user.ContactBaseInfo.UsedBenefitTotalValue);
                    Earned = Utils.FormatCurrency (user.ContactBaseInfo.BenefitTotalValue);
                }
                catch (Exception)
                {}
                ShowWait = false;
            }
            catch (Exception) { }
        }

        protected override void Dispose (bool disposing)
        {
        }

        #region Constructor
        /// <summary>
        /// The filter button opens the context menu with Results preselected.
        /// </summary>
        public LoyaltyViewModel ()
            : base (BravedorResources.GetString ("NavBar_Loyalty"), "menu", "menu", new RightButtonsConfig () { RightButton3Image = "filter", RightButton3TapAction = () => AppContext.Instance.NavigationManager.OpenContextMenu<LoyaltyContextMenuViewModel>("LoyaltyContextMenu", new LoyaltyContextMenuViewModel() { ItemSelected = LoyaltyContextMenuViewModel.LoyaltyContextMenuItemSelected.Results}) }, true)
        {
            Total = 0;
            Obtained = 0;
            ToComplete = 0;
            ToUnlock = 0;
            // These placeholders are literal text, not output of Utils.FormatCurrency, so they can
            // differ in format from the values set after login.
            Saved = "0€";
            Earned = "0€";
            RefreshData ();
        }
        #endregion
    }
}
