/*
 * Holds five static TextView fields. Each keeps one view reference shared across the process and
 * replaced whenever code assigns it.
 */
using Android.Widget;

namespace Velvolor.Android.Views.Fragments.LobbyFragments
{
    public static class RoomListViewHolder
    {
        public static TextView txtpointvalu;
        public static TextView txtMaxPlayer;
        public static TextView txttablevalue;
        public static TextView txtusers;
        public static TextView txttablestatus;
    }
}
