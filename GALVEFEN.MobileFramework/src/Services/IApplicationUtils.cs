using System.Threading.Tasks;

namespace GALVEFEN.MobileFramework.Services
{
	/// <summary>
	/// Enumerations for type of application and platform type
	/// </summary>
	public enum AppPlatform
	{
		/// <summary>
		/// Android phone device
		/// </summary>
		PhoneAndroid,
        
        /// <summary>
        /// IOS phone device
        /// </summary>
		PhoneIOS,

        /// <summary>
        /// Android tablet device
        /// </summary>
		TabletAndroid,

        /// <summary>
        /// IOS tablet device
        /// </summary>
		TabletIOS,

        /// <summary>
        /// Android device, phone or tablet
        /// </summary>
		Android,

        /// <summary>
        /// IOS device, phone or tablet
        /// </summary>
		iOS,
		IPhone = iOS
	}
    
	/// <summary>
	/// Application general utility
	/// </summary>
	public interface IApplicationUtils : IService
	{
		/// <summary>
		/// Exits from the application and terminates it.
		/// </summary>
		void Exit();
        
        
		#region Multithreading
        
		/// <summary>
		/// Gets the UI thread scheduler.
		/// </summary>
		/// <value>The UI thread scheduler.</value>
		/// It allows you to marshal back on to the UI thread.
		TaskScheduler UiThreadScheduler { get; }
		#endregion

        /// <summary>
        /// Navigates to URL.
        /// </summary>
        /// <param name="url">The URL of navigation</param>
        void NavigateToURL(string url);

        /// <summary>
        /// Gets the Mac address of the mobile device.
        /// </summary>
        /// <returns></returns>
        string GetMacAddress();

        /// <summary>
        /// Gets the current platform of the running app.
        /// </summary>
        /// <returns></returns>
        AppPlatform GetPlatform();
	}
}
