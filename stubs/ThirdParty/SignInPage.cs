// Stand-in for the sign-in page of the sign-in services (Xamarin.Auth and Google sign-in): an activity
// that waits for the host command `signin EMAIL` or `cancel`.
using System;
using System.Security.Cryptography;
using System.Text;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Widget;

namespace ThirdParty
{
	public class SignInPage : Activity
	{
		internal static Action<string> Next;
		Action<string> done;
		/// <summary>The account id a service gives an e-mail address: the same on every sign-in.</summary>
		internal static string IdOf(string email) => BitConverter.ToUInt64(SHA256.HashData(Encoding.UTF8.GetBytes(email.ToLowerInvariant()))).ToString();

		protected override void OnCreate(Bundle savedInstanceState)
		{
			done = Next; Next = null;
			SetContentView(new TextView(this) { Text = "Sign in to " + Intent.GetStringExtra("service") + ": signin EMAIL or cancel" });
			Host.Commands["signin"] = e => { if (e.Length == 0) Host.Print("usage: signin EMAIL"); else Close(e); };
			Host.Commands["cancel"] = _ => Close(null);
		}
		public override void OnBackPressed() => Close(null);
		void Close(string email)
		{
			Host.Commands.Remove("signin"); Host.Commands.Remove("cancel");
			SetResult(email == null ? Result.Canceled : Result.Ok, email == null ? null : new Android.Content.Intent().PutExtra("email", email));
			Finish();
			done?.Invoke(email);
		}
	}
}
