namespace MonoRummy.PG.mobikwik.Entity
{
    /// <summary>
    /// The Mobikwik wallet payment being made; MobikwikFormBuilder posts it to ACTION.
    /// </summary>
    public class BillEntity
    {
        private static BillEntity instance;

        public static BillEntity getInstance()
        {
            return instance ?? (instance = new BillEntity());
        }

        public string AMOUNT { get; set; }
        public string CHANNEL { get; set; }
        public string CURRENCY { get; set; }
        public string CUSTOMERNAME { get; set; }
        public string EMAIL { get; set; }
        public string FURL { get; set; }
        public string MERCHANTID { get; set; }
        public string MERCHANTTXNID { get; set; }
        public string MOBILE { get; set; }
        public string PRODUCTINFO { get; set; }
        public string SURL { get; set; }
        public string CHECKSUM { get; set; }
        public string ACTION { get; set; }
    }
}
