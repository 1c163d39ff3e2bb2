using System;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>What reaches the app from outside its screens, as the phone receives it: pushes,
    /// a tapped link, another app's broadcasts and calls, the sister app on the phone.</summary>
    [Collection("App")]
    public class NotificationTests : IDisposable
    {
        private const string TourneyLink = "https://deeplink.example/ONELINK_ID?id=501&name=Practice%20Cup";
        private AppSession app;

        public void Dispose()
        {
            app?.Dispose();
        }

        [Fact]
        public void APushShowsInTheLobbyWaitsAtATableAndBecomesANotificationInTheBackground()
        {
            app = new AppSession();
            app.LogIn("alice", "alice123");
            app.Run("push {\"title\":\"Bonus\",\"header\":\"Hello\"}");
            app.Until("titleTextView TextView \"Bonus\"");

            app.Until("LobbyList MvxListView\n      txtPointValue");
            app.Run("item LobbyList 0");
            app.Run("tap messagepopup_yes");
            app.Until("GameView");
            app.Run("push {\"title\":\"AtTable\",\"header\":\"Later\"}");
            Assert.DoesNotContain("AtTable", app.Run("screen"));
            app.Run("tap LLbtnLobby");
            app.Until("titleTextView TextView \"AtTable\"");

            app.Run("home");
            app.Run("push {\"title\":\"Away\",\"header\":\"Come back\"}");
            app.Until(s => app.Transcript.ToString().Contains("notification: Come back: Away"), "the notification");
            app.Run("tap notification");
            app.Until("LobbyView");
            // Tapped, it went away; with none left a tap changes nothing.
            Assert.Contains("error: no notification", app.Run("tap notification"));
            app.Until("LobbyView");
        }

        [Fact]
        public void TourneyLinkOpensThatTourneysLobbyAfterLogin()
        {
            app = new AppSession();
            app.Until("btnlogin Button");
            app.Run("open " + TourneyLink);
            app.LogIn("alice", "alice123");
            string lobby = app.Until("txthTourneyName TextView \"Practice Cup\"");
            Assert.Contains("REGISTRATION STARTED", lobby);
        }

        [Fact]
        public void CallerGetsTheRememberedCredentialsTheBroadcastIsStoredAndKillEndsTheApp()
        {
            app = new AppSession();
            app.LogIn("alice", "alice123", rememberMe: true);
            Assert.Contains("result: Ok USERCREDENTIALS={\"userName\":\"alice\",\"password\":\"alice123\"", app.Run("call CredentialsView"));

            app.Run("broadcast com.talrodor.rummyapp.free SharePrefrencesReciever USERCREDENTIALS={\"userName\":\"bob\",\"password\":\"bob123\",\"timeStamp\":\"1\"}");
            Assert.Contains("result: Ok USERCREDENTIALS={\"userName\":\"bob\",\"password\":\"bob123\",\"timeStamp\":\"1\"}", app.Run("call CredentialsView"));

            Assert.Contains("the app has stopped", app.Run("broadcast KILLPROCESS SharePrefrencesReciever"));
        }

        [Fact]
        public void SisterAppGetsTheRememberedCredentialsAndTheAppCloses()
        {
            string data = Path.Combine(Path.GetTempPath(), "app-" + Guid.NewGuid().ToString("N"));
            try
            {
                app = new AppSession(data: data);
                app.LogIn("alice", "alice123", rememberMe: true);
                app.Dispose();

                app = new AppSession(data: data, install: new[] { "com.talrodor.rummyapp" });
                string start = app.Run("screen");
                Assert.Contains("app: MAIN com.talrodor.rummyapp/", start);
                Assert.Contains("USERCREDENTIALS={\"userName\":\"alice\",\"password\":\"alice123\"", start);
                Assert.Contains("the app has stopped", start);
            }
            finally
            {
                app?.Dispose();
                app = null;
                AppSession.Delete(data);
            }
        }
    }
}
