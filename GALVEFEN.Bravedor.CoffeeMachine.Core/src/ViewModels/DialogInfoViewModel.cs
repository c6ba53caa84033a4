/*
 * Backs a one-button information dialog whose title, message and caption are fixed in the
 * constructor. Pressing the button sets IsOk to true and dismisses the dialog; a close through
 * cancelDialog sets it to false first.
 */
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using System.Windows.Input;
using GALVEFEN.Bravedor.CoffeeMachine.Core;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
    public class DialogInfoViewModel : DialogViewModelBase
    {
        #region Properties

        public string Title
        {
            get;
        }

        public string Message
        {
            get;
        }

        public string ButtonCaption
        {
            get;
        }

        public ICommand CommandOk
        {
            get;
        }
        #endregion

        #region Constructors
        public DialogInfoViewModel(string title, string message, string buttonCaption)
        {
            this.Title = title;
            this.Message = message;
            this.ButtonCaption = buttonCaption;

            this.CommandOk = CreateCommand(() => { this.OnOk(); });
        }

        private void OnOk()
        {
            IsOk = true;
            this.dismiss();
        }
        #endregion
        /// <summary>
        /// Cancelling sets IsOk to false before the base logic runs, so a dismissal without
        /// pressing the button reads as not acknowledged.
        /// </summary>
        public override void cancelDialog()
        {
            IsOk = false;
            base.cancelDialog();
        }
    }
}
