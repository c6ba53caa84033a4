/*
 * Holds the text and button flag for an error overlay dialog. Both are fixed once the object is
 * built: Message has a private setter, and the constructor's showButton replaces ShowButton's
 * initial true.
 */
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class ErrorOverlayViewModel : DialogViewModelBase
	{
		#region Attributes

		string message;

		#endregion

        #region Constructors

        public ErrorOverlayViewModel(string message, bool showButton)
        {
            this.message = message;
            ShowButton = showButton;
        }

		#endregion

		#region Properties

		public string Message
		{
			get { return message; }
			private set { ChangeProperty(ref message, value); }
		}

		public bool ShowButton { get; } = true;

		#endregion
	}
}
