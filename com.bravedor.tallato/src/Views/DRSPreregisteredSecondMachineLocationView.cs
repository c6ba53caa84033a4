/*
 * Form screen for naming a second location. A text field is bound to PlaceName, and a create
 * button runs CommandCreateSecondLocation. The button is enabled only while the view model's
 * IsCreateEnabled is true. ApplyBindings sets fonts and localized texts, gives the input field a
 * localized hint and hides the soft keyboard before binding. SetupView and RemoveBindings only
 * call the base.
 */
using System;
using com.bravedor.tallato;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

/* Warning: This comment is part of the designer and should not be removed! 
@model com.bravedor.tallato.Views.DRSPreregisteredSecondMachineLocationView
@using System.Linq.Expressions
 */
namespace com.bravedor.tallato.Views
{
    public class DRSPreregisteredSecondMachineLocationView : BaseView<DRSPreregisteredSecondMachineLocationViewModel>
    {
        public DRSPreregisteredSecondMachineLocationView() : base(Resource.Layout.DRSPreregisteredSecondMachineLocationView)
        {
            // Empty
        }
        
        /// <summary>
        /// Framework constructor. It ignores the handle arguments and uses the same layout as the
        /// default constructor.
        /// </summary>
        public DRSPreregisteredSecondMachineLocationView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Resource.Layout.DRSPreregisteredSecondMachineLocationView)
        {
            // Empty
        }

        protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Adds nothing to the base setup; the view it returns is the one that GetView and the
            // bindings in ApplyBindings work on.
            return base.SetupView(inflater, container, savedInstanceState);
        }

        protected override void ApplyBindings()
        {
            base.ApplyBindings();

            // Model: ((R.id.message1, Bold), (R.id.locationNameTitle, Medium), (R.id.locationNameLabel, Medium), (R.id.createButton, Bold))
            ApplyFont(Resource.Id.message1, 700, TypefaceStyle.Normal);
            ApplyFont(Resource.Id.locationNameTitle, 500, TypefaceStyle.Normal);
            ApplyFont(Resource.Id.locationNameLabel, 500, TypefaceStyle.Normal);
            ApplyFont(Resource.Id.createButton, 700, TypefaceStyle.Normal);

            // Model: ((0, R.id.message1, DRS_Preregistered_Second_Machine_Great), (0, R.id.locationNameTitle, DRS_Preregistered_Second_Machine_Message), (0, R.id.createButton, DRS_Preregistered_Second_Machine_Create))
            ApplyText(Resource.Id.message1, "DRS_Preregistered_Second_Machine_Great");
            ApplyText(Resource.Id.locationNameTitle, "DRS_Preregistered_Second_Machine_Message");
            ApplyText(Resource.Id.createButton, "DRS_Preregistered_Second_Machine_Create");

            // Model: ((0, R.id.name, DRS_Preregistered_Second_Machine_Input))
            var editText = GetView().FindViewById<EditText>(Resource.Id.name);
            // Only the hint is localized here, from the key in the model line above. The field's
            // text itself comes from the PlaceName binding below.
            editText.Hint = BravedorResources.GetString("DRS_Preregistered_Second_Machine_Input");
            ((InputMethodManager)Activity.GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(editText.WindowToken, 0);
            
            // Ties the name field to the view model's PlaceName, the value that the create command
            // and IsCreateEnabled work from on the view-model side.
            Bindings.BindText<DRSPreregisteredSecondMachineLocationViewModel>(Resource.Id.name, ViewModel, v => v.PlaceName);
            Bindings.BindClick(Resource.Id.createButton, ViewModel.CommandCreateSecondLocation);
            // The button's enabled state follows IsCreateEnabled. The click binding above can
            // therefore fire only while the view model allows creation, for example not while the
            // name is empty if the view model defines it that way.
            Bindings.BindEnabledOn<DRSPreregisteredSecondMachineLocationViewModel>(Resource.Id.createButton, ViewModel, p => p.IsCreateEnabled);
        }

        protected override void RemoveBindings()
        {
            base.RemoveBindings();
        }
    }
}
