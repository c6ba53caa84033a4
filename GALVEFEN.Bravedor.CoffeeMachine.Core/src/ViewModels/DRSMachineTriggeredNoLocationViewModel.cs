/*
 * Screen offering two choices: defer by returning to the "Recipes" screen, or start now by opening
 * the location-creation screen.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using GALVEFEN.Bravedor.Common;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
	public class DRSMachineTriggeredNoLocationViewModel : BaseViewModel
	{
		public ICommand CommandLater { get; private set; }

		public ICommand CommandStartNow { get; private set; }

		public DRSMachineTriggeredNoLocationViewModel() : base(BravedorResources.GetString("NavBar_Replenishment"), "", "", null, true)
		{
			// Each command wraps an async handler that awaits its navigation call.
			this.CommandLater = BaseViewModel.CreateCommand(async () => await OnLater());
			this.CommandStartNow = BaseViewModel.CreateCommand(async () => await OnStartNow());
		}

		private async Task OnLater()
		{
			await AppContext.Instance.NavigationManager.NavigateTo("Recipes");
		}

		private async Task OnStartNow()
		{
			// The target view model is built here and handed over, given the same "Recipes" name
			// that OnLater navigates to.
			await AppContext.Instance.NavigationManager.NavigateTo<DRSCreateLocationWithHintsViewModel>("DRSCreateLocationWithHints", new DRSCreateLocationWithHintsViewModel("Recipes"));
		}
	}
}
