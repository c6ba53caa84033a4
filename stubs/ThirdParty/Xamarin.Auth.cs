// Stand-in for Xamarin.Auth: OAuth authenticators whose sign-in page (ThirdParty.SignInPage) waits for the
// host, accounts kept in a file of the app-data folder, and profile requests answered for the signed-in account.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;
using ThirdParty;

namespace Xamarin.Auth
{
	public class Account
	{
		public string Username { get; set; }
		public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();
	}

	public class AuthenticatorCompletedEventArgs : EventArgs
	{
		public AuthenticatorCompletedEventArgs(Account account) { Account = account; }
		public Account Account { get; }
		public bool IsAuthenticated => Account != null;
	}
	public class AuthenticatorErrorEventArgs : EventArgs { public string Message { get; set; } }

	public abstract class Authenticator
	{
		readonly Uri authorizeUrl;
		protected Authenticator(Uri authorizeUrl) { this.authorizeUrl = authorizeUrl; }
		public bool AllowCancel { get; set; }
		public bool ShowUIErrors { get; set; }
		public event EventHandler<AuthenticatorCompletedEventArgs> Completed;
		public event EventHandler<AuthenticatorErrorEventArgs> Error;
		/// <summary>The sign-in page; it completes with the account of the e-mail given, or with none when cancelled.</summary>
		public Intent GetUI(Context context)
		{
			SignInPage.Next = email => Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(email == null ? null
				: new Account { Username = email, Properties = { ["id"] = SignInPage.IdOf(email) } }));
			return new Intent(context, typeof(SignInPage)).PutExtra("service", authorizeUrl.Host);
		}
	}

	public class OAuth1Authenticator : Authenticator
	{
		public OAuth1Authenticator(string consumerKey, string consumerSecret, Uri requestTokenUrl, Uri authorizeUrl, Uri accessTokenUrl, Uri callbackUrl,
			Func<IDictionary<string, string>, Task<string>> getUsernameAsync = null) : base(authorizeUrl) { }
	}

	public class OAuth2Authenticator : Authenticator
	{
		public OAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl,
			Func<IDictionary<string, string>, Task<string>> getUsernameAsync = null) : base(authorizeUrl) { }
		public OAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl, Uri accessTokenUrl,
			Func<IDictionary<string, string>, Task<string>> getUsernameAsync = null) : base(authorizeUrl) { }
	}

	/// <summary>Accounts by service, kept in accounts.json of the app-data folder.</summary>
	public class AccountStore
	{
		static string File => Path.Combine(Host.DataDir, "accounts.json");
		AccountStore() { }
		public static AccountStore Create(Context context) => new AccountStore();
		static Dictionary<string, List<Account>> Load() => System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, List<Account>>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, List<Account>>();
		static void Change(string serviceId, Action<List<Account>> change)
		{
			var all = Load();
			if (!all.TryGetValue(serviceId, out var list)) all[serviceId] = list = new List<Account>();
			change(list);
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(all));
		}
		public IEnumerable<Account> FindAccountsForService(string serviceId) => Load().TryGetValue(serviceId, out var list) ? list : Enumerable.Empty<Account>();
		public void Save(Account account, string serviceId) => Change(serviceId, l => { l.RemoveAll(a => a.Username == account.Username); l.Add(account); });
		public void Delete(Account account, string serviceId) => Change(serviceId, l => l.RemoveAll(a => a.Username == account.Username));
	}

	public class Response
	{
		readonly string text;
		internal Response(string text) { this.text = text; }
		public string GetResponseText() => text;
	}

	/// <summary>A request to a service's profile endpoint: it answers the account's id and e-mail (and the id as profile.guid).</summary>
	public class Request
	{
		readonly Account account;
		public Request(string method, Uri url, IDictionary<string, string> parameters = null, Account account = null) { this.account = account; }
		public Task<Response> GetResponseAsync() => Task.Run(() =>
		{
			if (account == null) throw new InvalidOperationException("401 Unauthorized: no account");
			var id = account.Properties["id"];
			return new Response(JsonSerializer.Serialize(new { id, email = account.Username, profile = new { guid = id } }));
		});
	}
	public class OAuth1Request : Request { public OAuth1Request(string method, Uri url, IDictionary<string, string> parameters, Account account) : base(method, url, parameters, account) { } }
	public class OAuth2Request : Request { public OAuth2Request(string method, Uri url, IDictionary<string, string> parameters, Account account) : base(method, url, parameters, account) { } }
}
