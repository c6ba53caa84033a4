using System;
using Android.App;
using Xamarin.Auth;

namespace com.bravedor.tallato
{
    /// <summary>
    /// Twitter authenticator.
    /// </summary>
    public class TwitterAuthenticator : BaseAuthenticator
    {
        public event SendAuthResult _socialresponse;

        /// <summary>
        /// The twitter authentication.
        /// </summary>
        public OAuth1Authenticator twitterAutenticator;


        /// <summary>
        /// Gets the Social ID associete to the current request
        /// </summary>
        /// <value>The Social ID.</value>
        public override Social SocialID { get { return Social.Twitter; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="com.bravedor.tallato.TwitterAuthenticator"/> class.
        /// </summary>
        /// <param name="mainActivity">Main activity.</param>
        /// <param name="saveUserAccount">If set to <c>true</c> save user account.</param>
        public TwitterAuthenticator(Activity mainActivity, bool saveUserAccount) : base(mainActivity)
        {
            // Initialisation
            twitterAutenticator = new OAuth1Authenticator(
                consumerKey: "YOUR_TWITTER_CONSUMER_KEY",
                consumerSecret: "YOUR_TWITTER_CONSUMER_SECRET",
                requestTokenUrl: new Uri("https://api.twitter.com/oauth/request_token"),
                authorizeUrl: new Uri("https://api.twitter.com/oauth/authorize"),
                accessTokenUrl: new Uri("https://api.twitter.com/oauth/access_token"),
                callbackUrl: new Uri("http://mobile.twitter.com"),
                getUsernameAsync: null);

            // Login response
            twitterAutenticator.ShowUIErrors = false;
            // Cancelling completes the flow with IsAuthenticated false and nothing more.
            twitterAutenticator.AllowCancel = true;
            // Errors are logged and reported to listeners.
            twitterAutenticator.Error += (object sender, AuthenticatorErrorEventArgs e) =>
            {
                Console.WriteLine("Twitter auth error: " + e.Message);
                _socialresponse(null, true);
            };

            // Only an authenticated result leads to saving and the profile request.
            twitterAutenticator.Completed += (sender, eventArgs) =>
            {
                if (eventArgs.IsAuthenticated)
                {
                    Account authenticatedAccount = eventArgs.Account;

                    // Save user account
                    if (saveUserAccount)
                    {
                        // Saved before the request, so a failed verification deletes it again.
                        SaveUserAccount(authenticatedAccount);
                    }

                    // Sent whether or not the account was saved.
                    MakeRequest(authenticatedAccount);
                }
            };
        }

        /// <summary>
        /// Makes the request for user profile
        /// </summary>
        /// <param name="account">Account.</param>
        internal override void MakeRequest(Account account)
        {
            // OAuth1Request signs with the account's token, unlike the OAuth2 networks.
            Request request = new OAuth1Request(
                method: "GET",
                url: new Uri("https://api.twitter.com/1.1/account/verify_credentials.json"),
                account: account,
                parameters: null);

            // The continuation runs on a thread-pool thread; listeners are not called on the UI
            // thread.
            request.GetResponseAsync().ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    Console.WriteLine("TwitterAuthenticator: error " + t.Exception.InnerException.Message);
                    // Any failure removes all stored Twitter accounts.
                    this.DeleteUserAccounts();

                    // call error
                    _socialresponse(null, true);
                }
                else
                {
                    string result = t.Result.GetResponseText();
                    Console.WriteLine("TwitterAuthenticator: result " + result);

                    // Call success
                    _socialresponse(result, false);
                }
            });
        }
    }
}
