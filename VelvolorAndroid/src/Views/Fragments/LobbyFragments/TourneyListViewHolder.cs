/*
 * Holds eight static TextViews and one ImageView in static fields, so only one set of row views is
 * referenced at a time and each assignment overwrites it for all readers.
 */
using Android.Widget;

namespace Velvolor.Android.Views.Fragments.LobbyFragments
{
    public static class TourneyListViewHolder
    {
        public static TextView txttourneyname;
        public static TextView txtentreefee;
        public static TextView txtusercout;
        public static TextView txtclub;
        public static TextView txtprize;
        public static TextView txtstartdate;
        public static TextView txttourneytype;
        public static TextView txtseprator;
        public static ImageView imgStausIcon;
    }
}
