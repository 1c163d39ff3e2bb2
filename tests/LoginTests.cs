using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>The login screens on the stand-in phone, from the app's start: log in, its errors,
    /// remember me, sign up, forgot password, terms of use, log out.</summary>
    [Collection("App")]
    public class LoginTests : IDisposable
    {
        private AppSession app;

        public void Dispose()
        {
            app?.Dispose();
        }

        private static string Shown(string id, string text)
        {
            return id + " " + (id.StartsWith("btn") ? "Button" : "TextView") + " \"" + text + "\"";
        }

        private void SignUp(string user, string password, string email)
        {
            app.Run("tap btnNewUserSignUp");
            app.Until("btnSignUp Button");
            app.Run("type txtsignupUsername " + user);
            app.Run("type txtsignuppassword " + password);
            app.Run("type txtsignupEmail " + email);
            app.Run("check chkterms");
            app.Run("tap btnSignUp");
        }

        /// <summary>Lets time pass until an SMS with an OTP shows, starting with what the last
        /// command printed.</summary>
        private string Otp(string printed)
        {
            DateTime end = DateTime.UtcNow + AppSession.Bound;
            Match otp;
            while (!(otp = Regex.Match(printed, @"sms: to 9000000102: .*OTP is (\d+)")).Success && DateTime.UtcNow < end)
                printed += app.Run("wait 250");
            Assert.True(otp.Success, "No OTP came by SMS:\n" + printed);
            return otp.Groups[1].Value;
        }

        [Fact]
        public void SeededPlayerLogsInToTheLobby()
        {
            app = new AppSession();
            app.LogIn("alice", "alice123");
            app.Until(s => s.Contains(Shown("tvPlayerName", "alice")) && s.Contains(Shown("txtChipAmount", "10000")), "alice's name and balance");
        }

        [Fact]
        public void EmptyFieldsAndAWrongPasswordShowTheirErrors()
        {
            app = new AppSession();
            app.Until("btnlogin Button");
            app.Run("tap btnlogin");
            Assert.Contains(Shown("errorlabel", "Please enter username"), app.Run("screen"));
            app.Run("type et_name alice");
            app.Run("tap btnlogin");
            Assert.Contains(Shown("errorlabel", "Please enter password"), app.Run("screen"));
            app.Run("type et_pass alice124");
            app.Run("tap btnlogin");
            Assert.StartsWith("LoginView", app.Until(Shown("errorlabel", "Invalid username or password.")));
            Assert.False(app.Phone.Server.IsOnline("alice"));
        }

        [Fact]
        public void RememberedPlayerIsLoggedInOnTheNextRunUntilUnticked()
        {
            string data = Path.Combine(Path.GetTempPath(), "app-" + Guid.NewGuid().ToString("N"));
            try
            {
                using (app = new AppSession(data: data))
                {
                    app.LogIn("alice", "alice123", rememberMe: true);
                    app.Until(Shown("tvPlayerName", "alice"));
                }
                using (app = new AppSession(data: data))
                {
                    app.Until(s => s.Contains(Shown("tvPlayerName", "alice")) && s.Contains(Shown("txtChipAmount", "10000")), "the lobby by itself");
                    app.Run("tap Logout");
                    app.Until("chbrememberme CheckBox \"\" [x]");
                    app.Run("check chbrememberme");
                }
                using (app = new AppSession(data: data))
                {
                    string login = app.Until("btnlogin Button");
                    Assert.Contains("et_name EditText \"\" hint", login);
                    Assert.Contains("chbrememberme CheckBox \"\" [ ]", login);
                }
            }
            finally
            {
                app = null;
                AppSession.Delete(data);
            }
        }

        [Fact]
        public void NewPlayerSignsUpAndATakenEmailOffersRecovery()
        {
            app = new AppSession();
            app.Until("btnNewUserSignUp Button");
            SignUp("erin", "erin1234", "alice@example.com");
            app.Until("txtforgotPassMsg");
            app.Run("tap txtforgotpassOk");
            app.Until("btnrecover Button");
            Assert.Null(app.Phone.Server.Store.FindPlayer("erin"));

            app.Run("tap btnback");
            app.Until("btnNewUserSignUp Button");
            SignUp("erin", "erin1234", "erin@example.com");
            app.Until(Shown("tvPlayerName", "erin"));
            Assert.Equal("erin@example.com", app.Phone.Server.Store.FindPlayer("erin").Email);
        }

        [Fact]
        public void ForgottenPasswordIsResetThroughTheSmsOtp()
        {
            app = new AppSession();
            app.Until("tvForgotPassUser");
            app.Run("tap tvForgotPassUser");
            app.Run("type edittextotpnum bob");
            app.Run("tap btnrecover");
            app.Until("chkotpmobile");
            app.Run("check chkotpmobile");
            string otp = Otp(app.Run("tap btnotpsend"));

            app.Until("btnotpok Button");
            app.Run("type edtotp " + (otp == "000000" ? "111111" : "000000"));
            app.Run("tap btnotpok");
            app.Until(Shown("lblResult", "Incorrect OTP."));
            app.Run("type edtotp " + otp);
            app.Run("tap btnotpok");
            app.Until("txtresetpassword");
            app.Run("type txtresetpassword bobNew99");
            app.Run("type txtconfirmpassword bobNew99");
            app.Run("tap btnforgotpasslogin");
            app.Until("Your password has been changed");
            app.Run("tap btnpopup_ok");
            app.Until("et_name EditText \"bob\"");
            app.Run("type et_pass bobNew99");
            app.Run("tap btnlogin");
            app.Until(Shown("tvPlayerName", "bob"));
        }

        [Fact]
        public void TermsOfUseLinkShowsTheServersPage()
        {
            app = new AppSession(seed => seed["pages"]["termsOfUse"] = "<p>Play fair and have fun.</p>");
            app.Until("btnNewUserSignUp Button");
            app.Run("tap btnNewUserSignUp");
            app.Until("txttermsOfUse");
            app.Run("tap txttermsOfUse");
            app.Until(Shown("txtTermsandCondition", "Play fair and have fun."));
            app.Run("tap txttermsOk");
            Assert.DoesNotContain("txtTermsandCondition", app.Run("screen"));
        }

        [Fact]
        public void LogoutFromTheLobbyMenuReturnsToLoginAndTheServerSeesIt()
        {
            app = new AppSession();
            app.LogIn("alice", "alice123");
            app.Until(Shown("txtChipAmount", "10000"));
            Assert.True(app.Phone.Server.IsOnline("alice"));
            app.Run("tap Logout");
            app.Until(s => s.StartsWith("LoginView") && s.Contains("btnlogin Button"), "the login screen");
            Assert.False(app.Phone.Server.IsOnline("alice"));
        }

        [Fact]
        public void ChangedPasswordEndsRememberMe()
        {
            app = new AppSession();
            app.LogIn("alice", "alice123", rememberMe: true);
            app.Until(Shown("txtChipAmount", "10000"));
            app.Run("tap Settings");
            app.Until("LLChangepassword");
            app.Run("tap LLChangepassword");
            app.Until("btnchangepassdone");
            app.Run("type txtOldPass alice123");
            app.Run("type txtNewPass aliceNew9");
            app.Run("type txtConfirmPass aliceNew9");
            app.Run("tap btnchangepassdone");
            app.Until("btnpopup_ok");
            app.Run("tap btnpopup_ok");
            string login = app.Until(s => s.StartsWith("LoginView") && s.Contains("btnlogin Button"), "the login screen");
            Assert.Contains("et_pass EditText \"\" hint", login);
            Assert.Contains("chbrememberme CheckBox \"\" [ ]", login);
        }
    }
}
