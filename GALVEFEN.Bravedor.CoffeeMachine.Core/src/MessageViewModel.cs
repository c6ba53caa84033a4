/*
 * Backs a one-button message dialog with a title, a body and an OK label. CommandOk runs Ok, which
 * sets IsOk before calling dismiss, so the accepted result is already recorded when dismissal
 * begins.
 */
using System.Windows.Input;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class MessageViewModel : DialogViewModelBase
    {
		#region Properties

		public string Title { get; set; }

		public string Text { get; set; }

		public string OkText { get; set; }

		public ICommand CommandOk { get; set; }

		#endregion

		#region Constructors

		public MessageViewModel(string title, string text, string okText)
		{
			Title = title;
			Text = text;
			OkText = okText;

            CommandOk = CreateCommand(() => Ok());
		}

		#endregion

		#region Public methods

        public void Ok()
        {
            IsOk = true;
            dismiss();
        }

		#endregion
    }
}
