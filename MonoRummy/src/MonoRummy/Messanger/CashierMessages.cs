// Messages the cashier view models publish.
using System.Collections.Generic;
using MonoRummy.Model.Cashier;
using MvvmCross.Plugins.Messenger;

namespace MonoRummy.Messanger
{
    public class BankingAlertMessages : MvxMessage
    {
        public BankingAlertMessages(object sender, string title, string message, string alertType) : base(sender)
        {
            this.title = title;
            this.message = message;
            this.alertType = alertType;
        }

        public string title { get; set; }
        public string message { get; set; }
        public string alertType { get; set; }
    }

    /// <summary>
    /// A cashier request found the web token expired; type names the request, to send it again
    /// with a new token.
    /// </summary>
    public class ServerTokenExpiredMessage : MvxMessage
    {
        public ServerTokenExpiredMessage(object sender, string requestUrl, List<KeyValuePair<string, string>> contentKeyValues, string type) : base(sender)
        {
            this.requestUrl = requestUrl;
            this.contentKeyValues = contentKeyValues;
            this.type = type;
        }

        public string requestUrl { get; set; }
        public List<KeyValuePair<string, string>> contentKeyValues { get; set; }
        public string type { get; set; }
    }

    public class ProfileInfoRequestMessage : MvxMessage
    {
        public ProfileInfoRequestMessage(object sender, ProfileEntity profileEntity, string requestUrl, List<KeyValuePair<string, string>> contentKeyValues) : base(sender)
        {
            this.profileEntity = profileEntity;
            this.requestUrl = requestUrl;
            this.contentKeyValues = contentKeyValues;
        }

        public ProfileEntity profileEntity { get; set; }
        public string requestUrl { get; set; }
        public List<KeyValuePair<string, string>> contentKeyValues { get; set; }
    }

    public class BillingInfoRequestMessage : MvxMessage
    {
        public BillingInfoRequestMessage(object sender, BillingEntity billingEntity, string requestUrl, List<KeyValuePair<string, string>> contentKeyValues) : base(sender)
        {
            this.billingEntity = billingEntity;
            this.requestUrl = requestUrl;
            this.contentKeyValues = contentKeyValues;
        }

        public BillingEntity billingEntity { get; set; }
        public string requestUrl { get; set; }
        public List<KeyValuePair<string, string>> contentKeyValues { get; set; }
    }

    public class PurchaseHistoryRequestMessage : MvxMessage
    {
        public PurchaseHistoryRequestMessage(object sender, PurchaseHistoryEntity purchaseHistoryEntity, string requestUrl, List<KeyValuePair<string, string>> contentKeyValues) : base(sender)
        {
            this.purchaseHistoryEntity = purchaseHistoryEntity;
            this.requestUrl = requestUrl;
            this.contentKeyValues = contentKeyValues;
        }

        public PurchaseHistoryEntity purchaseHistoryEntity { get; set; }
        public string requestUrl { get; set; }
        public List<KeyValuePair<string, string>> contentKeyValues { get; set; }
    }

    public class OnGoToRedeemScreenMessage : MvxMessage
    {
        public OnGoToRedeemScreenMessage(object sender, RedeemProfileInfoEntity redeemProfileInfoEntity, bool isNeedToClose) : base(sender)
        {
            this.redeemProfileInfoEntity = redeemProfileInfoEntity;
            this.isNeedToClose = isNeedToClose;
        }

        public RedeemProfileInfoEntity redeemProfileInfoEntity { get; set; }
        public bool isNeedToClose { get; set; }
    }

    public class OnGoToRedeemBillingScreenMessage : MvxMessage
    {
        public OnGoToRedeemBillingScreenMessage(object sender, RedeemProfileInfoEntity redeemProfileInfoEntity) : base(sender)
        {
            this.redeemProfileInfoEntity = redeemProfileInfoEntity;
        }

        public RedeemProfileInfoEntity redeemProfileInfoEntity { get; set; }
    }

    public class HistoryToggleMessage : MvxMessage
    {
        public HistoryToggleMessage(object sender) : base(sender) { }
    }

    public class UpdateUserProfileMessage : MvxMessage
    {
        public UpdateUserProfileMessage(object sender, UserProfileEntity userProfileEntity) : base(sender)
        {
            this.userProfileEntity = userProfileEntity;
        }

        public UserProfileEntity userProfileEntity { get; set; }
    }

    public class SendPaymentMethodRequestMessage : MvxMessage
    {
        public SendPaymentMethodRequestMessage(object sender, string requestUrl, List<KeyValuePair<string, string>> contentKeyValues) : base(sender)
        {
            this.requestUrl = requestUrl;
            this.contentKeyValues = contentKeyValues;
        }

        public string requestUrl { get; set; }
        public List<KeyValuePair<string, string>> contentKeyValues { get; set; }
    }

    public class PaymentMethodRequestMessage : MvxMessage
    {
        public PaymentMethodRequestMessage(object sender, string requestUrl, List<KeyValuePair<string, string>> contentKeyValues, string cardtype, string payment_mode, string walletType) : base(sender)
        {
            this.requestUrl = requestUrl;
            this.contentKeyValues = contentKeyValues;
            this.cardtype = cardtype;
            this.payment_mode = payment_mode;
            this.walletType = walletType;
        }

        public string requestUrl { get; set; }
        public List<KeyValuePair<string, string>> contentKeyValues { get; set; }
        public string cardtype { get; set; }
        public string payment_mode { get; set; }
        public string walletType { get; set; }
    }

    public class NewPaymentMethodRequestMessage : MvxMessage
    {
        public NewPaymentMethodRequestMessage(object sender, string requestUrl, List<KeyValuePair<string, string>> contentKeyValues, string cardtype, string payment_mode, string walletType) : base(sender)
        {
            this.requestUrl = requestUrl;
            this.contentKeyValues = contentKeyValues;
            this.cardtype = cardtype;
            this.payment_mode = payment_mode;
            this.walletType = walletType;
        }

        public string requestUrl { get; set; }
        public List<KeyValuePair<string, string>> contentKeyValues { get; set; }
        public string cardtype { get; set; }
        public string payment_mode { get; set; }
        public string walletType { get; set; }
    }

    public class OnGoToPaymentMethodsScreenMessage : MvxMessage
    {
        public OnGoToPaymentMethodsScreenMessage(object sender) : base(sender) { }
    }

    public class OnBuyChipsErrorMessage : MvxMessage
    {
        public OnBuyChipsErrorMessage(object sender, string message, bool isVisible) : base(sender)
        {
            this.message = message;
            this.isVisible = isVisible;
        }

        public string message { get; set; }
        public bool isVisible { get; set; }
    }
}
