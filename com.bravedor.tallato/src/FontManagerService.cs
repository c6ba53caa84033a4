/*
 * Loads font files from the app assets and applies them to a TextView or Button found by id,
 * caching each loaded Typeface by file name.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace com.bravedor.tallato
{
    public class FontManagerService : IFontManagerService
    {       
        private Context context;
        private string fontDirectory;
        /// <summary>
        /// Keyed by font file name, so each font is loaded once per service instance.
        /// </summary>
        private Dictionary<string, Typeface> fontBag = new Dictionary<string, Typeface>();
        
        public FontManagerService(Context context, string fontDirectory)
        {
            this.context = context;
            this.fontDirectory = fontDirectory;
        }

        public void ApplyFont(int resourceId, View view, string fontName, TypefaceStyle style = TypefaceStyle.Normal)
        {         
            if (!this.fontBag.ContainsKey(fontName))
            {
                // The path is plain concatenation, so fontDirectory needs its trailing separator,
                // e.g. "fonts/" + "MuseoSans-300.ttf".
                var font = Typeface.CreateFromAsset(this.context.Assets, fontDirectory + fontName);
                // A font that fails to load is not cached and leaves the view unchanged.
                if (font == null)
                {
                    return;
                }

                this.fontBag[fontName] = font;
            }

            var textView = view.FindViewById<TextView>(resourceId);
            if (textView != null)
            {
                textView.SetTypeface(this.fontBag[fontName], style);
                return;
            }

            var button = view.FindViewById<Button>(resourceId);
            if (button != null)
            {
                button.SetTypeface(this.fontBag[fontName], style);
            }
        }
    }
}
