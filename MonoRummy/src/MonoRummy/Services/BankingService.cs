using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MonoRummy.Global;
using MonoRummy.Model.Cashier;

namespace MonoRummy.Services
{
    /// <summary>
    /// The web API's cashier calls. Most come in two steps: Format* builds the url and form,
    /// which carry the player's user_id and web_token; the caller checks the web token with
    /// CheckTokenValidity, puts the fresh one in with UpdateWebToken and then sends. The form is
    /// kept so that a request refused for its token can be sent again.
    /// </summary>
    public class BankingService : IBankingService
    {
        private const string WebTokenKey = "web_token";

        public Task<UserRecoverAccountInfo> VerifyOTPForEmailAndMobile(string userName, string otpRequest, string otp)
        {
            var form = WebApi.Form("username", userName, "request_for", otpRequest, "otp", otp, "app_token", GlobalApp.Current.AppToken);
            return WebApi.JsonAsync<UserRecoverAccountInfo>(WebApi.Url("api/cashier/otp/verify"), form, CancellationToken.None);
        }

        public Task<UserRecoverAccountInfo> SendOTP(string userName, string otpRequest)
        {
            var form = WebApi.Form("username", userName, "request_for", otpRequest, "app_token", GlobalApp.Current.AppToken);
            return WebApi.JsonAsync<UserRecoverAccountInfo>(WebApi.Url("api/cashier/otp/send"), form, CancellationToken.None);
        }

        public Task<string> GetAppToken(string requestType)
        {
            return WebApi.SendAsync(WebApi.Url("api/app-token"), WebApi.Form("type", requestType), CancellationToken.None);
        }

        public Task<GenericEntity> GetResponse(string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<GenericEntity>(requestUrlString, contentKeyValues, CancellationToken.None);
        }

        public Task<ServerTokenValidityEntity> CheckTokenValidity()
        {
            return CheckTokenValidity(CancellationToken.None);
        }

        /// <summary>
        /// Exchanges the game server's access token for a web token. Without a reply res_get is
        /// false, which the callers read as an expired token.
        /// </summary>
        public async Task<ServerTokenValidityEntity> CheckTokenValidity(CancellationToken token)
        {
            ServerAccessTokenModel access = GlobalApp.Current.ServerAccessTokenModel;
            var form = WebApi.Form("user_id", access?.userId.ToString(), "s_token", access?.sToken);
            return await WebApi.JsonAsync<ServerTokenValidityEntity>(WebApi.Url("api/cashier/token-validity"), form, token)
                ?? new ServerTokenValidityEntity();
        }

        public void UpdateWebToken(ref List<KeyValuePair<string, string>> contentKeyValues)
        {
            contentKeyValues = (contentKeyValues ?? new List<KeyValuePair<string, string>>())
                .Where(pair => pair.Key != WebTokenKey)
                .Concat(WebApi.Form(WebTokenKey, GlobalApp.Current.ServerAccessTokenModel?.webToken))
                .ToList();
        }

        /// <summary>
        /// The url for path, and a form of the player's user_id and web_token followed by
        /// keysAndValues.
        /// </summary>
        private static void Format(string path, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues, params string[] keysAndValues)
        {
            ServerAccessTokenModel access = GlobalApp.Current.ServerAccessTokenModel;
            requestUrlString = WebApi.Url(path);
            contentKeyValues = WebApi.Form("user_id", access?.userId.ToString(), WebTokenKey, access?.webToken);
            contentKeyValues.AddRange(WebApi.Form(keysAndValues));
        }

        public void FormatBillingInfoRequest(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues)
        {
            Format("api/cashier/billing-info", out requestUrlString, out contentKeyValues);
        }

        public Task<BillingEntity> GetBillingInfo(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<BillingEntity>(requestUrlString, contentKeyValues, token);
        }

        public void FormatUpdateUserProfileRequest(string firstName, string lastName, string mobile, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues)
        {
            Format("api/cashier/update-billing", out requestUrlString, out contentKeyValues,
                "first_name", firstName, "last_name", lastName, "mobile", mobile);
        }

