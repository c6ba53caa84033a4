namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// URLShopViewModel.cs
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class URLShopViewModel : BaseViewModel
    {
        /// <summary>
        /// The URL.
        /// </summary>
        public string URL = BravedorResources.GetString("Shop_Url"); 

        /// <summary>
        /// Initializes a new instance of the <see cref="GALVEFEN.Bravedor.CoffeeMachine.Core.URLShopViewModel"/> class.
        /// </summary>
        public URLShopViewModel() : base(BravedorResources.GetString("NavBar_Shop"), "menu", "menu", null, true)
        {
        }
    }
}
