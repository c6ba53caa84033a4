/*
 * Shows a replenishment web page inside the fragment and reports how the page flow ends to the
 * view model. ApplyBindings builds a WebView with JavaScript and multiple windows enabled,
 * attaches both clients, loads ViewModel.URL with a bearer Authorization header, and adds the view
 * to the container. The page client checks every finished URL and fires CommandCancel or
 * CommandDone at most once per client instance. The chrome client answers new-window requests by
 * stacking another WebView with the same setup on the container, and removes it again when the
 * page closes it.
 */
using System;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using GALVEFEN.Bravedor.Common;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using GALVEFEN.MobileFramework.MVVM;
using System.Linq.Expressions;
using GALVEFEN.MobileFramework.Android;
using Android.Webkit;
using System.Linq;
using Object = Java.Lang.Object;

namespace com.bravedor.tallato.Views
{
	public class DRSReplenishmentWebView : BaseView<DRSReplenishmentWebViewModel>
	{
		public DRSReplenishmentWebView(): base(Resource.Layout.DRSReplenishmentWebView)
		{

		}

		public DRSReplenishmentWebView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Resource.Layout.DRSReplenishmentWebView)
		{

		}

		protected override void ApplyBindings()
		{
			base.ApplyBindings();

			// Receives the main WebView and every popup; OnCloseWindow counts its children.
			RelativeLayout parentContainer = GetView().FindViewById<RelativeLayout>(Resource.Id.replenishmentParentContainer);

			// Built on the activity, like the popup views created in the chrome client, so the page
			// can show dialogs and dropdowns.
			WebView webView = new WebView(Activity);

			WebSettings webSettings = webView.Settings;
			webSettings.JavaScriptEnabled = true;
			// Together with SetSupportMultipleWindows below, window-opening requests reach
			// ReplenishmentWebChromeClient.OnCreateWindow instead of loading in this view.
			webSettings.JavaScriptCanOpenWindowsAutomatically = true;

			webView.VerticalScrollBarEnabled = true;
			webView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

			webSettings.SetSupportMultipleWindows(true);

			webView.SetWebChromeClient(new ReplenishmentWebChromeClient(Activity, ViewModel, parentContainer));
			webView.SetWebViewClient(new ReplenishmentWebViewClient(ViewModel));
			var headers = new Dictionary<string, string>();
			// The token is the logged user's BravedorUserID, sent with this LoadUrl request.
			headers.Add ("Authorization", "Bearer " + AppContext.Instance.LoggedUser.BravedorUserID);
			webView.LoadUrl(ViewModel.URL, headers);

			parentContainer.AddView(webView);
		}

		private class ReplenishmentWebViewClient : WebViewClient
		{
			private DRSReplenishmentWebViewModel viewModel;
			/// <summary>
			/// Lets only the first matching finished page fire a command, so later loads that match
			/// again are ignored.
			/// </summary>
			private bool isFirstTime;

			public ReplenishmentWebViewClient(DRSReplenishmentWebViewModel viewModel)
			{
				this.viewModel = viewModel;
				this.isFirstTime = true;
			}

			public override void OnPageFinished(WebView view, string url)
			{
				Console.WriteLine("DRSWebView: " + url);
				base.OnPageFinished(view, url);
				// The error check runs first, so a callback URL that carries error_description,
				// such as BaseCallbackURL plus "?error_description=x", cancels rather than
				// completes.
				if (url.Contains("error_description") && isFirstTime)
				{
					isFirstTime = false;
					this.viewModel.CommandCancel.Execute(null);
					return;
				}
				else if (url.StartsWith(viewModel.BaseCallbackURL) && isFirstTime)
				{
					isFirstTime = false;
					this.viewModel.CommandDone.Execute(null);
					return;
				}
			}
		}

		private class ReplenishmentWebChromeClient : WebChromeClient
		{
			private Context context;
			private DRSReplenishmentWebViewModel viewModel;
			private RelativeLayout container;

			public ReplenishmentWebChromeClient(Context context, DRSReplenishmentWebViewModel viewModel, RelativeLayout container)
			{
				this.context = context;
				this.viewModel = viewModel;
				this.container = container;
			}

			public override bool OnCreateWindow(WebView view, bool isDialog, bool isUserGesture, Message resultMsg)
			{
				// The popup gets a fresh page client with its own first-time flag, so reaching the
				// callback inside a popup also ends the flow. It also reuses this chrome client,
				// so nested popups stack the same way.
				WebView newWebView = new WebView(context);
				WebSettings popupWebSettings = newWebView.Settings;

				popupWebSettings.JavaScriptEnabled = true;
				popupWebSettings.JavaScriptCanOpenWindowsAutomatically = true;

				newWebView.VerticalScrollBarEnabled = true;
				newWebView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

				newWebView.SetWebViewClient(new ReplenishmentWebViewClient(viewModel));
				newWebView.SetWebChromeClient(this);

				// Added after the existing children, so the full-size popup covers the views
				// beneath it.
				container.AddView(newWebView);

				WebView.WebViewTransport transport = (WebView.WebViewTransport)resultMsg.Obj;
				transport.WebView = newWebView;
				// The new view must be set on the transport before the message is sent, so the
				// engine loads the popup content into it; returning true reports that the window
				// was created.
				resultMsg.SendToTarget();
				return true;
			}

			public override void OnCloseWindow(WebView window)
			{
				// Keeps at least one child, so a close request is ignored while only one view is
				// in the container.
				if(container.ChildCount > 1) {
					container.RemoveView(window);
				}
			}
		}
	}
}
