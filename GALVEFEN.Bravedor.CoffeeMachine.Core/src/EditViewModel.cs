/*
 * Backs a single-field text dialog: a prompt, an editable value with a hint, and OK and Cancel
 * commands that record the outcome in IsOk before dismissing.
 */
using System.ComponentModel;
using System.Windows.Input;
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class EditViewModel : DialogViewModelBase
    {
        public string Text { get; set; }

        public string EditText 
        {
            get { return _EditText; }
            // Raises a change only for CanOk, so the OK state follows every edit, including the
            // initial value set in the constructor.
            set
            {
                _EditText = value;
                NotifyPropertyChanged("CanOk");
            }
        }
        private string _EditText;

        public string EditHint { get; set; }

        public string CancelText { get; set; }

        public string OkText { get; set; }

        public ICommand CommandCancel { get; private set; }

        public ICommand CommandOk { get; private set; }

        public bool CanOk
        {
            // Null and empty block OK, but whitespace counts as text, so "  " gives true.
            get { return EditText != null && EditText != ""; }
        }

        public EditViewModel(string text, string editText, string editHint, string cancelText, string okText)
            : base()
        {
            this.Text = text;
            this.EditText = editText;
            this.EditHint = editHint;
            this.CancelText = cancelText;
            this.OkText = okText;

            this.CommandOk = BaseViewModel.CreateCommand(() => Ok());
            this.CommandCancel = BaseViewModel.CreateCommand(() => Cancel());
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// IsOk is set before dismiss so the outcome is already in place when the dialog closes.
        /// </summary>
        public void Ok()
        {
            IsOk = true;

            dismiss();
        }

        public void Cancel()
        {
            IsOk = false;

            dismiss();
        }
    }
}
