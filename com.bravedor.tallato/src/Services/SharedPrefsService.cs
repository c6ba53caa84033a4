/*
 * Stores and reads booleans, ints and strings in the app's default Android shared preferences,
 * keyed by string. Reads return the supplied default when the key is absent. Each write or removal
 * opens its own editor and finishes it with Apply, so the in-memory value changes at once and the
 * disk write happens in the background.
 */
using System;
using Android.Content;
using GALVEFEN.Bravedor.Common;
using Android.Preferences;

namespace com.bravedor.tallato.Services
{
    class SharedPrefsService : ISharedPrefsService
    {
        ISharedPreferences preferences;

        public SharedPrefsService(Context context)
        {
            preferences = PreferenceManager.GetDefaultSharedPreferences(context);
        }

        public bool Exists(string key)
        {
            return preferences.Contains(key);
        }

        /// <summary>
        /// Android throws a ClassCastException if the key holds a value of a different type, so the
        /// default only covers missing keys.
        /// </summary>
        public bool GetBool(string key, bool defValue = false)
        {
            return preferences.GetBoolean(key, defValue);
        }

        public int GetInt(string key, int defValue = 0)
        {
            return preferences.GetInt(key, defValue);
        }

        public string GetString(string key, string defValue = null)
        {
            return preferences.GetString(key, defValue);
        }

        public void PutBoolean(string key, bool value)
        {
            var editor = preferences.Edit();
            editor.PutBoolean(key, value);
            // Apply does not block or report failure, unlike Commit, so a crash right after may
            // lose the write.
            editor.Apply();
        }

        public void PutInt(string key, int value)
        {
            var editor = preferences.Edit();
            editor.PutInt(key, value);
            editor.Apply();
        }

        public void PutString(string key, string value)
        {
            var editor = preferences.Edit();
            editor.PutString(key, value);
            editor.Apply();

        }

        public void Remove(string key)
        {
            var editor = preferences.Edit();
            editor.Remove(key);
            editor.Apply();
        }
    }
}
