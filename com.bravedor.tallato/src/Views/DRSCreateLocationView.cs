/*
 * Screen for creating a location, bound to DRSCreateLocationViewModel. SetupView inflates the
 * layout through the base class and caches the loader container and image. ApplyBindings then sets
 * the fonts and ties view state to the view model: the success message, the spinning loader, the
 * place name's text and error colour, and the create button's click and enabled state. The loader
 * binding depends on the fields that SetupView caches.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;

namespace com.bravedor.tallato.Views
{
    class DRSCreateLocationView : BaseView<DRSCreateLocationViewModel>
    {
        private EditText editPlaceName;
        private Button buttonCreate;
        private RelativeLayout loaderContainer;
        private ImageView loaderImage;
        public DRSCreateLocationView() : base(Resource.Layout.DRSCreateLocationView)
        {
        }


        /// <summary>
        /// Constructor called by the Xamarin runtime when it wraps an existing Java object; the
        /// handle arguments are ignored and the same layout is used.
        /// </summary>
        public DRSCreateLocationView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Resource.Layout.DRSCreateLocationView)
        {
        }

        protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.SetupView(inflater, container, savedInstanceState);

            loaderContainer = view.FindViewById<RelativeLayout>(Resource.Id.drsCreateAreaLoaderContainer);
            loaderImage = view.FindViewById<ImageView>(Resource.Id.drsCreateAreaLoaderImage);

            return view;
        }


        protected override void ApplyBindings()
        {
            base.ApplyBindings();


            ApplyFont(Resource.Id.drsCreateAreaTextDescription, (int)Settings.FontInfo.RegFontWeight);
            ApplyFont(Resource.Id.drsCreateAreaLabelPlaceName, (int)Settings.FontInfo.LightFontWeight);
            ApplyFont(Resource.Id.drsCreateAreaPlaceName, (int)Settings.FontInfo.LightFontWeight);
            ApplyFont(Resource.Id.drsCreateAreaButtonCreate, (int)Settings.FontInfo.RegFontWeight);
            ApplyFont(Resource.Id.drsCreateAreaInfoCreateAreaOk, (int)Settings.FontInfo.LightFontWeight);
            ApplyFont(Resource.Id.drsCreateAreaButtonGoToLocationSelection, (int)Settings.FontInfo.RegFontWeight);


            // The success info text shows only while ShowCreateLocation is true.
            Bindings.BindVisibilityOn(Resource.Id.drsCreateAreaInfoCreateAreaOk, ViewModel, () => ViewModel.ShowCreateLocation);


            // Converter for ShowLoader: when the value is true it starts the rotation animation
            // and shows the container, and when false it sets the container to Gone; it returns
            // the value so the binding applies it as well.
            Bindings.BindVisibilityOn(Resource.Id.drsCreateAreaLoaderContainer, ViewModel, nameof(ViewModel.ShowLoader), (v) =>
            {
                bool val = (bool)v;

                if (val)
                {
                    Android.Views.Animations.Animation animation = Android.Views.Animations.AnimationUtils.LoadAnimation(Activity, Resource.Animation.rotation);
                    loaderImage.StartAnimation(animation);
                }


                loaderContainer.Visibility = val ? ViewStates.Visible : ViewStates.Gone;
                return val;
            } );




            Bindings.BindText(Resource.Id.drsCreateAreaPlaceName, ViewModel, () => ViewModel.PlaceName);
            // The place name turns red ("#ff0000") while IsError is true and black otherwise.
            Bindings.BindTextColor(Resource.Id.drsCreateAreaPlaceName, ViewModel, nameof(ViewModel.IsError), (x) => (bool)x ? "#ff0000" : "#000000");


            // Tapping the button runs CommandCreate, and the next binding keeps the button
            // disabled whenever IsCreateEnabled is false.
            Bindings.BindClick(Resource.Id.drsCreateAreaButtonCreate, ViewModel.CommandCreate);
            Bindings.BindEnabledOn(Resource.Id.drsCreateAreaButtonCreate, ViewModel, () => ViewModel.IsCreateEnabled);
        }

        protected override void RemoveBindings()
        {
            base.RemoveBindings();
        }
    }
}
