namespace MonoRummy.Model.common
{
    /// <summary>
    /// SmartFox extension command names and disconnection reasons. Requests carry the names the
    /// view models send; a reply to a request carries the request's own name, and a server event
    /// that answers no request has a name of its own.
    /// </summary>
    public static class Constants
    {
        // Requests
        public const string JOINROOM = "game.joinRoom";
        public const string CLIENTREADY = "game.clientready";
        public const string TAKESEAT = "game.takeseat";
        public const string USERTURN = "game.userturn";
        public const string RUMMYUSERTURN = "game.rummyuserturn";
        public const string LEAVESEATREQ = "game.leaveseat";
        public const string MELD = "game.meld";
        public const string RESERVESEAT = "game.reserveseat";
        public const string WAITLIST = "game.waitlist";
        public const string POSTBB = "game.postbb";
        public const string SITTINGOUT = "game.sittingOut";
        public const string GetAccount = "game.account";
        public const string LEAVEROOM = "game.leaveRoomReq";
        public const string BUYINTOPUPREQ = "game.buyinTopup";
        public const string RELOAD = "game.reloadChips";
        public const string USERJOINEDLIST = "game.userJoinedList";
        public const string GetAccessToken = "user.accesstoken";
        public const string MTTREGISTRATION = "mtt.reg";
        public const string MTTLATEREGISTRATION = "mtt.lateReg";
        public const string SENDUSERPREFERENSES = "user.savePreferences";
        public const string RebuyChipInfoRequest = "game.rebuyChipInfo";
        public const string RebuyRequest = "game.rebuy";
        public const string RematchAccepted = "game.rematchAccept";
        public const string PLAYANOTHEROPPONENT = "game.playAnotherOpponent";
        public const string QUIT = "game.quit";
        public const string SPLIT = "game.split";
        public const string SPLITREMATCHACCEPT = "game.acceptSplitRematch";
        public const string ACCEPTSPLIT = "game.acceptSplit";
        public const string DECLINE = "game.decline";
        public const string CONCEDE = "game.concede";
        public const string KEEPALIVEREQUEST = "user.keepAlive";

        // Replies and server events
        public const string USERPREFERENCES = "user.preferences";
        public const string GETJOINEDROOMS = "game.joinedRooms";
        public const string KEEPALIVERESPONSE = "user.keepAlive";
        public const string ROOMDATARESPONSE = "game.roomData";
        public const string ACCOUNT = "game.account";
        public const string USERCOUNT = "game.userCount";
        public const string GAMESTARTTIMER = "game.startTimer";
        public const string SEATINFO = "game.seatinfo";
        public const string GAMEINFO = "game.gameinfo";
        public const string STARTED = "game.started";
        public const string HANDCARD = "game.handcard";
        public const string CUTJOKER = "game.cutjoker";
        public const string DISCARD = "game.discard";
        public const string USERACTION = "game.useraction";
        public const string POINTS = "game.points";
        public const string MELDRESPONSE = "game.meldResponse";
        public const string MELDINFO = "game.meldinfo";
        public const string PICKEDCARD = "game.pickedcard";
        public const string PLAYERAWAY = "game.playeraway";
        public const string WINNER = "game.winner";
        public const string SHUFFLEDECK = "game.shuffledeck";
        public const string DECLAREINIT = "game.declareinit";
        public const string MELDRESULT = "game.meldresult";
        public const string RebuyChipInfoResponse = "game.rebuyChipInfo";
        public const string MESSAGERESPONSE = "game.message";
        public const string ADMINMSGRESPONSE = "game.adminMessage";
        public const string LEAVEROOMREQ = "game.leaveRoomReq";
        public const string MttLeave = "mtt.leave";
        public const string ENDEDRESPONSE = "game.ended";
        public const string PLAYERTIMEOUTRESPONSE = "game.playerTimedOut";
        public const string TopUpResponse = "game.buyinTopup";
        public const string JOINEDROOMRESPONSE = "game.userJoinedList";
        public const string GETACCESSTOKEN = "user.accesstoken";
        public const string MTTINFO = "mtt.info";
        public const string MTTRANKS = "mtt.ranks";
        public const string MTTPRIZES = "mtt.prizes";
        public const string MTTTABLES = "mtt.tables";
        public const string MTTACCOUNT = "mtt.account";
        public const string MTTSTATUS = "mtt.status";
        public const string MTTREBUYRESPONSE = "mtt.rebuy";
        public const string MTTREBUYINFO = "mtt.rebuyInfo";
        public const string MTTRESPONSE = "mtt.response";
        public const string MTTDISABLE = "mtt.disable";
        public const string TOURNEYLEVEL = "mtt.tourneyLevel";
        public const string USER_DISCONNECT = "user.disconnect";
        public const string DisplayRematchButton = "game.displayRematchButton";
        public const string PlayAnotherOpponent = "game.playAnotherOpponent";
        public const string ShowOptions_AfterConcede = "game.showOptionsAfterConcede";
        public const string RequestSplit = "game.requestSplit";
        public const string SplitAgain = "game.splitAgain";
        public const string DeclineAfterSplit = "game.declineAfterSplit";
        public const string ConcedeAllow = "game.concedeAllow";
        public const string SplitNotAllowed = "game.splitNotAllowed";
        public const string AcceptRematchAfterSplit = "game.acceptRematchAfterSplit";
        public const string TourneyClubResponse = "mtt.clubResponse";

        // Disconnection reasons, compared upper-cased
        public const string IDLE = "IDLE";
        public const string KICK = "KICK";
        public const string BAN = "BAN";
        public const string MANUAL = "MANUAL";
        public const string UNKNOWN = "UNKNOWN";
    }
}
