using System;
using Android.App;
using Xamarin.Auth;
using Android.Content;

namespace com.bravedor.tallato
{
    /// <summary>
    /// Google authenticator class
    /// </summary>
    public class GoogleAuthenticator : BaseAuthenticator
    {
        public event SendAuthResult _socialresponse;

        /// <summary>
        /// The google authenticator.
        /// </summary>
        public OAuth2Authenticator googleAuthtenticator;

        /// <summary>
        /// Gets the Social ID associete to the current request
        /// </summary>
        /// <value>The Social ID.</value>
        public override Social SocialID { get { return Social.Google; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="com.bravedor.tallato.GoogleAuthenticator"/> class.
        /// </summary>
        /// <param name="mainActivity">Main activity.</param>
        /// <param name="saveUserAccount">If set to <c>true</c> save user account.</param>
        public GoogleAuthenticator(Activity mainActivity, bool saveUserAccount) : base(mainActivity)
        {
            // Initialisation
            googleAuthtenticator = new OAuth2Authenticator(
                clientId: "your-google-client-id.apps.googleusercontent.com",
                scope: "https://www.googleapis.com/auth/userinfo.email",
                clientSecret: "YOUR_GOOGLE_CLIENT_SECRET",
                authorizeUrl: new Uri("https://accounts.google.com/o/oauth2/auth"),
                accessTokenUrl: new Uri("https://accounts.google.com/o/oauth2/token"),
                redirectUrl: new Uri("com.googleusercontent.apps.your-google-client-id:/oauth2redirect"),
                getUsernameAsync: null);

            // Login response
            googleAuthtenticator.ShowUIErrors = false;
            // Cancelling completes the flow with IsAuthenticated false; nothing is logged then.
            googleAuthtenticator.AllowCancel = true;
            // Nothing is reported to listeners when authentication is cancelled.
            googleAuthtenticator.Completed += (sender, eventArgs) =>
            {
                if (eventArgs.IsAuthenticated)
                {
                    Account authenticatedAccount = eventArgs.Account;

                    // Save user account
                    if (saveUserAccount)
                    {
                        // Saved before the request; a failed request deletes it again.
                        SaveUserAccount(authenticatedAccount);
                    }

                    // Sent whether or not the account was saved.
                    MakeRequest(authenticatedAccount);
                }
            };

            // Errors are logged and reported to listeners.
            googleAuthtenticator.Error += (sender, args) =>
            {
                Console.WriteLine(args.Message);
                _socialresponse(null, true);
            };
        }

        /// <summary>
        /// Makes the request for user profile
        /// </summary>
        /// <param name="account">Account.</param>
        internal override void MakeRequest(Account account)
        {
            // Catches failures raised while building or starting the request.
            try
            {
                Request request = new OAuth2Request(
                    method: "GET",
                    url: new Uri("https://www.googleapis.com/oauth2/v2/userinfo"),
                    account: account,
                    parameters: null);

                // The continuation runs on a thread-pool thread; listeners are not on the UI
                // thread.
                request.GetResponseAsync().ContinueWith(t =>
                {
                    if (t.IsFaulted)
                    {
                        Console.WriteLine("GoogleAuthenticator: error " + t.Exception.InnerException.Message);
                        // A failed profile request clears every stored Google account.
                        this.DeleteUserAccounts();

                        // call error
                        _socialresponse(null, true);
                    }
                    else
                    {
                        string result = t.Result.GetResponseText();
                        Console.WriteLine(result);

                        // Call success
                        _socialresponse(result, false);
                    }
                });
            }
            catch(Exception)
            {
                // Reports an error for failures raised while starting the request; failures during
                // the request are reported by the continuation.
                _socialresponse(null, true);
            }
            }
    }
}
