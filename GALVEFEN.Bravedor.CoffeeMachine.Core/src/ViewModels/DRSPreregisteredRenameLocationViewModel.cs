/*
 * Offers a short list of default place names for a preregistered location, leaves out any name an
 * already registered location uses, and renames the location to the name the user taps. The
 * constructor builds the list once from the registered locations. Selecting an item calls
 * DRS.RenameLocation, loads the stock view model for the resulting location info, and then
 * navigates to the stock page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.Bravedor.Common.DRS;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
	public class DRSPreregisteredRenameLocationViewModel : BaseListViewModel<DRSLocationSimpleItemViewModel>
	{
		private DRS.DRSLocationInfo preregisteredLocationInfo;
		private List<DRS.DRSLocationInfo> registeredLocations;

		public ICommand CommandSelectLocation { get; set; }

		public DRSPreregisteredRenameLocationViewModel(DRS.DRSLocationInfo preregisteredLocationInfo, List<DRS.DRSLocationInfo> registeredLocations, string backPage)
			: base(BravedorResources.GetString("NavBar_Replenishment"), "back", backPage)
		{
			this.preregisteredLocationInfo = preregisteredLocationInfo;
			this.registeredLocations = registeredLocations;

			// The command receives the tapped list item, whose Text is the localized default name.
			CommandSelectLocation = CreateCommand<DRSLocationSimpleItemViewModel>(i => OnSelectLocation(i));

			LoadLocationItems(registeredLocations);
		}

		private async Task OnSelectLocation(DRSLocationSimpleItemViewModel selectedLocation)
		{
			// The name is sent in upper case, while the filtering in LoadLocationItems compares
			// exact, case-sensitive text.
			var placeName = selectedLocation.Text.ToUpper();
			var ret = await DRS.RenameLocation(AppContext.Instance.LoggedUser.BravedorUserID, preregisteredLocationInfo.uuid, placeName);
			// If the rename fails, the previous location info is kept and navigation to stock
			// still happens.
			if (ret.HasValue && !ret.HasError)
				this.preregisteredLocationInfo = ret.Value;

			var stockViewModel = new DRSStockViewModel(preregisteredLocationInfo, "Recipes");
			// Stock is loaded before navigating, so the page opens already filled.
			await stockViewModel.LoadStockItems();

			await AppContext.Instance.NavigationManager.NavigateTo<DRSStockViewModel>("DRSStock", stockViewModel);
		}

		private void LoadLocationItems(List<DRS.DRSLocationInfo> registeredLocations)
		{
			var locations = new List<DRSLocationSimpleItemViewModel>();

			locations.Add(new DRSLocationSimpleItemViewModel(BravedorResources.GetString("DRS_Default_Location_Home")));
			locations.Add(new DRSLocationSimpleItemViewModel(BravedorResources.GetString("DRS_Default_Location_Office")));
			locations.Add(new DRSLocationSimpleItemViewModel(BravedorResources.GetString("DRS_Default_Location_VacationHome")));

			foreach (var loc in registeredLocations)
			{
				// Each registered name removes at most one default: if a registered name equals
				// the Office text, only Home and Vacation home remain. SingleOrDefault throws if
				// two defaults share the same text.
				var found = locations.SingleOrDefault(item => item.Text == loc.name);
				if (found != null)
					locations.Remove(found);
			}

			// If all three defaults are taken, Items is an empty list.
			Items = locations;
		}
	}
}
