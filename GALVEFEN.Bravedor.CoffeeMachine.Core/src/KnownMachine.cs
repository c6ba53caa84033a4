namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    using GALVEFEN.MobileFramework.Data;
    using PrimaryKeyAttribute = SQLite.PrimaryKeyAttribute;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading.Tasks;

    /// <summary>
    /// KnownMachine.cs
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class KnownMachine : DataObject<KnownMachine>
    {
        /// <summary>
        /// The machine address is the whole record and also its key.
        /// </summary>
        string _MachineAddress;

        /// <summary>
        /// Gets or sets the machine address.
        /// </summary>
        /// <value>The machine address.</value>
        [PrimaryKey]
        public string MachineAddress
        {
            get
            {
                return _MachineAddress;
            }
            set
            {
                // Because the address is the primary key, two different addresses are two
                // different known machines.
                ChangeProperty(ref _MachineAddress, value);
            }
        }

        /// <summary>
        /// Gets the KnowMachine with the time of the database.
        /// </summary>
        /// <returns>The asynchronous result.</returns>
        /// <param name="database">Database.</param>
        /// <param name="machineAddress">Machine address</param>
        public static Task<KnownMachine> GetAsync(IDatabase database, string machineAddress)
        {
            // Finds a known machine by its exact address string. Returns null when that address
            // has not been stored.
            return DataObject<KnownMachine>.GetAsync(database, machineAddress);
        }
    }
}
