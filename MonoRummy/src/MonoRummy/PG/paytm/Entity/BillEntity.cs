namespace MonoRummy.PG.paytm.Entity
{
    /// <summary>
    /// The Paytm payment being made; PaytmFormBuilder posts it to url.
    /// </summary>
    public class BillEntity
    {
        private static BillEntity instance;

        public static BillEntity getInstance()
        {
            return instance ?? (instance = new BillEntity());
        }

        public string MID { get; set; }
        public string ORDER_ID { get; set; }
        public string CUST_ID { get; set; }
        public string INDUSTRY_TYPE_ID { get; set; }
        public string CHANNEL_ID { get; set; }
        public string TXN_AMOUNT { get; set; }
        public string WEBSITE { get; set; }
        public string CHECKSUMHASH { get; set; }
        public string CALLBACK_URL { get; set; }
        public string url { get; set; }
    }
}
