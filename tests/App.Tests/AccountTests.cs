using System;
using System.Collections.Generic;
using System.Net.Http;
using Xunit;

namespace App.Tests
{
    public class AccountTests
    {
        static string NewMail() => Guid.NewGuid().ToString("N").Substring(0, 8) + "@mail.example";

        /// <summary>An account the server already knows, registered as the sign-up page does.</summary>
        static string Registered(string password)
        {
            var mail = NewMail();
            using var http = new HttpClient();
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["mail"] = mail, ["password"] = password, ["givenName"] = "Ann", ["familyName"] = "Lee", ["country"] = "GB" });
            http.PostAsync($"http://127.0.0.1:{AppHost.ServerPort}/sso/bravedor-login/regext/adduser", form).Result.EnsureSuccessStatusCode();
            return mail;
        }

        [Fact]
        public void LogIn_WrongPasswordWarns_RightOneStoresTheUser()
        {
            var mail = Registered("secret");
            var data = AppHost.NewData();
            var output = AppHost.Run(data, "wait 4", "type username " + mail, "type password wrong", "tap container_sign_in", "wait 2", "screen",
                "tap ContainerContent", "type password secret", "tap container_sign_in", "wait 2", "screen");
            Assert.Contains("LoginWarningTextMessage TextView \"Wrong e-mail or password.\"", output);
            Assert.Contains("OnNavigatedTo [Terms]", output);
            output = AppHost.Run(data, "wait 4");
            Assert.Contains("LOGGED_USER", output);
            Assert.DoesNotContain("OnNavigatedTo [Login]", output);
        }

        [Fact]
        public void ResetPassword_KnownMailGetsTheMessage_UnknownOneTheWarning()
        {
            var mail = Registered("secret");
            var output = AppHost.Run(AppHost.NewData(), "wait 4", "type username " + NewMail(), "screen", "tap container_sign_in", "wait 2", "screen",
                "tap ContainerContent", "type username " + mail, "tap container_sign_in", "wait 1", "screen");
            Assert.Contains("label_continue TextView \"Reset password\"", output);
            Assert.Contains("LoginWarningTextMessage TextView \"Could not reset the password.", output);
            Assert.Contains("dialog_content TextView \"We sent you an e-mail to reset your password.\"", output);
        }

        [Fact]
        public void SignUp_ChecksPasswordsAndCountry_ThenTheAccountLogsInAfterARestart()
        {
            var mail = NewMail();
            var output = AppHost.Run(AppHost.NewData(), "wait 4", "tap button_tab_signup", "type email_signup " + mail, "tap container_continue_signup", "wait 1",
                "type loginsignup_name Ann", "type loginsignup_surname Lee", "type loginsignup_password pw1", "type loginsignup_confirmpassword pw2",
                "tap ctlCheckTermA", "tap loginsignup_signup_button", "wait 2", "screen", "tap ContainerContent",
                "type loginsignup_confirmpassword pw1", "tap loginsignup_signup_button", "wait 2", "screen", "tap dialog_ok",
                "tap loginsignup_spinner_country 75", "tap loginsignup_signup_button", "wait 2");
            Assert.Contains("\"The passwords do not match.\"", output);
            Assert.Contains("dialog_content TextView \"Select your country.\"", output);
            Assert.Contains("OnNavigatedTo [Terms]", output);
            output = AppHost.Run(AppHost.NewData(), "wait 4", "type username " + mail, "type password pw1", "tap container_sign_in", "wait 2");
            Assert.Contains("OnNavigatedTo [Terms]", output);
        }

        [Fact]
        public void SocialLogin_UnknownAccountSignsUp_ThenTheSameSignInLogsIn()
        {
            string fb = NewMail(), tw = NewMail();
            var output = AppHost.Run(AppHost.NewData(), "wait 4", "tap login_fb_container", "cancel", "wait 1", "screen",
                "tap login_fb_container", "signin " + fb, "wait 2", "screen", "tap leftButton", "wait 1", "tap login_twitter_container", "signin " + tw, "wait 2",
                "type loginsignup_email " + tw, "type loginsignup_name Ann", "type loginsignup_surname Lee", "tap ctlCheckTermA", "tap loginsignup_spinner_country 75",
                "tap loginsignup_signup_button", "wait 2");
            Assert.Contains("login_fb_container LinearLayout", output);
            Assert.Contains($"loginsignup_email EditText \"{fb}\" disabled", output);
            Assert.Contains("OnNavigatedTo [Terms]", output);
            output = AppHost.Run(AppHost.NewData(), "wait 4", "tap login_twitter_container", "signin " + tw, "wait 2");
            Assert.DoesNotContain("[LoginSignup]", output);
            Assert.Contains("OnNavigatedTo [Terms]", output);
        }

        [Fact]
        public void Terms_NeedBothConsents_OpenThePrivacyPage_AndAreKept()
        {
            var mail = Registered("secret");
            var data = AppHost.NewData();
            var output = AppHost.Run(data, "wait 4", "type username " + mail, "type password secret", "tap container_sign_in", "wait 2", "screen",
                "tap termsPrivacyPolicyTextView", "wait 1", "tap leftButton", "wait 1", "tap termsPersonaDataCheckTextView", "tap termsNextButton",
                "tap termsSecondCheckBox", "screen", "tap termsNextButton", "wait 1");
            Assert.Contains("termsTextView TextView \"By using this app", output);
            Assert.Contains("termsNextButton Button \"Next\" disabled", output);
            Assert.Contains("web view loaded https://www.brand.example/privacy", output);
            Assert.Contains("termsNextButton is disabled", output);
            Assert.Contains("OnNavigatedTo [AutoConnectMachine]", output);
            output = AppHost.Run(data, "wait 4");
            Assert.DoesNotContain("[Terms]", output);
        }

        [Fact]
        public void SkipGoesToInspiring_LogoutFromTheDrawerForgetsTheUser()
        {
            var output = AppHost.Run(AppHost.NewData(), "wait 4", "tap container_skip", "wait 1", "screen", "tap dialog_ok", "wait 2");
            Assert.Contains("dialog_ok Button \"Later\"", output);
            Assert.Contains("OnNavigatedTo [Inspiring]", output);
            var mail = Registered("secret");
            var data = AppHost.NewData();
            output = AppHost.Run(data, "wait 4", "type username " + mail, "type password secret", "tap container_sign_in", "wait 2",
                "tap termsFirstCheckBox", "tap termsSecondCheckBox", "tap termsNextButton", "wait 1", "tap leftButton", "wait 1", "tap leftButton", "screen", "tap listMenuDrawer 7", "wait 1");
            Assert.Contains("itemMenuOptionTitle TextView \"Log out\"", output);
            Assert.Contains("OnNavigatingFrom [Login]", output);
            output = AppHost.Run(data, "wait 4");
            Assert.DoesNotContain("LOGGED_USER", output);
            Assert.Contains("OnNavigatedTo [Login]", output);
        }
    }
}
