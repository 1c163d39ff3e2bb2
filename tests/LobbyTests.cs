using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The lobby's jobs on the stand-in phone, each from the app's start with the player
    /// logged in: the table list, opening tables, the menu's screens, exit and the lobby's popups.</summary>
    [Collection("App")]
    public class LobbyTests : IDisposable
    {
        private AppSession app;

        public void Dispose()
        {
            app?.Dispose();
        }

        /// <summary>Logs in; alice's unclaimed ticket is taken out of the seed unless the test
        /// gives its own, so its popup covers nothing.</summary>
        private string Lobby(string user, string password, Action<JObject> seed = null)
        {
            app = new AppSession(seed ?? (store => store["tickets"] = new JArray()));
            app.LogIn(user, password);
            return app.Until("txttablestatus");
        }

        private static string[] Rows(string screen)
        {
            return Regex.Matches(screen, "txtPointValue TextView \"([^\"]*)\"").Select(m => m.Groups[1].Value).ToArray();
        }

        private void OpenTable(int row)
        {
            Assert.Contains("Do you want to join", app.Run("item LobbyList " + row) + app.Until("messagepopup_yes"));
            app.Run("tap messagepopup_yes");
            app.Until("GameView");
            app.Run("tap LLbtnLobby");
            app.Until(s => s.StartsWith("LobbyView") && s.Contains("txttablestatus") && !s.Contains(AppSession.NoBalance), "the lobby's tables and balance");
        }

        [Fact]
        public void TableListShowsTheServersPracticeTablesOfTheVariantAndFollowsSortAndFilter()
        {
            string lobby = Lobby("alice", "alice123");
            Assert.Equal(new[] { "1", "5" }, Rows(lobby));
            Assert.Contains("txttablevalue TextView \"0/2\"", lobby);
            Assert.Contains("txttablevalue TextView \"0/6\"", lobby);
            Assert.Contains("txttablestatus TextView \"Open \"", lobby);

            app.Run("tap llfilter");
            app.Until("btnsort");
            app.Run("check chksortdescending");
            app.Run("tap btnsort");
            app.Until(s => Rows(s).SequenceEqual(new[] { "5", "1" }), "the tables from high to low");
            app.Run("tap llfilter");
            app.Until("btnsort");
            app.Run("check chktablesize6");
            app.Run("tap btnsort");
            app.Until(s => Rows(s).SequenceEqual(new[] { "1" }), "only the 2-player table");

            app.Run("tap btnPool101");
            Assert.Contains("txtpointvalue TextView \"Buy-In\"", app.Until(s => Rows(s).SequenceEqual(new[] { "50" }), "the pool 101 table"));
        }

        [Fact]
        public void OpenedTablesShowInMyTablesAndAFourthIsRefused()
        {
            Lobby("alice", "alice123");
            OpenTable(0);
            OpenTable(1);
            app.Run("tap btnPool101");
            app.Until(s => Rows(s).SequenceEqual(new[] { "50" }), "the pool 101 table");
            OpenTable(0);

            app.Run("tap llactivetables");
            string tables = app.Until("txtopenroom3");
            Assert.Contains("txtopenroom1 TextView \"Points\\n1\"", tables);
            Assert.Contains("txtopenroom3 TextView \"POOL 101\\n50\"", tables);
            app.Run("tap llactivetables");
            app.Run("item LobbyList 0");
            Assert.Contains("You have already joined maximum allowed rooms", app.Until("messagepopup_ok"));
        }

        [Fact]
        public void TooFewChipsOfferToClaimChipsInsteadOfTheTable()
        {
            Lobby("carol", "carol123");
            app.Run("item LobbyList 0");
            string popup = app.Until("messagepopup_btnnotnow");
            Assert.Contains("Your balance is not enough to play on this table.", popup);
            Assert.Contains("messagepopup_btnnotnow Button \"CLAIM CHIPS\"", popup);
        }

        [Fact]
        public void AccountShowsBalancesAndLoyaltyAndReloadRaisesThePracticeChips()
        {
            Lobby("carol", "carol123", store =>
            {
                var carol = store["players"].First(p => (string)p["name"] == "carol");
                carol["loyaltyLevel"] = "Gold";
                carol["loyaltyPoints"] = 75;
            });
            app.Run("tap Account");
            string account = app.Until("txt_loyaltypoints");
            Assert.Contains("txt_chips TextView \"30\"", account);
            Assert.Contains("txtaccountlevel TextView \"Gold\"", account);
            Assert.Contains("txt_loyaltypoints TextView \"75\"", account);

            app.Run("tap imgfreerollicon");
            app.Until("txt_chips TextView \"10000\"");
        }

        [Fact]
        public void SoundAndVibrationComeBackOnTheNextLogin()
        {
            Lobby("alice", "alice123");
            app.Run("tap Settings");
            Assert.Contains("tglsound ToggleButton \"ON\" [x]", app.Until("tglvibrate"));
            app.Run("check tglsound");
            app.Run("wait 500");
            app.Run("check tglvibrate");
            app.Run("wait 500");
            app.Run("tap Logout");
            app.LogIn("alice", "alice123");
            app.Run("tap Settings");
            string settings = app.Until("tglvibrate");
            Assert.Contains("tglsound ToggleButton \"OFF\" [ ]", settings);
            Assert.Contains("tglvibrate ToggleButton \"OFF\" [ ]", settings);
        }

        [Fact]
        public void ChangePasswordChecksTheFieldsAndTheOldPasswordThenLogsOut()
        {
            Lobby("alice", "alice123");
            app.Run("tap Settings");
            app.Until("LLChangepassword");
            app.Run("tap LLChangepassword");
            app.Until("btnchangepassdone");
            app.Run("type txtOldPass wrongpass1");
            app.Run("type txtNewPass newpass123");
            app.Run("type txtConfirmPass newpass124");
            app.Run("tap btnchangepassdone");
            app.Until("txtError TextView \"New  and confirm password does not match.\"");
            app.Run("type txtConfirmPass newpass123");
            app.Run("tap btnchangepassdone");
            app.Until("txtError TextView \"The old password is not right.\"");
            app.Run("type txtOldPass alice123");
            app.Run("tap btnchangepassdone");
            Assert.Contains("Your password has been changed successfully", app.Until("btnpopup_ok"));
            app.Run("tap btnpopup_ok");
            app.LogIn("alice", "newpass123");
        }

        [Fact]
        public void PromotionsListTheServersAndATapOpensItsPage()
        {
            Lobby("alice", "alice123");
            app.ChooseLobbyMenuItem("Promotions");
            app.Until("promotionslist");
            app.Run("item promotionslist 0");
            app.Until("promotiondetailsview5_webView WebView page \"Welcome bonus Use FIRST50 on your first deposit.\"");
        }

        [Fact]
        public void ContactUsSendsAMailAndDialsTheNumber()
        {
            Lobby("alice", "alice123");
            app.Run("tap Contact Us");
            app.Until("txtcontactnumber");
            Assert.Contains("app: VIEW mailto:support@example.com?subject=ISSUE&body=Message Here", app.Run("tap txtcontactemailid"));
            app.Run("back");
            Assert.Contains("app: DIAL tel:18005550100", app.Run("tap txtcontactnumber"));
        }

        [Fact]
        public void BackFromAScreenReturnsThenAsksToExitAndLogoutWithATableAsksFirst()
        {
            Lobby("alice", "alice123");
            app.Run("tap btnPool201");
            app.Until(s => Rows(s).SequenceEqual(new[] { "100" }), "the pool 201 table");
            app.Run("tap Settings");
            app.Until("tglsound");
            app.Run("back");
            // The list comes back on its points tab, with the points tables.
            app.Until(s => s.Contains("txtpointvalue TextView \"Points Value\"") && Rows(s).SequenceEqual(new[] { "1", "5" }), "the points tables");
            app.Run("back");
            Assert.Contains("Are you sure you want to exit?", app.Until("dialog over LobbyView"));
            app.Run("tap button2");

            OpenTable(0);
            app.Run("tap Logout");
            Assert.Contains("You have currently joined game rooms, are you sure you want to logout?", app.Until("confirm Button"));
            app.Run("tap confirm");
            app.Until("btnlogin Button");
        }

        [Fact]
        public void LogoutWithTwoTablesOpenLeavesBothAndLogsOut()
        {
            Lobby("alice", "alice123");
            OpenTable(0);
            OpenTable(1);
            app.Run("tap Logout");
            app.Until("confirm Button");
            app.Run("tap confirm");
            app.Until("btnlogin Button");
        }

        [Fact]
        public void WhatsNewShowsTheReleaseNoteOfTheUpdateTakenLast()
        {
            string data = Path.Combine(Path.GetTempPath(), "app-" + Guid.NewGuid().ToString("N"));
            Action<JObject> newer = store =>
            {
                store["tickets"] = new JArray();
                store["versions"] = new JArray(new JObject { ["app"] = "", ["version"] = "M1.2.0", ["minSupported"] = "M1.0.0", ["link"] = "downloads/app.apk", ["releaseNote"] = "New tables." });
            };
            try
            {
                using (var update = new AppSession(newer, data: data))
                {
                    update.Until("dialog over SplashView");
                    Assert.Contains("app: VIEW", update.Run("tap button1"));
                }
                app = new AppSession(newer, data: data);
                app.Until("dialog over SplashView");
                app.Run("tap button2");
                app.LogIn("alice", "alice123");
                Assert.Contains("txtFullPopMessg1 TextView \"New tables.\"", app.Until("btnOk1"));
                app.Run("tap btnOk1");
                Assert.DoesNotContain("New tables.", app.Run("screen"));
            }
            finally
            {
                app?.Dispose();
                app = null;
                AppSession.Delete(data);
            }
        }

        [Fact]
        public void MobileReverificationWithTheTextedOtpVerifiesTheNumber()
        {
            Lobby("carol", "carol123");
            app.Until("btneditmobile");
            app.Run("tap btneditmobile");
            app.Run("type edtREmobile 9000000103");
            string sent = app.Run("tap btnverify");
            DateTime end = DateTime.UtcNow + AppSession.Bound;
            while (!sent.Contains("sms: to 9000000103") && DateTime.UtcNow < end)
                sent += app.Run("wait 250");
            string otp = Regex.Match(sent, "sms: to 9000000103: Your OTP is (\\d+)").Groups[1].Value;
            app.Run("type edt_smsverification_otp " + otp);
            Assert.Contains("Your mobile number 9000000103 is verified.", app.Until("dialog over LobbyView"));
            app.Run("tap button1");
            Assert.DoesNotContain("edtREmobile", app.Run("screen"));
        }

        [Fact]
        public void ClubTourneyRefusalKnowMoreShowsThePlayersLoyaltyAndTheProgram()
        {
            app = new AppSession(store =>
            {
                store["tickets"] = new JArray();
                store["tourneys"].First(t => (int)t["configId"] == 501)["club"] = "Gold";
            });
            app.Until("btnlogin Button");
            app.Run("open https://deeplink.example/ONELINK_ID?id=501&name=Practice%20Cup");
            app.LogIn("alice", "alice123");
            app.Until("btnTourneyRegister");
            app.Run("tap btnTourneyRegister");
            app.Until("llMttRegButton");
            app.Run("check llEntryChipsHolder/0");
            app.Run("tap llMttRegButton");
            Assert.Contains("Practice Cup is a club tourney for Gold level players and above.", app.Until("txtknowmore"));
            app.Run("tap txtknowmore");
            string loyalty = app.Until("txtReadMore");
            Assert.Contains("tvLoyaltyPoint TextView \"Loyalty Points: 120\"", loyalty);
            Assert.Contains("tvLoyalityLevel TextView \"Loyalty Level: Silver\"", loyalty);
            Assert.Contains("app: VIEW https://www.cardgames.example/loyalty-program", app.Run("tap txtReadMore"));
        }

        [Fact]
        public void ClaimedTourneyTicketsAreNotOfferedAgain()
        {
            Lobby("alice", "alice123", store => { });
            Assert.Contains("PRACTICE CUP TICKET", app.Until("txtClose1"));
            app.Run("tap txtClose1");
            app.Run("tap Logout");
            app.LogIn("alice", "alice123");
            app.Until("txttablestatus");
            app.Run("wait 2000");
            Assert.DoesNotContain("TOURNEY TICKETS", app.Run("screen"));
        }
    }
}
