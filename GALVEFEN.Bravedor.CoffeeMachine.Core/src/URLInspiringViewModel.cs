namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    ///  URLInspiringViewModel.cs
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class URLInspiringViewModel : BaseViewModel
    {
        /// <summary>
        /// The URL.
        /// </summary>
        public string URL = "http://loyalty.example?utm_medium=none&utm_source=app&utm_campaign=app_iperespresso";

        /// <summary>
        /// Initializes a new instance of the <see cref="GALVEFEN.Bravedor.CoffeeMachine.Core.URLInspiringViewModel"/> class.
        /// </summary>
        public URLInspiringViewModel() : base(BravedorResources.GetString("NavBar_Loyalty"), "menu", "menu", null, true)
        {
        }
    }
}
