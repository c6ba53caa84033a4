/*
 * Dialog view model with one command that a view can bind to, which opens the device's Bluetooth
 * settings through a system settings service.
 */
using Newtonsoft.Json;
using System.Windows.Input;

using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Services;


namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class BluetoothWarningViewModel : DialogViewModelBase
    {
        public ICommand CommandOpenSettings { get; private set; }

        public BluetoothWarningViewModel()
        {
            this.CommandOpenSettings = CreateCommand(() => OpenSettings());
        }

        public void OpenSettings()
        {
            // The service is looked up on every call rather than kept in a field.
            var systemSettingsService = ServiceManager.GetService<ISystemSettingsService>();
            systemSettingsService.OpenBluetoothSettings();
        }
    }
}
