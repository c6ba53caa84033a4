/*
 * One row per dialog key is kept in the DialogShow table, keyed by DialogKey. HasDialog looks a
 * key up and SetDialog inserts one.
 */
using GALVEFEN.MobileFramework.Data;
using System.Threading.Tasks;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	[Table("DialogShow")]
	public class DialogShow : DataObject<DialogShow>
	{
		private string _dialogKey;

		[PrimaryKey]
		public string DialogKey
		{
			get { return _dialogKey; }
			set { ChangeProperty(ref _dialogKey, value, "DialogKey"); }
		}

		public DialogShow() 
		{
	
		}

		public static Task<DialogShow> HasDialog(IDatabase db, string key) 
		{
			return DataObject<DialogShow>.GetAsync(db, key);
		}

		public static bool SetDialog(IDatabase db, string key) 
		{
			var dialogShow = new DialogShow { DialogKey = key };

			try 
			{
				// The insert task is not awaited, so the method returns true once the insert has
				// been started.
				db.InsertAsync(dialogShow);
				return true;
			}
			catch 
			{
				return false;
			}
		}
	}
}
