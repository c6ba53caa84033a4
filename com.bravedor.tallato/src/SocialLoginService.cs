/*
 * Runs social sign-in for Facebook, Twitter and Yahoo. Each call creates an authenticator and
 * subscribes to its response event. If the user is already authenticated it requests profile data
 * directly; otherwise it opens the provider's login screen. Responses are moved to the UI thread,
 * parsed as JSON, and the extracted identifiers go to the caller's success callback, while errors
 * go to the failure callback. Google sign-in is handed to the injected activity interface. The
 * context must be an Activity, because every non-Google flow casts it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Hardware.Fingerprints;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Views;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using FortySevenDeg.SwipeListView;
using Newtonsoft.Json.Linq;
using Org.Altbeacon.Beacon;
using static Android.Provider.Settings;

namespace com.bravedor.tallato
{
	public class SocialLoginService : ISocialLoginService
	{

		/// <summary>
		/// Each field holds the authenticator from the latest call for its provider and is replaced
		/// on the next login.
		/// </summary>
		FacebookAuthenticator facebookAuth;
		TwitterAuthenticator twitterAuth;
		GoogleAuthenticator googleAuth;
		YahooAuthenticator yahooAuth;

		IGoogleSignInActivity googleSignInActivity;

		Context context;

		public SocialLoginService(Context context, IGoogleSignInActivity googleSignInActivity)
		{
			this.context = context;
			this.googleSignInActivity = googleSignInActivity;
		}

		public void FacebookLogin(Action<string, string> authComplete, Action authFailed)
		{
			// A fresh authenticator is built on every call, so handlers from earlier calls stay
			// attached to the previous instance.
			facebookAuth = new FacebookAuthenticator((Activity)context, false);

			// The handler runs on the authenticator's thread, so results are marshalled to the UI
			// thread before the callbacks fire.
			facebookAuth._socialresponse += (result, error) =>
			{
				((Activity)context).RunOnUiThread(() =>
				{
					if (error)
					{
						authFailed.Invoke();
						return;
					}

					var jObject = JObject.Parse(result);

					if (jObject != null)
					{
						string email = jObject["email"].Value<string>();
						string idFacebook = jObject["id"].Value<string>();

						authComplete.Invoke(email, idFacebook);
					}
					else
					{
						authFailed.Invoke();
					}
				});
			};

			//Check if the user is authenticated
			if (facebookAuth.IsUserAutenticated)
			{
				//The user is authenticated but we don't have his information
				//Make a new request to get all of the user's info
				facebookAuth.MakeRequest();
			}
			else
			{
				// The handler is subscribed before this launch, so the response that arrives after
				// the login screen completes reaches it.
				var auth = facebookAuth.facebookAuth.GetUI(context);
				context.StartActivity(auth);
			}
		}

		public void GoogleLogin(Action<string, string> authComplete, Action authFailed)
		{	
			// The caller's callbacks are passed through unchanged, and the activity decides when
			// to invoke them.
			googleSignInActivity.DoGoogleSignIn(authComplete, authFailed);
		}

		public void TwitterLogin(Action<string> authComplete, Action authFailed)
		{
			twitterAuth = new TwitterAuthenticator((Activity)context, false);

			twitterAuth._socialresponse += (result, error) =>
			{
				((Activity)context).RunOnUiThread(() =>
				{
					if (error)
					{
						authFailed.Invoke();
						return;
					}

					var jObject = JObject.Parse(result);

					if (jObject != null)
					{
						// Twitter yields only an id, so the success callback takes a single
						// string.
						string idTwitter = jObject["id"].Value<string>();

						authComplete.Invoke(idTwitter);
					}
					else
					{
						authFailed.Invoke();
					}
				});
			};

			//Check if the user is authenticated
			if (twitterAuth.IsUserAutenticated)
			{
				twitterAuth.MakeRequest();
			}
			else
			{
				var auth = twitterAuth.twitterAutenticator.GetUI(context);
				context.StartActivity(auth);
			}
		}

		public void YahooLogin(Action<string> authComplete, Action authFailed)
		{
			yahooAuth = new YahooAuthenticator((Activity)context, false);

			yahooAuth._socialresponse += (result, error) =>
			{
				((Activity)context).RunOnUiThread(() =>
				{
					if (error)
					{
						authFailed.Invoke();
						return;
					}

					var jObject = JObject.Parse(result);

					if (jObject != null)
					{
						// The Yahoo id is nested, e.g. {"profile":{"guid":"ABC"}} gives "ABC".
						string idYahoo = jObject["profile"]["guid"].Value<string>();

						authComplete.Invoke(idYahoo);
					}
					else
					{
						authFailed.Invoke();
					}
				});
			};

			//Check if the user is authenticated
			if (yahooAuth.IsUserAutenticated)
			{
				yahooAuth.MakeRequest();
			}
			else
			{
				// The intent opens Yahoo's login screen, and the result comes back later through
				// the response handler above.
				var auth = yahooAuth.yahooAuth.GetUI(context);
				context.StartActivity(auth);
			}
		}
	}
}
