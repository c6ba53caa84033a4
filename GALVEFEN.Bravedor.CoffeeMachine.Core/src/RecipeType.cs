/*
 * Models a kind of drink: which inputs it needs (coffee, coffee temperature, milk, water) and
 * which capsule it uses by default. GetStandardRecipeTypes builds the six built-in types, gives
 * every coffee-based one the Guatemala capsule id, then calls SetRelatedObjects. That call turns
 * each DefaultCapsuleID into a Capsule from the given list through Capsule.Find. DefaultCapsule is
 * filled only when SetRelatedObjects runs, so it must be run again whenever the ids or the capsule
 * list change.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALVEFEN.MobileFramework.Data;
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	/// <summary>
	/// Tipo di ricetta.
	/// </summary>
	public class RecipeType : DataObject<RecipeType>
	{
		private RecipeTypeEnum _RecipeTypeID;
		private string _DefaultCapsuleID;
		private bool _RequiresCoffee;
		private bool _RequiresCoffeeTemperature;
		private bool _RequiresMilk;
		private bool _RequiresWater;

		#region RecipeTypeID property

		/// <summary>
		/// ID del tipo ricetta.
		/// </summary>
		[PrimaryKey]
		public RecipeTypeEnum RecipeTypeID { get { return _RecipeTypeID; } set { ChangeProperty(ref _RecipeTypeID, value); } }

		#endregion
		#region DefaultCapsuleID property

		/// <summary>
		/// ID della capsula di default.
		/// </summary>
		public string DefaultCapsuleID { get { return _DefaultCapsuleID; } set { ChangeProperty(ref _DefaultCapsuleID, value); } }

		#endregion		
		#region RequiresCoffee property

		/// <summary>
		/// Necessita di un concentrato di caffè.
		/// </summary>
		public bool RequiresCoffee { get { return _RequiresCoffee; } set { ChangeProperty(ref _RequiresCoffee, value); } }

		#endregion
		#region RequiresCoffeeTemperature property

		/// <summary>
		/// Necessita delle impostazioni della temperatura caffè.
		/// </summary>
		public bool RequiresCoffeeTemperature { get { return _RequiresCoffeeTemperature; } set { ChangeProperty(ref _RequiresCoffeeTemperature, value); } }

		#endregion		
		#region RequiresMilk property

		/// <summary>
		/// Necessita dell'aggiunta di latte.
		/// </summary>
		public bool RequiresMilk { get { return _RequiresMilk; } set { ChangeProperty(ref _RequiresMilk, value); } }

		#endregion		
		#region RequiresWater property

		/// <summary>
		/// Necessita dell'aggiunta di acqua.
		/// </summary>
		public bool RequiresWater { get { return _RequiresWater; } set { ChangeProperty(ref _RequiresWater, value); } }

		#endregion

		#region DefaultCapsule property

		/// <summary>
		/// Capsula di default.
		/// </summary>
		[Ignore]
		public Capsule DefaultCapsule { get; set; }

		#endregion

		/// <summary>
		/// Costruttore.
		/// </summary>
		public RecipeType()
		{
			// Object initializers run after this constructor, so the flags that
			// GetStandardRecipeTypes names there override these false values.
			RequiresCoffee = false;
			RequiresCoffeeTemperature = false;
			RequiresMilk = false;
			RequiresWater = false;
		}

		/// <summary>
		/// Restituisce il tipo ricetta per ID.
		/// </summary>
		public static Task<RecipeType> GetAsync(IDatabase database, int recipeTypeID)
		{
			return GetAsync(database, (object)recipeTypeID);			
		}

		/// <summary>
		/// Lista delle tipologie ricette standard.
		/// </summary>
		public static List<RecipeType> GetStandardRecipeTypes(List<Capsule> capsules)
		{
			var list = new List<RecipeType>();
			// Only the four coffee drinks set RequiresCoffee. HotWater asks for coffee temperature
			// and water but no coffee, and HotMilk asks for milk alone.
			list.Add(new RecipeType { RecipeTypeID = RecipeTypeEnum.Espresso, RequiresCoffee = true, RequiresCoffeeTemperature = true });
			list.Add(new RecipeType { RecipeTypeID = RecipeTypeEnum.EspressoLungo, RequiresCoffee = true, RequiresCoffeeTemperature = true });
			list.Add(new RecipeType { RecipeTypeID = RecipeTypeEnum.Cappuccino, RequiresCoffee = true, RequiresCoffeeTemperature = true, RequiresMilk = true });
			list.Add(new RecipeType { RecipeTypeID = RecipeTypeEnum.LatteMacchiato, RequiresCoffee = true, RequiresCoffeeTemperature = true, RequiresMilk = true });
			list.Add(new RecipeType { RecipeTypeID = RecipeTypeEnum.HotWater, RequiresCoffeeTemperature = true, RequiresWater = true });
			list.Add(new RecipeType { RecipeTypeID = RecipeTypeEnum.HotMilk, RequiresMilk = true  });

			foreach (var item in list)
			{
				if (item.RequiresCoffee)
				{
					// This loop must run before SetRelatedObjects, because that call resolves the
					// ids set here. HotWater and HotMilk keep a null DefaultCapsuleID.
					item.DefaultCapsuleID = Capsule.CapsuleGuatemala;	// Default
				}
			}
			SetRelatedObjects(list, capsules);

			return list;
		}

		/// <summary>
		/// Associa manualmente gli altri oggetti.
		/// </summary>
		public static void SetRelatedObjects(List<RecipeType> list, List<Capsule> capsules)
		{
			foreach (var item in list)
			{
				// Every item's DefaultCapsule is overwritten, even when it was already set. A null
				// DefaultCapsuleID, or an id missing from capsules, leaves it null. If capsules is
				// null, the first lookup throws ArgumentNullException.
				item.DefaultCapsule = Capsule.Find(capsules, item.DefaultCapsuleID);
			}
		}

		/// <summary>
		/// Restituisce l'oggeto per ID.
		/// </summary>
		public static RecipeType Find(List<RecipeType> list, RecipeTypeEnum id)
		{
			// Returns the first type with the given enum id, or null when the list has none, for
			// example when asking for RecipeTypeEnum.HotMilk on a list without that entry.
			return list.FirstOrDefault(x => x.RecipeTypeID == id);
		}
	}
}
