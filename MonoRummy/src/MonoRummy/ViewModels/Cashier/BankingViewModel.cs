/*
 * Runs the cashier's profile, redeem, billing and purchase-history requests and reports each
 * outcome through the MvvmCross messenger instead of return values. Each Get… method builds the
 * request URL and key/value content with a fresh BankingService and hands them to the matching
 * Send… method. Each Send… method clears GlobalApp.Current.CashierApiModel, checks the server
 * token with CheckTokenValidity, stores the returned web token globally, patches the content and
 * only then calls the API. A missing or rejected token ends in a ServerTokenExpiredMessage
 * labelled with the call's name. The Send… methods are async void, so callers cannot await them
 * and results arrive only as published messages.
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
using System.Windows.Input;
using MvvmCross.Plugins.Messenger;
using MonoRummy.Helpers;
using MonoRummy.Messanger;

namespace MonoRummy.ViewModels.Cashier
{
    public class BankingViewModel : MvxViewModel
    {
        /// <summary>
        /// Every Send… call replaces this with a new source, so it refers only to the most recent
        /// request. Nothing in this class cancels it, and earlier requests keep the tokens they
        /// already took.
        /// </summary>
        public CancellationTokenSource tokenSource;

        private IMvxMessenger _messenger;

        /// <summary>
        /// Static: each construction replaces the single value shared by all BankingViewModel
        /// instances.
        /// </summary>
        private static ISmartfoxService _smarfoxservice = null;
        public BankingViewModel(ISmartfoxService smartfoxservice, IMvxMessenger Messenger)
        {
            this._messenger = Messenger;
            _smarfoxservice = smartfoxservice;
        }

        /// <summary>
        /// Fetches the profile for a request that is already formatted. If there is no access-token
        /// model, or the validity check returns res_get false or a status other than "true", it
        /// publishes ServerTokenExpiredMessage labelled "ProfileInfo". Otherwise the profile,
        /// whatever GetProfileInfo returned, goes out in ProfileInfoRequestMessage together with
        /// the request it answered.
        /// </summary>
        public async void SendProfileInfoRequest(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            tokenSource = new CancellationTokenSource();
            var token = tokenSource.Token;

            // This is cleared before any check, so the global cashier API state is reset even when
            // the call ends in token expiry.
            GlobalApp.Current.CashierApiModel = null;
            if (GlobalApp.Current.ServerAccessTokenModel != null)
            {
                IBankingService bankingService = new BankingService();
                ServerTokenValidityEntity tokenValidity = await bankingService.CheckTokenValidity(token);
                // Both res_get and status must pass. Status is lowered first, so "True" and "TRUE"
                // are accepted as well.
                if (tokenValidity.res_get && tokenValidity.status.ToLower().Equals("true"))
                {
                    // The fresh web token is stored globally first. UpdateWebToken then works on
                    // the content list by ref, and whatever list it leaves in contentKeyValues is
                    // the one sent and the one published.
                    GlobalApp.Current.ServerAccessTokenModel.webToken = tokenValidity.webToken;
                    bankingService.UpdateWebToken(ref contentKeyValues);
                    ProfileEntity profile = await bankingService.GetProfileInfo(token, requestUrl, contentKeyValues);
                    _messenger.Publish(new ProfileInfoRequestMessage(this, profile, requestUrl, contentKeyValues));
                }
                else
                {
                    _messenger.Publish(new ServerTokenExpiredMessage(this, requestUrl, contentKeyValues, "ProfileInfo"));
                }
            }
            else
            {
                _messenger.Publish(new ServerTokenExpiredMessage(this, requestUrl, contentKeyValues, "ProfileInfo"));
            }                              

        }


        /// <summary>
        /// Formats the redeem-info request only when an access-token model exists. Otherwise it
        /// reports expiry at once with an empty URL and null content, because nothing has been
        /// formatted yet.
        /// </summary>
        public void GetRedeemInfo()
        {
            string requestUrl = string.Empty;
            List<KeyValuePair<string, string>> contentKeyValues = null;
            if (GlobalApp.Current.ServerAccessTokenModel != null)
            {
                IBankingService bankingService = new BankingService();
                bankingService.FormatGetRedeemInfo(out requestUrl, out contentKeyValues);
                SendRedeemInfoRequest(requestUrl, contentKeyValues);
            }
            else
            {
                _messenger.Publish(new ServerTokenExpiredMessage(this, string.Empty, null, "RedeemInfo"));
            }
        }


        /// <summary>
        /// Redeem-info version of the Send… pattern, which also interprets the answer. With a valid
        /// token and a result whose res_get is true, it publishes a LobbyLoaderMessage with false
        /// and then picks one outcome by status, flag and error. A null result or res_get false
        /// gets the loader message plus a generic retry alert instead.
        /// </summary>
        private async void SendRedeemInfoRequest(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            tokenSource = new CancellationTokenSource();
            var token = tokenSource.Token;

            GlobalApp.Current.CashierApiModel = null;
            if (GlobalApp.Current.ServerAccessTokenModel != null)
            {
                IBankingService bankingService = new BankingService();
                ServerTokenValidityEntity tokenValidity = await bankingService.CheckTokenValidity(token);
                if (tokenValidity.res_get && tokenValidity.status.ToLower().Equals("true"))
                {
                    GlobalApp.Current.ServerAccessTokenModel.webToken = tokenValidity.webToken;
                    bankingService.UpdateWebToken(ref contentKeyValues);
                    RedeemProfileInfoEntity redeemProfileInfo = await bankingService.GetRedeemInfo(token, requestUrl, contentKeyValues);
                    if (redeemProfileInfo != null && redeemProfileInfo.res_get)
                    {
                        // A null status or flag makes ToLower throw. The empty catch discards that
                        // exception and any publish exception, so the loader message may be the
                        // only one sent.
                        try
                        {
                            _messenger.Publish(new MonoRummy.Messenger.LobbyLoaderMessage(this, false, ""));
                            // The branches are tried in order. Status "true" opens the redeem
                            // screen. Status "false" with flag "billing" opens the billing screen.
                            // "false" with "incomplete" shows the server's msg in an alert tagged
                            // "profileok". An "invalidwebtoken" error counts as token expiry.
                            // Example: status "False" with flag "Billing" matches the second
                            // branch, because both sides are lowered. If no branch matches,
                            // nothing follows the loader message.
                            if (redeemProfileInfo.status.ToLower().Equals("true"))
                            {
                                _messenger.Publish(new OnGoToRedeemScreenMessage(this, redeemProfileInfo, false));
                            }
                            else if (redeemProfileInfo.status.ToLower().Equals("false") && redeemProfileInfo.flag.ToLower().Equals("billing"))
                            {
                                _messenger.Publish(new OnGoToRedeemBillingScreenMessage(this, redeemProfileInfo));
                            }
                            else if (redeemProfileInfo.status.ToLower().Equals("false") && redeemProfileInfo.flag.ToLower().Equals("incomplete"))
                            {
                                _messenger.Publish(new BankingAlertMessages(this, "INFO", redeemProfileInfo.msg, "profileok"));
                            }
                            else if (!string.IsNullOrEmpty(redeemProfileInfo.error) && redeemProfileInfo.error.ToLower().Equals("invalidwebtoken"))
                            {
                                _messenger.Publish(new ServerTokenExpiredMessage(this, requestUrl, contentKeyValues, "RedeemInfo"));
                            }              
                            
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            _messenger.Publish(new MonoRummy.Messenger.LobbyLoaderMessage(this, false, ""));
                            // The same alert serves both a null result and res_get false. It is
                            // tagged "ok", unlike the "profileok" tag used for an incomplete
                            // profile.
                            _messenger.Publish(new BankingAlertMessages(this, "INFO", "Please try again after some time .", "ok"));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else
                {
                    _messenger.Publish(new ServerTokenExpiredMessage(this, requestUrl, contentKeyValues, "RedeemInfo"));
                }
                
                
            }
            else
            {
                _messenger.Publish(new ServerTokenExpiredMessage(this, requestUrl, contentKeyValues, "RedeemInfo"));
            }
        }

        /// <summary>
        /// Billing version of GetRedeemInfo. It formats the request only when a token model exists,
        /// and otherwise reports "BillingInfo" expiry with an empty URL and null content.
        /// </summary>
        public void GetBillingInfo()
        {
            string requestUrl = string.Empty;
            List<KeyValuePair<string, string>> contentKeyValues = null;
            if (GlobalApp.Current.ServerAccessTokenModel != null)
            {
                IBankingService bankingService = new BankingService();
                bankingService.FormatBillingInfoRequest(out requestUrl, out contentKeyValues);
                SendBillingInfoRequest(requestUrl, contentKeyValues);
            }
            else
            {
                _messenger.Publish(new ServerTokenExpiredMessage(this, string.Empty, null, "BillingInfo"));
            }
        }
        /// <summary>
        /// Same check, refresh and send sequence as SendProfileInfoRequest. It publishes the
        /// billing result in BillingInfoRequestMessage without inspecting it and labels expiry
        /// "BillingInfo".
        /// </summary>
        public async void SendBillingInfoRequest(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            tokenSource = new CancellationTokenSource();
            var token = tokenSource.Token;

            GlobalApp.Current.CashierApiModel = null;
            if (GlobalApp.Current.ServerAccessTokenModel != null)
            {
                IBankingService bankingService = new BankingService();
                ServerTokenValidityEntity tokenValidity = await bankingService.CheckTokenValidity(token);
                if (tokenValidity.res_get && tokenValidity.status.ToLower().Equals("true"))
                {
                    GlobalApp.Current.ServerAccessTokenModel.webToken = tokenValidity.webToken;
                    bankingService.UpdateWebToken(ref contentKeyValues);
                    BillingEntity billingEntity = await bankingService.GetBillingInfo(token, requestUrl, contentKeyValues);
                    _messenger.Publish(new BillingInfoRequestMessage(this, billingEntity, requestUrl, contentKeyValues));
                }
                else
                {
                    _messenger.Publish(new ServerTokenExpiredMessage(this, requestUrl, contentKeyValues, "BillingInfo"));
                }
            }
            else
            {
                _messenger.Publish(new ServerTokenExpiredMessage(this, requestUrl, contentKeyValues, "BillingInfo"));
            }
            
        }

        /// <summary>
        /// Each read builds a new MvxCommand. Running the command only publishes
        /// HistoryToggleMessage, and this class keeps no toggle state.
        /// </summary>
        public ICommand HistoryToggle
        {
            get
            {
                return new MvxCommand(() =>
                {
                    _messenger.Publish(new HistoryToggleMessage(this));
                });
            }
        }

        /// <summary>
        /// Purchase-history version of GetRedeemInfo. On the expiry path, requestUrl and
        /// contentKeyValues still hold their initial values, an empty string and null.
        /// </summary>
        public void GetPurchaseHistoryInfo()
        {
            string requestUrl = string.Empty;
            List<KeyValuePair<string, string>> contentKeyValues = null;
            if (GlobalApp.Current.ServerAccessTokenModel != null)
            {
                IBankingService bankingService = new BankingService();
                bankingService.FormatPurchaseHistoryRequest(out requestUrl, out contentKeyValues);
                SendPurchaseHistoryRequest(requestUrl, contentKeyValues);
            }
            else
            {
                _messenger.Publish(new ServerTokenExpiredMessage(this, requestUrl, contentKeyValues, "PurchaseHistory"));
            }
        }

        /// <summary>
        /// Same sequence again; the history goes out in PurchaseHistoryRequestMessage and expiry is
        /// labelled "PurchaseHistory".
        /// </summary>
        public async void SendPurchaseHistoryRequest(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            tokenSource = new CancellationTokenSource();
            var token = tokenSource.Token;

            GlobalApp.Current.CashierApiModel = null;
            if (GlobalApp.Current.ServerAccessTokenModel != null)
            {
                IBankingService bankingService = new BankingService();
                ServerTokenValidityEntity tokenValidity = await bankingService.CheckTokenValidity(token);
                if (tokenValidity.res_get && tokenValidity.status.ToLower().Equals("true"))
                {
                    GlobalApp.Current.ServerAccessTokenModel.webToken = tokenValidity.webToken;
                    bankingService.UpdateWebToken(ref contentKeyValues);
                    PurchaseHistoryEntity purchaseHistory = await bankingService.GetPurchaseHistoryInfo(token, requestUrl, contentKeyValues);
                    _messenger.Publish(new PurchaseHistoryRequestMessage(this, purchaseHistory, requestUrl, contentKeyValues));
                }
                else
                {
                    _messenger.Publish(new ServerTokenExpiredMessage(this, requestUrl, contentKeyValues, "PurchaseHistory"));
                }
            }
            else
            {
                _messenger.Publish(new ServerTokenExpiredMessage(this, requestUrl, contentKeyValues, "PurchaseHistory"));
            }
        }

        
    }
}
