/*
 * Holds static label/value TextView pairs for date, amount, chips and code. Each field keeps a
 * single process-wide reference that is replaced on every assignment.
 */
using Android.Widget;
namespace Velvolor.Android.Views.Fragments.LobbyFragments.History
{
    public static class DepositeBonusHistoryHolder
    {
        public static TextView lblDepositeBonusDate, txtDepositeBonusDate;
        public static TextView lblDepositeBonusAmount, txtDepositeBonusAmount;
        public static TextView lblDepositeBonusChips, txtDepositeBonusChips;
        public static TextView lblDepositeBonusCode, txtDepositeBonusCode;
    }
}
