/*
 * Holds one scheduled recipe run (recipe id, name, time text, on and repeat flags, one flag per
 * weekday, all false by default) and converts it to and from JSON.
 */
using Newtonsoft.Json;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	[JsonObject]
	public class RecipeScheduledItem
	{
		public int RecipeID;
		public string Name;
		public string Time;

		public bool Active = false;
		public bool Repeat = false;

		public bool ActiveMon = false;
		public bool ActiveTue = false;
		public bool ActiveWed = false;
		public bool ActiveThu = false;
		public bool ActiveFri = false;
		public bool ActiveSat = false;
		public bool ActiveSun = false;

		/// <summary>
		/// Any parse failure returns null instead of throwing.
		/// </summary>
		public static RecipeScheduledItem Deserialize(string data)
		{
			try
			{
				return JsonConvert.DeserializeObject<RecipeScheduledItem>(data);
			}
			catch
			{
				return null;
			}
		}

		public string Serialize()
		{
			return JsonConvert.SerializeObject(this);
		}
	}
}
