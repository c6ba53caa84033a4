namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Input;

    /// <summary>
    /// SplashScreenViewModel.cs
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SplashScreenViewModel : BaseViewModel
    {
        /// <summary>
        /// The go to main.
        /// </summary>
        public ICommand gotoLandingPage;

        /// <summary>
        /// Initializes a new instance of the <see cref="GALVEFEN.Bravedor.CoffeeMachine.Core.SplashScreenViewModel"/> class.
        /// </summary>
        public SplashScreenViewModel() : base("", "", null, null, true)
        {
            // Both a zero height and hiding are set, so the splash screen takes up no space for a
            // navigation bar.
            this.NavigationBar.Height = 0;
            this.NavigationBar.IsVisible = false;
        }
    }
}
