namespace GALVEFEN.Bravedor.Common {
    using System.Threading.Tasks;
    using GALVEFEN.MobileFramework.Services;
    using static SSO;

    /// <summary>
    /// login service for the app
    /// </summary>
    public interface ILoginService : IService {

        /// <summary>
        /// asynchronous login process
        /// </summary>
        /// <param name="username">username</param>
        /// <param name="password">password</param>
        /// <returns></returns>
        Task<LoginResponse> Login(string username, string password);

        /// <summary>
        /// asynchronous login social process (facebook)
        /// </summary>
        /// <param name="user">user</param>
        /// <param name="socialid">Social network id</param>
        /// <param name="socialtype">Social network type</param>
        /// <returns></returns>
        Task<LoginResponse> LoginSocial(string user, string socialid, string socialtype);

        /// <summary>
        /// asynchronous register process
        /// </summary>
        /// <param name="givenName">given name</param>
        /// <param name="familyName">family name</param>
        /// <param name="mail">email</param>
        /// <param name="illynickname">nickname</param>
        /// <param name="password">password</param>
        /// <param name="country">Country</param>
        /// <param name="acceptMail">Can the brand send you email?</param>
        /// <param name="acceptMail2">Can the partner group send you email?</param>
        /// <param name="socialtype">Social network type</param>
        /// <param name="socialid">Social network id</param>
        /// <param name="lang">Language</param>
        Task<RegisterResponse> Register(string givenName, string familyName, string mail, string illynickname, string password, string country, bool acceptMail, bool acceptMail2, string socialtype, string socialid, string lang);

        /// <summary>
        /// asynchronous resetpassword process
        /// </summary>
        /// <param name="mail">mail</param>
        /// <param name="lang">Language</param>
        Task<ResetPasswordResponse> ResetPassword(string mail, string lang);
    }
}
