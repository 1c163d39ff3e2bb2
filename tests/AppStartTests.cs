using System;
using System.IO;
using System.Text;
using Device;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The app's start as a person sees it on the stand-in phone: splash, server setting
    /// from the configurator, version check, then the login screen.</summary>
    [Collection("App")]
    public class AppStartTests : IDisposable
    {
        private static readonly TimeSpan Bound = TimeSpan.FromSeconds(30);
        private readonly string data = Path.Combine(Path.GetTempPath(), "app-start-" + Guid.NewGuid().ToString("N"));
        private Phone phone;

        public void Dispose()
        {
            phone?.Dispose();
            Directory.Delete(data, true);
        }

        private void Start(string latestVersion = null, string minSupported = null)
        {
            Directory.CreateDirectory(data);
            string seed = null;
            if (latestVersion != null)
            {
                JObject store = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
                store["versions"] = new JArray(new JObject { ["app"] = "", ["version"] = latestVersion, ["minSupported"] = minSupported, ["link"] = "downloads/app.apk", ["releaseNote"] = "New tables." });
                seed = Path.Combine(data, "seed.json");
                File.WriteAllText(seed, store.ToString());
            }
            phone = Phone.Start(new Phone.Options { Data = data, Seed = seed });
        }

        /// <summary>Looks at the screen until it shows the text; all that was seen on failure.</summary>
        private string Until(string text)
        {
            var seen = new StringBuilder();
            DateTime end = DateTime.UtcNow + Bound;
            while (DateTime.UtcNow < end)
            {
                string screen = phone.Run("screen");
                seen.Append(screen);
                if (screen.Contains(text))
                    return screen;
                seen.Append(phone.Run("wait 250"));
            }
            throw new Xunit.Sdk.XunitException("The screen never showed " + text + ":\n" + seen);
        }

        [Fact]
        public void LaunchEndsOnTheLoginScreen()
        {
            Start();
            string login = Until("LoginView");
            Assert.Contains("et_name EditText", login);
            Assert.Contains("et_pass EditText", login);
            Assert.Contains("btnlogin Button", login);
        }

        [Fact]
        public void NewerVersionOffersTheUpdateAndRemindLaterGoesOn()
        {
            Start("M1.2.0", "M1.0.0");
            string dialog = Until("dialog over SplashView");
            Assert.Contains("Newer version of this app is available", dialog);
            Assert.Contains("button2 Button \"Remind Later\"", dialog);
            phone.Run("tap button2");
            Assert.Contains("btnlogin Button", Until("LoginView"));
        }

        [Fact]
        public void UnsupportedVersionsExitEndsTheApp()
        {
            Start("M1.2.0", "M1.1.0");
            Assert.Contains("button2 Button \"Exit\"", Until("dialog over SplashView"));
            Assert.Contains("the app has stopped", phone.Run("tap button2"));
            Assert.StartsWith("home screen", phone.Run("screen"));
        }
    }
}
