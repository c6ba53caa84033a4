/*
 * Serves localized UI strings from per-culture tables of string key/value pairs held in static
 * dictionaries shared by the whole process. SetCulture picks the active culture, and every getter
 * and GetString call resolves its key through getLocalizedResource. That method falls back from
 * the full culture to its language prefix and then to the empty-string table.
 * LoadStringResourcesFromFile fills a culture's table from XML text without overwriting keys
 * already present.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    using System.Collections.Generic;
    using System.Xml.Linq;

    public partial class BravedorResources
    {
        /// <summary>
        /// Read by every lookup; SetCulture must run before the first getter, since
        /// getGenericCulture calls IndexOf on this value and a null culture throws there.
        /// </summary>
        private static string culture;
        private static readonly IDictionary<string, string> en_GB;
        private static readonly IDictionary<string, string> it_IT;
        private static readonly IDictionary<string, string> fr_FR;
        private static readonly IDictionary<string, string> es_ES;
        private static readonly IDictionary<string, string> de_DE;

        /// <summary>
        /// Keyed by culture name (for example "it-IT"), by bare language (for example "it") or by
        /// the empty string, which getLocalizedResource treats as the last fallback table.
        /// </summary>
        private static readonly IDictionary<string, IDictionary<string, string>> localizedResources;

        public static void SetCulture(string culture)
        {
            BravedorResources.culture = culture;
        }

        public static string GetCulture()
        {
            return culture;
        }

        public static string GetString(string key) => getLocalizedResource(key);

        public static string GetString(string key, params object[] args) => string.Format(getLocalizedResource(key), args);

        /// <summary>
        /// Each property below is a fixed-key shortcut for GetString, so it follows the same
        /// culture fallback and returns "@"+key when no table has the key.
        /// </summary>
        public static string DescalingBag_Url => getLocalizedResource("DescalingBag_Url");

        public static string CapsuleCostaRica_Radar_Description => getLocalizedResource("CapsuleCostaRica_Radar_Description");

        public static string CapsuleGuatemala_Radar_Description => getLocalizedResource("CapsuleGuatemala_Radar_Description");

        public static string CapsuleEthiopia_Radar_Description => getLocalizedResource("CapsuleEthiopia_Radar_Description");

        public static string CapsuleColombia_Radar_Description => getLocalizedResource("CapsuleColombia_Radar_Description");

        public static string CapsuleBrazil_Radar_Description => getLocalizedResource("CapsuleBrazil_Radar_Description");

        public static string CapsuleIndia_Radar_Description => getLocalizedResource("CapsuleIndia_Radar_Description");

        public static string DialogMessageBrewing_Milk => getLocalizedResource("DialogMessageBrewing_Milk");

        public static string DialogMessageBrewing_Water => getLocalizedResource("DialogMessageBrewing_Water");

        public static string DialogMessageBrewing_Capsule_Milk_Wather => getLocalizedResource("DialogMessageBrewing_Capsule_Milk_Wather");

        public static string DialogMessageBrewing_Capsule_Wather => getLocalizedResource("DialogMessageBrewing_Capsule_Wather");

        public static string CapsuleCostaRica_InfoUrl => getLocalizedResource("CapsuleCostaRica_InfoUrl");

        public static string CapsuleGuatemala_InfoUrl => getLocalizedResource("CapsuleGuatemala_InfoUrl");

        public static string CapsuleEthiopia_InfoUrl => getLocalizedResource("CapsuleEthiopia_InfoUrl");

        public static string CapsuleColombia_InfoUrl => getLocalizedResource("CapsuleColombia_InfoUrl");

        public static string CapsuleBrazil_InfoUrl => getLocalizedResource("CapsuleBrazil_InfoUrl");

        public static string CapsuleIndia_InfoUrl => getLocalizedResource("CapsuleIndia_InfoUrl");

        public static string MeContextMenu_MyCups => getLocalizedResource("MeContextMenu_MyCups");

        public static string MeContextMenu_Machine => getLocalizedResource("MeContextMenu_Machine");

        public static string LoyaltyContextMenu_Results => getLocalizedResource("LoyaltyContextMenu_Results");
        public static string LoyaltyContextMenu_Goals => getLocalizedResource("LoyaltyContextMenu_Goals");
        public static string RecipesContextMenu_All => getLocalizedResource("RecipesContextMenu_All");

        public static string RecipesContextMenu_Favorites => getLocalizedResource("RecipesContextMenu_Favorites");

        public static string RecipesContextMenu_Recents => getLocalizedResource("RecipesContextMenu_Recents");

        public static string RecipesContextMenu_Scheduled => getLocalizedResource("RecipesContextMenu_Scheduled");

        public static string General_Coffee => getLocalizedResource("General_Coffee");

        public static string General_Water => getLocalizedResource("General_Water");

        public static string General_Power => getLocalizedResource("General_Power");

        public static string General_Estimated => getLocalizedResource("General_Estimated");

        public static string General_Obtained => getLocalizedResource("General_Obtained");

        public static string General_ToComplete => getLocalizedResource("General_ToComplete");

        public static string General_ToUnlock => getLocalizedResource("General_ToUnlock");

        public static string General_TaskToReach => getLocalizedResource("General_TaskToReach");
        
        /// <summary>
        /// Tries three tables in order and returns the first hit: with culture "fr-FR" it checks
        /// "fr-FR", then "fr", then "". A candidate table that is not registered is skipped rather
        /// than throwing, because ContainsKey is checked before the indexer.
        /// </summary>
        private static string getLocalizedResource(string key)
        {
            foreach (var candidate in new[] { culture, getGenericCulture(culture), string.Empty })
            {
                if (localizedResources.ContainsKey(candidate) && localizedResources[candidate].ContainsKey(key))
                {
                    return localizedResources[candidate][key];
                }
            }

            return "@" + key;                   // if localized string not found, return the key marked with '@'
        }

        /// <summary>
        /// Cuts at the first hyphen: "de-DE" gives "de", and "de" with no hyphen comes back
        /// unchanged, so that case simply repeats the first candidate.
        /// </summary>
        private static string getGenericCulture(string cult)
        {
            var idx = cult.IndexOf("-");
            return idx < 0 ? cult : cult.Substring(0, idx);
        }

        /// <summary>
        /// resourceFile is XML text, not a path, because it goes to XDocument.Parse. It expects a
        /// resources root with string children. The lang entry must already exist in
        /// localizedResources, or the indexer lookup for it fails.
        /// </summary>
        public static void LoadStringResourcesFromFile(string resourceFile, string lang)
        {
            var stringElements =
                XDocument.Parse(resourceFile)
                         
                         .Element("resources")
                         .Elements("string");
                         
            foreach (var item in stringElements)
            {
                // A string element without a name attribute makes Attribute return null, and
                // reading Value then throws, which stops the load partway.
                var name = item.Attribute("name").Value;
                var value = item.Value;
                //load only un-defined resources -  native values will be preserved!!!
                if (!localizedResources[lang].ContainsKey(name))
                {
                    // Backslashes are removed, so an escaped apostrophe such as Don\'t is stored
                    // as Don't.
                    localizedResources[lang].Add(name, value.Replace("\\", string.Empty));
                }
            }
        }
    }
}
