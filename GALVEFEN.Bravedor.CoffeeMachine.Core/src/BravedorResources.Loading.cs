namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;

    public partial class BravedorResources
    {
        static BravedorResources()
        {
            en_GB = new Dictionary<string, string>();
            it_IT = new Dictionary<string, string>();
            fr_FR = new Dictionary<string, string>();
            es_ES = new Dictionary<string, string>();
            de_DE = new Dictionary<string, string>();

            // Keyed by two-letter language; string.Empty is the fallback set.
            localizedResources = new Dictionary<string, IDictionary<string, string>>
            {
                { "en", en_GB }, { "it", it_IT }, { "fr", fr_FR }, { "es", es_ES }, { "de", de_DE }, { string.Empty, en_GB }
            };

            var assembly = typeof(BravedorResources).GetTypeInfo().Assembly;
            using (var stream = assembly.GetManifestResourceStream("GALVEFEN.Bravedor.CoffeeMachine.Core.Resources.strings.xml"))
            {
                using (var reader = new StreamReader(stream))
                {
                    LoadStringResourcesFromFile(reader.ReadToEnd(), string.Empty);
                }
            }
        }
    }
}
