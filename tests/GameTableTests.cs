using System;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>A points table as its player plays it on the stand-in phone: logged in, the table
    /// opened from the lobby, a seat taken, a deal played against the server's robot.</summary>
    [Collection("App")]
    public class GameTableTests : IDisposable
    {
        // Stacked deals for the 2-seat table: cut joker | seat 1's 13 | seat 2's 13 | open card | deck.
        private const string Winning = "d7 | h1 h2 h3 h4 s8 s9 s10 c9 c10 cj d2 d3 d4 | ck dk sk hk cq dq sq hq c5 d5 s5 h5 c2 | s1 | h6";
        private const string Losing = "d7 | h1 h2 h3 h4 s8 s9 s10 c9 c10 cj d2 d3 d5 | ck dk sk hk cq dq sq hq c5 d5 s5 h5 c2 | s1 | h6";
        private AppSession app;

        public void Dispose()
        {
            app?.Dispose();
        }

        /// <summary>Logs alice in and opens a table from the lobby: by default the 2-seat points
        /// table (buy-in 200); else the seed's table configId, reached by the lobby's variant taps.</summary>
        private void OpenTable(string shoe = null, double timeScale = 0.2, int configId = 1, string row = "1", params string[] variant)
        {
            app = new AppSession(store =>
            {
                var table = store["tables"].First(t => (int)t["configId"] == configId);
                if (configId == 1)
                    table["buyInLow"] = 200;
                if (configId == 6)
                    table["buyInLow"] = table["buyInHigh"] = 60;
                if (shoe != null)
                    table["shoe"] = new JArray(shoe.Split(' ').Where(c => c != "|"));
            }, timeScale: timeScale, data: Environment.GetEnvironmentVariable("GAME_TEST_DATA"));
            app.LogIn("alice", "alice123");
            foreach (string tap in variant)
                app.Run("tap " + tap);
            app.Until("LobbyList MvxListView\n      txtPointValue TextView \"" + row + "\"");
            app.Run("item LobbyList 0");
            app.Run("tap messagepopup_yes");
            app.Until("txtSeatStatus1 TextView \"\"\n");
        }

        /// <summary>Takes seat 1 (confirming the entry fee where it is asked) and waits for the
        /// robot in seat 2.</summary>
        private string TakeSeat()
        {
            app.Run("tap txtSeatStatus1");
            if (app.Run("screen").Contains("chips will be deducted"))
                app.Run("tap btnNo");
            return app.Until("txtplayername2 TextView \"Robo");
        }

        /// <summary>On the player's turn: draws from the deck, declares with the card drawn and
        /// sends the cards as they lie.</summary>
        private void DrawAndDeclare()
        {
            MyTurn();
            app.Run("tap imgdeckCard");
            string screen = app.Until(s => Hand(s).Length == 14, "the card drawn");
            app.Run("tap " + Card(screen, Hand(screen).Last()));
            app.Run("tap btnAction");
            app.Run("tap btnNo");
            app.Until("btnAction Button \"SEND CARDS\"");
            app.Run("tap btnAction");
        }

        private string MyTurn()
        {
            return app.Until("txtGameStatus TextView \"PICK CARD\"");
        }

        /// <summary>The hand's cards left to right, by their codes.</summary>
        private static string[] Hand(string screen)
        {
            return Regex.Matches(screen, "#\\d+ ImageView tag \"(\\w+)\"").Select(m => m.Groups[1].Value).ToArray();
        }

        /// <summary>The view of a card of the hand (#N), found by its code.</summary>
        private static string Card(string screen, string code)
        {
            return Regex.Match(screen, "(#\\d+) ImageView tag \"" + code + "\"").Groups[1].Value;
        }

        private static string OpenCard(string screen)
        {
            return Regex.Match(screen, "txttopcard TextView \"\" tag \"(\\w+)\"").Groups[1].Value;
        }

        [Fact]
        public void TakingASeatWithTheBuyInShowsThePlayerAndChips()
        {
            OpenTable();
            app.Run("tap txtSeatStatus1");
            string screen = app.Until("txtplayername1 TextView \"alice\"");
            Assert.Contains("txtplayermoney1 TextView \"200\"", screen);
        }

        [Fact]
        public void ADealShowsTheThirteenCards()
        {
            // Dealt with h4 after the spades: the hand comes with each suit's cards together.
            OpenTable("d7 | h1 h2 h3 s8 s9 s10 h4 c9 c10 cj d2 d3 d4 | ck dk sk hk cq dq sq hq c5 d5 s5 h5 c2 | s1 | h6");
            TakeSeat();
            string screen = app.Until("#12 ImageView");
            Assert.Equal("h1 h2 h3 h4 s8 s9 s10 c9 c10 cj d2 d3 d4".Split(' '), Hand(screen));
            Assert.Equal("s1", OpenCard(screen));
        }

        [Fact]
        public void PicksFromTheDeckAndThePileAndDiscardsAsTheServerSays()
        {
            OpenTable(Winning);
            TakeSeat();
            MyTurn();
            app.Run("tap imgdeckCard");
            string screen = app.Until("tag \"h6\"\n");
            Assert.Equal(14, Hand(screen).Length);
            app.Run("tap " + Card(screen, "h6"));
            app.Run("tap #90");
            screen = app.Until(s => OpenCard(s) == "h6" && Hand(s).Length == 13, "h6 on the pile");
            Assert.DoesNotContain("h6", Hand(screen));

            // The robot plays; then the card it threw is taken from the pile.
            screen = app.Until(s => s.Contains("txtGameStatus TextView \"PICK CARD\"") && OpenCard(s) != "h6", "the robot's discard");
            string thrown = OpenCard(screen);
            app.Run("tap txttopcard");
            app.Until(s => Hand(s).Length == 14 && Hand(s).Contains(thrown) && OpenCard(s) != thrown, "the pile's card in the hand");
        }

        [Fact]
        public void GroupingPickedCardsRegroupsTheHand()
        {
            OpenTable(Winning);
            TakeSeat();
            string screen = app.Until("#12 ImageView");
            app.Run("tap " + Card(screen, "h1"));
            app.Run("tap " + Card(screen, "d4"));
            app.Run("tap #90");
            screen = app.Run("screen");
            string[] hand = Hand(screen);
            Assert.Equal(13, hand.Length);
            Assert.Equal(1, Math.Abs(Array.IndexOf(hand, "h1") - Array.IndexOf(hand, "d4")));
        }

        [Fact]
        public void DropShowsTheDropAndChargesItsPoints()
        {
            OpenTable(Winning);
            TakeSeat();
            MyTurn();
            app.Run("tap btnAction");
            string screen = app.Until("txt_winloststatus TextView \"dropped\"");
            Assert.Contains("txt_points TextView \"20\"", screen);
            Assert.Contains("txtplayermoney1 TextView \"180\"", app.Until("txtplayermoney1 TextView \"180\""));
        }

        [Fact]
        public void AValidDeclarationWinsTheDeal()
        {
            OpenTable(Winning);
            TakeSeat();
            MyTurn();
            app.Run("tap imgdeckCard");
            string screen = app.Until("tag \"h6\"\n");
            app.Run("tap " + Card(screen, "h6"));
            app.Run("tap btnAction");
            Assert.Contains("txtAlertMessage TextView \"Are you sure all sets are made and you want to declare?\"", app.Run("screen"));
            app.Run("tap btnNo");
            screen = app.Until("btnAction Button \"SEND CARDS\"");
            Assert.Equal(13, Hand(screen).Length);
            app.Run("tap btnAction");
            screen = app.Until("tblScoreboard");
            Assert.Matches("img_namelay ImageView\\s+txt_pname TextView \"alice\"", screen);
            Assert.Contains("txt_winloststatus TextView \"lost\"", screen);
            app.Until("txtplayermoney1 TextView \"280\"");
        }

        [Fact]
        public void AnInvalidDeclarationShowsTheWrongDeclaration()
        {
            OpenTable(Losing);
            TakeSeat();
            MyTurn();
            app.Run("tap imgdeckCard");
            string screen = app.Until("tag \"h6\"\n");
            app.Run("tap " + Card(screen, "h6"));
            app.Run("tap btnAction");
            app.Run("tap btnNo");
            app.Until("btnAction Button \"SEND CARDS\"");
            app.Run("tap btnAction");
            screen = app.Until("muilttableviewpinname TextView \"WRONG DECLARATION\"");
            Assert.Contains("txt_winloststatus TextView \"wrong show\"", screen);
            app.Run("tap btndeclarewrong");
            Assert.Contains("lblmsg TextView \"*Every group must be a sequence or a set.\"", app.Run("screen"));
            app.Until("txtplayermoney1 TextView \"120\"");
        }
    

        [Fact]
        public void ATurnLeftAloneTimesOutAsTheServerSays()
        {
            OpenTable(Winning, timeScale: 0.1);
            TakeSeat();
            MyTurn();
            // Three turns left alone: the server drops the player with the first-drop points.
            string screen = app.Until("txt_winloststatus TextView \"dropped\"");
            Assert.Contains("txt_points TextView \"20\"", screen);
            // Only dropped: the next deal deals her in.
            app.Until(s => s.Contains("txtGameStatus TextView \"PICK CARD\"") && !s.Contains("dropped"), "the next deal");
        }

        [Fact]
        public void LeaveNextHandGivesUpTheSeatWhenTheDealEnds()
        {
            OpenTable(Winning);
            TakeSeat();
            MyTurn();
            app.Run("check chknexthand");
            app.Run("tap btnAction");
            string screen = app.Until("txtPopUpTitle TextView \"buy -in form\"");
            Assert.Contains("txtSeatStatus1 TextView", screen);
            Assert.DoesNotContain("txtplayername1", screen);
        }

        [Fact]
        public void LeavingTheTableGoesBackToTheLobbyWithTheChipsLeft()
        {
            OpenTable(Winning);
            TakeSeat();
            MyTurn();
            app.Run("tap LLbtnExit");
            Assert.Contains("Your Full hand will be deducted on leaving", app.Run("screen"));
            app.Run("tap btnNo");
            app.Until("LobbyView");
            // The full hand (80) is charged to the 200 on the seat; the rest goes back to the account.
            lock (app.Phone.Server.Store.Sync)
                Assert.Equal(9920, app.Phone.Server.Store.FindPlayer("alice").Practice);
        }

        [Fact]
        public void TheLobbyButtonKeepsTheTableOpenToComeBackTo()
        {
            OpenTable();
            TakeSeat();
            app.Run("tap LLbtnLobby");
            app.Until("LobbyView");
            app.Run("tap llactivetables");
            string lobby = app.Until("tag \"Points2#");
            string button = Regex.Match(lobby, "(\\w+) \\w+ \"[^\"]*\" tag \"Points2#").Groups[1].Value;
            Assert.NotEqual("", button);
            app.Run("tap " + button);
            Assert.Contains("txtplayername1 TextView \"alice\"", app.Until("GameView"));
        }

        [Fact]
        public void JoinSimilarOpensUpToThreeTablesToSwitchBetween()
        {
            OpenTable();
            TakeSeat();
            for (int table = 2; table <= 3; table++)
            {
                app.Run("tap btnjoinsimilar");
                app.Until("txtAlertMessage TextView \"Do you want to join PRACTICE Chip | POINTS | 2 Players");
                app.Run("tap btnNo");
                app.Until("btn_openroom" + table + " Button");
            }
            string third = app.Run("screen");
            Assert.DoesNotContain("txtplayername1 TextView \"alice\"", third);
            app.Run("tap btn_openroom1");
            Assert.Contains("txtplayername1 TextView \"alice\"", app.Run("screen"));
            app.Run("tap btnjoinsimilar");
            string fourth = app.Run("wait 1000") + app.Run("screen");
            Assert.DoesNotContain("txtAlertMessage", fourth);
            Assert.Contains("btn_openroom3 Button", fourth);
        }

        [Fact]
        public void ATopUpDuringADealIsAddedWhenTheDealEnds()
        {
            OpenTable(Winning);
            TakeSeat();
            MyTurn();
            app.Run("tap LLbtnMenu");
            app.Run("tap btnGetTopUp");
            // Before the slider moves, the amount is the least top-up: the seat's 200 and one.
            Assert.Contains("txtBuyInChipsAfterSliderMove TextView \"₹ 201\"", app.Until("txtPopUpTitle TextView \"TOP UP\""));
            app.Run("slide seekBarForBuyinOptions 99");
            Assert.Contains("txtBuyInChipsAfterSliderMove TextView \"₹ 300\"", app.Run("screen"));
            app.Run("tap btnbuyinok");
            Assert.Contains("Top Up is pending", app.Until("txtAlertMessage"));
            app.Run("tap btnOk");
            app.Run("tap btnAction");
            string screen = app.Until("Chips Added :120");
            Assert.Contains("Total Chips :300", screen);
            app.Until("txtplayermoney1 TextView \"300\"");
        }

        [Fact]
        public void ATopUpFromBelowTheBuyInRunsFromTheSeatsChipsToTheTableMaximum()
        {
            OpenTable(Winning);
            TakeSeat();
            MyTurn();
            app.Run("tap btnAction");
            app.Until("txtplayermoney1 TextView \"180\"");
            app.Run("tap LLbtnMenu");
            app.Run("tap btnGetTopUp");
            app.Until("txtPopUpTitle TextView \"TOP UP\"");
            app.Run("slide seekBarForBuyinOptions 5000");
            Assert.Contains("txtBuyInChipsAfterSliderMove TextView \"₹ 1600\"", app.Run("screen"));
            app.Run("tap btnbuyinok");
            app.Until("txtplayermoney1 TextView \"1600\"");
        }

        [Fact]
        public void AfterTheConnectionDropsTheTableComesBackWithItsState()
        {
            OpenTable(Winning);
            TakeSeat();
            MyTurn();
            app.Run("tap imgdeckCard");
            app.Until("tag \"h6\"\n");
            Assert.True(app.Phone.Server.DropConnection("alice"));
            // The table comes back once the app has reconnected, not before it has noticed the drop.
            app.Until("Reconnecting...");
            string screen = app.Until(s => s.Contains("txtGameStatus TextView \"DISCARD CARD\"") && Hand(s).Length == 14 && !s.Contains("Reconnecting"), "the table back");
            Assert.Contains("txtplayername2 TextView \"Robo", screen);
            Assert.Equal("s1", OpenCard(screen));
        }

        // ---- pool and deals games ----

        // The robot's 13 here count 71 points: it stays within a full count of the winner.
        private const string CloseGame = "d7 | h1 h2 h3 h4 s8 s9 s10 c9 c10 cj d2 d3 d4 | ck dk sk hk c5 d5 s5 h5 c2 d2 s2 h2 c3 | s1 | h6";

        private void OpenPool(string shoe, double timeScale = 0.2)
        {
            OpenTable(shoe, timeScale, 4, "50", "btnPool101");
            TakeSeat();
        }

        [Fact]
        public void ARobotThatConcedesAPoolGameShowsTheConcedeWinner()
        {
            OpenPool(Winning);
            DrawAndDeclare();
            Assert.Contains("has conceded!Accept the rematch challenge ?", app.Until("btn_yesrematch"));
            // The offer waits for its answer.
            app.Run("wait 3000");
            Assert.Contains("btn_no Button \"NO\"", app.Run("screen"));
            app.Run("tap btn_no");
            Assert.Contains("txt_rm_message TextView \"You have won this game.\"", app.Until("txt_rm_message"));
            app.Until("LobbyView");
        }

        [Fact]
        public void ARematchAcceptedAfterAPoolGameStartsANewGame()
        {
            OpenPool(Winning);
            DrawAndDeclare();
            app.Until("btn_yesrematch");
            app.Run("wait 3000");
            app.Run("tap btn_yesrematch");
            Assert.Contains("New game will restart in few second...", app.Until("txt_cn_message1"));
            app.Until(s => Hand(s).Length == 13 && s.Contains("txtGameStatus"), "a new deal");
        }

        [Fact]
        public void ANewOpponentAfterAConcededPoolGameOpensAnotherTable()
        {
            OpenPool(Winning);
            DrawAndDeclare();
            string table = Regex.Match(app.Until("btn_yesnewop"), "btn_openroom1 Button \"[^\"]*\" tag \"([^\"]+)\"").Groups[1].Value;
            app.Run("wait 3000");
            app.Run("tap btn_yesnewop");
            Assert.Contains("We are searching a new opponent for you...", app.Until("txt_cn_message1"));
            app.Until(s => s.Contains("tag \"Pool101#") && !s.Contains(table) && s.Contains("txtSeatStatus1"), "another table");
        }

        [Fact]
        public void ARematchDeclinedAtTheEndOfADealsGameGoesBackToTheLobby()
        {
            OpenTable(Winning, 0.2, 6, "60", "btnPool101", "btnPool101");
            TakeSeat();
            DrawAndDeclare();
            DrawAndDeclare();
            string screen = app.Until("Do You want to play with each other again?");
            Assert.Contains("alertmsg TextView \"WINNER\"", screen);
            app.Run("tap notificationbtnno");
            app.Until("LobbyView");
        }

        [Fact]
        public void ASplitRequestedAndAcceptedSharesThePrize()
        {
            OpenPool(CloseGame, 0.5);
            DrawAndDeclare();
            app.Until("playagain Button");
            app.Run("tap playagain");
            app.Run("tap btnRematchAccept");
            string screen = app.Until("alertmsg TextView \"WINNER\"");
            Assert.Equal(2, Regex.Matches(screen, "TextView \"45 Chips\"").Count);
        }
    }
}
