/*
 * Common shape for buy-chip data: amount and limit as text, and an integer transaction history id.
 */
using MonoRummy.Model.Cashier;

namespace MonoRummy.Model.Cashier
{
    public interface IBuyChipEntity
    {
        string amount { get; set; }
        int transaction_history_id { get; set; }
        string noncard_limit { get; set; }
    }
}
