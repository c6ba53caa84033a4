// Stand-in for Google Play Services sign-in (Android.Gms.*): the sign-in intent opens ThirdParty.SignInPage,
// whose result gives the account of the e-mail the host signed in with.
using Android.Content;
using Android.Support.V4.App;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common;
using ThirdParty;

namespace Android.Gms.Common { public class ConnectionResult : Java.Lang.Object { } }

namespace Android.Gms.Common.Apis
{
	public class Api : Java.Lang.Object { }
	public class GoogleApiClient : Java.Lang.Object
	{
		public interface IOnConnectionFailedListener { void OnConnectionFailed(ConnectionResult result); }
		public class Builder : Java.Lang.Object
		{
			public Builder(Context context) { }
			public Builder EnableAutoManage(FragmentActivity activity, IOnConnectionFailedListener listener) => this;
			public Builder AddApi(Api api, Java.Lang.Object options) => this;
			public GoogleApiClient Build() => new GoogleApiClient();
		}
	}
}

namespace Android.Gms.Auth.Api
{
	public static class Auth
	{
		public static readonly Common.Apis.Api GOOGLE_SIGN_IN_API = new Common.Apis.Api();
		public static IGoogleSignInApi GoogleSignInApi { get; } = new SignInApi();
		class SignInApi : IGoogleSignInApi
		{
			public Intent GetSignInIntent(Common.Apis.GoogleApiClient client) => new Intent(Android.App.Application.Context, typeof(SignInPage)).PutExtra("service", "Google");
			public GoogleSignInResult GetSignInResultFromIntent(Intent data)
			{
				var email = data?.GetStringExtra("email");
				return new GoogleSignInResult { SignInAccount = email == null ? null : new GoogleSignInAccount { Email = email, Id = SignInPage.IdOf(email) } };
			}
		}
	}
}

namespace Android.Gms.Auth.Api.SignIn
{
	public interface IGoogleSignInApi
	{
		Intent GetSignInIntent(Common.Apis.GoogleApiClient client);
		GoogleSignInResult GetSignInResultFromIntent(Intent data);
	}
	public class GoogleSignInAccount : Java.Lang.Object { public string Email { get; internal set; } public string Id { get; internal set; } }
	public class GoogleSignInResult : Java.Lang.Object
	{
		public GoogleSignInAccount SignInAccount { get; internal set; }
		public bool IsSuccess => SignInAccount != null;
	}
	public class GoogleSignInOptions : Java.Lang.Object
	{
		public static GoogleSignInOptions DefaultSignIn { get; } = new GoogleSignInOptions();
		public class Builder : Java.Lang.Object
		{
			public Builder(GoogleSignInOptions options) { }
			public Builder RequestEmail() => this;
			public GoogleSignInOptions Build() => new GoogleSignInOptions();
		}
	}
}
