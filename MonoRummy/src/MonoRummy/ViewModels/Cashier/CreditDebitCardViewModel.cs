/*
 * Turns card details entered for a chip purchase into a payment request and hands it on by message
 * instead of sending it itself. It can also cancel the shared request token source.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MonoRummy.Global;
using MonoRummy.Services;
using System;
using System.Collections.Generic;
using MvvmCross.Plugins.Messenger;
using MonoRummy.Helpers;
using MonoRummy.Messanger;

namespace MonoRummy.ViewModels.Cashier
{
    public class CreditDebitCardViewModel : MvxViewModel
    {
        private IMvxMessenger _messenger;

        private static ISmartfoxService _smarfoxservice = null;
        public CreditDebitCardViewModel(ISmartfoxService smartfoxservice, IMvxMessenger Messenger)
        {
            this._messenger = Messenger;
            _smarfoxservice = smartfoxservice;
        }

        /// <summary>
        /// Requires GlobalApp.Current.CashierModel.currentBuyChipModel to be set, because its
        /// transaction_history_id, as a string, is formatted into the request with the card fields.
        /// The URL and content go out in SendPaymentMethodRequestMessage for a subscriber to send.
        /// </summary>
        public void makePaymentByTechProcess(String ccnum, String ccname, String ccvv, String expiryMonth, String expiryYear)
        {
            String requestUrl = string.Empty;
            List<KeyValuePair<string, string>> contentKeyValues = null;

            IBankingService bankingService = new BankingService();
            bankingService.FormatTechProcessPaymentMethodRequest(GlobalApp.Current.CashierModel.currentBuyChipModel.transaction_history_id.ToString(), ccnum, ccname, ccvv, expiryMonth, expiryYear, out requestUrl, out contentKeyValues);

            _messenger.Publish(new SendPaymentMethodRequestMessage(this, requestUrl, contentKeyValues));
        }

        /// <summary>
        /// Same guarded cancel-and-clear as the other cashier view models; an already cancelled
        /// source is left unchanged.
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
