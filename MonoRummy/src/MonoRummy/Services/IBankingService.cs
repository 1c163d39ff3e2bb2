using MonoRummy.Model.Cashier;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MonoRummy.Services
{
    #region Banking
    public interface IBankingService
    {
        /// <summary>
        /// Verifies the OTP sent for Email and Mobile.
        /// </summary>
        /// <param name="userName">User's Email Id</param>
        /// <param name="otpRequest">email or mobile</param>
        /// <param name="otp">OTP to verify for Both Email and Mobile</param>
        /// <returns></returns>
        Task<UserRecoverAccountInfo> VerifyOTPForEmailAndMobile(string userName, string otpRequest, string otp);

        // <summary>
        /// Sends OTP for Both Email and Mobile
        /// </summary>
        /// <param name="userName">User's Email Id</param>
        /// <param name="otpRequest">email is requestType for Email 
        /// and mobile is requestType for Mobile</param>
        /// <returns></returns>
        Task<UserRecoverAccountInfo> SendOTP(string userName, string otpRequest);

        /// <summary>
        /// This method extract the token for banking server and 
        /// finally returns the final token for network call with banking server.
        /// </summary>
        /// <param name="requestType">All key values pairs for authentication</param>
        /// <returns></returns>
        Task<string> GetAppToken(string requestType);

        // <summary>
        /// Sends Request to the Banking Server and 
        /// Results in JSON Response from the server.
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <returns></returns>
        Task<GenericEntity> GetResponse(string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// This method will check whether the server token is still valid.
        /// </summary>
        /// <returns></returns>
        Task<ServerTokenValidityEntity> CheckTokenValidity();

        /// <summary>
        /// This method will check whether the server token is still valid.
        /// </summary>
        /// <returns></returns>
        Task<ServerTokenValidityEntity> CheckTokenValidity(System.Threading.CancellationToken token);

        #region Cashier
        /// <summary>
        /// To update a new web token
        /// </summary>
        /// <param name="contentKeyValues"></param>
        void UpdateWebToken(ref List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Formats request to get user's billing info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        void FormatBillingInfoRequest(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Get user's billing info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <returns></returns>
        Task<BillingEntity> GetBillingInfo(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Formats request to update user's profile
        /// </summary>
        /// <param name="firstName"></param>
        /// <param name="lastName"></param>
        /// <param name="mobile"></param>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        void FormatUpdateUserProfileRequest(string firstName, string lastName, string mobile, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Update's user's profile with name and contact
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <returns></returns>
        Task<UserProfileEntity> UpdateUserProfile(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Formats request to get buy info. 
        /// </summary>
        /// <param name="amount">Amount for which chip need to be purchased</param>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        void FormatBuyChipInfoRequest(string amount, string bonuscode, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Get buy chip transaction info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <returns></returns>
        Task<BuyChipEntity> GetBuyChipInfo(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Formats request to get payment method info
        /// </summary>
        /// <param name="txn_id"></param>
        /// <param name="payment_mode"></param>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        void FormatPaymentMethodRequest(string txn_id, string payment_mode, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues, string cardtype = "", string bankcode = "", string walletType = "", string upiVpa = "");

        /// <summary>
        /// Get Payment method
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <returns></returns>
        Task<PaymentEntity> GetPaymentMehtod(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);

        #region New Methods

        /// <summary>
        /// Check First Deposit for provided UserId
        /// <remarks>-1:Default,0:No deposits,1:Deposits</remarks>
        /// </summary>
        /// <param name="UserId"></param>
        Task<int> CheckFirstDeposit(int UserId);
        /// <summary>
        /// Get Bonus and Amount, if Bonus code is valid
        /// </summary>
        /// <param name="amount"></param>
        /// <param name="bonuscode"></param>
        Task<BonusCodeDetailsEntity> BonusCodeIsValid(string amount, string bonuscode);
        /// <summary>
        /// Formats request to get buy info and if Bonus code is valid
        /// </summary>
        /// <param name="amount"></param>
        /// <param name="bonuscode"></param>
        Task<NewBuyChipsEntity> GetNewBuyChipInfo(string amount, string bonuscode);
        /// <summary>
        /// Contains promo code for default deposite amount
        /// </summary>
        string DefaultPromoCode();
        /// <summary>
        /// To get new bonus code list.
        /// </summary>
        /// <returns></returns>
        Task<List<BonusCodeListEntity>> GetBonusCodeList();

        /// <summary>
        /// The banking type is passed through as a plain string, and the result is a list of
        /// ImagesList entries for that type.
        /// </summary>
        Task<List<ImagesList>> GetImagesLists(string bankingType);

        /// <summary>
        /// Same shape as FormatPaymentMethodRequest. The card type, bank code, wallet type and UPI
        /// VPA default to empty strings, so a caller supplies only the ones the chosen payment mode
        /// needs.
        /// </summary>
        void FormatNewPaymentMethodRequest(string txn_id, string payment_mode, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues, string cardtype = "", string bankcode = "", string walletType = "", string upiVpa = "");
        #endregion

        #region MyProfile

        /// <summary>
        /// Builds the URL and key/value pairs that GetProfileInfo expects; it takes no input of its
        /// own.
        /// </summary>
        void FormatGetProfileInfo(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Uses the output of FormatGetProfileInfo; the token lets the caller abandon the request.
        /// </summary>
        Task<ProfileEntity> GetProfileInfo(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Takes the whole UserDataEntity rather than single fields, unlike
        /// FormatUpdateUserProfileRequest, which takes only first name, last name and mobile.
        /// </summary>
        void FormatMyProfileUpdateUserProfile(UserDataEntity entity, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Sends what FormatMyProfileUpdateUserProfile produced and returns an UpdateProfileEntity,
        /// not the UserProfileEntity that UpdateUserProfile returns.
        /// </summary>
        Task<UpdateProfileEntity> UpdateMyProfileUserProfile(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);

        #endregion

        #region Redeem
        /// <summary>
        /// Formats request to get redeem info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        void FormatGetRedeemInfo(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Get redeem info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <returns></returns>
        Task<RedeemProfileInfoEntity> GetRedeemInfo(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Format getting redeem details according to the mode of payment
        /// </summary>
        /// <param name="mode">Mode in which il will be redeemed</param>
        /// <param name="amount">Amount which wants to redeem</param>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        void FormatGetRedeemModeInfo(string mode, string amount, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Get redeem details according to the mode of payment
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <returns></returns>
        Task<RedeemUserEntity> GetRedeemModeInfo(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Format para to send cheque redeem request
        /// </summary>
        /// <param name="amount"></param>
        /// <param name="mobileno"></param>
        /// <param name="address"></param>
        /// <param name="city"></param>
        /// <param name="pincode"></param>
        /// <param name="state"></param>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        void FormatSendChequeRedeemRequest(string amount, string mobileno, string address, string city, string pincode, string state, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// To post cheque redeem request
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <returns></returns>
        Task<RedeemChequeEntity> SendChequeRedeemRequest(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// To format request for online redeem
        /// </summary>
        /// <param name="amount"></param>
        /// <param name="accountNo"></param>
        /// <param name="bankId"></param>
        /// <param name="accountType"></param>
        /// <param name="ifsiCode"></param>
        /// <param name="branchName"></param>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        void FormatSendOnlineRedeemRequest(string amount, string accountNo, string bankId, string accountType, string ifsiCode, string branchName, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// To send online redeem request
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <returns></returns>
        Task<RedeemOnlineEntity> SendOnlineRedeemRequest(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);
        #endregion

        #region Others
        /// <summary>
        /// Fetching terms and conditions for transaction
        /// </summary>
        /// <returns></returns>
        Task<RedeemTerm> GetRedeemTerms(System.Threading.CancellationToken token);

        /// <summary>
        /// Fetching terms and conditions for transaction
        /// </summary>
        /// <returns></returns>
        Task<CashierTerm> GetCashierTerms(System.Threading.CancellationToken token);

        /// <summary>
        /// The transaction id given here is what GetPaymentStatus reports on; pass its out values
        /// straight to that call.
        /// </summary>
        void FormatPaymentStatusRequest(string txn_id, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues);
        /// <summary>
        /// To know payment status
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <returns></returns>
        Task<TransactionResponseEntity> GetPaymentStatus(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Unlike most cashier calls, this has no Format* step and needs only the cancellation
        /// token.
        /// </summary>
        Task<BonusCodeInfo> GetBonusCodeInfo(System.Threading.CancellationToken token);

        /// <summary>
        /// Produces the request for ScratchCardRequest from the code and the bonus_conf value, both
        /// passed as strings.
        /// </summary>
        void FormatScratchCardRequest(string code, string bonus_conf, out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// To get response from scratch card request
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <returns></returns>
        Task<ScratchCardEntity> ScratchCardRequest(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Card number, holder name, CVV and expiry month and year all go in as strings. The
        /// outputs are meant for SendTechProcessPaymentRequest.
        /// </summary>
        void FormatTechProcessPaymentMethodRequest(string txn_id, string ccnum, string ccname, string ccvv, string expiryMonth, string expiryYear,
        out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// To proceed Payment Requrest For TechProcess
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <returns></returns>
        Task<PaymentEntity> SendTechProcessPaymentRequest(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);
        #endregion

        #region Transaction History
        /// <summary>
        /// Formats request to get purchase history info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        void FormatPurchaseHistoryRequest(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Get purchase history info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <returns></returns>
        Task<PurchaseHistoryEntity> GetPurchaseHistoryInfo(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Formats request to get redeem history info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        void FormatRedeemHistoryRequest(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Get redeem history info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <returns></returns>
        Task<RedeemHistoryEntity> GetRedeemHistoryInfo(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Formats request to get pending redeem info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        void FormatPendingRedeemRequest(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Get pending redeem info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <returns></returns>
        Task<PendingRedeemEntity> GetPendingRedeemInfo(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Formats request to get TDS history info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        void FormatTdsHistoryRequest(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Get TDS history info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <returns></returns>
        Task<TdsHistoryEntity> GetTdsHistoryInfo(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Formats request to get Deposite Bonus History info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        void FormatDepositeBonusHistoryRequest(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Get Deposite Bonus History info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <returns></returns>
        Task<DepositeBonusHistoryEntity> GetDepositeBonusHistoryInfo(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Formats request to get Other Bonus History info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        void FormatOtherBonusHistoryRequest(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Get Other Bonus History info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <returns></returns>
        Task<OtherBonusHistoryEntity> GetOtherBonusHistoryInfo(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Formats request to cancel redeem info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <param name="redeem_id"> get redeem id from transaction history item </param>
        void FormatCancelRedeemRequest(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues, long redeem_id);

        /// <summary>
        /// Get redeem cancel info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <returns></returns>
        Task<CancelRedeemEntity> GetCancelRedeemInfo(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);

        /// <summary>
        /// Formats request to create update redeem info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <param name="redeem_id"> get redeem id from transaction history item </param>
        void FormatUpdateRedeemRequest(out string requestUrlString, out List<KeyValuePair<string, string>> contentKeyValues, long redeem_id, string amount);

        /// <summary>
        /// Get update Cancel Redeem info
        /// </summary>
        /// <param name="requestUrlString"></param>
        /// <param name="contentKeyValues"></param>
        /// <returns></returns>
        Task<UpdateRedeemEntity> GetUpdateRedeemInfo(System.Threading.CancellationToken token, string requestUrlString, List<KeyValuePair<string, string>> contentKeyValues);

        #endregion
        #endregion
    }
    #endregion
}
