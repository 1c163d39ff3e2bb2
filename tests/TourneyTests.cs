using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Tourneys on the phone: the list, a tourney's lobby, registering and withdrawing,
    /// tickets, the tourney table. This build shows no tourney tab, so a tourney is opened as its
    /// user opens one: by the tourney's link, after logging in.</summary>
    [Collection("App")]
    public class TourneyTests
    {
        private static string Link(int id)
        {
            return "open https://deeplink.example/ONELINK_ID?id=" + id + "&name=Tourney";
        }

        /// <summary>Logs in and opens the tourney's lobby by its link.</summary>
        private static string OpenLobby(AppSession app, string user, string password, int id)
        {
            app.LogIn(user, password);
            app.Run(Link(id));
            return app.Until("btnTourneyRegister Button");
        }

        /// <summary>From the tourney's lobby, registers with the entry shown as ENTRY (row ROW of its
        /// choices) and waits for the popup's message.</summary>
        private static string Register(AppSession app, string entry, int row, string message)
        {
            app.Run("tap btnTourneyRegister");
            app.Until("TextView \"" + entry + "\"");
            app.Run("check llEntryChipsHolder/" + row);
            app.Run("tap llMttRegButton");
            return app.Until("txtCustomPopupMsg TextView \"" + message + "\"");
        }

        /// <summary>Claims the tickets the lobby's popup offers; the claim goes to the web API in
        /// the background, so this waits until it has landed, as registering with them needs.</summary>
        private static void ClaimTickets(AppSession app, string user)
        {
            app.Until("txtClose1");
            app.Run("tap txtClose1");
            var store = app.Phone.Server.Store;
            app.Until(s => { lock (store.Sync) return store.Tickets.Any(t => t.PlayerId == store.FindPlayer(user).Id && t.Claimed); }, "the claimed ticket");
        }

        private static JObject Tourney(JObject seed, int id)
        {
            return seed["tourneys"].Cast<JObject>().First(t => (int)t["configId"] == id);
        }

        [Fact]
        public void TourneyListShowsTheSeededTourneysAndTheWinnersOfAFinishedOne()
        {
            using (var app = new AppSession())
            {
                OpenLobby(app, "alice", "alice123", 501);
                app.Run("tap imgbackbtn");
                string list = app.Until("btnPlay Button \"RESULTS\"");
                Assert.Contains("txtTourneyName TextView \"Practice Cup \"\n          txtTourneyEntreeFees TextView \"Entry : 100 \"", list);
                Assert.Contains("txtTourneyUserCount TextView \" : 2 \"", list);
                Assert.Contains("txttourneyjoin TextView \"JOIN\"", list);
                Assert.Contains("txtTourneyName TextView \"Evening Rebuy \"", list);
                Assert.Contains("txttourneyjoin TextView \"Late Reg.\"", list);
                Assert.Contains("txtTourneyName TextView \"Morning Cup \"", list);
                Assert.Contains("txttourneyjoin TextView \"ENDED\"", list);
                Assert.Contains("txtTourneyStatus TextView \"Ended at\"", list);

                app.Run("tap btnPlay");
                string winners = app.Until("txtName TextView \"alice\"");
                Assert.Contains("txtFlagShipTourneyName TextView \"Prize Summary\"", winners);
                Assert.Contains("txtRank TextView \"1st\"\n        txtName TextView \"Robo_Bala\"\n        txtPrize TextView \"200\"", winners);
                Assert.Contains("txtRank TextView \"2nd\"\n        txtName TextView \"alice\"\n        txtPrize TextView \"100\"", winners);
            }
        }

        [Fact]
        public void TourneyLobbyShowsInfoPrizesLevelsAndPlayersThenRanksAndTablesOnceRunning()
        {
            using (var app = new AppSession(seed => ((JArray)Tourney(seed, 501)["entrants"]).Add("Robo_Chitra")))
            {
                OpenLobby(app, "alice", "alice123", 501);
                string info = app.Until("txtEntryFeeValue TextView \"# 100  Practice , # 1  Practice Cup Ticket \"");
                Assert.Contains("lblsubscreen_header TextView \"REGISTRATION STARTED\"", info);
                Assert.Contains("txtLateregValue TextView \"Allowed for 5 minutes\"", info);
                app.Until("txtRegplayersValue TextView \"3\"");

                app.Run("tap imgHeader4mtt");
                string prizes = app.Until("tvcategory TextView \"Prize Structure\"");
                Assert.Contains("tvPrizePool TextView \"400 PRACTICE\"", prizes);
                Assert.Contains("txtRank TextView \"1st\"\n          txtAmount TextView \"300 PRACTICE\"", prizes);
                Assert.Contains("txtRank TextView \"2nd\"\n          txtAmount TextView \"100 PRACTICE\"", prizes);

                app.Run("tap imgHeader2mtt");
                string players = app.Until("tvcategory TextView \"Player Registered\"");
                Assert.Contains("txtName TextView \"Robo_Chitra\"", players);

                app.Run("tap imgHeader1mtt");
                string levels = app.Until("tvcategory TextView \"Point Threshold\"");
                Assert.Contains("txtLevel TextView \"3\"\n        txtThreshold TextView \"0\"\n        txtMultiplier TextView \"4\"", levels);

                app.Run(Link(502));
                string running = app.Until("lblsubscreen_header TextView \"TOURNAMENT IN PROGRESS\"");
                Assert.Contains("Evening Rebuy", running);
                app.Run("tap imgHeader3mtt");
                string ranks = app.Until("tvcategory TextView \"Current Ranking\"");
                Assert.Contains("tvName TextView \"Robo_Esha\"", ranks);
                Assert.Contains("tvName TextView \"Robo_Farid\"", ranks);
                app.Run("tap imgHeader4mtt");
                string tables = app.Until("tvcategory TextView \"Game Room List\"");
                Assert.Contains("tvTablesValue TextView \"1\"", tables);
                Assert.Contains("txtPlayers TextView \"2\"", tables);
            }
        }

        [Fact]
        public void RegisteringPaysTheEntryFeeAndWithdrawingGivesItBack()
        {
            using (var app = new AppSession())
            {
                OpenLobby(app, "alice", "alice123", 501);
                ClaimTickets(app, "alice");
                string registered = Register(app, "100 Practice", 0, "You are registered for Practice Cup.");
                Assert.Contains("btnTourneyRegister Button \"UNREGISTER NOW\"", registered);
                app.Until("txtChipAmount TextView \"9900\"");

                app.Run("tap btnAlertViewOk");
                app.Run("tap btnTourneyRegister");
                app.Until("txtCustomPopupMsg TextView \"Are you sure you  want to unregister ?\"");
                app.Run("tap btnConfirmViewOk");
                string withdrawn = app.Until("txtCustomPopupMsg TextView \"You are unregistered from Practice Cup.\"");
                Assert.Contains("btnTourneyRegister Button \"REGISTER NOW\"", withdrawn);
                app.Until("txtChipAmount TextView \"10000\"");
            }
        }

        [Fact]
        public void LateRegistrationInsideTheWindowSeatsThePlayerWhoseCardTakesHerToTheTable()
        {
            using (var app = new AppSession())
            {
                OpenLobby(app, "alice", "alice123", 502);
                app.Until("btnTourneyRegister Button \"LATE REGISTRATION 00:5");
                Register(app, "50 Practice", 0, "You are registered for Evening Rebuy.");
                app.Until("btnTourneyRegister Button \"JOIN YOUR TABLE\"");
                app.Until("txtChipAmount TextView \"9950\"");

                // Its card among the player's tourneys plays: it takes her to her table.
                app.Run("tap btnAlertViewOk");
                app.Run("tap imgbackbtn");
                string card = app.Until("txtTourneyStatus TextView \"Running from \"");
                Assert.Contains("txtTourneyName TextView \"Evening Rebuy\"\n        txtTourneyPrize TextView \"200\"\n        txtTourneyStatus TextView \"Running from \"", card);
                app.Run("tap btnPlay");
                app.Until("txtplayername1 TextView \"alice\"");
            }
        }

        [Fact]
        public void RegisteringWithoutEnoughChipsShowsTheServersMessage()
        {
            using (var app = new AppSession())
            {
                OpenLobby(app, "carol", "carol123", 501);
                string refused = Register(app, "100 Practice", 0, "You do not have enough chips to register.");
                Assert.Contains("btnTourneyRegister Button \"REGISTER NOW\"", refused);
                Assert.Contains("txtChipAmount TextView \"30\"", refused);
            }
        }

        [Fact]
        public void AClaimedTicketPaysTheEntry()
        {
            using (var app = new AppSession())
            {
                OpenLobby(app, "alice", "alice123", 501);
                ClaimTickets(app, "alice");
                string registered = Register(app, "1 Practice Cup Ticket", 2, "You are registered for Practice Cup.");
                Assert.Contains("txtChipAmount TextView \"10000\"", app.Run("screen"));
                Assert.Contains("btnTourneyRegister Button \"UNREGISTER NOW\"", registered);
            }
        }

        [Fact]
        public void AnUnclaimedTicketPaysNoEntry()
        {
            using (var app = new AppSession())
            {
                OpenLobby(app, "alice", "alice123", 501);
                Register(app, "1 Practice Cup Ticket", 2, "You do not have enough chips to register.");
            }
        }

        [Fact]
        public void TheTourneyStartsSeatsThePlayerWhoPlaysADealAndTakesTheRebuyOffered()
        {
            // Game seconds pass 20 times faster: the tourney starts 30 s after the server, and she
            // plays a robot at one table.
            using (var app = new AppSession(seed =>
            {
                JObject cup = Tourney(seed, 501);
                cup["startAfter"] = 600;
                cup["startChips"] = 50;
                cup["entrants"] = new JArray("Robo_Asha");
            }, timeScale: 0.05))
            {
                OpenLobby(app, "alice", "alice123", 501);
                app.Run("tap txtClose1");
                Register(app, "100 Practice", 0, "You are registered for Practice Cup.");
                app.Until("txtChipAmount TextView \"9900\"");
                app.Run("tap btnAlertViewOk");
                app.Until("btnTourneyRegister Button \"JOIN YOUR TABLE\"");
                app.Run("tap btnTourneyRegister");
                string table = app.Until("txtplayername1 TextView \"alice\"");
                Assert.Contains("txtplayermoney1 TextView \"50\"", table);

                // She picks a card on each of her turns (the clock discards it) until a robot
                // shows and she has lost her chips: the rebuy is offered.
                string offer = null;
                DateTime end = DateTime.UtcNow.AddMinutes(3);
                while (offer == null && DateTime.UtcNow < end)
                {
                    string screen = app.Run("screen");
                    if (screen.Contains("btnRegister Button \"Rebuy\""))
                        offer = screen;
                    else if (screen.Contains("txtGameStatus TextView \"PICK CARD\""))
                        app.Run("tap imgdeckCard");
                    app.Run("wait 250");
                }
                Assert.True(offer != null, "No rebuy was offered:\n" + app.Run("screen"));
                Assert.Contains("txtplayermoney1 TextView \"0\"", offer);
                Assert.Contains("txtChipstobeAdded TextView \"Chips to be added   -    300\"", offer);
                app.Run("check RLEntryTypeChips/0");
                app.Run("tap btnRegister");
                app.Until("txtplayermoney1 TextView \"300\"");
            }
        }
    }
}
