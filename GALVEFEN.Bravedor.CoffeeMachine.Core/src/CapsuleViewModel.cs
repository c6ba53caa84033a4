/*
 * Presents one capsule: the navigation bar takes the capsule's name as its title and the capsule's
 * colour as its background, and three commands act on it. Buying and the radar action each pass a
 * URL from the capsule to the IApplicationUtils service. Details opens a modal "CapsuleRadar" page
 * backed by a new view model over the same capsule.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Services;


namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class CapsuleViewModel : BaseViewModel
    {
		#region Properties

		public Capsule Capsule { get; set; }

		#endregion

		#region Commands

		public ICommand CommandBuy { get; set; }

		public ICommand CommandDetails { get; set; }

		public ICommand CommandRadarAction { get; set; }

		#endregion

        #region Constructors

        public CapsuleViewModel(Capsule capsule) 
            : base(capsule.Name, "back", "back", null, true)
        {
			// The capsule must be assigned before the next line, which reads its colour.
			this.Capsule = capsule;
            NavigationBar.BackgroundColor = this.Capsule.Color;
			CommandBuy = CreateCommand(async () => await BuyAsync());
			CommandDetails = CreateCommand(async () => await DetailsAsync());
			CommandRadarAction = CreateCommand(async () => await RadarActionAsync());
        }

		#endregion

		#region Methods

		async Task BuyAsync()
		{
            ServiceManager.GetService<IApplicationUtils>().NavigateToURL(Capsule.BuyURL);
		}

		async Task DetailsAsync()
		{
			// A fresh CapsuleViewModel is built for the modal page, so it gets its own navigation
			// bar and commands while referring to the same Capsule object.
			await AppContext.Instance.NavigationManager.NavigateModalTo<CapsuleViewModel>("CapsuleRadar", new CapsuleViewModel(Capsule));
		}

		async Task RadarActionAsync()
		{
            ServiceManager.GetService<IApplicationUtils>().NavigateToURL(Capsule.InfoUrl);
		}

		#endregion
    }
}
