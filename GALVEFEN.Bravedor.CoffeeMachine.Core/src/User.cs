/*
 * Represents the logged-in user as a data object keyed by a local integer UserID, with profile
 * strings and an IsLogged flag. Every setter goes through the base ChangeProperty helper. GetAsync
 * loads the record, by default the one whose UserID is 0.
 */
using System.Threading.Tasks;
using GALVEFEN.MobileFramework.Data;
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	/// <summary>
	/// Utente loggato.
	/// </summary>
	[Table("User")]
	public class User : DataObject<User>
	{
		private int _UserID;
		private string _BravedorUserID;
		private string _GivenName;
		private string _FamilyName;
		private string _FullName;
		private string _Mail;
		private string _BravedorNickname;
		private string _Country;
		private bool _IsLogged;

		#region UserID property

		/// <summary>
		/// ID dell'utente nel db locale.
		/// </summary>
		[PrimaryKey]
		public int UserID { get { return _UserID; } set { ChangeProperty(ref _UserID, value); } }

		#endregion
		#region BravedorUserID property

		/// <summary>
		/// ID dell'utente su Bravedor.
		/// </summary>
		public string BravedorUserID { get { return _BravedorUserID; } set { ChangeProperty(ref _BravedorUserID, value); } }

		#endregion		
		#region GivenName property

		/// <summary>
		/// Nome utente.
		/// </summary>
		public string GivenName { get { return _GivenName; } set { ChangeProperty(ref _GivenName, value); } }

		#endregion
		#region FamilyName property

		/// <summary>
		/// Cognome utente.
		/// </summary>
		public string FamilyName { get { return _FamilyName; } set { ChangeProperty(ref _FamilyName, value); } }

		#endregion		
		#region FullName property

		/// <summary>
		/// Nome e cognome dell'utente.
		/// </summary>
		public string FullName { get { return _FullName; } set { ChangeProperty(ref _FullName, value); } }

		#endregion		
		#region Mail property

		/// <summary>
		/// Mail dell'utente.
		/// </summary>
		public string Mail { get { return _Mail; } set { ChangeProperty(ref _Mail, value); } }

		#endregion		
		#region BravedorNickname property

		/// <summary>
		/// BravedorNickname dell'utente.
		/// </summary>
		public string BravedorNickname { get { return _BravedorNickname; } set { ChangeProperty(ref _BravedorNickname, value); } }

		#endregion
		#region Country property

		/// <summary>
		/// Stato dell'utente.
		/// </summary>
		public string Country
		{
			get { return _Country; }
			set
			{
				ChangeProperty(ref _Country, value);
				// Besides ChangeProperty, the setter always calls OnPropertyChanged with the name
				// BirthDateDisplay. Anything listening for that name is told on every assignment
				// to Country, even when the value did not change.
				OnPropertyChanged("BirthDateDisplay");
			}
		}

		#endregion
		#region IsLogged

		/// <summary>
		/// Loggato (uso temporaneo durante il login).
		/// </summary>
		public bool IsLogged { get { return _IsLogged; } set { ChangeProperty(ref _IsLogged, value); } }

		#endregion

		/// <summary>
		/// Restituisce l'utente per id.
		/// </summary>
		public static Task<User> GetAsync(IDatabase database, int userID = 0)
		{
			// The object cast reaches the base lookup instead of this overload. With no userID
			// argument the key is 0, so GetAsync(database) loads the user stored under UserID 0.
			return GetAsync(database, (object)userID);
		}
	}
}
