/*
 * Holds four static label/value TextView pairs for date, chips, payment mode and status, each a
 * single shared reference.
 */
using Android.Widget;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.History
{
    public static class PurchaseHistoryHolder
    {
        public static TextView lblDate, txtDate;
        public static TextView lblChips, txtChips;
        public static TextView lblPaymentMode, txtPaymentMode;
        public static TextView lblStatus, txtStatus;
    }
}
