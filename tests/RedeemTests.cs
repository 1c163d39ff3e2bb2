using System;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The cashier's redeem, history and scratch-card screens as a player uses them on the
    /// stand-in phone, from the banking screen the Cashier menu opens.</summary>
    [Collection("App")]
    public class RedeemTests : IDisposable
    {
        private AppSession app;

        public void Dispose()
        {
            app?.Dispose();
        }

        /// <summary>Logs the player in and opens the cashier (alice's tourney-ticket offer is left
        /// out of the seed, so no popup covers the screens).</summary>
        private void OpenCashier(string user, Action<JObject> seed = null)
        {
            app = new AppSession(store =>
            {
                store["tickets"] = new JArray();
                seed?.Invoke(store);
            });
            app.LogIn(user, user + "123");
            ShowCashier();
        }

        private void ShowCashier()
        {
            app.ChooseLobbyMenuItem("Cashier");
            app.Until("llBankingRedeem");
        }

        private string Tap(string id, string until)
        {
            app.Run("tap " + id);
            return app.Until(until);
        }

        [Fact]
        public void OnlineAndChequeRedeemsAreRecordedAndTakeTheChips()
        {
            OpenCashier("alice");
            Tap("llBankingRedeem", "txtReedemAccountBal TextView \"₹ 500.00\"");
            Tap("txtRedeemPolicy", "txtTerms TextView \"Redemptions of 100 or more");
            app.Run("tap btnTermsClose");

            app.Run("type txtRedeemAnotherAmount 50");
            Assert.Contains("erRedeemAnotherAmount TextView \"Amount should be greater than or equal to 100.\"", app.Run("tap rlRedeemOnline") + app.Run("screen"));
            app.Run("type txtRedeemAnotherAmount 600");
            app.Run("tap rlRedeemCheque");
            Assert.Contains("erRedeemAnotherAmount TextView \"Amount should be less than or equal to 500.\"", app.Run("screen"));

            app.Run("type txtRedeemAnotherAmount 200");
            Assert.Contains("txOnlineAccountNo EditText \"001122334455\"", Tap("rlRedeemOnline", "btnRedeemOnline"));
            Assert.Contains("Your redeem request for Rs. 200 has been received", Tap("btnRedeemOnline", "txt_RedeemCancelStatusMsg"));
            Tap("btn_RedeemPendingMoreRedeem", "txtReedemAccountBal TextView \"₹ 300.00\"");

            app.Run("type txtRedeemAnotherAmount 100");
            Assert.Contains("txtChequeAddress TextView \"12 MG Road\"", Tap("rlRedeemCheque", "btnRedeemCheque"));
            Assert.Contains("Your redeem request for Rs. 100 has been received", Tap("btnRedeemCheque", "txt_RedeemCancelStatusMsg"));
            Tap("btn_RedeemPendingMoreRedeem", "txtReedemAccountBal TextView \"₹ 200.00\"");
        }

        [Fact]
        public void RedeemBillingVerifiesTheMobileByOtpThenOpensTheRedeemScreen()
        {
            OpenCashier("carol", store => ((JObject)store["profiles"][1]).Merge(JObject.Parse("{address:'4 Beach Road',city:'Kochi',pincode:'682001',stateId:'6'}")));
            Tap("llBankingRedeem", "txtRedeemMobileNumber EditText \"9000000103\"");
            string sent = app.Run("tap txtverifymobile");
            for (DateTime end = DateTime.UtcNow + AppSession.Bound; !sent.Contains("Your OTP is") && DateTime.UtcNow < end;)
            {
                sent += app.Run("wait 250");
            }
            app.Until("edtBankingOTPCode");
            app.Run("type edtBankingOTPCode " + Regex.Match(sent, @"sms: to 9000000103: Your OTP is (\d+)").Groups[1].Value);
            Tap("btnBankingOTPOk", "Your mobile number has been verified successfully.");
            Tap("btnpopup_ok", "imgmobileverifiedicon");

            Tap("btnRedeemBillingContinue", "Your profile is updated.");
            Assert.Contains("You have 0 balance in your account.", Tap("btnpopup_ok", "erRedeemAnotherAmount"));
        }

        /// <summary>Alice's 200 redeemed online, still pending, out of her 500.</summary>
        private static void PendingRedeem(JObject store, string status = "Pending")
        {
            store["players"][0]["real"] = 300;
            store["redemptions"] = JArray.Parse("[{id:5001,playerId:101,amount:200,mode:'online',status:'" + status + "',date:'2026-02-01T10:00:00'}]");
        }

        [Fact]
        public void PendingRedeemIsEditedThenCancelledAndTheChipsComeBack()
        {
            OpenCashier("alice", store => PendingRedeem(store));
            Tap("llBankingRedeem", "txtReedemAccountBal TextView \"₹ 300.00\"");
            Tap("rlRedeemViewHistory", "txtRedeemHistoryChips TextView \"200\"");

            Assert.Contains("txtPendingRedeemType1 TextView \"online\"", Tap("imgRedeemEdit", "txtPendingRedeemAmount1 EditText \"200\""));
            app.Run("type txtPendingRedeemAmount1 150");
            Tap("txtRedeemUpdate", "Are you sure you want to update this redeem request?");
            Tap("btnpopup_Yes", "txtRedeemHistoryChips TextView \"150\"");

            Tap("imgRedeemCancel", "Are you sure you want to cancel this redeem request?");
            Assert.Contains("txt_RedeemCancelRequestID TextView \"Request Id:5001\"", Tap("btnpopup_Yes", "REDEEM CANCELLED"));
            Tap("btn_RedeemCancelStatusOk", "txtReedemAccountBal TextView \"₹ 500.00\"");
        }

        [Fact]
        public void HistoriesListThePlayersRecordsAndAnEmptyOneSaysSo()
        {
            OpenCashier("alice", store => PendingRedeem(store, "Paid"));
            app.Run("tap llBankingHistory");
            string purchases = Tap("txtHistoryPurchase", "llPurchaseHistory");
            Assert.Contains("txtChips TextView \"500\"", purchases);
            Assert.Contains("txtPaymentMode TextView \"net_banking\"", purchases);

            Tap("imgbackbtn", "llBankingHistory");
            app.Run("tap llBankingHistory");
            string redeems = Tap("txtHistoryRedeem", "llRedeemHistory");
            Assert.Contains("txtRedeemHistoryChips TextView \"Requested: 200\\nDeducted: 0\"", redeems);
            Assert.Contains("txtRedeemHistoryStatus TextView \"Paid\"", redeems);
            Tap("tabPendingHistory", "txtRedeemNoHistory TextView \"No redeem history found.\"");

            Tap("imgbackbtn", "llBankingHistory");
            app.Run("tap llBankingHistory");
            Assert.Contains("txtTdsDate TextView \"20 Jan 2026\"", Tap("txtHistoryTds", "llTDSHistory"));
        }

        [Fact]
        public void BonusHistoryShowsTheDepositAndOtherBonuses()
        {
            OpenCashier("alice", store => store["bonuses"] = JArray.Parse(
                "[{id:1,playerId:101,date:'2026-01-10T18:31:00',deposit:500,chips:250,code:'FIRST50',chipType:'promo_awarded'},{id:2,playerId:101,date:'2026-01-12T09:00:00',chips:100,code:'',chipType:'promo'}]"));
            app.Run("tap llBankingHistory");
            string deposit = Tap("txtHistoryBonus", "ll_depositeBonusTable");
            Assert.Contains("txt_depositeBonusChips TextView \"250\"", deposit);
            Assert.Contains("txt_depositeBonusCode TextView \"FIRST50\"", deposit);
            string other = Tap("tab_otherBonus", "ll_otherBonusTable");
            Assert.Contains("txt_otherBonusChips TextView \"100\"", other);
            Assert.Contains("txt_otherBonusChipType TextView \"Instant Bonus\"", other);
        }

        [Fact]
        public void ScratchCardCodeIsCheckedThenItsBonusAdded()
        {
            OpenCashier("alice");
            Tap("llBankingScratchCard", "txtScratchCardCode");
            Tap("btnScratchCardCodeSubmit", "txtScratchCardError TextView \"Please enter code.\"");
            app.Run("type txtScratchCardCode NOPE99");
            Tap("btnScratchCardCodeSubmit", "txtScratchCardError TextView \"This scratch card code is not valid or has been used.\"");

            app.Run("type txtScratchCardCode SCRATCH250");
            Tap("btnScratchCardCodeSubmit", "For this Scratch Coupon Code you will get 250 instant bonus.");
            string success = Tap("btnScratchCardCodeContinue", "txtTransAmount TextView \"250.00\"");
            Assert.Contains("Your real chips balance is ₹ 500.", success);

            app.Run("tap btnGoToLobby");
            ShowCashier();
            Tap("llBankingRedeem", "txtReedemAccountRCB TextView \"300.00\"");
        }
    }
}
