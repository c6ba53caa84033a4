namespace GALVEFEN.MobileFramework.Services
{
	/// <summary>
	/// Service to acces the system settings
	/// </summary>
	public interface ISystemSettingsService : IService
	{
		/// <summary>
		/// Opens the bluetooth settings control panel.
		/// </summary>
		void OpenBluetoothSettings();
	}
}
