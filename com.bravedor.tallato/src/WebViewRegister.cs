namespace com.bravedor.tallato
{
    using System;
    using System.Linq.Expressions;

    using Android.Animation;
    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.Support.V7;
    using Android.Support.V7.Widget;
    using Android.Text;
    using Android.Text.Style;
    using Android.Util;
    using Android.Views;
    using Android.Widget;
    using Android.Webkit;

    using GALVEFEN.MobileFramework.Android;
    using GALVEFEN.MobileFramework.MVVM;

    using GALVEFEN.Bravedor.Common;
    using GALVEFEN.Bravedor.CoffeeMachine.Core;

    using Input = Android.Views.Input;

    using Refractored.PagerSlidingTabStrip;
    using RoundedBitmapDisplay;

    using Tools = Android.Util;
    using Java.Lang;
    using Android.Net.Http;

    /// <summary>
    /// Registration web view.
    /// </summary>
    public class WebViewRegister : BaseView<WebViewRegisterViewModel>
    {
        /// <summary>
        /// Created from the layout in ApplyBindings, not in SetupView.
        /// </summary>
        private WebView webViewTest;




        /// <summary>
        /// Initializes a new instance of the <see cref="WebViewRegister"/> class.
        /// </summary>
        public WebViewRegister() : base(Resource.Layout.WebViewRegister)
        {
        }

        /// <summary>
        /// Constructor required by the runtime of Android
        /// </summary>
        /// <param name="javaReference">Reference to the Java object that is created on native/interop layer.</param>
        /// <param name="transfer">Reference handling in interop layer</param>
        public WebViewRegister(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(Resource.Layout.WebViewRegister)
        {
        }

        /// <summary>
        /// Runs each time bindings are applied, so the register page loads again on each pass.
        /// </summary>
        protected override void ApplyBindings()
        {
            base.ApplyBindings();



            // The view must already be inflated when this runs.
            this.webViewTest = this.GetView().FindViewById<WebView>(Resource.Id.webView1);
                // The registration page needs scripts to run.
                this.webViewTest.Settings.JavaScriptEnabled = true;
            this.webViewTest.VerticalScrollBarEnabled = true;


            // The client keeps this view model to close the page when the closing address loads.
            HelloWebViewClient webViewclient1 = new HelloWebViewClient(ViewModel);

            // Must be set before loading, or the first navigation can leave the WebView.
            this.webViewTest.SetWebViewClient(webViewclient1);


            this.webViewTest.LoadUrl(ViewModel.URL_REGISTER_PAGE);
        }



    }
}
