using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using GALVEFEN.MobileFramework.Data;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    /// <summary>
    /// LastPageVisited.cs.
    /// </summary>
    [Table("LastPageVisited")]
    [ExcludeFromCodeCoverage]
    public class LastPageVisited : DataObject<LastPageVisited>
    {
        /// <summary>
        /// The entry identifier.
        /// </summary>
        private int _EntryId;

        /// <summary>
        /// The name page.
        /// </summary>
        private string _NamePage;

        /// <summary>
        /// Gets or sets the entry identifier.
        /// </summary>
        [PrimaryKey]
        public int EntryId
        {
            get
            {
                // The primary key. A page name is stored against each entry id.
                return this._EntryId;
            }
            set
            {
                this.ChangeProperty(ref _EntryId, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the page.
        /// </summary>
        public string NamePage
        {
            get
            {
                return this._NamePage;
            }
            set
            {
                // ChangeProperty keeps bound views notified when the stored name changes.
                this.ChangeProperty(ref _NamePage, value);
            }
        }

        /// <summary>
        /// Gets the asynchronous.
        /// </summary>
        /// <returns>The asynchronous.</returns>
        /// <param name="database">Database.</param>
        /// <param name="entryId">Entry identifier.</param>
        public static Task<LastPageVisited> GetAsync(IDatabase database, int entryId = 0)
        {
            // The key is boxed to object for the generic lookup. Returns null when no entry has
            // that id.
            return DataObject<LastPageVisited>.GetAsync(database, (object)entryId);
        }
    }
}
