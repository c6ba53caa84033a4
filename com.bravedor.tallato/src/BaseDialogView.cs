namespace com.bravedor.tallato
{
    /// <summary>
    /// Base class for views that are going to be used as dialogs
    /// </summary>
    public abstract class BaseDialogView<T> : GALVEFEN.MobileFramework.Android.BaseDialogFragment<T> where T : GALVEFEN.MobileFramework.MVVM.DialogViewModelBase
    {
        /// <summary>
        /// Loads the MuseoSans face for the given weight, e.g. 300 gives "MuseoSans-300.ttf", and
        /// applies it to the view with that id.
        /// </summary>
        public static void ApplyFont(Android.Views.View view, int resourceId, int weight, Android.Graphics.TypefaceStyle style = Android.Graphics.TypefaceStyle.Normal)
        {
            string fontName = "MuseoSans-" + weight.ToString() + ".ttf";
            var fontService = GALVEFEN.MobileFramework.Services.ServiceManager.GetService<IFontManagerService>();
            fontService.ApplyFont(resourceId, view, fontName);
        }
    }
}
