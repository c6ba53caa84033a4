namespace GALVEFEN.Bravedor.Common {
    using GALVEFEN.MobileFramework.Services;

    /// <summary>
    /// Service interface for work with shared preferences (EncryptedPreferences)
    /// </summary>
    public interface ISharedPrefsService : IService {
        /// <summary>
        /// Writes a int value to Shared Preferences.
        /// </summary>
        /// <param name="key">the key for value.</param>
        /// <param name="value">the int value.</param>
        void PutInt(string key, int value);

        /// <summary>
        /// Writes a String value to Shared Preferences.
        /// </summary>
        /// <param name="key">the key for value.</param>
        /// <param name="value">the string value.</param>
        void PutString(string key, string value);

        /// <summary>
        /// Writes a bool value to Shared Preferences.
        /// </summary>
        /// <param name="key">the key for value.</param>
        /// <param name="value">the bool value.</param>
        void PutBoolean(string key, bool value);

        /// <summary>
        /// Check either shared prefs exists a value of the key.
        /// </summary>
        /// <param name="key">the key for value.</param>
        /// <returns>true if exists the value of the key, otherwise return false.</returns>
        bool Exists(string key);

        /// <summary>
        /// Retrieves a integer value from shared preferences, if it exists.
        /// </summary>
        /// <param name="key">the key for value.</param>
        /// <param name="defValue">the default value the method should return if no mapping for key exists.</param>
        /// <returns>value for the given key if it exists or the provided default value</returns>
        int GetInt(string key, int defValue = 0);

        /// <summary>
        /// Retrieves a String value from shared preferences, if it exists.
        /// </summary>
        /// <param name="key">the key for value.</param>
        /// <param name="defValue">the default value the method should return if no mapping for key exists.</param>
        /// <returns>value for the given key if it exists or the provided default value</returns>
        string GetString(string key, string defValue = null);

        /// <summary>
        /// Retrieves a bool value from shared preferences, if it exists.
        /// </summary>
        /// <param name="key">the key for value.</param>
        /// <param name="defValue">the default value the method should return if no mapping for key exists.</param>
        /// <returns>value for the given key if it exists or the provided default value</returns>
        bool GetBool(string key, bool defValue = false);

        /// <summary>
        /// Removes a value from shared preferences.
        /// </summary>
        /// <param name="key">the key for value.</param>
        void Remove(string key);
    }
}
