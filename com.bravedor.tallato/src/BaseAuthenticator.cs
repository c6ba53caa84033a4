using Android.App;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Auth;

/// <summary>
/// Social responsen handler
/// </summary>
public delegate void SendAuthResult(string result, bool error);
/// <summary>
/// Each value maps to the service name under which its account is stored.
/// </summary>
public enum Social
{
    Facebook,
    Twitter,
    Google,
    Yahoo
}

namespace com.bravedor.tallato
{
    /// <summary>
    /// Shared account storage for one social network, keyed by the subclass's SocialID.
    /// </summary>
    public abstract class BaseAuthenticator
    {
        /// <summary>
        /// The main actvity.
        /// </summary>
        protected Activity mainActivity;

        /// <summary>
        /// Gets the Social ID associete to the current request
        /// </summary>
        /// <value>The Social ID.</value>
        public abstract Social SocialID { get; }

        /// <summary>
        /// Each network sends its own profile request with the given account.
        /// </summary>
        internal abstract void MakeRequest(Account account);

        /// <summary>
        /// Initializes a new instance of the <see cref="com.bravedor.tallato.BaseAuthenticator"/> class.
        /// </summary>
        /// <param name="activity">Activity.</param>
        public BaseAuthenticator(Activity mainActivity)
        {
            // AccountStore needs this activity as its context.
            this.mainActivity = mainActivity;
        }

        /// <summary>
        /// Deletes the current user accounts.
        /// </summary>
        public void DeleteUserAccounts()
        {
            // get the social id
            string serviceName = GetSocialID(SocialID);

            List<Account> accounts = new List<Account>();
            // The list created just above is replaced here.
            accounts = AccountStore.Create(mainActivity).FindAccountsForService(serviceName).ToList();

            if (accounts.Count > 0)
            {
                foreach (var account in accounts)
                {
                    // Every stored account for the service is removed, not only the first.
                    AccountStore.Create(mainActivity).Delete(account, serviceName);
                }
            }
        }

        /// <summary>
        /// Saves the user authentication account
        /// </summary>
        /// <param name="account">Account.</param>
        internal void SaveUserAccount(Account account)
        {
            // get the social id
            string serviceName = GetSocialID(SocialID);
            // Stored under the service name, so GetAccount and IsUserAutenticated find it later.
            AccountStore.Create(mainActivity).Save(account, serviceName);
        }

        /// <summary>
        /// Gets if a user is logged in
        /// </summary>
        /// <value><c>true</c> if this instance is user autenticated; otherwise, <c>false</c>.</value>
        public bool IsUserAutenticated
        {
            get
            {
                string serviceName = GetSocialID(SocialID);

                List<Account> accounts = new List<Account>();
                // True whenever at least one account is stored; the token is not checked for
                // validity.
                accounts = AccountStore.Create(mainActivity).FindAccountsForService(serviceName).ToList();

                if (accounts.Count > 0)
                {
                    // User logged in
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Makes the user profile request
        /// </summary>
        public void MakeRequest()
        {
            // Null if nothing is stored; the subclass request then runs with a null account.
            Account account = GetAccount(SocialID);
            MakeRequest(account);
        }

        /// <summary>
        /// Gets the user account
        /// </summary>
        /// <returns>The account.</returns>
        /// <param name="social">Social.</param>
        internal Account GetAccount(Social social)
        {
            string serviceName = GetSocialID(social);

            List<Account> accounts = new List<Account>();
            accounts = AccountStore.Create(mainActivity).FindAccountsForService(serviceName).ToList();

            if (accounts.Count > 0)
            {
                // Only the first stored account is used when several exist.
                return accounts[0];
            }

            return null;
        }

        /// <summary>
        /// Gets the social identifier index.
        /// </summary>
        /// <returns>The social identifier index.</returns>
        /// <param name="social">Social.</param>
        private string GetSocialID(Social social)
        {
            // Returned unchanged for a value not listed below.
            string serviceName = "";

            switch(social)
            {
                case Social.Facebook:
                    serviceName = "Facebook";
                    break;
                case Social.Twitter:
                    serviceName = "Twitter";
                    break;
                case Social.Google:
                    serviceName = "Google";
                    break;
                case Social.Yahoo:
                    serviceName = "Yahoo";
                    break;
            }

            return serviceName;
        }
    }
}
