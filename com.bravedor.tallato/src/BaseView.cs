/*
 * Base fragment for a view model's screen. It inflates the layout resource given at construction
 * and builds a BindingCollection over that view. It removes those bindings when the view is set up
 * again and when the base class asks for bindings to be removed. Helpers choose a font file by
 * weight for the font manager service and put localized text on views found in the inflated
 * layout.
 */
using System;
using System.Text;

using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Services;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using HockeyApp;

namespace com.bravedor.tallato
{
    public class BaseView<T> : BaseNavigableFragment<T> where T : ViewModel
    {
        /// <summary>
        /// Layout id inflated by SetupView; the parameterless and Java-reference constructors leave
        /// it at zero, so a subclass using them needs to set it before SetupView runs.
        /// </summary>
        protected int resource;
        View view;

        public BindingCollection Bindings;
        public BaseView(int resource)
        {
            this.resource = resource;
        }

        public BaseView()
        {
        }

        public BaseView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(this.resource, container, false);

            // When SetupView runs again, such as when the view is recreated, the bindings over the
            // old view are removed before new ones are made over the new view.
            if(Bindings != null)
            {
                Bindings.RemoveBindings();
            }

            Bindings = new BindingCollection(view);

            return view;
        }

        protected override void RemoveBindings()
        {
            base.RemoveBindings();

            if(Bindings != null)
            {
                Bindings.RemoveBindings();
            }
        }

        protected Android.Views.View GetView()
        {
            return view;
        }

        /// <summary>
        /// The inflated view, already while OnCreateView runs ApplyBindings: the fragment's own
        /// View is set only after OnCreateView returns.
        /// </summary>
        public new View View
        {
            get { return base.View ?? view; }
        }

        protected void ApplyFont(int resourceId, int weight, TypefaceStyle style = TypefaceStyle.Normal)
        {
            // For example, weight 300 gives the file name "MuseoSans-300.ttf".
            string fontName = string.Format("MuseoSans-{0}.ttf", weight.ToString());
            ServiceManager.GetService<IFontManagerService>().ApplyFont(resourceId, view, fontName, TypefaceStyle.Normal);
        }

        public static void ApplyFont(Android.Views.View view, int resourceId, int weight, TypefaceStyle style = TypefaceStyle.Normal)
        {
            string fontName = string.Format("MuseoSans-{0}.ttf", weight.ToString());
            ServiceManager.GetService<IFontManagerService>().ApplyFont(resourceId, view, fontName, TypefaceStyle.Normal);
        }

        protected void ApplyFont(int resourceId, TypefaceStyle style)
        {
            // Maps the style to a weight through the static overload, using the view kept by
            // SetupView.
            ApplyFont(view, resourceId, style);
        }

        /// <summary>
        /// Bold gives weight 700, Light 300 and any other style 500.
        /// </summary>
        public static void ApplyFont(Android.Views.View view, int resourceId, TypefaceStyle style = TypefaceStyle.Normal)
        {
            ApplyFont(view, resourceId, style == TypefaceStyle.Bold ? 700 : style == TypefaceStyle.Light ? 300 : 500);
        }

        protected void ApplyText(int resourceId, string resourceTextKey)
        {
            var findView = this.view.FindViewById(resourceId);

            // The types are compared exactly, so each class needs its own branch, because Button
            // derives from TextView; any subclass of either, or any other view, gets no text.
            if (findView.GetType() == typeof(TextView))
            {
                var textView = findView as TextView;
                if (textView != null)
                {
                    textView.Text = BravedorResources.GetString(resourceTextKey);
                }
            }
            else if (findView.GetType() == typeof(Button))
            {
                var button = findView as Button;
                if (button != null)
                {
                    button.Text = BravedorResources.GetString(resourceTextKey);
                }
            }
        }
    }
}
