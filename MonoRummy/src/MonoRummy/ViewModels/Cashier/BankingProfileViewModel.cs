/*
 * Drives the cashier profile update and the account-recovery OTP calls, creating a new
 * BankingService for each call. A profile update is turned into a URL and key-value list, then
 * sent only after the web token is checked again. The UI hears of each outcome only through
 * LobbyLoaderMessage and BankingAlertMessages published on the messenger. When there is no server
 * token model, the check fails, or the server answers invalidwebtoken, the request is stored on
 * GlobalApp under UPDATE_MY_PROFILE_INFO and a new access token is requested over SmartFox. The
 * shared state this class reads and writes is GlobalApp.Current's TokenSource, CashierApiModel,
 * ServerAccessTokenModel and AppToken.
 */
namespace MonoRummy.ViewModels.Cashier
{
    using MonoRummy.Global;
    using MonoRummy.Messanger;
    using MonoRummy.Messenger;
    using MonoRummy.Model.Cashier;
    using MonoRummy.Services;
    using MvvmCross.Core.ViewModels;
    using MvvmCross.Plugins.Messenger;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    public class BankingProfileViewModel : MvxViewModel
    {
        #region Variables
        private IMvxMessenger _messenger;
        /// <summary>
        /// Static, so every instance shares one service, and each constructor call replaces it for
        /// all of them.
        /// </summary>
        private static ISmartfoxService _smarfoxservice;
        #endregion

        #region Constructor
        public BankingProfileViewModel(ISmartfoxService smartfoxservice, IMvxMessenger Messenger)
        {
            _messenger = Messenger;
            _smarfoxservice = smartfoxservice;

        }
        #endregion
        #region Profile
        /// <summary>
        /// Builds the request URL and form key-values from the entity, then starts
        /// SendUpdateUserProfileRequest without awaiting it. This method therefore returns before
        /// the network call finishes.
        /// </summary>
        public void UpdateUserProfile(UserDataEntity entity)
        {
            string requestUrl = string.Empty;
            List<KeyValuePair<string, string>> contentKeyValues;
            IBankingService controller = new BankingService();
            controller.FormatMyProfileUpdateUserProfile(entity, out requestUrl, out contentKeyValues);
            SendUpdateUserProfileRequest(requestUrl, contentKeyValues);
        }


        public async void SendUpdateUserProfileRequest(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            if (contentKeyValues.Count <= 2) // As it is constant alwatys now
            {
                 // With two or fewer key-values the call ends here: the loader is hidden and no
                 // request or alert is sent.
                 _messenger.Publish<LobbyLoaderMessage>(new LobbyLoaderMessage(this, false,""));
                return;
            }

            // Cancels the previous request's token before a new source replaces it in GlobalApp,
            // so the validity check and the update below share the new token.
            this.CancelPendingRequests();

            GlobalApp.Current.TokenSource = new CancellationTokenSource();
            var token = GlobalApp.Current.TokenSource.Token;

            GlobalApp.Current.CashierApiModel = null;

            if (GlobalApp.Current.ServerAccessTokenModel != null)
            {
                
                IBankingService bankingController = new BankingService();

                ServerTokenValidityEntity webToken = await bankingController.CheckTokenValidity(token);

                // The token counts as valid only when res_get is true and status reads "true" in
                // any letter case. The returned webToken is then stored before UpdateWebToken,
                // which takes the list by ref, rewrites the key-values that the update and any
                // later expiry handling use.
                if (webToken.res_get && webToken.status.ToLower().Equals("true"))
                {
                    GlobalApp.Current.ServerAccessTokenModel.webToken = webToken.webToken;

                    //Update Server AccessTOken
                    bankingController.UpdateWebToken(ref contentKeyValues);

                    UpdateProfileEntity updateProfileResponse = await bankingController.UpdateMyProfileUserProfile(token, requestUrl, contentKeyValues);
                    // A null response, or res_get false, is treated as no usable reply and gets
                    // the generic retry alert in the else branch.
                    if (updateProfileResponse != null && updateProfileResponse.res_get)
                    {
                        try
                        {
                            _messenger.Publish<LobbyLoaderMessage>(new LobbyLoaderMessage(this, false,""));
                            // Status "true" shows the server msg with the "profileok" tag. Status
                            // "false" is examined by error and then msg, and any other status only
                            // hides the loader.
                            if (updateProfileResponse.status.ToLower().Trim().Equals("true"))
                            {
                               
                                _messenger.Publish<BankingAlertMessages>(new BankingAlertMessages(this, "INFO", updateProfileResponse.msg, "profileok"));
                            }
                            else if (updateProfileResponse.status.ToLower().Equals("false"))
                            {
                                // The error is compared in lower case, so "InvalidWebToken" also
                                // starts the token refresh instead of showing an alert. Otherwise
                                // a non-empty error is shown in preference to msg.
                                if (!string.IsNullOrEmpty(updateProfileResponse.error) && updateProfileResponse.error.ToLower().Equals("invalidwebtoken"))
                                {
                                    OnServerTokenExpired(requestUrl, contentKeyValues);
                                }
                                else if (!string.IsNullOrEmpty(updateProfileResponse.error))
                                {
                                    _messenger.Publish<BankingAlertMessages>(new BankingAlertMessages(this, "INFO", updateProfileResponse.error, "ok"));
                                }
                                else if (!string.IsNullOrEmpty(updateProfileResponse.msg))
                                {
                                    _messenger.Publish<BankingAlertMessages>(new BankingAlertMessages(this, "INFO", updateProfileResponse.msg, "ok"));
                                }
                            }
                        }
                        catch (Exception ex)
                        {

                        }

                    }
                    else
                    {
                        try
                        {
                            _messenger.Publish<LobbyLoaderMessage>(new LobbyLoaderMessage(this, false, ""));
                            _messenger.Publish<BankingAlertMessages>(new BankingAlertMessages(this, "INFO", "Please try again  after some time .", "ok"));
                        }
                        catch (Exception ex)
                        {

                        }
                        
                    }
                }
                else
                {
                    // A failed validity check and a missing token model both hand the unsent URL
                    // and key-values to OnServerTokenExpired.
                    OnServerTokenExpired(requestUrl, contentKeyValues);
                }

               
            }
            else
            {
                OnServerTokenExpired(requestUrl, contentKeyValues);
            }
        }



        /// <summary>
        /// Stores the pending URL and key-values on GlobalApp under UPDATE_MY_PROFILE_INFO, then
        /// asks SmartFox for a new access token.
        /// </summary>
        public void OnServerTokenExpired(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            GlobalApp.Current.UpdateCashierApiModel(requestUrl, contentKeyValues, CashierApiState.UPDATE_MY_PROFILE_INFO);
            GetServerAccessToken();
        }

        public void GetServerAccessToken()
        {
            // The SmartFox request runs on a thread-pool task, so the caller is not blocked, and
            // any exception thrown while sending is discarded.
            Task.Run(() =>
            {
                try
                {
                    _smarfoxservice.SendSfsRequest("user.accesstoken",null,null,null,null,null);
                    
                }
                catch { }
            });
        }
        #endregion

        #region recoverAccount

        /// <summary>
        /// Each recovery call first fetches a "generate" app token and stores it in
        /// GlobalApp.AppToken before making its OTP call.
        /// </summary>
        public async Task<UserRecoverAccountInfo> SendOTPRequest(string userName, string otpRequest)
        {
            IBankingService service = new BankingService();

            var global = GlobalApp.Current;
            string appToken = await service.GetAppToken("generate");
            global.AppToken = appToken;

            UserRecoverAccountInfo userInfo= await service.SendOTP(userName, otpRequest);

            return userInfo;
        }

        /// <summary>
        /// Sends the entered code together with the user name and request type for verification.
        /// </summary>
        public async Task<UserRecoverAccountInfo> VerifyOTPForEmailMobile(string userName, string otpRequest,string otpcode)
        {
            IBankingService service = new BankingService();

            var global = GlobalApp.Current;
            string appToken = await service.GetAppToken("generate");
            global.AppToken = appToken;

            UserRecoverAccountInfo userInfo = await service.VerifyOTPForEmailAndMobile(userName, otpRequest, otpcode);

            return userInfo;
        }

        /// <summary>
        /// Makes the same two calls as SendOTPRequest: a fresh app token, then SendOTP.
        /// </summary>
        public async Task<UserRecoverAccountInfo> ResendVerifyOTP(string userName, string otpRequest)
        {
            IBankingService service = new BankingService();

            var global = GlobalApp.Current;
            string appToken = await service.GetAppToken("generate");
            global.AppToken = appToken;

            UserRecoverAccountInfo userInfo = await service.SendOTP(userName, otpRequest);
            return userInfo;
        }
        #endregion



        /// <summary>
        /// Cancels and clears GlobalApp.TokenSource only when it is not already cancelled. An
        /// already-cancelled source is left in place, and SendUpdateUserProfileRequest then
        /// overwrites it.
        /// </summary>
        public void CancelPendingRequests()
        {
            if (GlobalApp.Current.TokenSource != null)
            {
                if (!GlobalApp.Current.TokenSource.IsCancellationRequested)
                {
                    GlobalApp.Current.TokenSource.Cancel();
                    GlobalApp.Current.TokenSource = null;
                }
            }
        }
    }
}
