/*
 * Page that shows the view model's URL in a WebView. After the base bindings run, ApplyBindings
 * finds the WebView, enables JavaScript, lets wide pages fit the screen width and loads the URL.
 */
using System;

using Android.App;
using Android.OS;
using Android.Webkit;

using GALVEFEN.MobileFramework.Android;

namespace com.bravedor.tallato
{
    public class PrivacyView : BaseView<GALVEFEN.Bravedor.CoffeeMachine.Core.WebPrivacyViewModel>
    {
        private WebView webView;

        public PrivacyView() : base(Resource.Layout.page_web_privacy)
        {
        }

        /// <summary>
        /// Constructor for an existing Java handle. It uses the same layout as the parameterless
        /// constructor.
        /// </summary>
        public PrivacyView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Resource.Layout.page_web_privacy)
        {

        }

        protected override void ApplyBindings()
        {
            base.ApplyBindings();
            this.webView = this.GetView().FindViewById<WebView>(Resource.Id.webView);
            var webSettings = this.webView.Settings;
            webSettings.JavaScriptEnabled = true;
            webSettings.LoadWithOverviewMode = true;
            webSettings.UseWideViewPort = true;
            this.webView.VerticalScrollBarEnabled = true;
            // ViewModel.URL is read once, when bindings are applied.
            this.webView.LoadUrl(this.ViewModel.URL);
        }

        private class PrivacyWebViewClient : WebViewClient
        {
        }
    }
}
