using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MonoRummy.Global;
using MonoRummy.Messanger;
using MonoRummy.Messenger;
using MonoRummy.Model.Cashier;
using MonoRummy.Services;
using MonoRummy.ViewModels.Cashier;
using rummy;

namespace MonoRummy
{
    /// <summary>
    /// The lobby's web API requests that carry the web token: the account details, the profile,
    /// redeem, history, scratch-card and payment requests. Each checks the web token first; an
    /// expired one saves the request in GlobalApp and asks the game server for a new access token
    /// (user.accesstoken), and OnServerAccessToken sends the saved request again.
    /// </summary>
    public partial class LobbyViewModel
    {
        /// <summary>
        /// The redeem the player asked for, whose amount the status screen shows.
        /// </summary>
        private RedeemUserEntity _redeemUserEntity;

        #region Web token

        public void GetServerAccessToken()
        {
            Task.Run(() =>
            {
                try
                {
                    _smarfoxservice.SendSfsRequest(Model.common.Constants.GetAccessToken, null, null, null, null, null);
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// Keeps the new access token, then sends the request saved when the old one expired.
        /// </summary>
        public void OnServerAccessToken(ServerAccessTokenMessage obj)
        {
            GlobalApp.Current.UpdateServerAccessToken(obj.sToken, obj.userId);
            GenericApiModel generic = GlobalApp.Current.CurrentApiModel;
            CashierApiModel cashier = GlobalApp.Current.CashierApiModel;
            GlobalApp.Current.CurrentApiModel = null;
            GlobalApp.Current.CashierApiModel = null;
            if (generic != null)
            {
                switch (generic.apiState)
                {
                    case GenericApiState.GET_ACCOUNT_INFO:
                        string requestUrl;
                        List<KeyValuePair<string, string>> contentKeyValues;
                        FormatGetAccountInfo(out requestUrl, out contentKeyValues);
                        SendAccountInfoRequest(requestUrl, contentKeyValues);
                        break;
                    case GenericApiState.GET_MY_TICKETS_INFO:
                        GetTourneyTktList();
                        break;
                }
            }
            if (cashier != null)
            {
                SendAgain(cashier);
            }
        }

        /// <summary>
        /// Requests without parameters are built again, with the player's id; the others are sent
        /// as saved, with the new web token put in.
        /// </summary>
        private void SendAgain(CashierApiModel saved)
        {
            string url = saved.requestUrl;
            List<KeyValuePair<string, string>> form = saved.contentKeyValues;
            switch (saved.cashierApiState)
            {
                case CashierApiState.GET_PROFILE_INFO:
                    new BankingService().FormatGetProfileInfo(out url, out form);
                    Banking().SendProfileInfoRequest(url, form);
                    break;
                case CashierApiState.MYPROFILE_GET_PROFILE_INFO:
                    GetProfileInfo();
                    break;
                case CashierApiState.UPDATE_MY_PROFILE_INFO:
                    new BankingProfileViewModel(_smarfoxservice, _messenger).SendUpdateUserProfileRequest(url, form);
                    break;
                case CashierApiState.REDEEM_CHECK_PROFILE:
                case CashierApiState.REDEEM_STATUS_CHECK_PROFILE:
                    GetRedeemInfo();
                    break;
                case CashierApiState.REDEEM_UPDATE_MY_PROFILE_INFO:
                    SendRedeemProfileRequest(url, form);
                    break;
                case CashierApiState.REDEEM_MODE_INFO:
                    SendRedeemModeInfoRequest(url, form, saved.redeem_mode);
                    break;
                case CashierApiState.REDEEM_CHEQUE_REQUEST:
                    SendRedeemChequeRequest(url, form);
                    break;
                case CashierApiState.REDEEM_ONLINE_REQUEST:
                    SendRedeemRequest(url, form);
                    break;
                case CashierApiState.GET_BILLING_INFO:
                    Banking().GetBillingInfo();
                    break;
                case CashierApiState.UPDATE_USER_PROFILE:
                    new BillingViewModel(_smarfoxservice, _messenger).SendUpdateUserProfileRequest(url, form);
                    break;
                case CashierApiState.BUY_CHIP_REQUEST:
                    new BuyChipsViewModel(_smarfoxservice, _messenger).SendBuyChipRequest(url, form);
                    break;
                case CashierApiState.PAYMENT_METHOD_REQUEST:
                case CashierApiState.NEW_PAYMENT_METHOD_REQUEST:
                    SendPaymentRequest(url, form, saved.card_type, saved.payment_mode, saved.wallet_type, saved.cashierApiState);
                    break;
                case CashierApiState.TECHPROCESS_PAYMENT_METHOD_REQUEST:
                    SendTechProcessRequest(url, form);
                    break;
                case CashierApiState.SCRATCH_CARD_MAIN_DETAILS_REQUEST:
                    _messenger.Publish(new ScratchCardMessage(this, null, url, form, "DetailsMessage"));
                    break;
                case CashierApiState.SCRATCH_CARD_MAIN_DETAILS_CONFIRM_REQUEST:
                    SendScratchCardConfirmRequest(url, form);
                    break;
                case CashierApiState.PURCHASE_HISTORY_INFO:
                    Banking().GetPurchaseHistoryInfo();
                    break;
                case CashierApiState.REDEEM_HISTORY_INFO:
                    GetRedeemHistoryInfo();
                    break;
                case CashierApiState.REDEEM_PENDING_INFO:
                    SendRedeemPendingRequest();
                    break;
                case CashierApiState.TDS_HISTORY_INFO:
                    GetTDSHistoryInfo();
                    break;
                case CashierApiState.BONUS_DEPOSITE_INFO:
                    GetDepositBonusHistoryInfo();
                    break;
                case CashierApiState.BONUS_OTHER_INFO:
                    GetOtherBonusHistoryInfo();
                    break;
                case CashierApiState.REDEEM_CANCEL_INFO:
                    SendRedeemCancelRequest(url, form, saved.redeem_request_id);
                    break;
                case CashierApiState.REDEEM_UPDATE_INFO:
                    SendRedeemUpdateRequest(url, form);
                    break;
            }
        }

        private BankingViewModel Banking()
        {
            return new BankingViewModel(_smarfoxservice, _messenger);
        }

        /// <summary>
        /// Saves the request for the next access token and asks for one.
        /// </summary>
        private void OnServerTokenExpired(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues, CashierApiState state)
        {
            GlobalApp.Current.UpdateCashierApiModel(requestUrl, contentKeyValues, state);
            GetServerAccessToken();
        }

        public void OnAccountInfoServerTokenExpired(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            GlobalApp.Current.UpdateApiModel(requestUrl, contentKeyValues, GenericApiState.GET_ACCOUNT_INFO);
            GetServerAccessToken();
        }

        public void OnMyTicketInfoServerTokenExpired(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            GlobalApp.Current.UpdateApiModel(requestUrl, contentKeyValues, GenericApiState.GET_MY_TICKETS_INFO);
            GetServerAccessToken();
        }

        public void OnPurchaseHistoryServerTokenExpired(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            OnServerTokenExpired(requestUrl, contentKeyValues, CashierApiState.PURCHASE_HISTORY_INFO);
        }

        public void OnProfileInfoServerTokenExpired(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            OnServerTokenExpired(requestUrl, contentKeyValues, CashierApiState.GET_PROFILE_INFO);
        }

        public void OnRedeemInfoServerTokenExpired(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            OnServerTokenExpired(requestUrl, contentKeyValues, CashierApiState.REDEEM_CHECK_PROFILE);
        }

        public void OnBillingInfoServerTokenExpired(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            OnServerTokenExpired(requestUrl, contentKeyValues, CashierApiState.GET_BILLING_INFO);
        }

        public void OnScratchCardDetailsServerTokenExpired(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            OnServerTokenExpired(requestUrl, contentKeyValues, CashierApiState.SCRATCH_CARD_MAIN_DETAILS_REQUEST);
        }

        public void OnRedeemHistoryServerTokenExpired(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            OnServerTokenExpired(requestUrl, contentKeyValues, CashierApiState.REDEEM_HISTORY_INFO);
        }

        public void OnRedeemStatusServerTokenExpired(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            OnServerTokenExpired(requestUrl, contentKeyValues, CashierApiState.REDEEM_STATUS_CHECK_PROFILE);
        }

        public void OnRedeemUpdateServerTokenExpired(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            OnServerTokenExpired(requestUrl, contentKeyValues, CashierApiState.REDEEM_UPDATE_INFO);
        }

        public void OnRedeemChequeServerTokenExpired(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            OnServerTokenExpired(requestUrl, contentKeyValues, CashierApiState.REDEEM_CHEQUE_REQUEST);
        }

        /// <summary>
        /// Keeps the redeem id with the request, for the cancel reply.
        /// </summary>
        public void OnRedeemCancelServerTokenExpired(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            GlobalApp.Current.UpdateCashierApiModel(requestUrl, contentKeyValues, CashierApiState.REDEEM_CANCEL_INFO, GlobalApp.Current.CurrentRedeemRequestId, string.Empty);
            GetServerAccessToken();
        }

        /// <summary>
        /// Checks the web token, puts the fresh one into the form and sends it with send; onReply
        /// gets the reply (null for none). Without a valid token onExpired saves the request. A
        /// request cancelled meanwhile ends without either.
        /// </summary>
        private async void SendCashierRequest<T>(List<KeyValuePair<string, string>> contentKeyValues, Action onExpired,
            Func<IBankingService, CancellationToken, List<KeyValuePair<string, string>>, Task<T>> send, Action<T> onReply)
        {
            if (GlobalApp.Current.TokenSource != null && !GlobalApp.Current.TokenSource.IsCancellationRequested)
            {
                GlobalApp.Current.TokenSource.Cancel();
            }
            GlobalApp.Current.TokenSource = new CancellationTokenSource();
            CancellationToken token = GlobalApp.Current.TokenSource.Token;
            try
            {
                if (GlobalApp.Current.ServerAccessTokenModel != null)
                {
                    IBankingService bankingService = new BankingService();
                    ServerTokenValidityEntity tokenValidity = await bankingService.CheckTokenValidity(token);
                    if (tokenValidity.res_get && Same(tokenValidity.status, "true"))
                    {
                        GlobalApp.Current.ServerAccessTokenModel.webToken = tokenValidity.webToken;
                        bankingService.UpdateWebToken(ref contentKeyValues);
                        T reply = await send(bankingService, token, contentKeyValues);
                        if (!token.IsCancellationRequested)
                        {
                            onReply(reply);
                        }
                        return;
                    }
                }
                if (!token.IsCancellationRequested)
                {
                    onExpired();
                }
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "LobbyViewModel SendCashierRequest");
            }
        }

        /// <summary>
        /// Hides the loader and sorts a reply: none asks the player to try again, an expired web
        /// token goes to onExpired, any other to onAnswer.
        /// </summary>
        private void OnCashierReply(bool received, string error, Action onExpired, Action onAnswer)
        {
            _messenger.Publish(new LobbyLoaderMessage(this, false, string.Empty));
            if (!received)
            {
                RetryAlert(null);
            }
            else if (Same(error, "invalidwebtoken"))
            {
                onExpired();
            }
            else
            {
                onAnswer();
            }
        }

        private void RetryAlert(string message)
        {
            _messenger.Publish(new BankingAlertMessages(this, "INFO", string.IsNullOrEmpty(message) ? "Please try again after some time ." : message, "ok"));
        }

        #endregion

        #region Account and profile

        /// <summary>
        /// The web API's account details (api/account-info), for the player's id and web token.
        /// </summary>
        public void FormatGetAccountInfo(out string requestUrl, out List<KeyValuePair<string, string>> contentKeyValues)
        {
            ServerAccessTokenModel access = GlobalApp.Current.ServerAccessTokenModel;
            requestUrl = WebApi.Url("api/account-info");
            contentKeyValues = WebApi.Form("user_id", access?.userId.ToString(), "web_token", access?.webToken);
        }

        /// <summary>
        /// The details come back as OnAccountApiResponse, which opens the account screen.
        /// </summary>
        public void SendAccountInfoRequest(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            Action expired = () => OnAccountInfoServerTokenExpired(requestUrl, contentKeyValues);
            SendCashierRequest(contentKeyValues, expired, (service, token, form) => WebApi.JsonAsync<AccountInfoEntity>(requestUrl, form, token),
                reply => OnCashierReply(reply != null && reply.res_get, reply?.error, expired, () =>
                {
                    if (Same(reply.status, "true"))
                    {
                        _messenger.Publish(new OnAccountApiResponse(this, reply));
                    }
                    else
                    {
                        RetryAlert(reply.error ?? reply.msg);
                    }
                }));
        }

        /// <summary>
        /// The profile for the My Profile screen (GoToBankingProfileScreenMessage).
        /// </summary>
        public void GetProfileInfo()
        {
            string requestUrl = string.Empty;
            List<KeyValuePair<string, string>> contentKeyValues = null;
            if (GlobalApp.Current.ServerAccessTokenModel != null)
            {
                new BankingService().FormatGetProfileInfo(out requestUrl, out contentKeyValues);
            }
            Action expired = () => OnServerTokenExpired(requestUrl, contentKeyValues, CashierApiState.MYPROFILE_GET_PROFILE_INFO);
            SendCashierRequest(contentKeyValues, expired, (service, token, form) => service.GetProfileInfo(token, requestUrl, form),
                reply => OnCashierReply(reply != null && reply.res_get, reply?.error, expired, () =>
                {
                    if (string.IsNullOrEmpty(reply.error))
                    {
                        _messenger.Publish(new GoToBankingProfileScreenMessage(this, reply));
                    }
                    else
                    {
                        RetryAlert(reply.error);
                    }
                }));
        }

        public void UpdateUserProfile(UserDataEntity entity)
        {
            new BankingProfileViewModel(_smarfoxservice, _messenger).UpdateUserProfile(entity);
        }

        /// <summary>
        /// The name and mobile number the redeem needs; once saved, the player's OK on the alert
        /// checks the redeem again ("redeemprofileok").
        /// </summary>
        public void UpdateRedeemUserProfile(UserDataEntity entity)
        {
            string requestUrl;
            List<KeyValuePair<string, string>> contentKeyValues;
            new BankingService().FormatMyProfileUpdateUserProfile(entity, out requestUrl, out contentKeyValues);
            SendRedeemProfileRequest(requestUrl, contentKeyValues);
        }

        private void SendRedeemProfileRequest(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            Action expired = () => OnServerTokenExpired(requestUrl, contentKeyValues, CashierApiState.REDEEM_UPDATE_MY_PROFILE_INFO);
            SendCashierRequest(contentKeyValues, expired, (service, token, form) => service.UpdateMyProfileUserProfile(token, requestUrl, form),
                reply => OnCashierReply(reply != null && reply.res_get, reply?.error, expired, () =>
                {
                    if (Same(reply.status, "true"))
                    {
                        _messenger.Publish(new BankingAlertMessages(this, "INFO", reply.msg, "redeemprofileok"));
                    }
                    else
                    {
                        RetryAlert(reply.error ?? reply.msg);
                    }
                }));
        }

        #endregion

        #region Redeem

        /// <summary>
        /// The redeem screen, or the profile it still needs.
        /// </summary>
        public void GetRedeemInfo()
        {
            Banking().GetRedeemInfo();
        }

        /// <summary>
        /// The online or cheque redeem screen, with the player's bank or address details.
        /// </summary>
        public void GetRedeemModeInfo(string mode, string amount)
        {
            string requestUrl;
            List<KeyValuePair<string, string>> contentKeyValues;
            new BankingService().FormatGetRedeemModeInfo(mode, amount, out requestUrl, out contentKeyValues);
            SendRedeemModeInfoRequest(requestUrl, contentKeyValues, mode);
        }

        private void SendRedeemModeInfoRequest(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues, string mode)
        {
            Action expired = () =>
            {
                GlobalApp.Current.UpdateCashierApiModel(requestUrl, contentKeyValues, CashierApiState.REDEEM_MODE_INFO, mode);
                GetServerAccessToken();
            };
            SendCashierRequest(contentKeyValues, expired, (service, token, form) => service.GetRedeemModeInfo(token, requestUrl, form),
                reply => OnCashierReply(reply != null && reply.res_get, reply?.error, expired, () =>
                {
                    if (!Same(reply.status, "true"))
                    {
                        _messenger.Publish(new OnRedeemErrorMessage(this, reply.error ?? reply.msg ?? string.Empty, true));
                    }
                    else if (Same(mode, "online"))
                    {
                        _messenger.Publish(new GoToRedeemOnlineScreenMessage(this, reply));
                    }
                    else
                    {
                        _messenger.Publish(new GoToRedeemChequeScreenMessage(this, reply));
                    }
                }));
        }

        /// <summary>
        /// The reply goes to the cheque screen as OnRetryRedeemChequeRequest.
        /// </summary>
        public void SendRedeemChequeRequest(string amount, string mobileno, string address, string city, string pincode, string state)
        {
            string requestUrl;
            List<KeyValuePair<string, string>> contentKeyValues;
            new BankingService().FormatSendChequeRedeemRequest(amount, mobileno, address, city, pincode, state, out requestUrl, out contentKeyValues);
            SendRedeemChequeRequest(requestUrl, contentKeyValues);
        }

        private void SendRedeemChequeRequest(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            SendCashierRequest(contentKeyValues, () => OnServerTokenExpired(requestUrl, contentKeyValues, CashierApiState.REDEEM_CHEQUE_REQUEST),
                (service, token, form) => service.SendChequeRedeemRequest(token, requestUrl, form),
                reply => _messenger.Publish(new OnRetryRedeemChequeRequest(this, reply, requestUrl, contentKeyValues)));
        }

        /// <summary>
        /// An online redeem to the player's bank account; done, the status screen shows it.
        /// </summary>
        public void SendRedeemRequest(string amount, string accountNo, string bankId, string accountType, string ifsiCode, string branchName, RedeemUserEntity currentRedeemUserEntity)
        {
            _redeemUserEntity = currentRedeemUserEntity;
            string requestUrl;
            List<KeyValuePair<string, string>> contentKeyValues;
            new BankingService().FormatSendOnlineRedeemRequest(amount, accountNo, bankId, accountType, ifsiCode, branchName, out requestUrl, out contentKeyValues);
            SendRedeemRequest(requestUrl, contentKeyValues);
        }

        private void SendRedeemRequest(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            Action expired = () => OnServerTokenExpired(requestUrl, contentKeyValues, CashierApiState.REDEEM_ONLINE_REQUEST);
            SendCashierRequest(contentKeyValues, expired, (service, token, form) => service.SendOnlineRedeemRequest(token, requestUrl, form),
                reply => OnCashierReply(reply != null && reply.res_get, reply?.error, expired, () =>
                {
                    if (Same(reply.status, "true"))
                    {
                        _messenger.Publish(new GoToRedeemStatusScreenMessage(this, false, _redeemUserEntity?.amount, 0));
                    }
                    else
                    {
                        RetryAlert(reply.error ?? reply.msg);
                    }
                }));
        }

        /// <summary>
        /// A new amount for a pending redeem; done, the pending list is loaded again
        /// ("redeemUpdateOk").
        /// </summary>
        public void SendRedeemUpdateRequest(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            Action expired = () => OnRedeemUpdateServerTokenExpired(requestUrl, contentKeyValues);
            SendCashierRequest(contentKeyValues, expired, (service, token, form) => service.GetUpdateRedeemInfo(token, requestUrl, form),
                reply => OnCashierReply(reply != null && reply.res_get, reply?.error, expired, () =>
                {
                    if (Same(reply.status, "true"))
                    {
                        _messenger.Publish(new BankingAlertMessages(this, "INFO", reply.msg, "redeemUpdateOk"));
                    }
                    else
                    {
                        RetryAlert(reply.error ?? reply.msg);
                    }
                }));
        }

        /// <summary>
        /// The reply goes to the redeem history screen as RedeemCancelRequest.
        /// </summary>
        public void SendRedeemCancelRequest(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues, long redeemId)
        {
            GlobalApp.Current.CurrentRedeemRequestId = redeemId;
            SendCashierRequest(contentKeyValues, () => OnRedeemCancelServerTokenExpired(requestUrl, contentKeyValues),
                (service, token, form) => service.GetCancelRedeemInfo(token, requestUrl, form),
                reply => _messenger.Publish(new RedeemCancelRequest(this, reply, redeemId, requestUrl, contentKeyValues)));
        }

        #endregion

        #region History

        public void GetRedeemHistoryInfo()
        {
            string requestUrl;
            List<KeyValuePair<string, string>> contentKeyValues;
            new BankingService().FormatRedeemHistoryRequest(out requestUrl, out contentKeyValues);
            Action expired = () => OnRedeemHistoryServerTokenExpired(requestUrl, contentKeyValues);
            SendCashierRequest(contentKeyValues, expired, (service, token, form) => service.GetRedeemHistoryInfo(token, requestUrl, form),
                reply => OnCashierReply(reply != null && reply.res_get, reply?.error, expired, () => _messenger.Publish(new DisplayRedeemHistoryMessage(this, reply))));
        }

        public void SendRedeemPendingRequest()
        {
            string requestUrl;
            List<KeyValuePair<string, string>> contentKeyValues;
            new BankingService().FormatPendingRedeemRequest(out requestUrl, out contentKeyValues);
            Action expired = () => OnServerTokenExpired(requestUrl, contentKeyValues, CashierApiState.REDEEM_PENDING_INFO);
            SendCashierRequest(contentKeyValues, expired, (service, token, form) => service.GetPendingRedeemInfo(token, requestUrl, form),
                reply => OnCashierReply(reply != null && reply.res_get, reply?.error, expired, () => _messenger.Publish(new DisplayPendingRedeemMessage(this, reply))));
        }

        public void PendingRedeemInfo()
        {
            SendRedeemPendingRequest();
        }

        public void GetTDSHistoryInfo()
        {
            string requestUrl;
            List<KeyValuePair<string, string>> contentKeyValues;
            new BankingService().FormatTdsHistoryRequest(out requestUrl, out contentKeyValues);
            Action expired = () => OnServerTokenExpired(requestUrl, contentKeyValues, CashierApiState.TDS_HISTORY_INFO);
            SendCashierRequest(contentKeyValues, expired, (service, token, form) => service.GetTdsHistoryInfo(token, requestUrl, form),
                reply => OnCashierReply(reply != null && reply.res_get, reply?.error, expired, () => _messenger.Publish(new DisplayTdsHistoryMessage(this, reply))));
        }

        public void GetDepositBonusHistoryInfo()
        {
            string requestUrl;
            List<KeyValuePair<string, string>> contentKeyValues;
            new BankingService().FormatDepositeBonusHistoryRequest(out requestUrl, out contentKeyValues);
            Action expired = () => OnServerTokenExpired(requestUrl, contentKeyValues, CashierApiState.BONUS_DEPOSITE_INFO);
            SendCashierRequest(contentKeyValues, expired, (service, token, form) => service.GetDepositeBonusHistoryInfo(token, requestUrl, form),
                reply => OnCashierReply(reply != null && reply.res_get, reply?.error, expired, () => _messenger.Publish(new DisplayDepositeBonusHistory(this, reply))));
        }

        public void GetOtherBonusHistoryInfo()
        {
            string requestUrl;
            List<KeyValuePair<string, string>> contentKeyValues;
            new BankingService().FormatOtherBonusHistoryRequest(out requestUrl, out contentKeyValues);
            Action expired = () => OnServerTokenExpired(requestUrl, contentKeyValues, CashierApiState.BONUS_OTHER_INFO);
            SendCashierRequest(contentKeyValues, expired, (service, token, form) => service.GetOtherBonusHistoryInfo(token, requestUrl, form),
                reply => OnCashierReply(reply != null && reply.res_get, reply?.error, expired, () => _messenger.Publish(new DisplayOtherBonusHistory(this, reply))));
        }

        #endregion

        #region Scratch card

        /// <summary>
        /// Looks the code up (bonus_cnf empty); the reply goes to the scratch-card screen as a
        /// "RequestMessage".
        /// </summary>
        public void GetScratchCardDetails(string bonus_code, string bonus_cnf)
        {
            string requestUrl;
            List<KeyValuePair<string, string>> contentKeyValues;
            new BankingService().FormatScratchCardRequest(bonus_code, bonus_cnf, out requestUrl, out contentKeyValues);
            SendCashierRequest(contentKeyValues, () => OnScratchCardDetailsServerTokenExpired(requestUrl, contentKeyValues),
                (service, token, form) => service.ScratchCardRequest(token, requestUrl, form),
                reply => _messenger.Publish(new ScratchCardMessage(this, reply, requestUrl, contentKeyValues, "RequestMessage")));
        }

        /// <summary>
        /// Claims the card; done, the success screen shows the bonus.
        /// </summary>
        public void ConfirmScratchCardDetails(string bonus_code)
        {
            string requestUrl;
            List<KeyValuePair<string, string>> contentKeyValues;
            new BankingService().FormatScratchCardRequest(bonus_code, "1", out requestUrl, out contentKeyValues);
            SendScratchCardConfirmRequest(requestUrl, contentKeyValues);
        }

        private void SendScratchCardConfirmRequest(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            Action expired = () => OnServerTokenExpired(requestUrl, contentKeyValues, CashierApiState.SCRATCH_CARD_MAIN_DETAILS_CONFIRM_REQUEST);
            SendCashierRequest(contentKeyValues, expired, (service, token, form) => service.ScratchCardRequest(token, requestUrl, form),
                reply => OnCashierReply(reply != null && reply.res_get, reply?.error, expired, () =>
                {
                    if (Same(reply.status, "true"))
                    {
                        _messenger.Publish(new GoToScratchCardSuccessMessage(this, reply));
                    }
                    else
                    {
                        RetryAlert(reply.msg ?? reply.error);
                    }
                }));
        }

        #endregion

        #region Payment

        /// <summary>
        /// A card payment through TechProcess; the transaction screen posts to the page it gives.
        /// </summary>
        public void SendPaymentMethodRequest(SendPaymentMethodRequestMessage obj)
        {
            SendTechProcessRequest(obj.requestUrl, obj.contentKeyValues);
        }

        public void SendPaymentMethodRequest(PaymentMethodRequestMessage obj)
        {
            SendPaymentRequest(obj.requestUrl, obj.contentKeyValues, obj.cardtype, obj.payment_mode, obj.walletType, CashierApiState.PAYMENT_METHOD_REQUEST);
        }

        public void SendNewPaymentMethodRequest(NewPaymentMethodRequestMessage obj)
        {
            SendPaymentRequest(obj.requestUrl, obj.contentKeyValues, obj.cardtype, obj.payment_mode, obj.walletType, CashierApiState.NEW_PAYMENT_METHOD_REQUEST);
        }

        private void SendTechProcessRequest(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            Action expired = () => OnServerTokenExpired(requestUrl, contentKeyValues, CashierApiState.TECHPROCESS_PAYMENT_METHOD_REQUEST);
            SendCashierRequest(contentKeyValues, expired, (service, token, form) => service.SendTechProcessPaymentRequest(token, requestUrl, form),
                reply => OnPaymentReply(reply, expired, () => _messenger.Publish(new OnGoToTransactionScreenMessage(this, PaymentSDK.TechProcess, string.Empty))));
        }

        /// <summary>
        /// The gateway form for the payment chosen on the payment screen, which posts it
        /// (GoToNewPaymentModeViewMessage), or the card screen's.
        /// </summary>
        private void SendPaymentRequest(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues, string cardtype, string payment_mode, string walletType, CashierApiState state)
        {
            Action expired = () =>
            {
                GlobalApp.Current.UpdateCashierApiModel(requestUrl, contentKeyValues, state, cardtype, payment_mode, walletType);
                GetServerAccessToken();
            };
            SendCashierRequest(contentKeyValues, expired, (service, token, form) => service.GetPaymentMehtod(token, requestUrl, form),
                reply => OnPaymentReply(reply, expired, () =>
                {
                    // A card for a later purchase is taken on the card screen (GoToCardPaymentScreenMessage).
                    if (state == CashierApiState.PAYMENT_METHOD_REQUEST && (payment_mode == "credit_card" || payment_mode == "debit_card"))
                    {
                        PG.CardType cardType;
                        Enum.TryParse(cardtype == "master" ? "MasterCard" : cardtype, true, out cardType);
                        _messenger.Publish(new GoToCardPaymentScreenMessage(this, payment_mode == "debit_card" ? "DebitCard" : "CreditCard", PaymentSDK.PayU, cardType));
                    }
                    else
                    {
                        _messenger.Publish(new GoToNewPaymentModeViewMessage(this));
                    }
                }));
        }

        /// <summary>
        /// A payment refused goes back from the payment screen ("transFailed").
        /// </summary>
        private void OnPaymentReply(PaymentEntity reply, Action expired, Action onPayment)
        {
            OnCashierReply(reply != null && reply.res_get, reply?.error, expired, () =>
            {
                if (Same(reply.status, "true"))
                {
                    GlobalApp.Current.CashierModel.currentPaymentModel = reply;
                    onPayment();
                }
                else
                {
                    _messenger.Publish(new BankingAlertMessages(this, "INFO", string.IsNullOrEmpty(reply.error) ? "Please try again after some time ." : reply.error, "transFailed"));
                }
            });
        }

        #endregion
    }
}
