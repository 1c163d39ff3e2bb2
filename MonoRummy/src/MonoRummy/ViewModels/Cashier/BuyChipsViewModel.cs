/*
 * Runs the buy-chips step of the cashier. A command taking an amount and a bonus code either sends
 * a single new-style request, when GlobalApp.Current.IsFirst is set, or formats a request, checks
 * the server access token and then posts it. Outcomes come back only as messenger messages, which
 * hide the loader and then go to payment methods, show an error or show an alert. If the token is
 * missing or rejected, the request is parked in GlobalApp.Current.CashierApiModel and a new token
 * is asked for over Smartfox; OnServerTokenResponse replays it. Terms and bonus-code lookups are
 * also fetched here.
 */
using System;
using System.Windows.Input;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using MonoRummy.Global;
using MonoRummy.Services;
using MonoRummy.Model.Cashier;
using MvvmCross.Plugins.Messenger;
using MonoRummy.Messenger;
using MonoRummy.Messanger;
using MvvmCross.Core.ViewModels;

namespace MonoRummy.ViewModels.Cashier
{
    public class BuyChipsViewModel : MvxViewModel
    {
        private IMvxMessenger _messenger;
        /// <summary>
        /// Static, so every constructor call overwrites it and all instances share the last service
        /// passed in.
        /// </summary>
        private static ISmartfoxService _smarfoxservice;
        /// <summary>
        /// Kept apart from GlobalApp.Current.TokenSource, so CancelPendingRequests never cancels a
        /// bonus-code lookup.
        /// </summary>
        private CancellationTokenSource bonusCodesTokenSource;

        public BuyChipsViewModel(ISmartfoxService smartfoxservice, IMvxMessenger Messenger)
        {
            _messenger = Messenger;
            _smarfoxservice = smartfoxservice;
        }

        public ICommand ChipDetails
        {
            get
            {
                // A new command is built on each read; its parameter list must hold the amount at
                // index 0 and the bonus code at index 1.
                return new MvxCommand<List<string>>(GetChipDetails);
            }
        }

        /// <summary>
        /// A list with fewer than two entries makes the indexer throw ArgumentOutOfRangeException
        /// before any request is sent.
        /// </summary>
        private void GetChipDetails(List<string> _params)
        {
            string requestUrl = string.Empty;
            List<KeyValuePair<string, string>> contentKeyValues = null;

            IBankingService bankingService = new BankingService();

            // The IsFirst path goes straight to the new endpoint and skips the token check that
            // SendBuyChipRequest does.
            if (GlobalApp.Current.IsFirst)
            {
                SendNewBuyChipRequest(_params[0], _params[1]);
            }
            else
            {
                bankingService.FormatBuyChipInfoRequest(_params[0], _params[1], out requestUrl, out contentKeyValues);
                SendBuyChipRequest(requestUrl, contentKeyValues);
            }
        }

