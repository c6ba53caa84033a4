// Stand-in for the Android platform: Android.Webkit. The web view requests the page it loads (nothing is
// rendered), records and prints it, and calls its clients' callbacks as a page load would.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
	public enum ClientError { Unknown = -1, HostLookup = -2, Connect = -6, Timeout = -8 }

	public abstract class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
		public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
		public bool LoadWithOverviewMode { get; set; }
		public bool UseWideViewPort { get; set; }
		public bool SupportMultipleWindows { get; private set; }
		public void SetSupportMultipleWindows(bool support) => SupportMultipleWindows = support;
	}
	class PlainWebSettings : WebSettings { }

	public class WebView : ViewGroup
	{
		public class WebViewTransport : Java.Lang.Object { public WebView WebView { get; set; } }
		WebViewClient client = new WebViewClient();
		WebChromeClient chrome;
		public WebView(Context context) : base(context) { }
		public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public WebSettings Settings { get; } = new PlainWebSettings();
		public bool VerticalScrollBarEnabled { get; set; }
		public string Url { get; private set; }
		public void SetWebViewClient(WebViewClient client) => this.client = client ?? new WebViewClient();
		public void SetWebChromeClient(WebChromeClient client) => chrome = client;
		public void LoadUrl(string url) => LoadUrl(url, null);
		public void LoadUrl(string url, IDictionary<string, string> additionalHttpHeaders)
		{
			Url = url;
			Host.Print("web view loaded " + url);
			var c = client;
			c.OnPageStarted(this, url, null);
			Fetch(url, additionalHttpHeaders).ContinueWith(_ => Host.Post(() => c.OnPageFinished(this, url)));
		}
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static async Task Fetch(string url, IDictionary<string, string> headers)
		{
			try
			{
				using var m = new HttpRequestMessage(HttpMethod.Get, url);
				foreach (var h in headers ?? new Dictionary<string, string>()) m.Headers.TryAddWithoutValidation(h.Key, h.Value);
				(await http.SendAsync(m)).Dispose();
			}
			catch (Exception) { }
		}
		/// <summary>The user follows a link on the shown page: the client may take it, else the view loads it.</summary>
		public void FollowLink(string url) { if (!client.ShouldOverrideUrlLoading(this, url)) LoadUrl(url); }
		/// <summary>The page opens a new window (window.open): the chrome client makes the view, then it loads the link.</summary>
		public void OpenWindow(string url)
		{
			var msg = new Message { Obj = new WebViewTransport() };
			msg.Target = new TransportHandler(url);
			if (chrome == null || !Settings.SupportMultipleWindows || !chrome.OnCreateWindow(this, false, true, msg)) FollowLink(url);
		}
		public void CloseWindow() => chrome?.OnCloseWindow(this);
		class TransportHandler : Handler { readonly string url; public TransportHandler(string url) { this.url = url; } public override void HandleMessage(Message msg) => ((WebViewTransport)msg.Obj).WebView?.LoadUrl(url); }
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
		public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
		public virtual void OnPageFinished(WebView view, string url) { }
		public virtual void OnReceivedError(WebView view, [GeneratedEnum] ClientError errorCode, string description, string failingUrl) { }
	}

	public class WebChromeClient : Java.Lang.Object
	{
		public virtual bool OnCreateWindow(WebView view, bool isDialog, bool isUserGesture, Message resultMsg) => false;
		public virtual void OnCloseWindow(WebView window) { }
	}
}
