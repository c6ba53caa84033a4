/*
 * Keeps registration page navigation inside the WebView, and runs the view model's close command
 * once a page finishes loading at the view model's closing address. The closing address is read
 * from the view model only when the client is built. A flag stops the command from running again
 * after it has executed.
 */
namespace com.bravedor.tallato
{
    using System.Linq.Expressions;

    using Android.Animation;
    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.Runtime;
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

    /// <summary>
    /// Web view client that closes the registration page when the closing address is reached.
    /// </summary>
    public class HelloWebViewClient : WebViewClient
    {
        WebViewRegisterViewModel vm;

        private string URL_CLOSING;

        private bool isFirstTime;


        public HelloWebViewClient(WebViewRegisterViewModel viewModel)
        {
            this.vm = viewModel;
            URL_CLOSING = vm.URL_CLOSE_WEB_PAGE;
            isFirstTime = true;
        }

        /// <summary>
        /// Loads every requested address in this same WebView, and returns true so the navigation
        /// is handled only here.
        /// </summary>
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            view.LoadUrl(url);
            return true;
        }

        public override void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
            base.OnPageStarted(view, url, favicon);
        }

        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);

            // The finished address must match the closing address exactly as a string.
            if (url == URL_CLOSING && isFirstTime)
            {
                CloseWebView();
            }
        }

        public override void OnReceivedError(WebView view, [GeneratedEnum] ClientError errorCode, string description, string failingUrl)
        {
            base.OnReceivedError(view, errorCode, description, failingUrl);
        }

        private void CloseWebView()
        {
            if(vm != null && vm.CloseWebView.CanExecute(null))
            {
                // The flag is cleared only when the command can run, so a refused attempt is tried
                // again on the next finish at the closing address.
                isFirstTime = false;
                vm.CloseWebView.Execute(null);
            }
        }
    }
}
