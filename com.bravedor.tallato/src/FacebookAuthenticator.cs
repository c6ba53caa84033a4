using System;
using Android.App;
using Xamarin.Auth;

namespace com.bravedor.tallato
{
    public class FacebookAuthenticator : BaseAuthenticator
    {
        public event SendAuthResult _socialresponse;

        /// <summary>
        /// The facebook authentication.
        /// </summary>
        public OAuth2Authenticator facebookAuth;

        /// <summary>
        /// Gets the Social ID associete to the current request
        /// </summary>
        /// <value>The Social ID.</value>
        public override Social SocialID { get { return Social.Facebook; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="com.bravedor.tallato.FacebookAuthenticator"/> class.
        /// </summary>
        /// <param name="mainActivity">Main activity.</param>
        /// <param name="saveUserAccount">If set to <c>true</c> save user account.</param>
        public FacebookAuthenticator(Activity mainActivity, bool saveUserAccount) : base(mainActivity)
        {
            // Initialisation
            facebookAuth = new OAuth2Authenticator(
                clientId: "YOUR_FACEBOOK_APP_ID",
                scope: "email",
                authorizeUrl: new Uri("https://m.facebook.com/dialog/oauth/"),
                redirectUrl: new Uri("https://www.facebook.com/connect/login_success.html"),
                getUsernameAsync: null);

            // Login response
            facebookAuth.ShowUIErrors = false;
            // Cancelling completes the flow with IsAuthenticated false.
            facebookAuth.AllowCancel = true;
            // Errors are logged and reported to listeners.
            facebookAuth.Error += (sender, args) =>
            {
                Console.WriteLine("FacebookAuthenticator: error " + args.Message);
                _socialresponse(null, true);
            };
            // Completed runs once per login attempt; the profile request follows only on success.
            facebookAuth.Completed += (sender, eventArgs) =>
            {
                if (eventArgs.IsAuthenticated)
                {
                    Console.WriteLine("FacebookAuthenticator: User authenticated");

                    // Save user account
                    if (saveUserAccount)
                    {
                        // Saved before the request, so a failing request deletes it again.
                        SaveUserAccount(eventArgs.Account);
                    }

                    // Sent whether or not the account was saved.
                    MakeRequest(eventArgs.Account);
                }
                else
                {
                    // The user cancelled
                    Console.WriteLine("FacebookAuthenticator: User not authenticated");
                }
            };
        }

        /// <summary>
        /// Makes the request for user profile
        /// </summary>
        /// <param name="account">Account.</param>
        internal override void MakeRequest(Account account)
        {
            // Asks only for name and email fields, matching the email scope.
            Request request = new OAuth2Request(
                method: "GET",
                url: new Uri("https://graph.facebook.com/me?&fields=name,email"),
                account: account,
                parameters: null);

            // The continuation runs on a thread-pool thread, so _socialresponse listeners are not
            // on the UI thread.
            request.GetResponseAsync().ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    // InnerException holds the actual failure wrapped by the task's
                    // AggregateException.
                    Console.WriteLine("FacebookAuthenticator: error " + t.Exception.InnerException.Message);
                    // A failed request clears every stored account for this network, so the user
                    // must sign in again.
                    this.DeleteUserAccounts();

                    // call error
                    _socialresponse(null, true);
                }
                else
                {
                    // The raw JSON is passed to listeners unparsed.
                    string result = t.Result.GetResponseText();
                    Console.WriteLine(result);

                    // Call success
                    _socialresponse(result, false);
                }
            });
        }
    }
}
