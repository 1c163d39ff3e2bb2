// Stand-in for the game's SmartFox server: what it names beside the extension commands, whose
// names are the app's own (MonoRummy.Model.common.Constants, compiled in here too). Requests
// carry the names the app sends; a reply to a request carries the request's own name; an event
// that answers no request has its own.
namespace GameServers
{
    public static class Cmd
    {
        public const string Zone = "RummyKing";

        // The disconnection reason of a session taken over by a new login
        public const string KICK = "kick";

        // Turn actions of game.rummyuserturn, also the action of game.useraction
        public const int PICK_DECK = 20;
        public const int PICK_PILE = 21;
        public const int DISCARD_CARD = 22;
        public const int DECLARE = 23;
        public const int DROP = 24;
        public const int TIMEOUT = 9;
    }
}
