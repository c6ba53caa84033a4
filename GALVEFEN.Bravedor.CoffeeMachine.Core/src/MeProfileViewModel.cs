/*
 * Exposes the logged-in user to a profile page that has a back button. The user is read from
 * AppContext only in the constructor, so replacing AppContext.Instance.LoggedUser later does not
 * update this property.
 */
using System;
using System.Text;
using GALVEFEN.MobileFramework;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class MeProfileViewModel : BaseViewModel
	{
		#region Attributes

		User _LoggedUser;

		#endregion

		#region Constructors

		public MeProfileViewModel()
			: base(
				BravedorResources.GetString("NavBar_Profile")
				, "back"
				, "back"
				, null
				, true)
		{
			LoggedUser = AppContext.Instance.LoggedUser;
		}

		#endregion

		#region Properties

		public User LoggedUser
		{
			get { return _LoggedUser; }
			set { ChangeProperty(ref _LoggedUser, value); }
		}

		#endregion
	}
}
