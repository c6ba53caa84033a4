namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// URLVideoViewModel.cs.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UrlVideoViewModel : BaseViewModel
    {
        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>The URL.</value>
        public string URL { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GALVEFEN.Bravedor.CoffeeMachine.Core.UrlVideoViewModel"/> class.
        /// </summary>
        public UrlVideoViewModel() : base(BravedorResources.GetString("VideoRecipe"), "back", "back", null, true)
        {
        }
    }
}
