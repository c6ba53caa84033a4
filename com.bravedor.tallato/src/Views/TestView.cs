/*
 * Android test screen with one button; each tap runs the view model's CommandTest and passes this
 * view as the command parameter.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using GALVEFEN.MobileFramework.Android;
using com.bravedor.tallato;

namespace com.bravedor.tallato.Views
{
    class TestView : BaseView<TestViewModel>
    {
        Button buttonTest;

        public TestView() : base(Resource.Layout.viewTest)
        {

        }

        /// <summary>
        /// The Android runtime uses this constructor to recreate the managed object; it ignores its
        /// arguments and loads the same layout.
        /// </summary>
        public TestView(IntPtr javaReference, JniHandleOwnership transfer) : base(Resource.Layout.viewTest)
        {

        }

        protected override void ApplyBindings()
        {
            base.ApplyBindings();

            buttonTest = GetView().FindViewById<Button>(Resource.Id.buttonTest);

            // The button is looked up after the base bindings run, and the handler calls the
            // command directly.
            buttonTest.Click += delegate (object s, EventArgs o)
            {
                ViewModel.CommandTest.Execute(this);
            };
        }

        protected override void RemoveBindings()
        {
            base.RemoveBindings();
        }
    }
}