        public Task<UserProfileEntity> UpdateUserProfile(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<UserProfileEntity>(requestUrlString, contentKeyValues, token);
        }

        public void FormatBuyChipInfoRequest(string amount, string bonuscode, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues)
        {
            Format("api/cashier/buy-chips", out requestUrlString, out contentKeyValues, "amount", amount, "bonuscode", bonuscode);
        }

        public Task<BuyChipEntity> GetBuyChipInfo(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<BuyChipEntity>(requestUrlString, contentKeyValues, token);
        }

        public void FormatPaymentMethodRequest(string txn_id, string payment_mode, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues, string cardtype = "", string bankcode = "", string walletType = "", string upiVpa = "")
        {
            Format("api/cashier/payment-method", out requestUrlString, out contentKeyValues, "txn_id", txn_id, "payment_mode", payment_mode,
                "card_type", cardtype, "bank_code", bankcode, "wallet_type", walletType, "upi_vpa", upiVpa);
        }

        public Task<PaymentEntity> GetPaymentMehtod(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<PaymentEntity>(requestUrlString, contentKeyValues, token);
        }

        /// <summary>
        /// -1 when the server cannot tell, 0 before the player's first deposit, 1 after it.
        /// </summary>
        public async Task<int> CheckFirstDeposit(int UserId)
        {
            string reply = await WebApi.SendAsync(WebApi.Url("api/cashier/first-deposit"), WebApi.Form("user_id", UserId.ToString()), CancellationToken.None);
            int deposits;
            return int.TryParse(reply, out deposits) ? deposits : -1;
        }

        public Task<BonusCodeDetailsEntity> BonusCodeIsValid(string amount, string bonuscode)
        {
            var form = WebApi.Form("username", GlobalApp.Current.Username, "amount", amount, "bonuscode", bonuscode);
            return WebApi.JsonAsync<BonusCodeDetailsEntity>(WebApi.Url("api/cashier/bonus-code/validate"), form, CancellationToken.None);
        }

        /// <summary>
        /// Opens a first purchase, which needs no web token.
        /// </summary>
        public Task<NewBuyChipsEntity> GetNewBuyChipInfo(string amount, string bonuscode)
        {
            var form = WebApi.Form("username", GlobalApp.Current.Username, "amount", amount, "bonuscode", bonuscode);
            return WebApi.JsonAsync<NewBuyChipsEntity>(WebApi.Url("api/cashier/new-buy-chips"), form, CancellationToken.None);
        }

        /// <summary>
        /// Asked for while the buy screen is built, so this waits for the reply; empty without one.
        /// </summary>
        public string DefaultPromoCode()
        {
            return Task.Run(() => WebApi.SendAsync(WebApi.Url("api/cashier/default-promo-code"), null, CancellationToken.None)).Result ?? string.Empty;
        }

        public Task<List<BonusCodeListEntity>> GetBonusCodeList()
        {
            return WebApi.JsonAsync<List<BonusCodeListEntity>>(WebApi.Url("api/cashier/bonus-codes"), null, CancellationToken.None);
        }

        public Task<List<ImagesList>> GetImagesLists(string bankingType)
        {
            return WebApi.JsonAsync<List<ImagesList>>(WebApi.Url("api/cashier/images"), WebApi.Form("banking_type", bankingType), CancellationToken.None);
        }

        public void FormatNewPaymentMethodRequest(string txn_id, string payment_mode, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues, string cardtype = "", string bankcode = "", string walletType = "", string upiVpa = "")
        {
            Format("api/cashier/new-payment-method", out requestUrlString, out contentKeyValues, "txn_id", txn_id, "payment_mode", payment_mode,
                "card_type", cardtype, "bank_code", bankcode, "wallet_type", walletType, "upi_vpa", upiVpa);
        }

        public void FormatGetProfileInfo(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues)
        {
            Format("api/cashier/profile", out requestUrlString, out contentKeyValues);
        }

