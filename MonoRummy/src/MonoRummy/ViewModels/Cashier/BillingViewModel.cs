/*
 * Handles the billing form's profile update and its OTP calls. UpdateUserProfile formats the
 * request and passes it to SendUpdateUserProfileRequest. That method saves the request in fields,
 * cancels any request running on the app-wide GlobalApp.Current.TokenSource, checks the server
 * token and publishes the update result. When the token is missing or rejected,
 * OnServerTokenExpired records the saved request in the cashier API model as UPDATE_USER_PROFILE
 * and asks the SmartFox service for a new access token. Each OTP method fetches a fresh app token
 * before calling the banking service.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MonoRummy.Services;
using MonoRummy.Global;
using MonoRummy.Model.Cashier;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Plugins.Messenger;
using MonoRummy.Helpers;
using MonoRummy.Messanger;

namespace MonoRummy.ViewModels.Cashier
{
    public class BillingViewModel : MvxViewModel
    {
        private IMvxMessenger _messenger;

        private static ISmartfoxService _smarfoxservice = null;
        /// <summary>
        /// These hold the last request passed to SendUpdateUserProfileRequest. OnServerTokenExpired
        /// reads both fields, so they must be set before it runs.
        /// </summary>
        private List<KeyValuePair<string, string>> contentKeyValues;
        private string requestUrl = string.Empty;
        public BillingViewModel(ISmartfoxService smartfoxservice, IMvxMessenger Messenger)
        {
            this._messenger = Messenger;
            _smarfoxservice = smartfoxservice;
        }

        public void UpdateUserProfile(String firstName, String lastName, String mobile)
        {
            String requestUrl = string.Empty;
            List<KeyValuePair<string, string>> contentKeyValues = null;
            IBankingService bankingService = new BankingService();
            bankingService.FormatUpdateUserProfileRequest(firstName, lastName, mobile, out requestUrl, out contentKeyValues);
            SendUpdateUserProfileRequest(requestUrl, contentKeyValues);
        }

        public async void SendUpdateUserProfileRequest(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            // The fields take the arguments before UpdateWebToken runs. If that call replaces the
            // list by ref, the fields still hold the earlier reference.
            this.requestUrl = requestUrl;
            this.contentKeyValues = contentKeyValues;
            // Because the source is shared app-wide, starting a profile update also cancels a
            // request that another cashier view model began with it.
            CancelPendingRequests();
            GlobalApp.Current.TokenSource = new CancellationTokenSource();
            var token = GlobalApp.Current.TokenSource.Token;

            GlobalApp.Current.CashierApiModel = null;
            if (GlobalApp.Current.ServerAccessTokenModel != null)
            {
                IBankingService bankingService = new BankingService();
                ServerTokenValidityEntity tokenValidity = await bankingService.CheckTokenValidity(token);
                if (tokenValidity.res_get && tokenValidity.status.ToLower().Equals("true"))
                {
                    GlobalApp.Current.ServerAccessTokenModel.webToken = tokenValidity.webToken;
                    bankingService.UpdateWebToken(ref contentKeyValues);
                    UserProfileEntity userProfile = await bankingService.UpdateUserProfile(token, requestUrl, contentKeyValues);
                    _messenger.Publish(new UpdateUserProfileMessage(this, userProfile));
                }
                else
                {
                    OnServerTokenExpired();
                }
            }
            else
            {
                OnServerTokenExpired();
            } 
        }

        /// <summary>
        /// If called before any update has been sent, this records an empty URL and null content.
        /// Otherwise it records whatever request the fields last held.
        /// </summary>
        public void OnServerTokenExpired()
        {
            GlobalApp.Current.UpdateCashierApiModel(requestUrl, contentKeyValues, CashierApiState.UPDATE_USER_PROFILE);
            GetServerAccessToken();
        }

        /// <summary>
        /// Fire-and-forget: the request is sent on a thread-pool task and any exception is
        /// discarded, so the caller never learns whether it went out.
        /// </summary>
        public void GetServerAccessToken()
        {
            Task.Run(() =>
            {
                try
                {
                    _smarfoxservice.SendSfsRequest("user.accesstoken", null, null, null, null, null);
                }
                catch { }
            });
        }

        public async Task<UserRecoverAccountInfo> SendOTPRequest(string otpVerifyUserName, string otpVerifyRequest)
        {
            IBankingService bankingService = new BankingService();
            // The app token is fetched and stored globally before SendOTP is awaited.
            // VerifyOTPForEmailMobile and ResendVerifyOTP repeat this same order.
            GlobalApp.Current.AppToken = await bankingService.GetAppToken("generate");
            return await bankingService.SendOTP(otpVerifyUserName, otpVerifyRequest);
        }

        public async Task<UserRecoverAccountInfo> VerifyOTPForEmailMobile(string otpVerifyUserName, string otpVerifyRequest, string bankingOTPCode)
        {
            IBankingService bankingService = new BankingService();
            GlobalApp.Current.AppToken = await bankingService.GetAppToken("generate");
            return await bankingService.VerifyOTPForEmailAndMobile(otpVerifyUserName, otpVerifyRequest, bankingOTPCode);
        }

        public async Task<UserRecoverAccountInfo> ResendVerifyOTP(string otpVerifyUserName, string otpVerifyRequest)
        {
            IBankingService bankingService = new BankingService();
            GlobalApp.Current.AppToken = await bankingService.GetAppToken("generate");
            return await bankingService.SendOTP(otpVerifyUserName, otpVerifyRequest);
        }

        /// <summary>
        /// A source that is already cancelled is left in place rather than set to null.
        /// SendUpdateUserProfileRequest assigns a new one straight afterwards either way.
        /// </summary>
        public void CancelPendingRequests()
        {
            if (GlobalApp.Current.TokenSource != null && !GlobalApp.Current.TokenSource.IsCancellationRequested)
            {
                GlobalApp.Current.TokenSource.Cancel();
                GlobalApp.Current.TokenSource = null;
            }
        }
    }
}
