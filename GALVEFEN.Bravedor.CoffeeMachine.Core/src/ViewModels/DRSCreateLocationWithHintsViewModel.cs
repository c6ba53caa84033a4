/*
 * Offers three preset location names, and picking one creates a DRS location for the logged-in
 * user with that name. It then links the machine's serial number to the new location and looks up
 * available DRS offers for user and machine. A tap flows through CommandSelectLocation into
 * OnSelectLocation, which chains the three server calls in order and stops with an error message
 * if the create or link call fails. After the lookup the user goes to DRSReplenishment when no
 * offers are found, or otherwise to DRSSelectDRS. ShowCreateLocation and ShowLoader switch the
 * view while the lookup runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.Bravedor.Common.DRS;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.MVVM;
using System;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
    /// <summary>
    /// Items holds only the preset names and is filled once in the constructor.
    /// </summary>
    public class DRSCreateLocationWithHintsViewModel : BaseListViewModel<DRSLocationSimpleItemViewModel>
    {
        /// <summary>
        /// Starts true so the preset list is visible, and is set to false once the device link
        /// succeeds; nothing in this class sets it back.
        /// </summary>
        private bool _ShowCreateLocation = true;

        public bool ShowCreateLocation
        {
            get { return _ShowCreateLocation; }
            private set { ChangeProperty(ref _ShowCreateLocation, value); }
        }

        /// <summary>
        /// True only between a successful device link and the end of the offer lookup; every exit
        /// after that point clears it before navigating.
        /// </summary>
        private bool _ShowLoader = false;

        public bool ShowLoader
        {
            get { return _ShowLoader; }
            private set { ChangeProperty(ref _ShowLoader, value); }
        }

        public ICommand CommandSelectLocation { get; set; }

        public DRSCreateLocationWithHintsViewModel(string backPage)
            : base((BravedorResources.GetString("NavBar_Replenishment")), "back", backPage, null, true, false)
        {
            // The lambda calls OnSelectLocation without awaiting its Task, so the command returns
            // at once while the server calls continue.
            CommandSelectLocation = BaseViewModel.CreateCommand<DRSLocationSimpleItemViewModel>(i => { OnSelectLocation(i); });

            // Filling the list in the constructor means the items already exist when the page
            // binds to them.
            LoadLocationItems();
        }

        private void LoadLocationItems()
        {
            // Generieren der Liste mit Vorschlaegen
            List<DRSLocationSimpleItemViewModel> result = new List<DRSLocationSimpleItemViewModel>();

            result.Add(new DRSLocationSimpleItemViewModel(BravedorResources.GetString("DRS_Default_Location_Home")));
            result.Add(new DRSLocationSimpleItemViewModel(BravedorResources.GetString("DRS_Default_Location_Office")));
            result.Add(new DRSLocationSimpleItemViewModel(BravedorResources.GetString("DRS_Default_Location_VacationHome")));

            // Assigning Items replaces the whole list, so the page shows exactly these three
            // entries in this order.
            Items = result;
        }

        private async Task OnSelectLocation(DRSLocationSimpleItemViewModel selectedLocation)
        {

            // The item text is the localized resource string, so the name sent to the server
            // depends on the app language.
            var name = selectedLocation.Text;

            var result = await DRS.CreateLocation(AppContext.Instance.LoggedUser.BravedorUserID, name);

            // Abfangen der Fehler die bei der Erstellung des neuen Destinationspunktes auftreten koennen
            if (result.IsGenericFault() || result.IsWebFault())
            {
                // 409 Conflict means the name is taken, 400 BadRequest means it was empty, and any
                // other fault shows the raw error message.
                if (result.HTTPStatusCode == HttpStatusCode.Conflict)
                {
                    // Location name not available -> User present different location name
                    await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("DRSCreateLocationWithHintsViewModel_ErrPlaceAlreadyInUse"));
                }
                else if (result.HTTPStatusCode == HttpStatusCode.BadRequest)
                {
                    // Location name must not be empty
                    await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("DRSCreateLocationWithHintsViewModel_ErrPlaceNotEmpty"));
                }
                else
                {
                    await AppContext.Instance.ShowErrorAsync("Server error: " + result.Error.Message);
                }

                return;
            }

            var location = result.Value;
            // The uuid from the create result ties this machine's serial number to the new
            // location.
            var resultDeviceLocation = await DRS.RegisterDeviceToLocation(AppContext.Instance.LoggedUser.BravedorUserID, location.uuid, AppContext.Instance.DataMachine.SerialNumber);

            if (resultDeviceLocation.IsGenericFault() || resultDeviceLocation.IsWebFault())
            {
                // A failed device link shows an error and stops here, so no offer lookup runs
                // for a location the machine is not linked to.
                await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("DRSCreateLocationWithHintsViewModel_ErrSystemNotAvailable"));
                return;
            }

            // Refresh UI
            ShowCreateLocation = false;
            ShowLoader = true;


            List<DRS.DRSDRSInfo> availableDRS = new List<DRS.DRSDRSInfo>();

            // Erstellen der Seite, die sich nach 2 sec. oeffnet
            var resultGetDrs = await DRS.GetAvailableDRS(AppContext.Instance.LoggedUser.BravedorUserID, AppContext.Instance.DataMachine.SerialNumber);

            // The delay starts only after the lookup returns, so the loader stays up for the
            // lookup time plus two seconds.
            await Task.Delay(2000);

            if (resultGetDrs.IsGenericFault() || resultGetDrs.IsWebFault())
            {
                // NotFound is handled like an empty result: both cases open DRSReplenishment
                // instead of the selection page.
                if (resultGetDrs.HTTPStatusCode == HttpStatusCode.NotFound)
                {
                    ShowLoader = false;
                    await AppContext.Instance.NavigationManager.NavigateTo("DRSReplenishment");
                    return;
                }
                else
                {
                    // No return follows this message, so control continues below and opens
                    // DRSSelectDRS with the still empty availableDRS list.
                    await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("DRSCreateLocationWithHintsViewModel_ErrSystemNotAvailable"));
                }
            }
            else
            {
                if (!resultGetDrs.Value.Any())
                {
                    ShowLoader = false;
                    await AppContext.Instance.NavigationManager.NavigateTo("DRSReplenishment");
                    return;
                }
                else
                {
                    availableDRS = resultGetDrs.Value;
                }
            }
            
            ShowLoader = false;
            // Hands the found offers and the created location to the selection page.
            DRSSelectDRSViewModel vm = new DRSSelectDRSViewModel(availableDRS, location, "Recipes");
            await AppContext.Instance.NavigationManager.NavigateTo<DRSSelectDRSViewModel>("DRSSelectDRS", vm);
        }
    }
}