        /// <summary>
        /// Being async void, callers cannot await it; the result reaches the UI only through the
        /// published messages.
        /// </summary>
        private async void SendNewBuyChipRequest(string amount, string bonusCode)
        {
            IBankingService bankingService = new BankingService();

            NewBuyChipsEntity newBuyChipsEntity = await bankingService.GetNewBuyChipInfo(amount, bonusCode);

            if (newBuyChipsEntity != null)
            {
                try
                {
                    // The loader is hidden before status is read, so it is dismissed on both
                    // success and failure.
                    _messenger.Publish(new LobbyLoaderMessage(this, false, ""));

                    if (newBuyChipsEntity.status)
                    {
                        GlobalApp.Current.CashierModel.currentNewBuyChipModel = newBuyChipsEntity;
                        _messenger.Publish(new OnGoToPaymentMethodsScreenMessage(this));
                    }
                    else if (!newBuyChipsEntity.status)
                    {
                        _messenger.Publish(new OnBuyChipsErrorMessage(this, "Some server error occured. Please try after some time.", true));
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
                    _messenger.Publish(new LobbyLoaderMessage(this, false, ""));
                    _messenger.Publish(new BankingAlertMessages(this, "INFO", "Please try again after some time ." , "ok"));
                }
                catch (Exception ex)
                {
                }
            }
        }

        public async void SendBuyChipRequest(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            // Cancels whatever buy-chip or terms request is still running before a new source
            // replaces it, so the newest call wins; GetBankingTermConditions shares this source,
            // so each of the two cancels the other.
            CancelPendingRequests();
            GlobalApp.Current.TokenSource = new CancellationTokenSource();
            CancellationToken token = GlobalApp.Current.TokenSource.Token;

            // Cleared so that only a fresh OnServerTokenExpired call can leave a request to
            // replay.
            GlobalApp.Current.CashierApiModel = null;

            if (GlobalApp.Current.ServerAccessTokenModel != null)
            {
                IBankingService bankingService = new BankingService();

                ServerTokenValidityEntity serverTokenValidityEntity = await bankingService.CheckTokenValidity(token);

                // Both the res_get flag and a status string equal to "true", ignoring case, are
                // needed; anything else takes the token-refresh path.
                if (serverTokenValidityEntity.res_get && serverTokenValidityEntity.status.ToLower().Equals("true"))
                {
                    // The refreshed web token is stored globally first, and only then does
                    // UpdateWebToken get the key-value list by ref, so the service can rebuild it
                    // with that token.
                    GlobalApp.Current.ServerAccessTokenModel.webToken = serverTokenValidityEntity.webToken;

                    bankingService.UpdateWebToken(ref contentKeyValues);

                    BuyChipEntity buyChipEntity = await bankingService.GetBuyChipInfo(token, requestUrl, contentKeyValues);

                    if (buyChipEntity != null && buyChipEntity.res_get)
                    {
                        try
                        {
                            _messenger.Publish(new LobbyLoaderMessage(this, false, ""));

                            // Success needs an empty error and a trimmed status of "true". A
                            // status of "false" with no error, or any other status, only hides the
                            // loader.
                            if (string.IsNullOrEmpty(buyChipEntity.error) && buyChipEntity.status.Trim().ToLower().Equals("true"))
                            {
                                GlobalApp.Current.CashierModel.currentBuyChipModel = buyChipEntity;
                                _messenger.Publish(new OnGoToPaymentMethodsScreenMessage(this));
                            }
                            else if (buyChipEntity.status.ToLower().Equals("false"))
                            {
                                // A rejected web token is not shown to the user; it restarts the
                                // token fetch and the request is replayed.
                                if (!string.IsNullOrEmpty(buyChipEntity.error) && buyChipEntity.error.ToLower().Equals("invalidwebtoken"))
                                {
                                    OnServerTokenExpired(requestUrl, contentKeyValues);
                                }
                                else if (!string.IsNullOrEmpty(buyChipEntity.error))
                                {
                                    _messenger.Publish(new OnBuyChipsErrorMessage(this, buyChipEntity.error, true));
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
                            _messenger.Publish(new LobbyLoaderMessage(this, false, ""));
                            _messenger.Publish(new BankingAlertMessages(this, "INFO", "Please try again after some time ." , "ok"));
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
                else
                {
                    // The loader message is not published on this path, so the loader stays up
                    // until the replayed request finishes.
                    OnServerTokenExpired(requestUrl, contentKeyValues);
                }
            }
            else
            {
                OnServerTokenExpired(requestUrl, contentKeyValues);
            }
        }

        public void OnServerTokenExpired(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            // Saves the request under BUY_CHIP_REQUEST so the token response can be routed back to
            // this screen and replayed.
            GlobalApp.Current.UpdateCashierApiModel(requestUrl, contentKeyValues, CashierApiState.BUY_CHIP_REQUEST);

            GetServerAccessToken();
        }

        public void GetServerAccessToken()
        {
            // Sent on a thread-pool task so the caller is not blocked; any exception from the send
            // is discarded.
            Task.Run(() =>
            {
                try
                {
                    // Only the request goes out here; the reply is handled elsewhere, and
                    // OnServerTokenResponse is the entry point that replays the saved request.
                    _smarfoxservice.SendSfsRequest("user.accesstoken", null, null, null, null, null);
                }
                catch
                {
                }
                return;
            });
        }

        /// <summary>
        /// Each replay clears CashierApiModel and checks the token again, so a token that is still
        /// invalid starts another token request.
        /// </summary>
        public void OnServerTokenResponse()
        {
            try
            {
                string requestUrl = GlobalApp.Current.CashierApiModel.requestUrl;
                List<KeyValuePair<string, string>> contentKeyValues = GlobalApp.Current.CashierApiModel.contentKeyValues;
                SendBuyChipRequest(requestUrl, contentKeyValues);
            }
            catch (Exception ex)
            {
                _messenger.Publish(new LobbyLoaderMessage(this, false, ""));
            }
        }

        public async Task<string> GetBankingTermConditions()
        {
            // Shares the global token source, so fetching terms cancels any buy-chip request still
            // in flight.
            CancelPendingRequests();

            GlobalApp.Current.TokenSource = new CancellationTokenSource();
            CancellationToken token = GlobalApp.Current.TokenSource.Token;

            string termCondtions = string.Empty;

            IBankingService bankingService = new BankingService();

            CashierTerm cashierTerm = await bankingService.GetCashierTerms(token);

            if (cashierTerm != null && !string.IsNullOrEmpty(cashierTerm.page_description))
            {
                // Example: "A\nB<br />C" becomes "A<br/>B<br />C" after the first Replace, then
                // "A<br/>B<br/><br/>C"; tags made from newlines carry no space, so they are not
                // doubled.
                termCondtions = cashierTerm.page_description.Trim().Replace("\n", "<br/>").Replace("<br />", "<br/><br/>");
            }
            else
            {
                // Used when the service returns nothing or an empty page_description.
                termCondtions = GetDefaultTermConditions();
            }

            return termCondtions;
        }

        /// <summary>
        /// Returns a fixed HTML list of seven numbered clauses, each closed with a double
        /// &lt;br/&gt;.
        /// </summary>
        public string GetDefaultTermConditions()
        {
            string defaultTerms = string.Empty + "1. By accepting the terms & conditions you categorically state that you are not from states of Assam, Orissa or Telangana. <br/><br/>" + "2. By accepting the terms of use you agree that your purchase at Talrodor.com is solely for the purpose of buying Game Chips on our site to play Online Games only.<br/><br/>" +
            "3. Players will receive the game chips instantly into your Talrodor account as soon as the transaction is approved & no refund/claim/dispute will be entertained if you lose the chips while playing the online games at talrodor.com<br/><br/>" +
            "4. Players can view their Game Chips balance in the “My Accounts” section of the website after logging in. Game chips can be used to play any online game being offered by Talrodor.com <br/><br/>" +
            "5. Locked Bonus Chips credited to your account, in addition to your purchase amount, can be unlocked as per Talrodor.com Loyalty Points Program. The same is subject to change as per the discretion of the company. <br/><br/>" +
            "6. At Talrodor.com, we have a customer friendly redemption policy. Redemption can be requested anytime by the players as per the company’s redemption Policy. Players are requested to go through the policy in detail before making any redemption request. <br/><br/>" +
            "7. By acceptance of these Terms & Conditions you acknowledge that you wish to receive Promotional Calls/E-Mails/SMS offers from www.Talrodor.com. <br/><br/>";

            return defaultTerms;
        }

        public async Task<BonusCodeInfo> GetBonusCodesInfo()
        {
            // Each call makes a new source and drops the reference to the previous one without
            // cancelling it.
            bonusCodesTokenSource = new CancellationTokenSource();
            CancellationToken token = bonusCodesTokenSource.Token;

            IBankingService bankingService = new BankingService();

            return await bankingService.GetBonusCodeInfo(token);
        }

        public void CancelPendingRequests()
        {
            // The null reset happens only inside the check, so a source that is already cancelled
            // stays assigned until a caller replaces it.
            if (GlobalApp.Current.TokenSource != null && !GlobalApp.Current.TokenSource.IsCancellationRequested)
			{
				GlobalApp.Current.TokenSource.Cancel();
				GlobalApp.Current.TokenSource = null;
			}
        }
		


		/// <summary>
		/// Passes the amount and code straight to the service without any token handling or
		/// cancellation.
		/// </summary>
		public async Task<BonusCodeDetailsEntity> ValidateBonusCode(string amount, string bonusCode)
		{

			IBankingService bankingService = new BankingService();

			return await bankingService.BonusCodeIsValid(amount, bonusCode);
		}


		/// <summary>
		/// A synchronous call; it returns whatever default code the service supplies.
		/// </summary>
		public string GetDefaultPromoCode()
		{
			IBankingService bankingService = new BankingService();

			return  bankingService.DefaultPromoCode();
		}

		/// <summary>
		/// Takes no cancellation token, so CancelPendingRequests cannot stop it.
		/// </summary>
		public async Task<List<BonusCodeListEntity>> GetBonusCodeList()
		{
			IBankingService bankingService = new BankingService();
			return await bankingService.GetBonusCodeList ();
		}



	}
}
