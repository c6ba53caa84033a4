/*
 * Forwards each of its four calls, with the arguments unchanged, to the like-named static method
 * of SSO and returns its awaited result, so those calls can be reached through the ILoginService
 * and IService interfaces.
 */
using System;
using System.Threading.Tasks;
using GALVEFEN.MobileFramework.Services;

namespace GALVEFEN.Bravedor.Common
{
    public class LoginService : ILoginService, IService
    {
        public LoginService()
        {

        }

        public async Task<SSO.LoginResponse> Login(string username, string password)
        {
            return await SSO.Login(username, password);
        }

        public async Task<SSO.LoginResponse> LoginSocial(string user, string socialid, string socialtype)
        {
            return await SSO.LoginSocial(user, socialid, socialtype);
        }

        /// <summary>
        /// Arguments pass by position, so the two bool flags and the string parameters must stay in
        /// the same order as SSO.Register's.
        /// </summary>
        public async Task<SSO.RegisterResponse> Register(string givenName, string familyName, string mail, string illynickname, string password, string country, bool acceptMail, bool acceptMail2, string socialtype, string socialid, string lang)
        {
            return await SSO.Register(givenName, familyName, mail, illynickname, password, country, acceptMail, acceptMail2, socialtype, socialid, lang);
        }

        public async Task<SSO.ResetPasswordResponse> ResetPassword(string mail, string lang)
        {
            return await SSO.ResetPassword(mail, lang);
        }
    }
}
