using System;
using Android.App;
using Xamarin.Auth;

namespace com.bravedor.tallato
{
    public class YahooAuthenticator : BaseAuthenticator
    {
        public event SendAuthResult _socialresponse;

        /// <summary>
        /// The yahoo authentication.
        /// </summary>
        public OAuth2Authenticator yahooAuth;

        /// <summary>
        /// Gets the Social ID associete to the current request
        /// </summary>
        /// <value>The Social ID.</value>
        public override Social SocialID { get { return Social.Yahoo; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="com.bravedor.tallato.YahooAuthenticator"/> class.
        /// </summary>
        /// <param name="mainActivity">Main activity.</param>
        /// <param name="saveUserAccount">If set to <c>true</c> save user account.</param>
        public YahooAuthenticator(Activity mainActivity, bool saveUserAccount) : base(mainActivity)
        {
            // Initialisation
            yahooAuth = new OAuth2Authenticator(
                clientId: "YOUR_YAHOO_CLIENT_ID",
                scope: "",
                authorizeUrl: new Uri("https://api.login.yahoo.com/oauth2/request_auth"),
                redirectUrl: new Uri("https://www.google.com/oauth2callback"),
                getUsernameAsync: null);

            // Login response
            yahooAuth.ShowUIErrors = false;
            // Cancelling completes the flow with IsAuthenticated false, which is only logged.
            yahooAuth.AllowCancel = true;
            // Errors are logged and reported to listeners.
            yahooAuth.Error += (sender, args) =>
            {
                Console.WriteLine("YahooAuthenticator: error " + args.Message);
                _socialresponse(null, true);
            };
            // Profile request only after a successful login.
            yahooAuth.Completed += (sender, eventArgs) =>
            {
                if (eventArgs.IsAuthenticated)
                {
                    Xamarin.Auth.Account authenticatedAccount = eventArgs.Account;

                    // Save user account
                    if (saveUserAccount)
                    {
                        // Saved before the request; a failure removes it.
                        SaveUserAccount(authenticatedAccount);
                    }

                    // Sent whether or not the account was saved.
                    MakeRequest(authenticatedAccount);
                }
                else
                {
                    Console.WriteLine("YahooAuthenticator: user cancelled the utentication");
                }
            };
        }

        /// <summary>
        /// Makes the request.
        /// </summary>
        /// <param name="account">Account.</param>
        internal override void MakeRequest(Account account)
        {
            // Asks for the profile as JSON.
            Request request = new OAuth2Request(
                method: "GET",
                url: new Uri("https://social.yahooapis.com/v1/user/me/profile?format=json"),
                account: account,
                parameters: null);

            // The continuation runs on a thread-pool thread; listeners are not on the UI thread.
            request.GetResponseAsync().ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    Console.WriteLine("YahooAuthenticator: error " + t.Exception.InnerException.Message);
                    // A failed request clears every stored Yahoo account.
                    this.DeleteUserAccounts();

                    // call error
                    _socialresponse(null, true);
                }
                else
                {
                    string result = t.Result.GetResponseText();
                    Console.WriteLine("YahooAuthenticator: result " + result);

                    // Call success
                    _socialresponse(result, false);
                }
            });
        }
    }
}
