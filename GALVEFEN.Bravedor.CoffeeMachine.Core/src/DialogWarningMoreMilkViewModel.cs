/*
 * Backs a warning dialog built from a description text and a dialog key. Its OK command sets IsOk.
 * When the checkbox state is on, it first records the key through AppContext.SetDialog against the
 * shared database, then opens the brew screen modally for the same key and closes the dialog.
 * CheckedStatus raises a change notification only when the value actually changes.
 */
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using System.Windows.Input;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using System;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Navigation;
using GALVEFEN.MobileFramework.Data;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class DialogWarningMoreMilkViewModel : DialogViewModelBase
    {
        #region Properties

        public string Text { get; set; }
        private string _EditText;
        public string EditText { get { return _EditText; } set { _EditText = value; NotifyPropertyChanged("CanOk"); } }
        public string EditHint { get; set; }
        public string CancelText { get; set; }
        /// <summary>
        /// Key passed in by the constructor; it is both what SetDialog stores and what
        /// NavigateModalToBrewAsync receives.
        /// </summary>
        private string KeyDialog { get; set; }

        private bool checkedStatus;
        public bool CheckedStatus
        {
            get { return checkedStatus; }
            set
            {
                if (checkedStatus == value)
                    return;

                checkedStatus = value;

                NotifyPropertyChanged("CheckedStatus");
            }
        }

        public ICommand CommandCancel { get; private set; }
        public ICommand CommandOk { get; private set; }
        public ICommand CommandChecked { get; private set; }
        #endregion

        #region Constructors
        public DialogWarningMoreMilkViewModel(string descriptionText, string keyDialog)
        {
            this.KeyDialog = keyDialog;
            this.Text = descriptionText;
            CommandOk = CreateCommand(() => { Ok(); });

        }

        public void Ok()
        {
            IsOk = true;

            // Reads the backing field, so the value last set through CheckedStatus decides whether
            // the key is stored before navigating.
            if (checkedStatus)

            {
                AppContext.Instance.SetDialog(AppContext.Instance.Database, KeyDialog);
                dismiss();

            }

            AppContext.Instance.NavigateModalToBrewAsync(KeyDialog);
            dismiss();

        }

        #endregion
    }
}