        public Task<ProfileEntity> GetProfileInfo(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<ProfileEntity>(requestUrlString, contentKeyValues, token);
        }

        /// <summary>
        /// Sends only the fields the player filled in.
        /// </summary>
        public void FormatMyProfileUpdateUserProfile(UserDataEntity entity, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues)
        {
            Format("api/cashier/update-profile", out requestUrlString, out contentKeyValues);
            var fields = WebApi.Form("firstName", entity.firstName, "lastName", entity.lastName, "email", entity.email, "gender", entity.gender,
                "birthdate", entity.birthdate, "mobileNo", entity.mobileNo, "alternateMobileNo", entity.alternateMobileNo,
                "pan_number", entity.pan_number, "goodTime1", entity.goodTime1, "goodTime2", entity.goodTime2, "address", entity.address,
                "city", entity.city, "stateId", entity.stateId, "pincode", entity.pincode, "country", entity.country, "prefer", entity.prefer);
            contentKeyValues.AddRange(fields.Where(field => !string.IsNullOrEmpty(field.Value)));
        }

        public Task<UpdateProfileEntity> UpdateMyProfileUserProfile(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<UpdateProfileEntity>(requestUrlString, contentKeyValues, token);
        }

        public void FormatGetRedeemInfo(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues)
        {
            Format("api/cashier/redeem-info", out requestUrlString, out contentKeyValues);
        }

        public Task<RedeemProfileInfoEntity> GetRedeemInfo(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<RedeemProfileInfoEntity>(requestUrlString, contentKeyValues, token);
        }

        public void FormatGetRedeemModeInfo(string mode, string amount, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues)
        {
            Format("api/cashier/redeem-mode", out requestUrlString, out contentKeyValues, "mode", mode, "amount", amount);
        }

        public Task<RedeemUserEntity> GetRedeemModeInfo(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<RedeemUserEntity>(requestUrlString, contentKeyValues, token);
        }

        public void FormatSendChequeRedeemRequest(string amount, string mobileno, string address, string city, string pincode, string state, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues)
        {
            Format("api/cashier/redeem-cheque", out requestUrlString, out contentKeyValues, "amount", amount, "mobile", mobileno,
                "address", address, "city", city, "pincode", pincode, "state_id", state);
        }

        public Task<RedeemChequeEntity> SendChequeRedeemRequest(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<RedeemChequeEntity>(requestUrlString, contentKeyValues, token);
        }

        public void FormatSendOnlineRedeemRequest(string amount, string accountNo, string bankId, string accountType, string ifsiCode, string branchName, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues)
        {
            Format("api/cashier/redeem-online", out requestUrlString, out contentKeyValues, "amount", amount, "account_number", accountNo,
                "bank_id", bankId, "account_type", accountType, "IFSC", ifsiCode, "branch_name", branchName);
        }

        public Task<RedeemOnlineEntity> SendOnlineRedeemRequest(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<RedeemOnlineEntity>(requestUrlString, contentKeyValues, token);
        }

        public Task<RedeemTerm> GetRedeemTerms(CancellationToken token)
        {
            return WebApi.JsonAsync<RedeemTerm>(WebApi.Url("api/cashier/redeem-terms"), null, token);
        }

        public Task<CashierTerm> GetCashierTerms(CancellationToken token)
        {
            return WebApi.JsonAsync<CashierTerm>(WebApi.Url("api/cashier/terms"), null, token);
        }

        public void FormatPaymentStatusRequest(string txn_id, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues)
        {
            Format("api/cashier/payment-status", out requestUrlString, out contentKeyValues, "txn_id", txn_id);
        }

        public Task<TransactionResponseEntity> GetPaymentStatus(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<TransactionResponseEntity>(requestUrlString, contentKeyValues, token);
        }

        public Task<BonusCodeInfo> GetBonusCodeInfo(CancellationToken token)
        {
            return WebApi.JsonAsync<BonusCodeInfo>(WebApi.Url("api/cashier/bonus-code-info"), null, token);
        }

