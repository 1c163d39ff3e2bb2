using System.Collections.Generic;

namespace MonoRummy.Model.Cashier
{
    /// <summary>
    /// The cashier's state while the player moves between its screens: the open screen, the
    /// purchase being made and the payment the gateway page is given.
    /// </summary>
    public class CashierModel
    {
        public BankingState bankingCurrentSection { get; set; }
        public BuyChipEntity currentBuyChipModel { get; set; }
        public NewBuyChipsEntity currentNewBuyChipModel { get; set; }
        public PaymentEntity currentPaymentModel { get; set; }
        /// <summary>
        /// Name under which the payment page reaches the app's JavaScript interface, to hand back
        /// the gateway's reply.
        /// </summary>
        public string paymentJsInterface { get; set; } = "PaymentJsInterface";
    }

    /// <summary>
    /// A cashier request kept while a new server access token is fetched, to be sent again after.
    /// </summary>
    public class CashierApiModel
    {
        public string requestUrl { get; set; }
        public List<KeyValuePair<string, string>> contentKeyValues { get; set; }
        public CashierApiState cashierApiState { get; set; }
        public string card_type { get; set; }
        public string payment_mode { get; set; }
        public string wallet_type { get; set; }
        public long redeem_request_id { get; set; }
        public string redeem_amount { get; set; }
        public string redeem_mode { get; set; }
    }

    /// <summary>
    /// Any other request kept the same way.
    /// </summary>
    public class GenericApiModel
    {
        public string requestUrl { get; set; }
        public List<KeyValuePair<string, string>> contentKeyValues { get; set; }
        public GenericApiState apiState { get; set; }
    }

    /// <summary>
    /// The access token the game server hands out (sToken, for userId), and the web token the web
    /// API exchanges it for; cashier requests carry the web token.
    /// </summary>
    public class ServerAccessTokenModel
    {
        public string sToken { get; set; }
        public int userId { get; set; }
        public string webToken { get; set; }
    }
}
