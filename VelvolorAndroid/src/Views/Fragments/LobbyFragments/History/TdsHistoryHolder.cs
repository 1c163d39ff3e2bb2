/*
 * Holds static TextViews for lblTdsSNo and for date and chips label/value pairs, one shared
 * reference each.
 */
using Android.Widget;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.History
{
    public static class TdsHistoryHolder
    {
        public static TextView lblTdsSNo;
        public static TextView lblTdsDate, txtTdsDate;
        public static TextView lblTdsChips, txtTdsChips;
    }
}
