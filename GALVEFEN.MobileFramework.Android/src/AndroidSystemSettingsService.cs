/*
 * Opens the system Bluetooth settings screen on request.
 */
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Services;

using Android.Content;
using Android.App;
using Android.Provider;

namespace GALVEFEN.MobileFramework.Android
{
	public class AndroidSystemSettingsService : ISystemSettingsService
	{
		public void OpenBluetoothSettings()
		{
			var i = new Intent(Settings.ActionBluetoothSettings);
			// The start comes from the application context, not from an activity, so Android
			// requires the NewTask flag.
			i.SetFlags(ActivityFlags.NewTask);
			Application.Context.StartActivity(i);
		}
	}
}
