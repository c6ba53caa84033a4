/*
 * Backs a two-choice dialog whose title defaults to an empty string when omitted. CommandOk and
 * CommandCancel call Ok and Cancel, and both record the choice in IsOk and then dismiss.
 */
using System.Windows.Input;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class QuestionViewModel : DialogViewModelBase
    {
		#region Properties

		public string Title { get; set; }

		public string Text { get; set; }

		public string CancelText { get; set; }

		public string OkText { get; set; }

		#endregion

		#region Commands

		public ICommand CommandCancel { get; private set; }

		public ICommand CommandOk { get; private set; }

		#endregion

		#region Constructors

		public QuestionViewModel(string text, string cancelText, string okText, string title = "")
		{
			Title = title;
			Text = text;
			CancelText = cancelText;
			OkText = okText;

			CommandOk = CreateCommand(() => Ok());
			CommandCancel = CreateCommand(() => Cancel());
		}
		#endregion

		#region Public methods

        public void Ok()
        {
            IsOk = true;
			dismiss();
        }

		/// <summary>
		/// Setting IsOk to false before dismiss makes the outcome explicit, whatever value IsOk
		/// held earlier.
		/// </summary>
		public void Cancel()
        {
			IsOk = false;
			dismiss();
        }

		#endregion
    }
}
