using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	/// <summary>
	/// Warning dialog of the login pages; it shows one message and closes on a tap or by itself.
	/// </summary>
	public class LoginWarningViewModel : DialogViewModelBase
	{
		public string Message { get; set; }

		public LoginWarningViewModel(string message)
		{
			Message = message;
		}
	}
}
