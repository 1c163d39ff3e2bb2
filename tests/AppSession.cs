using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Android.App;
using Android.OS;
using Device;
using MonoRummy.Messenger;
using Velvolor.Android.Views;
using Newtonsoft.Json.Linq;

namespace Tests
{
    /// <summary>One run of the app on the stand-in phone, driven as its user drives it: typed
    /// commands in, the screen out. Every wait is bounded.</summary>
    public sealed class AppSession : IDisposable
    {
        public static readonly TimeSpan Bound = TimeSpan.FromSeconds(30);

        /// <summary>A lobby whose balance has not come yet: choosing a table then ends the app.</summary>
        public const string NoBalance = "txtChipAmount TextView \"\"";
        private readonly bool ownData;

        /// <summary>seed: changes to the game server's seed; data: a folder kept between runs;
        /// install: other apps' packages on the phone; timeScale: real seconds per game second of the
        /// server's clocks.</summary>
        public AppSession(Action<JObject> seed = null, string location = null, string data = null, IEnumerable<string> install = null, double timeScale = 1)
        {
            ownData = data == null;
            Data = data ?? Path.Combine(Path.GetTempPath(), "app-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Data);
            string seedFile = null;
            if (seed != null)
            {
                JObject store = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
                seed(store);
                seedFile = Path.Combine(Data, "seed.json");
                File.WriteAllText(seedFile, store.ToString());
            }
            Phone = Phone.Start(new Phone.Options { Data = Data, Seed = seedFile, Location = location, Install = new List<string>(install ?? new string[0]), TimeScale = timeScale });
        }

        public string Data { get; }
        public Phone Phone { get; }

        /// <summary>All the phone has answered so far (screens, toasts, SMS...).</summary>
        public StringBuilder Transcript { get; } = new StringBuilder();

        public string Run(string command)
        {
            string answer = Phone.Run(command);
            Transcript.Append(answer);
            return answer;
        }

        /// <summary>Looks at the screen until it shows the text; fails with all that was seen.</summary>
        public string Until(string text)
        {
            return Until(screen => screen.Contains(text), text);
        }

        public string Until(Func<string, bool> shows, string what)
        {
            var seen = new StringBuilder();
            DateTime end = DateTime.UtcNow + Bound;
            while (DateTime.UtcNow < end)
            {
                string screen = Run("screen");
                seen.Append(screen);
                if (shows(screen))
                    return screen;
                seen.Append(Run("wait 250"));
            }
            throw new Xunit.Sdk.XunitException("The screen never showed " + what + ":\n" + seen);
        }

        /// <summary>From the launch, logs the player in (remember me ticked if asked) and waits for the
        /// lobby with her balance, as a person does before choosing a table.</summary>
        public string LogIn(string user, string password, bool rememberMe = false)
        {
            Until("btnlogin Button");
            // As a person would, lets the splash under the login screen finish (a second after it opens it).
            Run("wait 1000");
            Run("type et_name " + user);
            Run("type et_pass " + password);
            if (rememberMe)
                Run("check chbrememberme");
            Run("tap btnlogin");
            return Until(s => s.Contains("LobbyView") && !s.Contains(NoBalance), "the lobby and its balance");
        }

        /// <summary>Chooses a lobby menu item as its menu does; the free-roll build
        /// (GlobalApp.IsFreeRoll) hides Cashier and Promotions from that menu.</summary>
        public void ChooseLobbyMenuItem(string item)
        {
            var done = new ManualResetEventSlim();
            new Handler(Looper.MainLooper).Post(() =>
            {
                ((LobbyView)ActivityThread.Front).OnMenuClick(new MenuClick(this, item));
                done.Set();
            });
            if (!done.Wait(Bound))
                throw new Xunit.Sdk.XunitException("The lobby never took the menu item " + item);
        }

        public void Dispose()
        {
            Phone.Dispose();
            if (ownData)
                Delete(Data);
        }

        /// <summary>Deletes a data folder; an ended app process's threads may still be writing their last log lines.</summary>
        public static void Delete(string folder)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    Directory.Delete(folder, true);
                    return;
                }
                catch (IOException) when (attempt < 10)
                {
                    System.Threading.Thread.Sleep(200);
                }
            }
        }
    }
}
