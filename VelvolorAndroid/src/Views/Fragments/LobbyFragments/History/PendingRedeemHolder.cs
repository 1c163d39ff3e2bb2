/*
 * Holds static references to lblSNo, label/value pairs for date, chips and status, one
 * RelativeLayout and two ImageViews. Each field holds only one view at a time, shared across the
 * process.
 */
using Android.Widget;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.History
{
    public static class PendingRedeemHolder
    {
        public static TextView lblSNo;
        public static TextView lblHistoryDate, txtHistoryDate;
        public static TextView lblHistoryChips, txtHistoryChips;
        public static TextView lblHistoryStatus, txtHistoryStatus;
        public static RelativeLayout rlRedeemCancelPanel;
        public static ImageView imgRedeemEdit;
        public static ImageView imgRedeemCancel;
    }
}
