using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace GALVEFEN.Bravedor.Common
{
    /// <summary>
    /// SSO implementation class
    /// </summary>
    public static class SSO
    {
        public const int STATUS_CODE_OK = 200;

        #region Nested Classes

        /// <summary>
        /// SSO End Point - status class
        /// </summary>
        [JsonObject]
        public class Status
        {
            [JsonProperty("code")]
            public int Code { get; set; }
            [JsonProperty("message")]
            public string Message { get; set; }
        }

        /// <summary>
        /// SSO End Point - user class
        /// </summary>
        [JsonObject]
        public class User
        {
            [JsonProperty("id")]
            public string ID { get; set; }

            /// <summary>
            /// The user name
            /// </summary>
            [JsonProperty("fullName")]
            public string FullName { get; set; }

            /// <summary>
            /// The user family name
            /// </summary>
            [JsonProperty("familyName")]
            public string FamilyName { get; set; }

            /// <summary>
            /// The user given name
            /// </summary>
            [JsonProperty("givenName")]
            public string GivenName { get; set; }

            /// <summary>
            /// The user email
            /// </summary>
            [JsonProperty("mail")]
            public string Mail { get; set; }

            [JsonProperty("illynickname")]
            public string BravedorNickname { get; set; }

            /// <summary>
            /// User country
            /// </summary>
            [JsonProperty("country")]
            public string Country { get; set; }
        }

        /// <summary>
        /// SSO Login response class
        /// </summary>
        [JsonObject]
        public class LoginResponse
        {
            /// <summary>
            /// Login status
            /// </summary>
            [JsonProperty("logged")]
            public bool Logged { get; set; }

            /// <summary>
            /// User token
            /// </summary>
            [JsonProperty("token")]
            public string Token { get; set; }

            /// <summary>
            /// Token expires
            /// </summary>
            [JsonProperty("expires")]
            public string Expires { get; set; }

            /// <summary>
            /// SSO Status
            /// </summary>
            [JsonProperty("status")]
            public Status Status { get; set; }

            /// <summary>
            /// The user
            /// </summary>
            [JsonProperty("user")]
            public User User { get; set; }

            /// <summary>
            /// Initialize a new instance of LoginResponse class
            /// </summary>
            public LoginResponse()
            {
                
            }
        }

        /// <summary>
        /// SSO End Point - renew token response class
        /// </summary>
        [JsonObject]
        public class RenewTokenResponse:LoginResponse
        {
            /// <summary>
            /// Initialize a new instance of RenewTokenResponse class
            /// </summary>
            public RenewTokenResponse()
            { }
        }

        /// <summary>
        /// SSO Register response class
        /// </summary>
        [JsonObject]
        public class RegisterResponse : LoginResponse
        {
            /// <summary>
            /// Initialize a new instance of RegisterResponse class
            /// </summary>
            public RegisterResponse()
            { }
        }

        /// <summary>
        /// SSO ResetPassword response class
        /// </summary>
        [JsonObject]
        public class ResetPasswordResponse : LoginResponse
        {
            /// <summary>
            /// Initialize a new instance of ResetPasswordResponse class
            /// </summary>
            public ResetPasswordResponse()
            { }
        }
        #endregion

        #region Constants and private properties

        /// <summary>
        /// SSO secret
        /// </summary>
        private static string SECRET = "YOUR_SSO_SECRET";

        /// <summary>
        /// SSO end point base url
        /// </summary>
        private static string URL_BASE = Environment.GetEnvironmentVariable("BRAVEDOR_SERVER") is string s ? s + "/sso" : "https://sso.brand.example";

        /// <summary>
        /// SSO login end point url
        /// </summary>
        private static string URL_LOGIN = $"{URL_BASE}/bravedor-login/regext/login";

        /// <summary>
        /// SSO renewtoken end point url
        /// </summary>
        private static string URL_RENEWTOKEN = $"{URL_BASE}/bravedor-login/regext/login";

        /// <summary>
        /// SSO loginsocial end point url
        /// </summary>
        private static string URL_LOGINSOCIAL = $"{URL_BASE}/bravedor-login/regext/loginsocial";

        /// <summary>
        /// SSO adduser end point url
        /// </summary>
        private static string URL_ADDUSER = $"{URL_BASE}/bravedor-login/regext/adduser";

        /// <summary>
        /// SSO ResetPassword end point url
        /// </summary>
        private static string URL_RESETPASSWORD = $"{URL_BASE}/bravedor-login/regext/ResetPassword";

        #endregion


        /// <summary>
        /// Login to SSO endpoint
        /// </summary>
        /// <param name="username">the username</param>
        /// <param name="password">the password</param>
        /// <returns></returns>
        public static async Task<LoginResponse> Login(string username, string password)
        {
            return await RestAPI.GetRequestAsync<LoginResponse>(URL_LOGIN, new[]
            {
                new Parameter() { Name = "username", Value = username},
                new Parameter() { Name = "password", Value = password},
                new Parameter() { Name = "secret", Value = SECRET }
            });
        }

        /// <summary>
        /// Renew the given token
        /// </summary>
        /// <param name="token">the session token</param>
        /// <returns></returns>
        public static async Task<RenewTokenResponse> RenewToken(string token)
        {
            return await RestAPI.GetRequestAsync<RenewTokenResponse>(URL_RENEWTOKEN, new[]
            {
                new Parameter() { Name = "t", Value = token },
                new Parameter() { Name = "secret", Value = SECRET }
            });
        }

        /// <summary>
        /// Login with social account
        /// </summary>
        /// <param name="user">the user</param>
        /// <param name="socialid">the social account id</param>
        /// <param name="socialtype">the social account source</param>
        /// <returns></returns>
        public static async Task<LoginResponse> LoginSocial(string user, string socialid, string socialtype)
        {
            return await RestAPI.GetRequestAsync<LoginResponse>(URL_LOGINSOCIAL, new[]
            {
                new Parameter() { Name = "mail", Value = user },
                new Parameter() { Name = "socialid", Value = socialid },
                new Parameter() { Name = "socialtype", Value = socialtype },
                new Parameter() { Name = "secret", Value = SECRET }
            });
        }

        /// <summary>
        /// Register new account
        /// </summary>
        /// <param name="givenName">first name</param>
        /// <param name="familyName">family name</param>
        /// <param name="mail">the email</param>
        /// <param name="illynickname">the nickname</param>
        /// <param name="password">the password</param>
        /// <param name="country">the user country</param>
        /// <param name="acceptMail">accept primary mail</param>
        /// <param name="acceptMail2">accept secondary mail</param>
        /// <param name="socialtype">the social account source</param>
        /// <param name="socialid">the social account id</param>
        /// <param name="lang">the language</param>
        /// <returns>RegisterResponse object</returns>
        /// <seealso cref="RegisterResponse"/>
        public static async Task<RegisterResponse> Register(
            string givenName, 
            string familyName,
            string mail,
            string illynickname,
            string password,
            string country,
            bool acceptMail,
            bool acceptMail2,
            string socialtype,
            string socialid,
            string lang)
        {
            return await RestAPI.GetRequestAsync<RegisterResponse>(URL_ADDUSER, new[]
            {
                new Parameter() { Name = "givenName", Value = givenName},
                new Parameter() { Name = "familyName", Value = familyName},
                new Parameter() { Name = "mail", Value = mail},
                new Parameter() { Name = "illynickname", Value = illynickname},
                new Parameter() { Name = "password", Value = password},
                new Parameter() { Name = "country", Value = country},
                new Parameter() { Name = "acceptMail", Value = acceptMail},
                new Parameter() { Name = "acceptMail2", Value = acceptMail2},
                new Parameter() { Name = "socialtype", Value = socialtype},
                new Parameter() { Name = "socialid", Value = socialid},
                new Parameter() { Name = "lang", Value = lang},
                new Parameter() { Name = "secret", Value = SECRET }
            });
        }

        /// <summary>
        /// ResetPassword for an account
        /// </summary>
        /// <param name="mail">The user mail</param>
        /// <param name="lang">the language</param>
        /// <returns>ResetPasswordResponse object</returns>
        /// <seealso cref="ResetPasswordResponse"/>
        public static async Task<ResetPasswordResponse> ResetPassword(string mail, string lang)
        {
            return await RestAPI.GetRequestAsync<ResetPasswordResponse>(URL_RESETPASSWORD, new[]
            {
                new Parameter() { Name = "mail", Value = mail},
                new Parameter() { Name = "origine", Value = "1" },
                new Parameter() { Name = "lang", Value = lang },
                new Parameter() { Name = "urlAtterraggio", Value = "http://www.brand.example" },
                new Parameter() { Name = "urlAtterraggioRegistrazione", Value = "http://www.brand.example" },
                new Parameter() { Name = "secret", Value = SECRET }
            });
        }
    }
}
