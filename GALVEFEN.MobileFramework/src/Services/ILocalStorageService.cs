namespace GALVEFEN.MobileFramework.Services
{
	/// <summary>
	/// Local storage service.
	/// </summary>
	public interface ILocalStorageService : IService
	{
        #region Properties

		/// <summary>
		/// Returns true if settings exoist for the specefied parameter settingKey.
		/// </summary>
		/// <returns><c>true</c>, if setting was existed, <c>false</c> otherwise.</returns>
		/// <param name="settingKey">Name of the setting.</param>
		bool ExistSetting(string settingKey);
        
		#endregion
        
		#region Methods
		/// <summary>
		/// Gets the setting.
		/// </summary>
		/// <returns>Returns the string stored with the settingKey key</returns>
		/// <param name="settingKey">Name of the setting</param>
		string GetSetting(string settingKey);
        
		/// <summary>
		/// Adds the setting.
		/// </summary>
		/// <param name="settingKey">Name of the setting</param>
		/// <param name="settingValue">Value of the setting</param>
		void SetSetting(string settingKey, string settingValue);
        
        
		/// <summary>
		/// Removes the setting.
		/// </summary>
		/// <param name="settingKey">Name of the setting</param>
		void RemoveSetting(string settingKey);

		/// <summary>
		/// Deletes all stored settings
		/// </summary>
		void Clear();
		#endregion
	}
}
