/*
 * Holds four static label/value TextView pairs for date, chips, chip type and status. Each
 * assignment replaces the single reference that every reader sees.
 */
using Android.Widget;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.History
{
    public static class OtherBonusHistoryHolder
    {
        public static TextView lblOtherBonusDate, txtOtherBonusDate;
        public static TextView lblOtherBonusChips, txtOtherBonusChips;
        public static TextView lblOtherBonusChipType, txtOtherBonusChipType;
        public static TextView lblOtherBonusStatus, txtOtherBonusStatus;
    }
}
