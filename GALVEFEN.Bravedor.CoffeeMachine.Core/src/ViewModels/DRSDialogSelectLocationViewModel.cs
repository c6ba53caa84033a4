/*
 * Shows a dialog that lists locations, each wrapped in an item that derives a name, status text
 * and active flag. Selecting an item, asking to create a location, or cancelling each closes the
 * dialog and records the choice in ExitState. SelectedLocationInfo is set only when an item is
 * selected, so the caller reads both properties after the dialog closes.
 */
using GALVEFEN.Bravedor.Common;
using static GALVEFEN.Bravedor.Common.DRS.DRS;
using GALVEFEN.MobileFramework.MVVM;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
  public class DRSDialogSelectLocationViewModel : DialogListViewModel<DRSDialogSelectLocationViewModel.DRSLocationItemViewModel>
  {
    public ICommand CommandCreateLocation { get; set; }
    public ICommand CommandSelectLocation { get; set; }
    public DRSLocationInfo SelectedLocationInfo { get; private set; }

    public SelectLocationState ExitState { get; private set; }

    public class DRSLocationItemViewModel : ListViewModelItem
    {
      public string Name { get; private set; }
      public string Status { get; private set; }
      public bool IsActive { get; private set; }
      public DRSLocationInfo LocationInfo { get; private set; }

      public DRSLocationItemViewModel(DRSLocationInfo locationInfo)
      {
        LocationInfo = locationInfo;

        Name = locationInfo.name;

        // Having a DRS id is what makes a location active. When drsPaused is null the status is
        // still shown as active, so drsId set with drsPaused null gives the Active text with
        // IsActive true.
        if (locationInfo.drsId.HasValue)
        {
          if (locationInfo.drsPaused.HasValue)
          {
            Status = locationInfo.drsPaused.Value ? BravedorResources.GetString("DRSDialogSelectLocationViewModel_StatusPaused") : BravedorResources.GetString("DRSDialogSelectLocationViewModel_StatusActive");
          }
          else
          {
            Status = BravedorResources.GetString("DRSDialogSelectLocationViewModel_StatusActive");
          }

          IsActive = true;
        }
        else
        {
          // Without a DRS id, the paused flag is ignored entirely.
          Status = BravedorResources.GetString("DRSDialogSelectLocationViewModel_StatusInactive");
          IsActive = false;
        }
      }

      protected override void Dispose(bool disposing)
      {

      }
    }

    public DRSDialogSelectLocationViewModel(List<DRSLocationInfo> locations)
    {
      CommandCreateLocation = CreateCommand(() => OnCreateLocation());
      CommandSelectLocation = CreateCommand<DRSLocationItemViewModel>((i) => OnSelectLocation(i));

      // Items keep the order of the input list; Select on a null list throws
      // ArgumentNullException.
      this.Items = locations.Select(loc => new DRSLocationItemViewModel(loc)).ToList();
    }

    private void OnCreateLocation()
    {
      ExitState = SelectLocationState.CreateLocation;
      dismiss();
    }

    private void OnSelectLocation(DRSLocationItemViewModel selectedLocation)
    {
      // Both results are set before dismiss so the caller sees them once the dialog closes.
      SelectedLocationInfo = selectedLocation.LocationInfo;
      ExitState = SelectLocationState.SelectedLocation;
      dismiss();
    }

    public override void cancelDialog()
    {
      // Set before the base call so ExitState already reads Dismiss while the base cancellation
      // runs.
      ExitState = SelectLocationState.Dismiss;
      base.cancelDialog();
    }
  }
}
