// Messages that move the lobby between the cashier, redeem, history and scratch-card screens.
using System.Collections.Generic;
using MonoRummy.Model.Cashier;
using MonoRummy.PG;
using MvvmCross.Plugins.Messenger;

namespace MonoRummy.Messanger
{
    public class RemoveRememberMe : MvxMessage
    {
        public RemoveRememberMe(object sender) : base(sender) { }
    }

    /// <summary>
    /// A yes/no question; FunctionScreen and MsgFor tell the answer's handler what was asked.
    /// </summary>
    public class BankingConfirmAlertBox : MvxMessage
    {
        public BankingConfirmAlertBox(object sender, string title, string message, string msgFor, string functionScreen) : base(sender)
        {
            Title = title;
            Message = message;
            MsgFor = msgFor;
            FunctionScreen = functionScreen;
        }

        public string Title { get; set; }
        public string Message { get; set; }
        public string MsgFor { get; set; }
        public string FunctionScreen { get; set; }
    }

    public class DismissDialogMessage : MvxMessage
    {
        public DismissDialogMessage(object sender) : base(sender) { }
    }

    public class GoToBankingProfileScreenMessage : MvxMessage
    {
        public GoToBankingProfileScreenMessage(object sender, ProfileEntity profileEntity) : base(sender)
        {
            this.profileEntity = profileEntity;
        }

        public ProfileEntity profileEntity { get; set; }
    }

    public class OnGoToBillingScreenMessage : MvxMessage
    {
        public OnGoToBillingScreenMessage(object sender, BillingEntity billingEntity) : base(sender)
        {
            this.billingEntity = billingEntity;
        }

        public BillingEntity billingEntity { get; set; }
    }

    public class OnGoToBuyChipsScreenMessage : MvxMessage
    {
        public OnGoToBuyChipsScreenMessage(object sender, bool isNeedClose) : base(sender)
        {
            this.isNeedClose = isNeedClose;
        }

        public bool isNeedClose { get; set; }
    }

    public class OnGoToBonusHistoryScreenMessage : MvxMessage
    {
        public OnGoToBonusHistoryScreenMessage(object sender) : base(sender) { }
    }

    public class OnGoToTdsHistoryScreenMessage : MvxMessage
    {
        public OnGoToTdsHistoryScreenMessage(object sender) : base(sender) { }
    }

    public class OnGoToScratchScreenMessage : MvxMessage
    {
        public OnGoToScratchScreenMessage(object sender) : base(sender) { }
    }

    public class OnGoToRedeemHistoryScreenMessage : MvxMessage
    {
        public OnGoToRedeemHistoryScreenMessage(object sender, bool isFromRedeemScreen) : base(sender)
        {
            this.isFromRedeemScreen = isFromRedeemScreen;
        }

        public bool isFromRedeemScreen { get; set; }
    }

    public class GoToPurchaseHistoryInfoScreenMessage : MvxMessage
    {
        public GoToPurchaseHistoryInfoScreenMessage(object sender, PurchaseHistoryEntity purchaseHistoryEntity) : base(sender)
        {
            this.purchaseHistoryEntity = purchaseHistoryEntity;
        }

        public PurchaseHistoryEntity purchaseHistoryEntity { get; set; }
    }

    public class GoToCardPaymentScreenMessage : MvxMessage
    {
        public GoToCardPaymentScreenMessage(object sender, string screenName, PaymentSDK paymentSDK, CardType currentCardType) : base(sender)
        {
            this.screenName = screenName;
            this.paymentSDK = paymentSDK;
            this.currentCardType = currentCardType;
        }

        public string screenName { get; set; }
        public PaymentSDK paymentSDK { get; set; }
        public CardType currentCardType { get; set; }
    }

    /// <summary>
    /// The first-purchase payment details are in CashierModel.currentPaymentModel; the new
    /// payment screen posts them.
    /// </summary>
    public class GoToNewPaymentModeViewMessage : MvxMessage
    {
        public GoToNewPaymentModeViewMessage(object sender) : base(sender) { }
    }

    public class OnGoToTransactionScreenMessage : MvxMessage
    {
        public OnGoToTransactionScreenMessage(object sender, PaymentSDK paymentSDK, string citrusPaymentUrl) : base(sender)
        {
            this.paymentSDK = paymentSDK;
            this.citrusPaymentUrl = citrusPaymentUrl;
        }

        public PaymentSDK paymentSDK { get; set; }
        public string citrusPaymentUrl { get; set; }
    }

    public class GoToTransactionResponseMessage : MvxMessage
    {
        public GoToTransactionResponseMessage(object sender, TransactionResponseEntity response) : base(sender)
        {
            this.response = response;
        }

        public TransactionResponseEntity response { get; set; }
    }

    public class GoToRedeemOnlineScreenMessage : MvxMessage
    {
        public GoToRedeemOnlineScreenMessage(object sender, RedeemUserEntity redeemUserEntity) : base(sender)
        {
            this.redeemUserEntity = redeemUserEntity;
        }

        public RedeemUserEntity redeemUserEntity { get; set; }
    }

    public class GoToRedeemChequeScreenMessage : MvxMessage
    {
        public GoToRedeemChequeScreenMessage(object sender, RedeemUserEntity redeemUserEntity) : base(sender)
        {
            this.redeemUserEntity = redeemUserEntity;
        }

        public RedeemUserEntity redeemUserEntity { get; set; }
    }

