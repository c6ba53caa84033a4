using System;

using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework;

namespace com.bravedor.tallato
{
    /// <summary>
    /// Embedded browser for the shop page; the URL is read once from the view model when the view
    /// is set up.
    /// </summary>
    public class WebBrowserShopView : BaseView<URLShopViewModel>
	{
		private Android.Webkit.WebView webView;

		public WebBrowserShopView() : base(Resource.Layout.WebBrowser)
		{
		}

		public WebBrowserShopView(IntPtr javaReference, JniHandleOwnership transfer) : base(Resource.Layout.WebBrowser)
		{
		}

		protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) 
		{
			var view = base.SetupView(inflater, container, savedInstanceState);

			this.webView = view.FindViewById<WebView>(Resource.Id.webViewBrowser);

			// JavaScript is turned on because the loaded page may need scripts.
			this.webView.Settings.JavaScriptEnabled = true;
			this.webView.VerticalScrollBarEnabled = true;
			// A plain WebViewClient keeps link navigation inside this WebView instead of handing
			// it to an external browser.
			this.webView.SetWebViewClient(new WebViewClient());

			this.webView.LoadUrl(this.ViewModel.URL);

			return view;
		}

		protected override void ApplyBindings() {}

		protected override void RemoveBindings() {}
	}
}
