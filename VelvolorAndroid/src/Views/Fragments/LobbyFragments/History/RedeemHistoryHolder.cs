/*
 * Holds static label/value TextView pairs for date, chips, mode and status. As static fields, each
 * keeps only the view most recently assigned anywhere in the process.
 */
using Android.Widget;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.History
{
    public static class RedeemHistoryHolder
    {
        public static TextView lblRedeemHistoryDate, txtRedeemHistoryDate;
        public static TextView lblRedeemHistoryChips, txtRedeemHistoryChips;
        public static TextView lblRedeemHistoryMode, txtRedeemHistoryMode;
        public static TextView lblRedeemHistoryStatus, txtRedeemHistoryStatus;
    }
}
