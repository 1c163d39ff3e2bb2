namespace MonoRummy.PG.citrus.Entity
{
    /// <summary>
    /// The Citrus wallet payment being made; CitrusWalletFormBuilder posts it to url.
    /// </summary>
    public class CitrusBillEntity
    {
        private static CitrusBillEntity instance;

        public static CitrusBillEntity getInstance()
        {
            return instance ?? (instance = new CitrusBillEntity());
        }

        public string url { get; set; }
        public string txnid { get; set; }
        public string amount { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string surl { get; set; }
        public string furl { get; set; }
        public string hash { get; set; }
    }

    /// <summary>
    /// How the player pays: "card" with the card's details, or a bank.
    /// </summary>
    public class PaymentModeEntity
    {
        public string mode { get; set; }
        public string cardNumber { get; set; }
        public string cardHolder { get; set; }
        public string cardExpiry { get; set; }
        public string cardCvv { get; set; }
        public string cardType { get; set; }
        public string bankCode { get; set; }
        public string bankName { get; set; }
    }

    /// <summary>
    /// The gateway's answer to a payment: response code 0 and the page to complete it on, or an
    /// error and its message.
    /// </summary>
    public class CitrusPaymentResponse
    {
        public string error { get; set; }
        public string message { get; set; }
        public int pgRespCode { get; set; }
        public string redirectUrl { get; set; }
    }
}
