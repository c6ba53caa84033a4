/*
 * Defines the Capsule record, whose settable properties all pass through the base ChangeProperty
 * helper, plus static helpers around it. GetStandardCapsules builds the built-in catalogue in
 * memory, taking text from BravedorResources and colours from literal strings. Find picks one
 * entry of such a list by CapsuleID, and GetAsync loads a single capsule by id through the base
 * DataObject lookup on an IDatabase. The id constants tie these together: RecipeType stores one of
 * them as a default capsule id and turns it back into a Capsule through Find.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using GALVEFEN.MobileFramework.Data;
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	/// <summary>
	/// Capsula.
	/// </summary>
	public class Capsule : DataObject<Capsule>
	{
		private string _CapsuleID;
		private string _Name;
		private byte[] _Picture;
		private string _Description;
		private string _RadarDescription;
		private string _DescriptionSpecialCaseSaving;
		private string _Color;
		private string _ColorLite;
		private string _BuyURL;
		private bool _HasRadar;
		private string _InfoUrl;

		/// <summary>
		/// Lungo.
		/// </summary>
		public const string CapsuleLungo = "LUNGO";
		/// <summary>
		/// Guatemala
		/// </summary>
		public const string CapsuleGuatemala = "GUATEMALA";
		/// <summary>
		/// Decaffeinated.
		/// </summary>
		public const string CapsuleDecaffinated = "DECAFFEINATED";
		/// <summary>
		/// Capsule ids are these upper-case strings. Find compares ids with the string == operator,
		/// which is ordinal and case-sensitive, so "guatemala" would not match CapsuleGuatemala.
		/// </summary>
		public const string CapsuleEthiopia = "ETHIOPIA";
		public const string CapsuleBrazil = "BRAZIL";
		public const string CapsuleMediumRoast = "MEDIUMROAST";
		public const string CapsuleDarkRoast = "DARKROAST";
		public const string CapsuleIdillyum = "IDILLYUM";
		public const string CapsuleIndia = "INDIA";
		public const string CapsuleColombia = "COLOMBIA";
		public const string CapsuleCostaRica = "COSTARICA";

		#region CapsuleID property

		/// <summary>
		/// ID della capsula.
		/// </summary>
		[PrimaryKey]
		public string CapsuleID { get { return _CapsuleID; } set { ChangeProperty(ref _CapsuleID, value); } }

		#endregion
		#region Name property

		/// <summary>
		/// Nome della capsula.
		/// </summary>
		public string Name { get { return _Name; } set { ChangeProperty(ref _Name, value); } }

		#endregion		
		#region Picture property

		/// <summary>
		/// Immagine di ispirazione.
		/// </summary>
		public byte[] Picture { get { return _Picture; } set { ChangeProperty(ref _Picture, value); } }

		#endregion		
		#region Description property

		/// <summary>
		/// Descrizione dell'aroma.
		/// </summary>
		public string Description { get { return _Description; } set { ChangeProperty(ref _Description, value); } }

		#endregion
		#region RadarDescription property

		/// <summary>
		/// Descrizione del profilo aromatico.
		/// </summary>
		public string RadarDescription { get { return _RadarDescription; } set { ChangeProperty(ref _RadarDescription, value); } }

		#endregion
		#region DescriptionSpecialCaseSaving property

		/// <summary>
		/// Salvataggio descrizione capsula.
		/// </summary>
		public string DescriptionSpecialCaseSaving { get { return _DescriptionSpecialCaseSaving; } set { ChangeProperty(ref _DescriptionSpecialCaseSaving, value); } }

		#endregion
		#region Color property

		/// <summary>
		/// Colore della capsula con trasparenza 100%.
		/// </summary>
		public string Color { get { return _Color; } set { ChangeProperty(ref _Color, value); } }

		#endregion
		#region ColorLite property

		/// <summary>
		/// Colore della capsula con transparenza 25%.
		/// </summary>
		public string ColorLite { get { return _ColorLite; } set { ChangeProperty(ref _ColorLite, value); } }

		#endregion		
		#region BuyURL property

		/// <summary>
		/// URL di acquisto
		/// </summary>
		public string BuyURL { get { return _BuyURL; } set { ChangeProperty(ref _BuyURL, value); } }

		#endregion		
		#region HasRadar property

		/// <summary>
		/// Indica che la torta abbia il radar.
		/// </summary>
		public bool HasRadar { get { return _HasRadar; } set { ChangeProperty(ref _HasRadar, value); } }

		#endregion		
		#region InfoUrl property

		/// <summary>
		/// Inidirizzo al sito dell'bravedor italiano.
		/// </summary>
		public string InfoUrl { get { return _InfoUrl; } set { ChangeProperty(ref _InfoUrl, value); } }

		#endregion		
		
		/// <summary>
		/// Resituisce la capsula per id.
		/// </summary>
		public static Task<Capsule> GetAsync(IDatabase database, string capsuleID)
		{
			// The cast to object is needed because, with a plain string argument, overload
			// resolution would pick this same method again and recurse forever instead of reaching
			// the base lookup that takes an object key.
			return GetAsync(database, (object)capsuleID);
		}

		/// <summary>
		/// Lista delle capsule standard.
		/// </summary>
		public static List<Capsule> GetStandardCapsules()
		{	
			// Every call builds new Capsule instances and reads the resource strings again, so two
			// results never share objects. The order of the Add calls below is the order of the
			// returned list.
			var list = new List<Capsule>();
			// MediumRoast, DarkRoast, Decaffeinated, Lungo and Idillyum share one pattern: InfoUrl
			// is an empty string, Color and ColorLite hold the same literal, HasRadar keeps its
			// default false, and RadarDescription stays null.
			list.Add(new Capsule { CapsuleID = CapsuleMediumRoast, InfoUrl = "", Name = BravedorResources.GetString("CapsuleMediumRoast_Name")
								   ,Color = "#D12420", ColorLite = "#D12420", Description = BravedorResources.GetString("CapsuleMediumRoast_Description")
								   ,BuyURL = BravedorResources.GetString("CapsuleMediumRoast_BuyURL") });
			list.Add(new Capsule { CapsuleID = CapsuleDarkRoast, InfoUrl = "", Name = BravedorResources.GetString("CapsuleDarkRoast_Name"), Color = "#000000"
									 , ColorLite = "#000000", Description = BravedorResources.GetString("CapsuleDarkRoast_Description"),
							     	BuyURL = BravedorResources.GetString("CapsuleDarkRoast_BuyURL")});
			list.Add(new Capsule { CapsuleID = CapsuleDecaffinated, InfoUrl = "", Name = BravedorResources.GetString("CapsuleDecaffinated_Name"),  Color = "#53aa73",
									ColorLite = "#53aa73", Description = BravedorResources.GetString("CapsuleDecaffinated_Description"),
									BuyURL = BravedorResources.GetString("CapsuleDecaffinated_BuyURL")});
			list.Add(new Capsule { CapsuleID = CapsuleLungo , InfoUrl = "", Name = BravedorResources.GetString("CapsuleLungo_Name"),  Color = "#2ab4e0", 
								   ColorLite = "#2ab4e0", Description = BravedorResources.GetString("CapsuleLungo_Description"),
								   BuyURL = BravedorResources.GetString("CapsuleLungo_BuyURL")});
			// Brazil, Guatemala, Colombia and Ethiopia follow a second pattern. HasRadar is true,
			// InfoUrl and RadarDescription come from named BravedorResources members instead of
			// GetString keys, and ColorLite is a different literal from Color.
			list.Add(new Capsule { CapsuleID = CapsuleBrazil, Name = BravedorResources.GetString("CapsuleBrazil_Name"), Color = "#4E2A14",
								   	ColorLite = "#804018", Description = BravedorResources.GetString("CapsuleBrazil_Description"),
								   	BuyURL = BravedorResources.GetString("CapsuleBrazil_BuyURL"), InfoUrl = BravedorResources.CapsuleBrazil_InfoUrl,
									HasRadar = true, RadarDescription = BravedorResources.CapsuleBrazil_Radar_Description });
			list.Add(new Capsule { CapsuleID = CapsuleGuatemala, Name = BravedorResources.GetString("CapsuleGuatemala_Name"), Color = "#bd5a4a",
									ColorLite = "#BC530F", Description = BravedorResources.GetString("CapsuleGuatemala_Description"),
									BuyURL = BravedorResources.GetString("CapsuleGuatemala_BuyURL"), InfoUrl = BravedorResources.CapsuleGuatemala_InfoUrl,
									HasRadar = true, RadarDescription = BravedorResources.CapsuleGuatemala_Radar_Description });
			list.Add(new Capsule { CapsuleID = CapsuleColombia, Name = BravedorResources.GetString("CapsuleColombia_Name"), Color = "#A78943",
									ColorLite = "#8C6D25", Description = BravedorResources.GetString("CapsuleColombia_Description"),
									BuyURL = BravedorResources.GetString("CapsuleColombia_BuyURL"), InfoUrl = BravedorResources.CapsuleColombia_InfoUrl,
									HasRadar = true, RadarDescription = BravedorResources.CapsuleColombia_Radar_Description });
			list.Add(new Capsule { CapsuleID = CapsuleEthiopia, InfoUrl = BravedorResources.CapsuleEthiopia_InfoUrl, 
			                      Name = BravedorResources.GetString("CapsuleEthiopia_Name"), Color = "#ffbf00", ColorLite = "#CE6000", 
			                      Description = BravedorResources.GetString("CapsuleEthiopia_Description"),
			                      BuyURL = BravedorResources.GetString("CapsuleEthiopia_BuyURL"),
			                      HasRadar = true, RadarDescription = BravedorResources.CapsuleEthiopia_Radar_Description });
			list.Add(new Capsule { CapsuleID = CapsuleIdillyum, InfoUrl = "", Name = BravedorResources.GetString("CapsuleIdillyum_Name"), 
			                      Color = "#CDCDCD", ColorLite = "#CDCDCD", 
			                      Description = BravedorResources.GetString("CapsuleIdillyum_Description"),
			                      BuyURL = BravedorResources.GetString("CapsuleIdillyum_BuyURL") });

			// This runs after all capsules are added, so each of them gets the same
			// DescriptionSpecialCaseSaving text. A capsule added after this loop would keep a null
			// value.
			foreach (var capsule in list) {
				capsule.DescriptionSpecialCaseSaving = BravedorResources.GetString("Capsule_DescriptionSpecialCaseSaving");
			}
			
			return list;
		}

		/// <summary>
		/// Trova la capsula per id.
		/// </summary>
		public static Capsule Find(List<Capsule> list, string id)
		{
			// Returns the first capsule whose CapsuleID equals id, or null when none does. For
			// example, Find(GetStandardCapsules(), CapsuleGuatemala) returns the sixth entry. A
			// null id matches only a capsule whose own CapsuleID is null. A null list throws
			// ArgumentNullException from FirstOrDefault.
			return list.FirstOrDefault(x => x.CapsuleID == id);
		}
	}
}
