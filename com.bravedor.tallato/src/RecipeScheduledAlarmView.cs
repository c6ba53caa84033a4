/*
 * SetupView builds the layout through the base class, then starts the logo rotation and sets the
 * fonts. ApplyBindings links the same two text views to the view model, so the resource ids in
 * both methods have to match.
 */
using GALVEFEN.MobileFramework.Android;
using Android.Views;
using Android.OS;
using Android.Views.Animations;
using Android.Widget;
using System;
using GALVEFEN.MobileFramework.Services;
using GALVEFEN.Bravedor.CoffeeMachine.Core;

namespace com.bravedor.tallato
{
    /// <summary>
    /// Waiting screen for a scheduled recipe, with a spinning logo, the bound time and the recipe name.
    /// </summary>
    public class RecipeScheduledAlarmView : BaseView<RecipesScheduledAlarmViewModel>
    {
        /// <summary>
        /// Stays null when no activity was attached during setup.
        /// </summary>
        ImageView spinImage;

        public RecipeScheduledAlarmView() :
            base(Resource.Layout.RecipeScheduledAlarmView)
        {
        }

        /// <summary>
        /// Used when the runtime recreates the view from a Java handle; both arguments are ignored
        /// and the same layout is used as in the default constructor.
        /// </summary>
        public RecipeScheduledAlarmView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) :
            base(Resource.Layout.RecipeScheduledAlarmView)
        {
        }

        protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View root = base.SetupView(inflater, container, savedInstanceState);
            // The animation loader needs the activity, so without an attached activity the logo
            // does not spin.
            if (Activity != null)
            {
                Animation rotation = AnimationUtils.LoadAnimation(Activity, Resource.Animation.rotation_12sec);
                spinImage = root.FindViewById<ImageView>(Resource.Id.main_view_spin_bravedor);
                spinImage.StartAnimation(rotation);
            }
                        

            // apply font
            ServiceManager.GetService<IFontManagerService>().ApplyFont(Resource.Id.scheduled_recipe_host, root, "MuseoSans-100.ttf");
            // The time uses the thinner 100 weight and the recipe message the 300 weight.
            ServiceManager.GetService<IFontManagerService>().ApplyFont(Resource.Id.scheduled_recipe_host_message, root, "MuseoSans-300.ttf");
            return root;
        }

        protected override void ApplyBindings()
        {
            // This binds the scheduled time text to ViewModel.Time and the message to ViewModel.Name.
            Bindings.BindText(Resource.Id.scheduled_recipe_host, this.ViewModel, () => this.ViewModel.Time);
            Bindings.BindText(Resource.Id.scheduled_recipe_host_message, this.ViewModel, () => this.ViewModel.Name);
        }
    }
}
