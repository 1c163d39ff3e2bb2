using System;
using System.Linq;
using System.Text.RegularExpressions;
using GameServers;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The cashier on the stand-in phone, from the start and the login: the banking hub,
    /// billing, buying chips, payment methods, paying through the gateway stand-in, the banking
    /// profile and the web token's renewal.</summary>
    [Collection("App")]
    public class CashierTests : IDisposable
    {
        private AppSession app;

        public void Dispose()
        {
            app?.Dispose();
        }

        private Store Store
        {
            get { return app.Phone.Server.Store; }
        }

        private void LogIn(string user, string password, Action<JObject> seed = null)
        {
            app = new AppSession(seed);
            app.LogIn(user, password);
        }

        private string OpenCashier()
        {
            app.ChooseLobbyMenuItem("Cashier");
            return app.Until("llBankingBuyChips");
        }

        private string LastOtp()
        {
            return Regex.Matches(app.Transcript.ToString(), @"sms: to \d+: Your OTP is (\d+)").Last().Groups[1].Value;
        }

        private Purchase LastPurchase(int playerId)
        {
            lock (Store.Sync)
                return Store.Purchases.Last(p => p.PlayerId == playerId);
        }

        private static void VerifiedMobileFor(JObject store, int playerId)
        {
            ((JArray)store["profiles"]).Single(p => (int)p["playerId"] == playerId)["mobileVerified"] = true;
        }

        /// <summary>A later deposit: 100 on the buy-chips screen, on to the payment methods.</summary>
        private void BuyHundred()
        {
            app.Run("tap llBankingBuyChips");
            app.Until("spExistingAmount");
            app.Run("item spExistingAmount 2");
            app.Run("check chbBuyChipTermConditions");
            app.Run("tap btnAddCash");
            app.Until("paymentPayNow");
        }

        [Fact]
        public void HubTilesOpenRedeemScratchCardHistoryAndBuyChips()
        {
            LogIn("alice", "alice123");
            OpenCashier();
            app.Run("tap llBankingRedeem");
            Assert.Contains("txtReedemAccountBal TextView \"₹ 500.00\"", app.Until("txtRedeemAnotherAmount"));
            app.Run("tap imgbackbtn");
            app.Until("llBankingScratchCard");
            app.Run("tap llBankingScratchCard");
            app.Until("txtScratchCardCode");
            app.Run("tap imgbackbtn");
            app.Until("llBankingHistory");
            app.Run("tap llBankingHistory");
            app.Until("txtHistoryPurchase");
            app.Run("tap txtHistoryPurchase");
            app.Until("llPurchaseHistory");
            app.Run("tap imgbackbtn");
            app.Until("llBankingBuyChips");
            app.Run("tap llBankingBuyChips");
            Assert.Contains("btnAddCash", app.Until("spExistingAmount"));
        }

        [Fact]
        public void BillingSavesTheNameAndMobileAfterTheMobileOtpAndRefusesAWrongOne()
        {
            LogIn("bob", "bob123", store => ((JArray)store["profiles"]).Add(new JObject { ["playerId"] = 102, ["emailVerified"] = true }));
            OpenCashier();
            app.Run("tap llBankingBuyChips");
            app.Until("txtBillingFirstName");
            app.Run("type txtBillingFirstName Bob");
            app.Run("type txtBillingLastName Mehta");
            app.Run("tap txtBillingMobileNumberVerify");
            app.Until("edtBankingOTPCode");
            string otp = LastOtp();
            app.Run("type edtBankingOTPCode " + (otp == "999999" ? "999998" : "999999"));
            app.Run("tap btnBankingOTPOk");
            app.Until("txtBankingErrorMsg TextView \"Incorrect OTP.\"");
            app.Run("type edtBankingOTPCode " + otp);
            app.Run("tap btnBankingOTPOk");
            app.Until("Your mobile number has been verified successfully.");
            app.Run("tap btnpopup_ok");
            app.Run("tap btnBillingContinue");
            app.Until("payContinue");
            lock (Store.Sync)
            {
                var profile = Store.ProfileOf(Store.FindPlayer("bob"));
                Assert.Equal("Bob Mehta 9000000102", profile.FirstName + " " + profile.LastName + " " + Store.FindPlayer("bob").Mobile);
                Assert.True(profile.MobileVerified);
            }
        }

        [Fact]
        public void FirstDepositAppliesABonusCodeRefusesABadOneShowsTheTermsAndGoesOnToPay()
        {
            LogIn("carol", "carol123", store => VerifiedMobileFor(store, 103));
            OpenCashier();
            app.Run("tap llBankingBuyChips");
            // As a person would, lets the default code's check end (the loader goes) before typing another.
            app.Until(s => s.Contains("payContinue") && !s.Contains("LoaderAmount"), "the amounts");
            app.Run("type promoCode NOSUCH");
            app.Run("tap btnApply");
            app.Until("PromoCodeInfo TextView \"The bonus code NOSUCH is not valid.\"");
            app.Run("type promoCode FIRST50");
            app.Run("tap btnApply");
            Assert.Contains("txtUnclaimedBonusvalue TextView \"Rs 50\"", app.Until("Promo code applied"));
            app.Run("tap termsConditions");
            app.Until("TERMS AND CONDITIONS");
            app.Run("tap tittletxt");
            app.Run("tap payContinue");
            Assert.Contains("amtPayValue TextView \"Rs 100\"", app.Until("paymentPayNow"));
            Purchase purchase = LastPurchase(103);
            Assert.Equal("100 FIRST50 Pending", purchase.Amount + " " + purchase.BonusCode + " " + purchase.Status);
        }

        [Fact]
        public void LaterDepositWithAnUnknownBonusCodeIsRefused()
        {
            LogIn("alice", "alice123");
            OpenCashier();
            app.Run("tap llBankingBuyChips");
            app.Until("spExistingAmount");
            app.Run("item spExistingAmount 2");
            app.Run("type txtPromoCode NOSUCH");
            app.Run("check chbBuyChipTermConditions");
            app.Run("tap btnAddCash");
            string refused = app.Until("The bonus code NOSUCH is not valid.");
            Assert.DoesNotContain("paymentPayNow", refused);
            lock (Store.Sync)
                Assert.DoesNotContain(Store.Purchases, p => p.PlayerId == 101 && p.Status == "Pending");
        }

        [Fact]
        public void PaymentMethodsListTheServersBanksAndWalletsAndRefuseABadCardOrUpiAddress()
        {
            LogIn("alice", "alice123");
            OpenCashier();
            string methods = BuyHundredAndLook();
            Assert.Equal(4, Regex.Matches(Between(methods, "gvNetBanking", "netRightArrow"), "rlSelectBank").Count);
            Assert.Equal(3, Regex.Matches(Between(methods, "gvWallet", "walletRightArrow"), "rlSelectBank").Count);
            app.Run("type cardNumber 4111111111111112");
            app.Run("type cardName Alice Rao");
            app.Run("type editMonthYear 07/31");
            app.Run("type editCvv 123");
            app.Run("tap paymentPayNow");
            app.Until("error \"Please enter valid card number.\"");
            foreach (string field in new[] { "cardNumber", "cardName", "editMonthYear", "editCvv" })
                app.Run("type " + field + " ");
            app.Run("type edtvpa alice@@bank");
            app.Run("tap paymentPayNow");
            app.Until("edtvpa EditText \"alice@@bank\" error \"Please enter a valid UPI Virtual Payment Address.\"");
            app.Run("type edtvpa alice@okbank");
            app.Run("tap paymentPayNow");
            app.Until("lblohsnap");
            Purchase purchase = LastPurchase(101);
            Assert.Equal("upi alice@okbank", purchase.PaymentMode + " " + purchase.BankCode);
        }

        [Fact]
        public void TheBankShownInTheGridAndTheAnswerToClearTheCardDecideThePayment()
        {
            LogIn("alice", "alice123");
            OpenCashier();
            BuyHundredAndLook();
            app.Run("tap rlOtherBankBtn");
            app.Until("lvOtherBankBtn");
            // Punjab National Bank, the fifth row of the other banks, goes first in the grid.
            app.Run("tap lvOtherBankBtn/16");
            app.Run("item gvNetBanking 1");
            app.Run("type cardNumber 4111111111111111");
            app.Run("tap paymentPayNow");
            app.Until("Do you want to clear the card details because you have selected one bank.");
            app.Run("tap btnYes");
            Assert.Contains("cardNumber EditText \"\"", app.Run("screen"));
            app.Run("tap paymentPayNow");
            app.Until("lblohsnap");
            Purchase purchase = LastPurchase(101);
            Assert.Equal("net_banking SBI", purchase.PaymentMode + " " + purchase.BankCode);
        }

        [Fact]
        public void AnExpiryWithASlashTooSoonOrTooShortIsRefused()
        {
            LogIn("alice", "alice123");
            OpenCashier();
            BuyHundredAndLook();
            app.Run("type cardNumber 4111111111111111");
            app.Run("type cardName Alice Rao");
            app.Run("type editCvv 123");
            Assert.Contains("error \"Enter a valid month\"", app.Run("type editMonthYear 1/") + app.Run("screen"));
            app.Run("type editMonthYear 1");
            app.Run("tap paymentPayNow");
            string refused = app.Run("screen");
            Assert.Contains("error \"Please enter valid expiry date.\"", refused);
            Assert.DoesNotContain("crash:", app.Transcript.ToString());
        }

        private string BuyHundredAndLook()
        {
            BuyHundred();
            return app.Until(s => Regex.Matches(s, "rlSelectBank").Count >= 7, "the bank and wallet grids");
        }

        private static string Between(string text, string from, string to)
        {
            int start = text.IndexOf(from, StringComparison.Ordinal);
            return text.Substring(start, text.IndexOf(to, start, StringComparison.Ordinal) - start);
        }

        [Fact]
        public void UnpaidGatewayShowsTheFailureAndTheTransactionFails()
        {
            LogIn("alice", "alice123");
            OpenCashier();
            BuyHundredAndLook();
            app.Run("item gvNetBanking 1");
            app.Run("tap paymentPayNow");
            Assert.Contains("RETRY PAYMENT", app.Until("lblohsnap TextView \"Oh snap!\""));
            Purchase purchase = LastPurchase(101);
            lock (Store.Sync)
            {
                Assert.Equal("Failed net_banking HDFC 100", purchase.Status + " " + purchase.PaymentMode + " " + purchase.BankCode + " " + purchase.Amount);
                Assert.Equal(500, Store.FindPlayer("alice").Real);
            }
        }

        [Fact]
        public void PaidGatewayShowsTheDepositByCardAndTheBalanceRises()
        {
            LogIn("alice", "alice123");
            app.Phone.Server.SetGatewayPaid(true);
            OpenCashier();
            BuyHundred();
            app.Run("type cardNumber 4111111111111111");
            app.Run("type cardName Alice Rao");
            app.Run("type editMonthYear 07/31");
            app.Run("type editCvv 123");
            app.Run("tap paymentPayNow");
            app.Until("btnCreditCardPay TextView \"PAY ₹ 100\"");
            app.Run("type edittextCreditCardNumber 4111111111111111");
            app.Run("type edittextMonth 07");
            app.Run("type edittextYear 31");
            app.Run("type edittextCVV 123");
            app.Run("type edittextCreditCardHolderName Alice Rao");
            app.Run("tap btnCreditCardPay");
            string paid = app.Until("lblcongrates");
            Purchase purchase = LastPurchase(101);
            Assert.Contains("txttransactionid TextView \"" + purchase.Id + "\"", paid);
            Assert.Contains("txtamountdeposited TextView \"100.00\"", paid);
            Assert.Contains("txtrealchip TextView \"600\"", paid);
            lock (Store.Sync)
                Assert.Equal("Success credit_card visa", purchase.Status + " " + purchase.PaymentMode + " " + purchase.CardType);
        }

        [Fact]
        public void BankingProfileIsUpdatedAfterTheMobileOtpAndKept()
        {
            LogIn("carol", "carol123");
            app.Run("tap My Profile");
            app.Until("btnMobileNoVerify");
            app.Run("tap btnMobileNoVerify");
            app.Until("edtOTPCode");
            app.Run("type edtOTPCode " + LastOtp());
            app.Run("tap btnOk");
            app.Until("Your mobile number has been verified successfully.");
            app.Run("tap btnpopup_ok");
            app.Until(s => s.Contains("imgverifiedmobile") && !s.Contains("txtLoadingText"), "the profile again");
            app.Run("type txtAddress 4 Park Street");
            app.Run("type txtCity Kolkata");
            app.Run("type txtPinCode 700016");
            app.Run("item spState 1");
            app.Run("tap btnSubmitProfile");
            app.Until("Your profile is updated.");
            app.Run("tap btnpopup_ok");
            string kept = app.Until("txtCity EditText \"Kolkata\" (disabled)");
            Assert.Contains("txtPinCode EditText \"700016\" (disabled)", kept);
            Assert.Contains("imgverifiedmobile", kept);
            lock (Store.Sync)
                Assert.Equal("4 Park Street 700016", Store.ProfileOf(Store.FindPlayer("carol")).Address + " " + Store.ProfileOf(Store.FindPlayer("carol")).Pincode);
        }

        [Fact]
        public void ExpiredTokenIsRenewedAndTheBuyRequestGoesThrough()
        {
            LogIn("alice", "alice123");
            OpenCashier();
            app.Run("tap llBankingBuyChips");
            app.Until("spExistingAmount");
            app.Run("item spExistingAmount 2");
            app.Run("check chbBuyChipTermConditions");
            int before;
            lock (Store.Sync)
            {
                Store.Tokens.ForEach(t => t.Expires = DateTime.UtcNow.AddSeconds(-1));
                before = Store.Tokens.Count;
            }
            app.Run("tap btnAddCash");
            app.Until("paymentPayNow");
            lock (Store.Sync)
            {
                Assert.Equal(before + 1, Store.Tokens.Count);
                Assert.Equal("Pending", Store.Purchases.Last(p => p.PlayerId == 101).Status);
            }
        }
    }
}
