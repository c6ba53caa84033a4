/*
 * Wraps three loyalty-service operations (login, check and register) as static async methods. Each
 * method fills a private request object with the caller's arguments and the fixed application
 * credentials, then hands it and an endpoint URL to RestAPI.GetRequestAsync and returns the typed
 * response. The endpoint URLs are built once from the BRAVEDOR_SERVER environment variable when
 * the class is first used. The public nested classes mirror the response JSON, and each response
 * carries an OperationStatus whose code is compared with STATUS_CODE_OK. Only Login keeps state:
 * the last response and the arguments that produced it sit in two static fields shared by every
 * caller.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace GALVEFEN.Bravedor.Common
{
	/// <summary>
	/// Loyalty Interface.
	/// </summary>
	public static class Loyalty
	{
        /// <summary>
        /// Login reuses its stored response only when the stored OperationStatusCode equals this
        /// value exactly; callers of Check and Register can test their results against it the same
        /// way.
        /// </summary>
        public const string STATUS_CODE_OK = "01001";

        /// <summary>
        /// Copied, together with ApplicationPassword, into every request object built below.
        /// </summary>
        private const string ApplicationId = "<APPLICATION_ID>";
        private const string ApplicationPassword = "<APPLICATION_PASSWORD>";

        /// <summary>
        /// Read once when the class is initialized, so later changes to BRAVEDOR_SERVER have no
        /// effect. When the variable is set, "/loyalty" is appended, so a value X gives X/loyalty
        /// and a login URL of X/loyalty/api/v2.0/Login; otherwise the built-in development base is
        /// used.
        /// </summary>
        private static readonly string URL_BASE = Environment.GetEnvironmentVariable("BRAVEDOR_SERVER") is string s ? s + "/loyalty" : @"https://loyalty-dev.example";
        private static readonly string URL_LOGIN = URL_BASE + @"/api/v2.0/Login";
        private static readonly string URL_CHECK = URL_BASE + @"/api/v2.0/Check";
        private static readonly string URL_REGISTER = URL_BASE + @"/api/v2.0/Register";

        #region JSON InputParameters

        /// <summary>
        /// Request payload for Login; InformationType is passed through from the caller's infoType
        /// without any check.
        /// </summary>
        [JsonObject]
        private class LoginInputParameters
        {
            public string Email { get; set; }
            public string FidelityCardCode { get; set; }
            public string Language { get; set; }
            public Char InformationType { get; set; }
            public string ApplicationId { get; set; }
            public string ApplicationPassword { get; set; }
        }

        [JsonObject]
        private class CheckInputParameters
        {
            public string Email { get; set; }
            public string Language { get; set; }
            public string ApplicationId { get; set; }
            public string ApplicationPassword { get; set; }
        }

        [JsonObject]
        private class RegisterInputParameters
        {
            public string FirstName { get; set; }
            public string MiddleName { get; set; }
            public string LastName { get; set; }
            public string BirthDate { get; set; }
            public string Country { get; set; }
            public string Email { get; set; }
            public string MobilePhoneNumber { get; set; }
            public bool Privacy { get; set; }
            public bool PrivacyMarketing { get; set; }
            public bool PrivacyProfiling { get; set; }
            public bool DoubleOptIn { get; set; }
            public string Language { get; set; }
            public string ApplicationId { get; set; }
            public string ApplicationPassword { get; set; }
        }

        #endregion

        #region JSON OutputParameters

        /// <summary>
        /// Carried by every response type below; Login treats a null OperationStatus the same as a
        /// code other than STATUS_CODE_OK and fetches again on the next call.
        /// </summary>
        [JsonObject]
        public class OperationStatus
        {
            public String OperationStatusCode { get; set; }
            public String OperationStatusMessage { get; set; }
            public String Description { get; set; }
        }

        /// <summary>
        /// None of these properties has a JsonProperty attribute, so under Json.NET's default
        /// naming each name must match the field name in the service response; a property whose
        /// name does not match keeps its default value.
        /// </summary>
        [JsonObject]
        public class ContactBaseInfo
        {
            public string FirstName { get; set; }
            public string MiddleName { get; set; }
            public string LastName { get; set; }
            public string Country { get; set; }
            public string Email { get; set; }
            public bool EmailConfirmedViaDoubleOptIn { get; set; }
            public string MobilePhoneNumber { get; set; }
            public string UserStatus { get; set; }
            public string Tags { get; set; }
            public int TotalNoOfObjectives { get; set; }
            public int NoOfObtainedObjectives { get; set; }
            public string ObtainedObjectiveImageUrl { get; set; }
            public int NoOfUnlockedObjectives { get; set; }
            public string UnlockedObjectiveImageUrl { get; set; }
            public int NoOfLockedObjectives { get; set; }
            public string LockedObjectiveImageUrl { get; set; }
            public decimal BenefitTotalValue { get; set; }
            public decimal UsedBenefitTotalValue { get; set; }
        }

        /// <summary>
        /// Holds the objective tree returned by Login: categories contain objectives, and
        /// objectives contain badges, with each level having its own DisplayOrder.
        /// </summary>
        [JsonObject]
        public class ExtentedContactInfo
        {
            public List<ObjectiveCategorie> ObjectiveCategories { get; set; }
        }

        [JsonObject]
        public class ObjectiveCategorie
        {
            public int ObjectiveCategoryId { get; set; }
            public string ObjectiveCategoryName { get; set; }
            public int DisplayOrder { get; set; }
            public List<Objective> Objectives { get; set; }
        }

        [JsonObject]
        public class Objective
        {
            public List<Badge> Badges { get; set; }
            public int ObjectiveId { get; set; }
            public string ObjectiveName { get; set; }
            public decimal VoucherValue { get; set; }
            public string SmallImageUrl { get; set; }
            public string MediumImageUrl { get; set; }
            public string LargeImageUrl { get; set; }
            public string ValidityStartDate { get; set; }
            public string ValidityEndDate { get; set; }
            public int NoOfBadgesObtained { get; set; }
            public bool Obtained { get; set; }
            public int DisplayOrder { get; set; }
        }

        [JsonObject]
        public class Badge
        {
            public int BadgeId { get; set; }
            public string BadgeName { get; set; }
            public string BadgeDescription { get; set; }
            public string HtmlBadgeDescription { get; set; }
            public string SmallImageUrl { get; set; }
            public string MediumImageUrl { get; set; }
            public string LargeImageUrl { get; set; }
            public bool Obtained { get; set; }
            public bool IsJolly { get; set; }
            public int DisplayOrder { get; set; }
        }

        [JsonObject]
        public class LoginOutputParameters
        {
            public ContactBaseInfo ContactBaseInfo { get; set; }
            public ExtentedContactInfo ExtentedContactInfo { get; set; }
            public OperationStatus OperationStatus { get; set; }
        }

        [JsonObject]
        public class CheckOutputParameters
        {
            public string FidelityCardCode { get; set; }
            public OperationStatus OperationStatus { get; set; }
        }

        [JsonObject]
        public class RegisterOutputParameters
        {
            public string FidelityCardCode { get; set; }
            public OperationStatus OperationStatus { get; set; }
        }

        #endregion

        /// <summary>
        /// Shared by all callers of Login; reused only while the same arguments are passed and the
        /// last answer was OK.
        /// </summary>
        private static LoginOutputParameters loginParameters;
        /// <summary>
        /// Arguments of the call that produced loginParameters. Tuple equality compares the four
        /// components by value, so two calls with equal strings and the same char match even when
        /// the string instances differ.
        /// </summary>
        private static Tuple<string, string, string, char> loginKey;
        public static async Task<LoginOutputParameters> Login(string userEmail, string fidelityCardCode, string lang, char infoType)
        {
            // The last OK result is reused only for the same email, card code, language and info
            // type; otherwise a new request is sent.
            var key = Tuple.Create(userEmail, fidelityCardCode, lang, infoType);
            // Reading the shared field once into a local means the checks and the return use the
            // same object, even if another call replaces the field in the meantime.
            LoginOutputParameters cached = loginParameters;
            // Example: after Login("a@b", "C1", "it", 'B') returns a status code equal to
            // STATUS_CODE_OK, repeating the same call returns the stored object without a request.
            // Changing lang to "en", or a stored code other than STATUS_CODE_OK, sends a new
            // request instead.
            if (cached == null || !key.Equals(loginKey) || cached.OperationStatus == null || cached.OperationStatus.OperationStatusCode != STATUS_CODE_OK)
            {
                // If this await throws, the exception reaches the caller and the stored response
                // and key are left as they were.
                cached = await RestAPI.GetRequestAsync<LoginOutputParameters>(URL_LOGIN, new LoginInputParameters { Email = userEmail, FidelityCardCode = fidelityCardCode, Language = lang, InformationType = infoType, ApplicationId = ApplicationId, ApplicationPassword = ApplicationPassword });
                // Stored even when the status is not OK or the result is null; the test above then
                // forces a fresh request on the next call.
                loginParameters = cached;
                loginKey = key;
            }
            return cached;
        }

        /// <summary>
        /// Unlike Login, nothing is stored here: every call sends a request, and the card code and
        /// status come back in the result.
        /// </summary>
        public static async Task<CheckOutputParameters> Check(string userEmail, string lang)
        {
            CheckOutputParameters checkParameters = await RestAPI.GetRequestAsync<CheckOutputParameters>(URL_CHECK, new CheckInputParameters { Email = userEmail, Language = lang, ApplicationId = ApplicationId, ApplicationPassword = ApplicationPassword });
            return checkParameters;
        }

        /// <summary>
        /// Every argument is copied unchanged into the request, so birthDate must already be in the
        /// string form the service expects, and no consent flag is checked here.
        /// </summary>
        public static async Task<RegisterOutputParameters> Register(string firstName, string middleName, string lastName, string birthDate, string country,
            string email, string mobilePhoneNumber, bool privacy, bool privacyMarketing, bool privacyProfiling, bool doubleOptIn, string lang)
        {
            RegisterOutputParameters registerParameters = await RestAPI.GetRequestAsync<RegisterOutputParameters>(URL_REGISTER, new RegisterInputParameters
            {
                FirstName = firstName, MiddleName = middleName, LastName = lastName, BirthDate = birthDate, Country = country, Email = email, MobilePhoneNumber = mobilePhoneNumber,
                Privacy = privacy, PrivacyMarketing = privacyMarketing, PrivacyProfiling = privacyProfiling, DoubleOptIn = doubleOptIn, Language = lang, ApplicationId = ApplicationId, ApplicationPassword = ApplicationPassword
            });
            return registerParameters;
        }
    }
}
