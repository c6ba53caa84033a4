/*
 * Stores app-wide settings as a row of the AppSettings table, keyed by ConfId, holding the last
 * visited tab index. Both property setters go through ChangeProperty instead of writing the field
 * directly.
 */
using GALVEFEN.MobileFramework.Data;
using System.Threading.Tasks;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    [Table("AppSettings")]
    public class AppSettings : DataObject<AppSettings>
    {
        private int _ConfId;
        [PrimaryKey]
        public int ConfId
        {
            get { return _ConfId; }
            set { ChangeProperty(ref _ConfId, value); }
        }

        private int _LastTabVisited;
        public int LastTabVisited
        {
            get { return _LastTabVisited; }
            set { ChangeProperty(ref _LastTabVisited, value); }
        }

        /// <summary>
        /// The id defaults to 0 and is boxed to object because that is the form the base class's
        /// GetAsync takes.
        /// </summary>
        public static Task<AppSettings> GetAsync(IDatabase database, int id = 0)
        {
            return DataObject<AppSettings>.GetAsync(database, (object)id);
        }
    }
}