    public class OnRedeemErrorMessage : MvxMessage
    {
        public OnRedeemErrorMessage(object sender, string message, bool isVisible) : base(sender)
        {
            this.message = message;
            this.isVisible = isVisible;
        }

        public string message { get; set; }
        public bool isVisible { get; set; }
    }

    /// <summary>
    /// The reply to a cheque redeem, with the request it answers so it can be sent again.
    /// </summary>
    public class OnRetryRedeemChequeRequest : MvxMessage
    {
        public OnRetryRedeemChequeRequest(object sender, RedeemChequeEntity redeemChequeEntity, string requestUrl, List<KeyValuePair<string, string>> contentKeyValues) : base(sender)
        {
            this.redeemChequeEntity = redeemChequeEntity;
            this.requestUrl = requestUrl;
            this.contentKeyValues = contentKeyValues;
        }

        public RedeemChequeEntity redeemChequeEntity { get; set; }
        public string requestUrl { get; set; }
        public List<KeyValuePair<string, string>> contentKeyValues { get; set; }
    }

    public class GoToRedeemStatusScreenMessage : MvxMessage
    {
        public GoToRedeemStatusScreenMessage(object sender, bool isCancelled, string amount, long redeem_id) : base(sender)
        {
            this.isCancelled = isCancelled;
            this.amount = amount;
            this.redeem_id = redeem_id;
        }

        public bool isCancelled { get; set; }
        public string amount { get; set; }
        public long redeem_id { get; set; }
    }

    public class RedeemCancelRequest : MvxMessage
    {
        public RedeemCancelRequest(object sender, CancelRedeemEntity cancelRedeemEntity, long redeem_id, string requestUrl, List<KeyValuePair<string, string>> contentKeyValues) : base(sender)
        {
            this.cancelRedeemEntity = cancelRedeemEntity;
            this.redeem_id = redeem_id;
            this.requestUrl = requestUrl;
            this.contentKeyValues = contentKeyValues;
        }

        public CancelRedeemEntity cancelRedeemEntity { get; set; }
        public long redeem_id { get; set; }
        public string requestUrl { get; set; }
        public List<KeyValuePair<string, string>> contentKeyValues { get; set; }
    }

    public class DisplayRedeemHistoryMessage : MvxMessage
    {
        public DisplayRedeemHistoryMessage(object sender, RedeemHistoryEntity redeemHistoryEntity) : base(sender)
        {
            this.redeemHistoryEntity = redeemHistoryEntity;
        }

        public RedeemHistoryEntity redeemHistoryEntity { get; set; }
    }

    public class DisplayPendingRedeemMessage : MvxMessage
    {
        public DisplayPendingRedeemMessage(object sender, PendingRedeemEntity pendingRedeemEntity) : base(sender)
        {
            this.pendingRedeemEntity = pendingRedeemEntity;
        }

        public PendingRedeemEntity pendingRedeemEntity { get; set; }
    }

    public class DisplayTdsHistoryMessage : MvxMessage
    {
        public DisplayTdsHistoryMessage(object sender, TdsHistoryEntity tdsHistoryEntity) : base(sender)
        {
            this.tdsHistoryEntity = tdsHistoryEntity;
        }

        public TdsHistoryEntity tdsHistoryEntity { get; set; }
    }

    public class DisplayDepositeBonusHistory : MvxMessage
    {
        public DisplayDepositeBonusHistory(object sender, DepositeBonusHistoryEntity depositeBonusHistoryEntity) : base(sender)
        {
            this.depositeBonusHistoryEntity = depositeBonusHistoryEntity;
        }

        public DepositeBonusHistoryEntity depositeBonusHistoryEntity { get; set; }
    }

    public class DisplayOtherBonusHistory : MvxMessage
    {
        public DisplayOtherBonusHistory(object sender, OtherBonusHistoryEntity otherBonusHistoryEntity) : base(sender)
        {
            this.otherBonusHistoryEntity = otherBonusHistoryEntity;
        }

        public OtherBonusHistoryEntity otherBonusHistoryEntity { get; set; }
    }

    /// <summary>
    /// type "RequestMessage" carries the reply to a scratch-card code check; "DetailsMessage"
    /// says a new token came and the check can be sent again.
    /// </summary>
    public class ScratchCardMessage : MvxMessage
    {
        public ScratchCardMessage(object sender, ScratchCardEntity scratchCardEntity, string requestUrl, List<KeyValuePair<string, string>> contentKeyValues, string type) : base(sender)
        {
            this.scratchCardEntity = scratchCardEntity;
            this.requestUrl = requestUrl;
            this.contentKeyValues = contentKeyValues;
            this.type = type;
        }

        public ScratchCardEntity scratchCardEntity { get; set; }
        public string requestUrl { get; set; }
        public List<KeyValuePair<string, string>> contentKeyValues { get; set; }
        public string type { get; set; }
    }

    public class OnGoToScratchCardConfirmScreenMessage : MvxMessage
    {
        public OnGoToScratchCardConfirmScreenMessage(object sender, ScratchCardEntity scratchCardEntity) : base(sender)
        {
            this.scratchCardEntity = scratchCardEntity;
        }

        public ScratchCardEntity scratchCardEntity { get; set; }
    }

    public class GoToScratchCardSuccessMessage : MvxMessage
    {
        public GoToScratchCardSuccessMessage(object sender, ScratchCardEntity scratchCardEntity) : base(sender)
        {
            this.scratchCardEntity = scratchCardEntity;
        }

        public ScratchCardEntity scratchCardEntity { get; set; }
    }
}
