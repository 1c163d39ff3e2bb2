using static MonoRummy.GameFragmentViewModel;

namespace Velvolor.Android.Views.Fragments
{
    /// <summary>
    /// The action of a game.useraction, as the table shows it: the turn actions the server tells
    /// every seat, with the codes of UserActions.
    /// </summary>
    public static class ActionConstants
    {
        public const int ACTION_TIMEOUT = (int)UserActions.TIMED_OUT;
        public const int ACTION_PICK_CARD_DECK = (int)UserActions.DECK_PICKED;
        public const int ACTION_PICK_CARD_PILE = (int)UserActions.DISCARD_PILE_PICKED;
        public const int ACTION_DISCARD = (int)UserActions.CARD_DISCARD;
        public const int ACTION_DROP = (int)UserActions.DROP_CARD;

        /// <summary>
        /// Table events the game server does not tell as a user action.
        /// </summary>
        public const int ACTION_MESSAGE = 1;
        public const int ACTION_CUT_JOKER = 2;
        public const int ACTION_DETERMINE_JOKER = 3;
    }
}
