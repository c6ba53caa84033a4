/*
 * Turns an Android string resource id into its localized text, or into a "#id" marker when no
 * usable text is found.
 */
using System;
using Android.Content;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Services;

namespace com.bravedor.tallato.Services
{
    class TranslatorService : ITranslatorService
    {
        private Context _context;

        public TranslatorService(Context context)
        {
            _context = context;
        }

        public string TranslateFromResourceId(int id)
        {
            if (_context != null)
            {
                var translated = _context.Resources.GetString(id);
                if (!String.IsNullOrWhiteSpace(translated))
                {
                    return translated;
                }
            }

            // Reached when there is no context or the resource text is empty or whitespace; for
            // example, id 42 yields "#42".
            return $"#{id}";
        }
    }
}
