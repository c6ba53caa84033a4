using GALVEFEN.Bravedor.CoffeeMachine.Core;

namespace com.bravedor.tallato
{
    /// <summary>
    /// Machine status page: name, connection, status, alarms and last coffee, with the connect,
    /// power, quick brew, descaling, rinse, help and skip actions.
    /// </summary>
    public class MachineStatusView : BaseView<MachineStatusViewModel>
    {
        public MachineStatusView() : base(Resource.Layout.rem_machine_status_view)
        {
        }

        protected override void ApplyBindings()
        {
            base.ApplyBindings();

            ApplyFont(Resource.Id.msview_text_name, 700);
            ApplyFont(Resource.Id.msview_text_status, 300);
            ApplyFont(Resource.Id.msview_text_lastcoffee, 300);

            var manager = ViewModel.MachineManager;
            Bindings.BindText(Resource.Id.msview_text_name, ViewModel, () => ViewModel.MachineName);
            Bindings.BindText(Resource.Id.msview_text_connection, manager, () => manager.ConnectionDescription);
            Bindings.BindText(Resource.Id.msview_text_status, manager, () => manager.StatusDescription);
            Bindings.BindText(Resource.Id.msview_text_alarms, manager, () => manager.AlarmsDescription);
            Bindings.BindText(Resource.Id.msview_text_lastcoffee, ViewModel, () => ViewModel.LastCoffeeDateText);

            // Connected-only actions follow IsConnected; search is offered while not connected.
            Bindings.BindVisibilityOn(Resource.Id.msview_text_status, ViewModel, () => ViewModel.IsConnected);
            Bindings.BindVisibilityOff(Resource.Id.msview_btn_connect, ViewModel, () => ViewModel.IsConnected);
            Bindings.BindVisibilityOn(Resource.Id.msview_btn_power, ViewModel, () => ViewModel.IsConnected);
            Bindings.BindVisibilityOn(Resource.Id.msview_btn_disconnect, ViewModel, () => ViewModel.IsConnected);
            Bindings.BindEnabledOn(Resource.Id.msview_btn_quickbrew, ViewModel, () => ViewModel.IsConnected);
            Bindings.BindEnabledOn(Resource.Id.msview_btn_descaling, ViewModel, () => ViewModel.IsConnected);
            Bindings.BindVisibilityOn(Resource.Id.msview_btn_rinse, ViewModel, () => ViewModel.CanRinse);
            Bindings.BindVisibilityOn(Resource.Id.msview_btn_skip, ViewModel, () => ViewModel.CanSkip);
            Bindings.BindVisibilityOn(Resource.Id.msview_capsule_error, ViewModel, () => ViewModel.VisibilityCapsuleError);

            Bindings.BindClick(Resource.Id.msview_btn_connect, ViewModel.CommandConnect);
            Bindings.BindClick(Resource.Id.msview_btn_power, ViewModel.CommandToggleOnOff);
            Bindings.BindClick(Resource.Id.msview_btn_quickbrew, ViewModel.CommandQuickBrew);
            Bindings.BindClick(Resource.Id.msview_btn_descaling, ViewModel.CommandDecalcify);
            Bindings.BindClick(Resource.Id.msview_btn_rinse, ViewModel.CommandRinse);
            Bindings.BindClick(Resource.Id.msview_btn_troubleshooting, ViewModel.GoToTroubleshooting);
            Bindings.BindClick(Resource.Id.msview_btn_manual, ViewModel.CommandShowManual);
            Bindings.BindClick(Resource.Id.msview_btn_walkthrough, ViewModel.CommandWalkthrough);
            Bindings.BindClick(Resource.Id.msview_btn_disconnect, ViewModel.CommandDisconnect);
            Bindings.BindClick(Resource.Id.msview_btn_skip, ViewModel.CommandSkip);
            Bindings.BindClick(Resource.Id.msview_capsule_error, ViewModel.HidePanelErrorCapsule);
        }
    }
}
