/*
 * Fixed strings for game types, game states and tourney kinds, plus one exit prompt shown to the
 * user. The GAMESTATE values have the form of the raw gameState text that SFSConverter.gameInfo
 * stores. HANDS_TOURNEY and HANDSTOURNEY differ only by a space, and TOURNEY_LOBBY's value has no
 * underscore, so compare by these constants and not by their names.
 */
using System.Linq;

namespace MonoRummy.Model.common
{
    public static class StringConstants
    {
        public const string BESTOFTHREE = "BESTOFTHREE";
        public const string DEALSRUMMY = "DEALSRUMMY";
        public const string POINTS = "POINTS";
        public const string POINTSSTT = "POINTSSTT";
        public const string TOURNEY = "TOURNEY";
        public const string TOURNEY_LOBBY = "TOURNEYLOBBY";
        public const string POINTS_13CARD = "13CARD";
        public const string POINTS_13CARD_VALUE = "13CARD_VALUE";
        public const string POINTS_21CARD = "21CARD";
        public const string GAMESTATESTART = "START";
        public const string GAMESTATEMELD = "MELD";
        public const string GAMESTATESTARTTIMER = "STARTTIMER";
        /// <summary>
        /// User-facing prompt text, not an identifier.
        /// </summary>
        public const string EXITTOURNEYROOM = "If you exit room you will be eliminated from the tourney. Are you sure you want to exit?";
        public const string HANDS_BASED = "HANDS_BASED";
        public const string TIME_BASED = "TIME_BASED";
        public const string HANDS_TOURNEY = "HANDS TOURNEY";
        public const string HANDSTOURNEY = "HANDSTOURNEY";
    }
}
