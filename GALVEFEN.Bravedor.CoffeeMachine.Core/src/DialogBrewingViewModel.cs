/*
 * A confirmation dialog shown before brewing holds a description text and a checkbox state. Its OK
 * command passes the dialog key to AppContext.SetDialog when the box is checked, then starts modal
 * navigation to the brew screen for that key and dismisses itself.
 */
using System;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.Bravedor.Common;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class DialogBrewingViewModel : DialogViewModelBase
	{
		public string Text { get; set; }

		string _EditText;

		public string EditText
		{
			get { return _EditText; }
			set
			{ 
				_EditText = value;
				// Each edit raises a change notice for CanOk, so the view re-reads it.
				NotifyPropertyChanged("CanOk");
			}
		}

		public string EditHint { get; set; }

		public string CancelText { get; set; }

		private string KeyDialog { get; set; }

		bool checkedStatus;
		public bool CheckedStatus
		{
			get { return checkedStatus; }
			set
			{
				// Assigning the same value raises no notification.
				if (checkedStatus == value)
					return;
				checkedStatus = value;
				NotifyPropertyChanged ("CheckedStatus");
			}
		}

		public System.Windows.Input.ICommand CommandCancel { get; private set; }

		public System.Windows.Input.ICommand CommandOk { get; private set; }

		public System.Windows.Input.ICommand CommandChecked { get; private set; }

		/// <summary>
		/// keyDialog is the key for both AppContext.SetDialog and NavigateModalToBrewAsync.
		/// </summary>
		public DialogBrewingViewModel(string descriptionText, string keyDialog)
			: base()
		{
			KeyDialog = keyDialog; 
			Text = descriptionText;

			CommandOk = BaseViewModel.CreateCommand(() =>
				{
					Ok();

				});
		}

		public void Ok() 
		{
			IsOk = true;

			// A checked box stores the key before navigating; the navigation below runs whether or
			// not it is checked.
			if (checkedStatus) 
			{
				AppContext.Instance.SetDialog (AppContext.Instance.Database, KeyDialog);
				dismiss ();
			}

			// Not awaited, so dismiss runs as soon as navigation has started.
			AppContext.Instance.NavigateModalToBrewAsync(KeyDialog);

			dismiss();
		}

	}

}
