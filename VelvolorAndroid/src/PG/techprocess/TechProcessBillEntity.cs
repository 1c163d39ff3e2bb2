using MonoRummy.Global;

namespace MonoRummy.PG.techprocess
{
    /// <summary>
    /// The TechProcess payment being made. Its page comes with the payment reply, which the
    /// cashier keeps as the current payment.
    /// </summary>
    public class TechProcessBillEntity
    {
        private static TechProcessBillEntity instance;

        public static TechProcessBillEntity getInstance()
        {
            return instance ?? (instance = new TechProcessBillEntity());
        }

        public string pg_url
        {
            get { return GlobalApp.Current.CashierModel?.currentPaymentModel?.pg_url; }
        }
    }
}
