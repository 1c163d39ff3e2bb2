/*
 * Supplies the redeem terms as HTML-ready text. GetRedeemTerms cancels any pending request on the
 * app-wide token source, starts a new one, loads the terms from the banking service and converts
 * line breaks to <br/> tags. When the service returns nothing, it falls back to a built-in list.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MonoRummy.Services;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Plugins.Messenger;
using MonoRummy.Helpers;
using MonoRummy.Global;
using MonoRummy.Model.Cashier;
using MonoRummy.Messanger;

namespace MonoRummy.ViewModels.Cashier
{
    public class RedeemViewModel : MvxViewModel
    {
        private IMvxMessenger _messenger;

        private static ISmartfoxService _smarfoxservice = null;
        public RedeemViewModel(ISmartfoxService smartfoxservice, IMvxMessenger Messenger)
        {
            this._messenger = Messenger;
            _smarfoxservice = smartfoxservice;
        }
        /// <summary>
        /// A null result gives the default terms. A result with an empty or null page_description
        /// gives an empty string, not the defaults. Any other result gives the cleaned description.
        /// </summary>
        public async Task<string> GetRedeemTerms()
        {
            CancelPendingRequests();
            GlobalApp.Current.TokenSource = new CancellationTokenSource();
            var token = GlobalApp.Current.TokenSource.Token;

            RedeemTerm redeemTermsObj = null;
            IBankingService bankingService = new BankingService();
            redeemTermsObj = await bankingService.GetRedeemTerms(token);

            string terms = string.Empty;
            if (redeemTermsObj != null)
            {
                if (!string.IsNullOrEmpty(redeemTermsObj.page_description))
                {
                    // The order matters: newlines become "<br/>" first, and then each existing
                    // "<br />" with a space is doubled. Example: "a\nb<br />c" becomes
                    // "a<br/>b<br/><br/>c". The inserted tags have no space, so the second Replace
                    // leaves them alone.
                    terms = redeemTermsObj.page_description.Trim().Replace("\n", "<br/>").Replace("<br />", "<br/><br/>");
                }
            }
            else
            {
                terms = GetDefaultTermConditions();
            }
            return terms;
        }
        /// <summary>
        /// Fixed five-point fallback in which every point already ends in "&lt;br/&gt;&lt;br/&gt;",
        /// so it needs none of the conversion applied to service text.
        /// </summary>
        private string GetDefaultTermConditions()
        {
            return string.Empty + 
            "1. At Talrodor.com, we have a customer friendly redemption policy.<br/><br/>" +
            "2. All amounts that you choose to redeem will be instantly deducted from your talrodor account. It will no longer be available to play. <br/><br/>" +
            "3. The minimum amount that can be redeemed is Rs 100. Mobile verificiation is mandatory for users requesting a redemption. <br/><br/>" +
            "4. In case you purchase points on our site and wish to withdraw your money back, you can just follow the instructions for redemption mentioned on our site. if you are making a withdrawal without playing adequate number of hands on real cash tables, and fail to accumulate loyalty points equivalent to 12% of the requested withdrawal amount, a transaction fees of 7% of the deposits made or requested withdrawal amount (whichever is lower) will be levied for the first such offence. 10% deduction will be levied on the subsequent offences. The above mentioned 12% loyalty points will have to be earned by the player between the time of last Deposit or Last Withdrawal (whichever is later) and the time of current withdrawal request. Talrodor also reserves the right to waive off this transaction fees on specific request from the user on a case to case basis.<br/><br/>" +
            "5. There are some cases when the redemption amount does not get delivered into your bank account. This may happen when bank details may have been incorrectly provided or due to any other banking reasons. Talrodor operations team checks for such cases and returns back the amount into your Talrodor account as real chips. You can subsequently file a fresh redemption with updated bank details to receive the redemption correctly in your bank account.<br/><br/>";

        }

        /// <summary>
        /// An already cancelled source is left in place. GetRedeemTerms overwrites it immediately
        /// after calling this anyway.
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
