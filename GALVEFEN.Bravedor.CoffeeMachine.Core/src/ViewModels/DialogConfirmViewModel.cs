/*
 * Backs a two-button confirmation dialog whose texts are fixed at construction. Confirm sets IsOk
 * to true and Cancel sets it to false, and each then dismisses the dialog. Closing through
 * cancelDialog also leaves IsOk false, so within this class only the confirm button sets it true.
 */
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using System.Windows.Input;
using GALVEFEN.Bravedor.CoffeeMachine.Core;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
    public class DialogConfirmViewModel : DialogViewModelBase
    {
        #region Properties

        /// <summary>
        /// Get-only auto properties can be assigned only in the constructor, so the texts cannot
        /// change while the dialog is shown.
        /// </summary>
        public string Title
        {
            get;
        }

        public string Message
        {
            get;
        }

        public string CancelButtonCaption
        {
            get;
        }

        public string ConfirmButtonCaption
        {
            get;
        }

        public ICommand CommandConfirm
        {
            get;
        }

        public ICommand CommandCancel
        {
            get;
        }
        #endregion

        #region Constructors
        public DialogConfirmViewModel(string title, string message, string cancelButtonCaption, string confirmButtonCaption)
        {
            this.Title = title;
            this.Message = message;
            this.CancelButtonCaption = cancelButtonCaption;
            this.ConfirmButtonCaption = confirmButtonCaption;

            this.CommandConfirm = CreateCommand(() => { this.OnConfirm(); });

            this.CommandCancel = CreateCommand(() => { this.OnCancel(); });



        }

        private void OnConfirm()
        {
            IsOk = true;
            this.dismiss();
        }

        private void OnCancel()
        {
            IsOk = false;
            this.dismiss();
        }
        #endregion
        /// <summary>
        /// IsOk is cleared before the base cancel logic runs, so a dismissal without either button
        /// counts as not confirmed.
        /// </summary>
        public override void cancelDialog()
        {
            
            IsOk = false;
            base.cancelDialog();
        }
    }
}
