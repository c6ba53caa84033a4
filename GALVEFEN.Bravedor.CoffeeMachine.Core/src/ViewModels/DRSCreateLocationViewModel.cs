/*
 * Drives a screen where the user names a new replenishment location. The create command asks the
 * DRS service to create the location for the logged-in user, registers this machine's serial
 * number to it, then fetches the DRS entries available for the device. On creation, conflict and
 * bad-request responses set IsError and show a specific message, and other faults show the
 * server's message. Once the location exists, the form is hidden behind a loader. An empty or
 * NotFound result goes to the replenishment page; otherwise the selection page opens with the list
 * and the new location.
 */
using GALVEFEN.Bravedor.Common;
using static GALVEFEN.Bravedor.Common.DRS.DRS;
using GALVEFEN.MobileFramework.MVVM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
  public class DRSCreateLocationViewModel : BaseViewModel
  {
    private bool _isError = false;
    public bool IsError
    {
      get { return _isError; }
      private set { ChangeProperty(ref _isError, value); }
    }

    private string _placeName;
    public string PlaceName
    {
      get { return _placeName; }
      set
      {
        // Any edit clears an earlier conflict or bad-request flag, so the error state goes away as
        // soon as the user types.
        IsError = false;
        _placeName = value;
        // Whitespace-only input such as "   " gives false, so create stays disabled until real
        // text is entered.
        IsCreateEnabled = !string.IsNullOrWhiteSpace(_placeName);
      }
    }

    private bool _ShowCreateLocation = true;
    public bool ShowCreateLocation
    {
      get { return _ShowCreateLocation; }
      private set { ChangeProperty(ref _ShowCreateLocation, value); }
    }

    private bool _ShowLoader = false;
    public bool ShowLoader
    {
      get { return _ShowLoader; }
      private set { ChangeProperty(ref _ShowLoader, value); }
    }

    private bool _IsCreateEnabled = false;
    public bool IsCreateEnabled
    {
      get { return _IsCreateEnabled; }
      private set { ChangeProperty(ref _IsCreateEnabled, value); }
    }

    public ICommand CommandCreate { get; set; }

    public DRSCreateLocationViewModel(string backPage)
      : base(BravedorResources.GetString("NavBar_Replenishment"), "back", backPage)
    {
      CommandCreate = CreateCommand(async () => await OnCreatePlace());
    }

    private async Task OnCreatePlace()
    {
      // The name is sent as stored by the setter, without trimming.
      var locInfo = await Common.DRS.DRS.CreateLocation(AppContext.Instance.LoggedUser.BravedorUserID, _placeName);

      if (locInfo.IsGenericFault() || locInfo.IsWebFault())
      {
        if (locInfo.HTTPStatusCode == System.Net.HttpStatusCode.Conflict)
        {
          IsError = true;
          await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("DRSCreateLocationViewModel_ErrPlaceAlreadyInUse"));
        }
        else if (locInfo.HTTPStatusCode == System.Net.HttpStatusCode.BadRequest)
        {
          IsError = true;
          await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("DRSCreateLocationViewModel_ErrPlaceNotEmpty"));
        }
        else
        {
          await AppContext.Instance.ShowErrorAsync($"Server error: {locInfo.Error.Message}");
        }
        // Any creation fault stops here, so the form stays visible and the user can retry.
        return;
      }

      var locationCreated = locInfo.Value;

      var registeredResponse = await Common.DRS.DRS.RegisterDeviceToLocation(AppContext.Instance.LoggedUser.BravedorUserID, locationCreated.uuid, AppContext.Instance.DataMachine.SerialNumber);
      // A registration fault only shows a message; the flow still goes on to load DRS entries for
      // the new location.
      if (registeredResponse.IsGenericFault() || registeredResponse.IsWebFault())
      {
        await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("DRSCreateLocationViewModel_SuccessAdd", locationCreated.name));
      }

      // Swaps the form for the loader before the slower lookup below.
      ShowCreateLocation = false;
      ShowLoader = true;

      var drsForThisDevice = new List<Common.DRS.DRS.DRSDRSInfo>();

      var getAvailableDRSs = await Common.DRS.DRS.GetAvailableDRS(AppContext.Instance.LoggedUser.BravedorUserID, AppContext.Instance.DataMachine.SerialNumber);
      await Task.Delay(2000); /* this is only for UI purposes! */

      if (getAvailableDRSs.IsGenericFault() || getAvailableDRSs.IsWebFault())
      {
        // NotFound is handled like an empty list: the loader is hidden and the user goes straight
        // to replenishment.
        if (getAvailableDRSs.HTTPStatusCode == System.Net.HttpStatusCode.NotFound)
        {
          ShowLoader = false;
          await AppContext.Instance.NavigationManager.NavigateTo("DRSReplenishment");
          return;
        }

        // Other faults show a message but fall through, so the selection page still opens with the
        // empty list created above.
        await AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("DRSCreateLocationViewModel_ErrSystemNotAvailable"));
      }
      else
      {
        if (!getAvailableDRSs.Value.Any())
        {
          ShowLoader = false;
          await AppContext.Instance.NavigationManager.NavigateTo("DRSReplenishment");
          return;
        }

        drsForThisDevice = getAvailableDRSs.Value;
      }

      ShowLoader = false;

      // Hands both the DRS list and the location just created to the selection page.
      var vm = new DRSSelectDRSViewModel(drsForThisDevice, locationCreated, "Recipes")
      {
      };

      await AppContext.Instance.NavigationManager.NavigateTo<DRSSelectDRSViewModel>("DRSSelectDRS", vm);

    }
  }
}
