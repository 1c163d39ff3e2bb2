/*
 * Turns the user's payment choice into a payment request. BankingService builds a URL and form
 * key-values from the transaction id, mode, card type, bank code, wallet type and UPI VPA. The
 * view model then publishes them in a message, old or new style, for a subscriber to send. It also
 * loads image lists for wallets and banks.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MonoRummy.Global;
using MonoRummy.Services;
using MonoRummy.Model.Cashier;
using MvvmCross.Plugins.Messenger;
using MonoRummy.Messenger;
using MonoRummy.Messanger;
using MvvmCross.Core.ViewModels;
using MonoRummy.Helpers;

namespace MonoRummy.ViewModels.Cashier
{
	public class PaymentMethodsViewModel : MvxViewModel
	{
		private IMvxMessenger _messenger;
		/// <summary>
		/// Static, so each new instance replaces the service that all instances share.
		/// </summary>
		private static  ISmartfoxService _smarfoxservice;

		public PaymentMethodsViewModel(ISmartfoxService smartfoxservice,IMvxMessenger Messenger)
		{
			_messenger = Messenger;
			_smarfoxservice=smartfoxservice;
		}

		/// <summary>
		/// upiVpa defaults to empty here but must be passed to the new-style method.
		/// </summary>
		public void GetPaymentMethod(string txn_id, string payment_mode, string cardtype, string bankcode, string walletType,string upiVpa="")
		{
			string requestUrl=string.Empty;
			List<KeyValuePair<string,string>> paymentRequestKeyValues = null;

			IBankingService  bankingService=new BankingService();

			bankingService.FormatPaymentMethodRequest(txn_id, payment_mode,out requestUrl, out paymentRequestKeyValues, cardtype, bankcode, walletType,upiVpa);

			// No HTTP call is made here; whoever handles this message performs the request.
			_messenger.Publish(new PaymentMethodRequestMessage(this, requestUrl, paymentRequestKeyValues, cardtype, payment_mode, walletType));

		}

		public void GetNewPaymentMethod(string txn_id, string payment_mode, string cardtype, string bankcode, string walletType,string upiVpa)
		{
			string requestUrl=string.Empty;
			List<KeyValuePair<string,string>> paymentRequestKeyValues = null;

			IBankingService  bankingService=new BankingService();

			bankingService.FormatNewPaymentMethodRequest(txn_id, payment_mode,out requestUrl, out paymentRequestKeyValues, cardtype, bankcode, walletType,upiVpa);

			_messenger.Publish(new NewPaymentMethodRequestMessage(this, requestUrl, paymentRequestKeyValues, cardtype, payment_mode, walletType));

		}
		//Get Online Wallet List
		public async Task<List<ImagesList>> GetOnlineWalletList()
		{
			IBankingService bankingService = new BankingService ();
			// The category string "wallet" selects which image list the service returns.
			return await bankingService.GetImagesLists ("wallet");
		}


		public async Task<List<ImagesList>> GetNetBankingList()
		{
			IBankingService bankingService = new BankingService ();
			// Same lookup as the wallet list, with "bank" as the category.
			return await bankingService.GetImagesLists ("bank");
		}
	}
}
