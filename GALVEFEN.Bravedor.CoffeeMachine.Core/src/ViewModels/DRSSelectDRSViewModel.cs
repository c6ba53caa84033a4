/*
 * Lists the available DRS options, each with a localized caption built from its name and an image
 * downloaded from its URL. When the user picks one, it looks up the DRS device for the current
 * machine's serial number. A generic or web fault sends the user back to the replenishment page.
 * Any other result opens the web registration page with the selected option's registration and
 * callback URLs, the full DRS list, the location and the device model id.
 */
using GALVEFEN.Bravedor.Common;
using GALVEFEN.Bravedor.Common.DRS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
	public class DRSSelectDRSViewModel : BaseListViewModel<DRSSelectDRSViewModel.DRSDRSItemViewModel>
	{
		private List<DRS.DRSDRSInfo> DRSs;
		private DRS.DRSLocationInfo locationInfo;

		public ICommand CommandSelectDRS { get; set; }

		public DRSSelectDRSViewModel(List<DRS.DRSDRSInfo> DRSs, DRS.DRSLocationInfo locationInfo, string backPage)
			: base(BravedorResources.GetString("NavBar_Replenishment"), "back", backPage)
		{
			this.DRSs = DRSs;

			// Items are created one per DRS, in the order given. Inside the lambda, the parameter
			// DRS hides the DRS class name.
			Items = DRSs.Select(DRS => new DRSDRSItemViewModel(DRS)).ToList();

			this.locationInfo = locationInfo;

			CommandSelectDRS = CreateCommand<DRSDRSItemViewModel>(i => OnSelectDRS(i));
		}

		private async Task OnSelectDRS(DRSDRSItemViewModel selectedDRS)
		{
			var ret = await DRS.GetDevice(AppContext.Instance.LoggedUser.BravedorUserID, AppContext.Instance.DataMachine.SerialNumber);
			// Only these two fault kinds cause a redirect. Every other result is treated as
			// holding a device, and its model id is read from ret.Value.
			if (ret.IsGenericFault() || ret.IsWebFault())
			{
				await AppContext.Instance.NavigationManager.NavigateTo("DRSReplenishment");
			}
			else
			{
				var drsWebViewModel = new DRSReplenishmentWebViewModel(
					selectedDRS.DRSInfo.name,
					selectedDRS.DRSInfo.registrationUrl,
					DRSs,
					locationInfo,
					ret.Value.drsDeviceModelId,
					selectedDRS.DRSInfo.registrationCallbackUrl,
					"Recipes");

				await AppContext.Instance.NavigationManager.NavigateTo<DRSReplenishmentWebViewModel>("DRSReplenishmentWeb", drsWebViewModel);
			}
		}

		public class DRSDRSItemViewModel : ListViewModelItem
		{
			private byte[] _ImageData;
			public byte[] ImageData
			{
				get { return _ImageData; }
				set
				{
					// Arrays are compared by reference: assigning the same array again raises no
					// notification, but a new array with identical bytes does.
					if (_ImageData == value) return;
					_ImageData = value;
					NotifyPropertyChanged();
				}
			}

			public string Text { get; private set; }

			public DRS.DRSDRSInfo DRSInfo { get; private set; }

			public DRSDRSItemViewModel(DRS.DRSDRSInfo DRSInfo)
			{
				this.DRSInfo = DRSInfo;

				// A blank URL leaves ImageData null. Otherwise the download completes later
				// through the callback, whose setter notifies bound views when the bytes arrive.
				if (!string.IsNullOrWhiteSpace(DRSInfo.imageUrl) && ImageData == null)
				{
					Utils.GetHttpImage(DRSInfo.imageUrl, v =>
					{
						ImageData = v;
					});
				}

				// The DRS name is formatted into the localized message to produce the item's
				// caption.
				Text = BravedorResources.GetString("DRSSelectDRSViewModel_ConnectSafelyMsg", DRSInfo.name);
			}

			protected override void Dispose(bool disposing)
			{
			}
		}
	}
}