        /// <summary>
        /// With bonus_conf empty the server only looks the code up; with it set the card is claimed.
        /// </summary>
        public void FormatScratchCardRequest(string code, string bonus_conf, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues)
        {
            Format("api/cashier/scratch-card", out requestUrlString, out contentKeyValues, "code", code, "bonus_conf", bonus_conf);
        }

        public Task<ScratchCardEntity> ScratchCardRequest(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<ScratchCardEntity>(requestUrlString, contentKeyValues, token);
        }

        public void FormatTechProcessPaymentMethodRequest(string txn_id, string ccnum, string ccname, string ccvv, string expiryMonth, string expiryYear,
            out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues)
        {
            Format("api/cashier/techprocess-payment", out requestUrlString, out contentKeyValues, "txn_id", txn_id, "ccnum", ccnum,
                "ccname", ccname, "ccvv", ccvv, "ccexpmon", expiryMonth, "ccexpyr", expiryYear);
        }

        public Task<PaymentEntity> SendTechProcessPaymentRequest(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<PaymentEntity>(requestUrlString, contentKeyValues, token);
        }

        public void FormatPurchaseHistoryRequest(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues)
        {
            Format("api/cashier/history/purchase", out requestUrlString, out contentKeyValues);
        }

        public Task<PurchaseHistoryEntity> GetPurchaseHistoryInfo(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<PurchaseHistoryEntity>(requestUrlString, contentKeyValues, token);
        }

        public void FormatRedeemHistoryRequest(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues)
        {
            Format("api/cashier/history/redeem", out requestUrlString, out contentKeyValues);
        }

        public Task<RedeemHistoryEntity> GetRedeemHistoryInfo(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<RedeemHistoryEntity>(requestUrlString, contentKeyValues, token);
        }

        public void FormatPendingRedeemRequest(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues)
        {
            Format("api/cashier/history/pending-redeem", out requestUrlString, out contentKeyValues);
        }

        public Task<PendingRedeemEntity> GetPendingRedeemInfo(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<PendingRedeemEntity>(requestUrlString, contentKeyValues, token);
        }

        public void FormatTdsHistoryRequest(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues)
        {
            Format("api/cashier/history/tds", out requestUrlString, out contentKeyValues);
        }

        public Task<TdsHistoryEntity> GetTdsHistoryInfo(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<TdsHistoryEntity>(requestUrlString, contentKeyValues, token);
        }

        public void FormatDepositeBonusHistoryRequest(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues)
        {
            Format("api/cashier/history/deposit-bonus", out requestUrlString, out contentKeyValues);
        }

        public Task<DepositeBonusHistoryEntity> GetDepositeBonusHistoryInfo(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<DepositeBonusHistoryEntity>(requestUrlString, contentKeyValues, token);
        }

        public void FormatOtherBonusHistoryRequest(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues)
        {
            Format("api/cashier/history/other-bonus", out requestUrlString, out contentKeyValues);
        }

        public Task<OtherBonusHistoryEntity> GetOtherBonusHistoryInfo(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<OtherBonusHistoryEntity>(requestUrlString, contentKeyValues, token);
        }

        public void FormatCancelRedeemRequest(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues, long redeem_id)
        {
            Format("api/cashier/redeem-cancel", out requestUrlString, out contentKeyValues, "redeem_id", redeem_id.ToString());
        }

        public Task<CancelRedeemEntity> GetCancelRedeemInfo(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<CancelRedeemEntity>(requestUrlString, contentKeyValues, token);
        }

        public void FormatUpdateRedeemRequest(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues, long redeem_id, string amount)
        {
            Format("api/cashier/redeem-update", out requestUrlString, out contentKeyValues, "redeem_id", redeem_id.ToString(), "amount", amount);
        }

        public Task<UpdateRedeemEntity> GetUpdateRedeemInfo(CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues)
        {
            return WebApi.JsonAsync<UpdateRedeemEntity>(requestUrlString, contentKeyValues, token);
        }
    }
}
