/*
 * Gives the redeem-billing screen OTP sending and verification. Both methods fetch a fresh app
 * token first and return the banking service's answer to the caller instead of publishing it.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MonoRummy.Services;
using System;
using System.Threading.Tasks;
using MvvmCross.Plugins.Messenger;
using MonoRummy.Helpers;
using MonoRummy.Global;

namespace MonoRummy.ViewModels.Cashier
{
    public class RedeemBillingViewModel : MvxViewModel
    {
        private IMvxMessenger _messenger;

        private static ISmartfoxService _smarfoxservice = null;
        public RedeemBillingViewModel(ISmartfoxService smartfoxservice, IMvxMessenger Messenger)
        {
            this._messenger = Messenger;
            _smarfoxservice = smartfoxservice;
        }


        /// <summary>
        /// The token from GetAppToken("generate") replaces GlobalApp.Current.AppToken before the
        /// OTP call is awaited.
        /// </summary>
        public async Task<UserRecoverAccountInfo> SendOTPRequest(string userName, string otpRequest)
        {
            IBankingService bankingService = new BankingService();
            GlobalApp.Current.AppToken = await bankingService.GetAppToken("generate");
            return await bankingService.SendOTP(userName, otpRequest);
        }

        /// <summary>
        /// Same order as SendOTPRequest, with the entered code also passed on for verification.
        /// </summary>
        public async Task<UserRecoverAccountInfo> VerifyOTPForEmailAndMobile(string userName, string OTPRequest, string OTPCode)
        {
            IBankingService bankingService = new BankingService();
            GlobalApp.Current.AppToken = await bankingService.GetAppToken("generate");
            return await bankingService.VerifyOTPForEmailAndMobile(userName, OTPRequest, OTPCode);
        }
    }
}
