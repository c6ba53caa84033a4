/*
 * Lets the user type a free-form name for a preregistered location. Creating is enabled only while
 * the name is not blank. A name already used by a registered location is rejected with an error,
 * ignoring case. Otherwise the location is renamed and the user is taken to its stock page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.Bravedor.Common.DRS;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
	public class DRSPreregisteredSecondMachineLocationViewModel : BaseListViewModel<DRSLocationSimpleItemViewModel>
	{
		private List<DRS.DRSLocationInfo> registeredLocations;
		private string _placeName;
		private bool _IsCreateEnabled;
		private DRS.DRSLocationInfo preregisteredLocationInfo;

		public ICommand CommandCreateSecondLocation { get; set; }

		public string PlaceName
		{
			get { return _placeName; }
			set
			{
				_placeName = value;
				// The setter raises no change for PlaceName itself; only IsCreateEnabled notifies
				// through ChangeProperty. For example, "  " disables creation and "Lake" enables
				// it.
				IsCreateEnabled = !string.IsNullOrWhiteSpace(_placeName);
			}
		}

		public bool IsCreateEnabled
		{
			get { return _IsCreateEnabled; }
			private set { ChangeProperty(ref _IsCreateEnabled, value); }
		}

		public DRSPreregisteredSecondMachineLocationViewModel(DRS.DRSLocationInfo preregisteredLocationInfo, List<DRS.DRSLocationInfo> registeredLocations, string backPage)
			: base(BravedorResources.GetString("NavBar_Replenishment"), "back", backPage)
		{
			// The backing field is set directly, so no change notification fires during
			// construction.
			_IsCreateEnabled = false;

			this.preregisteredLocationInfo = preregisteredLocationInfo;
			this.registeredLocations = registeredLocations;

			CommandCreateSecondLocation = CreateCommand(() => OnCreateSecondLocation());
		}

		private async Task OnCreateSecondLocation()
		{
			// The comparison is ordinal and ignores case, so "home" clashes with "HOME". Unlike
			// the rename screen, the typed name is sent without upper-casing.
			if (registeredLocations.Any(location => string.Compare(location.name, PlaceName, System.StringComparison.OrdinalIgnoreCase) == 0))
			{
				await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("DRSCreateLocationViewModel_ErrPlaceAlreadyInUse"));
			}
			else
			{
				var ret = await DRS.RenameLocation(AppContext.Instance.LoggedUser.BravedorUserID, preregisteredLocationInfo.uuid, _placeName);
				// On a failed rename, the old location info is kept and the flow still continues
				// to the stock page.
				if (ret.HasValue && !ret.HasError)
					this.preregisteredLocationInfo = ret.Value;

				var stockViewModel = new DRSStockViewModel(preregisteredLocationInfo, "Recipes");
				await stockViewModel.LoadStockItems();

				await AppContext.Instance.NavigationManager.NavigateTo<DRSStockViewModel>("DRSStock", stockViewModel);

				stockViewModel = null;
			}
		}
	}
}
