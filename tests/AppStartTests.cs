using System;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The app's start as a person sees it on the stand-in phone: splash, server setting
    /// from the configurator, version check, then the login screen.</summary>
    [Collection("App")]
    public class AppStartTests : IDisposable
    {
        private AppSession app;

        public void Dispose()
        {
            app?.Dispose();
        }

        private void Start(string latestVersion = null, string minSupported = null)
        {
            app = new AppSession(latestVersion == null ? null : store =>
                store["versions"] = new JArray(new JObject { ["app"] = "", ["version"] = latestVersion, ["minSupported"] = minSupported, ["link"] = "downloads/app.apk", ["releaseNote"] = "New tables." }));
        }

        [Fact]
        public void LaunchEndsOnTheLoginScreen()
        {
            Start();
            string login = app.Until("LoginView");
            Assert.Contains("et_name EditText", login);
            Assert.Contains("et_pass EditText", login);
            Assert.Contains("btnlogin Button", login);
        }

        [Fact]
        public void NewerVersionOffersTheUpdateAndRemindLaterGoesOn()
        {
            Start("M1.2.0", "M1.0.0");
            string dialog = app.Until("dialog over SplashView");
            Assert.Contains("Newer version of this app is available", dialog);
            Assert.Contains("button2 Button \"Remind Later\"", dialog);
            app.Run("tap button2");
            Assert.Contains("btnlogin Button", app.Until("LoginView"));
        }

        [Fact]
        public void UnsupportedVersionsExitEndsTheApp()
        {
            Start("M1.2.0", "M1.1.0");
            Assert.Contains("button2 Button \"Exit\"", app.Until("dialog over SplashView"));
            Assert.Contains("the app has stopped", app.Run("tap button2"));
            Assert.StartsWith("home screen", app.Run("screen"));
        }
    }
}
