using System;
using System.Linq.Expressions;

using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Services;
using Android.Graphics;
using AltBeaconOrg.BoundBeacon;
using com.bravedor.tallato.Services;
using Java.Lang;
using GALVEFEN.MobileFramework;

namespace com.bravedor.tallato
{
	/// <summary>
	/// Web browser video view.
	/// </summary>
	public class WebBrowserVideoView : BaseView<UrlVideoViewModel>
	{
		private WebView webView;

		/// <summary>
		/// Initializes a new instance of the <see cref="com.bravedor.tallato.WebBrowserVideoView"/> class.
		/// </summary>
		public WebBrowserVideoView () : base (Resource.Layout.ActivityWebBrowserVideo) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="com.bravedor.tallato.WebBrowserVideoView"/> class.
		/// </summary>
		public WebBrowserVideoView (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (Resource.Layout.ActivityWebBrowserVideo) {}

		/// <summary>
		/// Setups the view.
		/// </summary>
		/// <returns>The view.</returns>
		/// <param name="inflater">Inflater.</param>
		/// <param name="container">Container.</param>
		/// <param name="savedInstanceState">Saved instance state.</param>
		protected override View SetupView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var v = base.SetupView (inflater, container, savedInstanceState);

			webView = v.FindViewById<WebView> (Resource.Id.WebView);
			// JavaScript is needed so the video page's scripts can run.
			webView.Settings.JavaScriptEnabled = true;
			webView.VerticalScrollBarEnabled = true;
			// A plain WebViewClient keeps link navigation inside this WebView instead of handing
			// URLs to an external browser.
			webView.SetWebViewClient (new WebViewClient ());

			// The URL is read once at setup, so a later change to ViewModel.URL does not reload
			// the page.
			webView.LoadUrl (ViewModel.URL);

			return v;
		}


		/// <summary>
		/// Apply data bindings to current view
		/// </summary>
		protected override void ApplyBindings()
		{
		}

		/// <summary>
		/// Removes view's bindings
		/// </summary>
		protected override void RemoveBindings()
		{
		}

		protected override void Dispose(bool disposing)
		{
			// Loading a blank page stops the current page, so video and audio do not keep playing
			// after the view is gone.
			if (disposing && webView != null)
				webView.LoadUrl("about:blank");

			base.Dispose (disposing);
		}
	}
}
