namespace MonoRummy.PG.payu.Entity
{
    /// <summary>
    /// The PayU payment being made, filled from the server's payment reply and the card form;
    /// PayUFormBuilder posts it to action.
    /// </summary>
    public class BillEntity
    {
        private static BillEntity instance;

        public static BillEntity getInstance()
        {
            return instance ?? (instance = new BillEntity());
        }

        public string txnid { get; set; }
        public string key { get; set; }
        public string amount { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string productinfo { get; set; }
        public string surl { get; set; }
        public string furl { get; set; }
        public string curl { get; set; }
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string country { get; set; }
        public string zipcode { get; set; }
        public string udf1 { get; set; }
        public string udf2 { get; set; }
        public string udf3 { get; set; }
        public string udf4 { get; set; }
        public string udf5 { get; set; }
        public string pg { get; set; }
        public string ccnum { get; set; }
        public string ccname { get; set; }
        public string ccvv { get; set; }
        public string ccexpmon { get; set; }
        public string ccexpyr { get; set; }
        public string bankcode { get; set; }
        public string codurl { get; set; }
        public string touturl { get; set; }
        public string drop_category { get; set; }
        public string custom_note { get; set; }
        public string note_category { get; set; }
        public string enforce_paymethod { get; set; }
        public string hash { get; set; }
        public string action { get; set; }
    }
}
