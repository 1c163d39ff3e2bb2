/*
 * Holds the client's process-wide state in one lazily created GlobalApp instance, reached through
 * Current. That state covers login details, chip and game type choices, server endpoints, flags
 * for the active view, the lists of open game and tourney rooms, and the latest cashier, generic
 * API and access-token request data. Helpers such as ClearGlobalData and GetServerTime read and
 * write these members directly, so a value set here is seen by every caller until it is
 * overwritten or cleared. The Update methods create their model object on first use and then
 * overwrite its fields in place. A local copy of server time moves forward one second on each tick
 * of serverTimer.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MonoRummy.Handler;
using MonoRummy.ViewModels;
using rummy;
using MonoRummy.Model.Cashier;
using MonoRummy.Model.rummy;

namespace MonoRummy.Global
{
    /// <summary>
    /// Pairs one joined room's name with its game view model, its response handler and a tourney
    /// flag; entries are kept in GlobalApp.OpenGames.
    /// </summary>
    public class GameViews
    {
        public string RoomName { get; set; }
        public GameFragmentViewModel Model { get; set; }
        public bool IsTourney { get; set; }
        public GameResponseHandler SFSResponseHandler { get; set; }
    }

    /// <summary>
    /// Tourney counterpart of GameViews, tying a room name and config id to its lobby view model;
    /// entries are kept in GlobalApp.TourneyGames.
    /// </summary>
    public class TourneyView
    {
        public TourneyLobbyViewModel TourneyViewModel { get; set; }
        public int configId { get; set; }
        public string RoomName { get; set; }
    }

    public class GlobalApp
    {
        /// <summary>
        /// The constructor creates this list, so it is never null on a fresh instance;
        /// ClearGlobalData empties it rather than replacing it.
        /// </summary>
        public List<GameViews> OpenGames { get; set; }
        public int RoomJoinLimit => 3;  // limit of single room one user can join
        /// <summary>
        /// Backing field for Current; it stays null until the first read creates the shared
        /// instance.
        /// </summary>
        private static GlobalApp _current;
        public int GameRoomsCountOnReconnection { get; set; }
        public VacantUserCount vacantUserCount;
        public string RoomToJoin { get; set; }

        public string Username { get; set; }
        public bool IsPGSandboxEnvironment = false;
        public long CurrentRedeemRequestId;
        /// <summary>
        /// Defaults to "REAL"; while IsFreeRoll is true, ClearGlobalData resets it to "PRACTICE".
        /// </summary>
        private string _ChipType = "REAL";

        /// <summary>
        /// Only the first seventeen members have explicit values, 0 to 16. Each later member takes
        /// the next integer, so Infos is 17 and LIFECYCLE is 18. Inserting a member in the middle
        /// shifts every value after it.
        /// </summary>
        public enum LogTags : int
        {
            GAMEAPPLICATION = 0, SPLASHVIEW = 1, LOGINVIEW = 2, LOBBYVIEW = 3, GAMEVIEW = 4,
            GAMEFRAGMENT = 5, SMARTFOXSERVICE = 6, GAMEPAGERADAPTER = 7, UTILITY = 8, APPMANAGER = 9,
            MTTFRAGMENT = 10, GAMEFRAGMENTVIEWMODEL = 11, LOGINFRAGMENT = 12, LOBBYFRAGMENT = 13,
            SIGNUPFRAGMENT = 14, TOUCHLISTENER=15, PUSHWOOSH =16,
            Infos, LIFECYCLE, lobby, USERFLOW, REBUY, GAME, SPLIT, DEBUG, CASHIER, LOGCHECK, UI, test, Error, REMATCH,
            Binding, RoomChatQueue, MYLOG, GameDetails, FlowDetails, LOGIN, MATCH, Core, BACK_KEY, Prioritized, AppflyerDeeplink
        }

        public enum TrackerName
        {
            APP_TRACKER,
            GLOBAL_TRACKER,
            ECOMMERCE_TRACKER,
            GAME,
        }

        public string ChipType { get { return _ChipType; } set { _ChipType = value; } }
        private string _GameType = "POINTS";
        public string GameType { get { return _GameType; } set { _GameType = value; } }

        private string _GameVariant = "13card";

        public string GameVariant { get { return _GameVariant; } set { _GameVariant = value; } }


        /// <summary>
        /// Created on the first read through the ?? assignment; every later read returns that same
        /// instance, so its state lasts for the life of the process unless fields are reset.
        /// </summary>
        public static GlobalApp Current
        {
            get { return _current ?? (_current = new GlobalApp()); }
        }
        public bool IsFirst { get; set; }
        public string PaymentMode { get; set; }
        public string Password { get; set; }
        public string ZoneName {
            get
            {
                return "RummyKing";
            }
        }
        public bool ConnectingToSFSServer { get; set; }
        public bool IsLogged { get; set; }
        public bool IsLobbyRowClicked { get; set; }
        public bool IslogOutRequestSent { get; set; }
        public bool IsLobbyView { get; set; }
        public bool IsLoginView { get; set; }
        public bool IsAppInBackground { get; set; }
        public int MaxGroupCount { get { return 5; } }
        public string DeviceId { get; set; }
        public bool IsLobbyHideLaoder { get; set; }
        public bool IsUserDisconnectComes { get; set; }
        public bool IsTab => false;

        public string ApplicationKey => "adda52RummyApp";

        /// <summary>
        /// Picks the app name used for version checking: the tab name when IsTab is true, otherwise
        /// one of two names chosen by IsFreeRoll. With IsTab fixed to false and IsFreeRoll fixed to
        /// true, the middle branch is the one that runs.
        /// </summary>
        public string VersionCheckingAppName
        {
            get
            {
                if (IsTab)
                {
                    return "adda52RummyApp_tab";
                }
                else
                {
                    if (IsFreeRoll)
                    {
                        return "adda52RummyAppPlayStore";
                    }
                    else
                    {
                        return "adda52RummyApp";
                    }
                }
            }
        }

        public string TermsAndCondition { get; set; }
        public string PushWooshRegistrationId { get; set; }
        public string SfsIP { get; set; }
        public string ApiIP { get; set; }
        public string base_url{ get; set; }
        /// <summary>
        /// The appended paths here and below do not start with a slash, so base_url has to end with
        /// one for the joined URL to be well formed.
        /// </summary>
        public string RoomListUrl { get { return base_url + "gamelobby/getGameListGametype"; } }
        public int SfsPort { get; set; }
        public string PromotionUrl { get; set; }
        public string protocol { get; set; }
        public string termsAndConditionUrl { get { return base_url + "terms-of-use?app=mono"; } }

        /// <summary>
        /// Composite format string: {0} takes the app name, such as VersionCheckingAppName, and {1}
        /// the app version, to be filled by string.Format.
        /// </summary>
        public string versioninfo_url_path => base_url + "app-device-version?app_name={0}&app_version={1}";

        public ReconnectionFailure ReconnectionFailed { get; set; }

        public bool IsFreeRoll => true;

        public string AppToken { get; set; }

        /// <summary>
        /// The constructor does not create these lists, so they stay null until assigned, and
        /// ClearGlobalData sets them back to null.
        /// </summary>
        public List<Int32> gameJoinedList { get; set; }
        public List<Int32> tourneyJoinedList { get; set; }

        public UserPreferences _userPrefrences { get; set; }
        public bool IsBackPressedLogout { get; set; }
        public bool IsTourneyJoinResponse { get; set; }
        public string MinimizedActivity { get; set; }
        public string userNewDevice { get; set; }
        public bool IsUserDisconnectFromGame { get; set; }
        public bool IsUserDisconnectHaveGames { get; set; }
        public bool IsFromChangePassword { get; set; }
        public bool IsTransactionResponseFragment { get; set; }
        public bool IsTransactionOnGoing { get; set; }
        public CashierModel CashierModel { get; set; }
        public CashierApiModel CashierApiModel { get; set; }
        public GenericApiModel CurrentApiModel { get; set; }

        public ServerAccessTokenModel ServerAccessTokenModel { get; set; }
        public bool IsLoginVisible { get; set; }
        public Dictionary<String, String> UtmParameters { get; set; }
        public bool IsUtmSent { get; set; }
        public bool PostLaunchSent { get; set; }
        public string GCMTOKEN { get; set; }
        public bool PackageInfoSent { get; set; }
        public bool IsOpponent { get; set; }
        public string RoomToLeave { get; set; }
        public string RoomNameToJoin { get; set; }
        public bool IsSplashStarted { get; set; }
        public PushwooshJsonEntity pendingPushwooshData { get; set; }
        public string RedeemAmount = string.Empty;
        public string LogTag = "AFConvnDelegate";
        /// <summary>
        /// Creates the shared CashierApiModel on first use, then overwrites only the URL, the form
        /// values and the state. Card type, redeem fields and other values written by the other
        /// overloads keep whatever the previous call left.
        /// </summary>
        public void UpdateCashierApiModel(string _url, List<KeyValuePair<string, string>> _contentKeyValues, CashierApiState state)
        {
            if (CashierApiModel == null)
            {
                CashierApiModel = new CashierApiModel();
            }
            CashierApiModel.requestUrl = _url;
            CashierApiModel.contentKeyValues = _contentKeyValues;
            CashierApiModel.cashierApiState = state;
        }
        /// <summary>
        /// Same as the base overload, but also records card type, payment mode and wallet type.
        /// </summary>
        public void UpdateCashierApiModel(string _url, List<KeyValuePair<string, string>> _contentKeyValues, CashierApiState state,string _cardtype,string _payment_mode,string _wallet_type)
        {
            if (CashierApiModel == null)
            {
                CashierApiModel = new CashierApiModel();
            }
            CashierApiModel.requestUrl = _url;
            CashierApiModel.contentKeyValues = _contentKeyValues;
            CashierApiModel.cashierApiState = state;
            CashierApiModel.card_type = _cardtype;
            CashierApiModel.payment_mode = _payment_mode;
            CashierApiModel.wallet_type = _wallet_type;
        }

        /// <summary>
        /// Same as the base overload, but also records the redeem request id and amount. These stay
        /// on the model for later calls that do not set them.
        /// </summary>
        public void UpdateCashierApiModel(string _url, List<KeyValuePair<string, string>> _contentKeyValues, CashierApiState state, long redeemRequestId, string redeemAmount)
        {
            if (CashierApiModel == null)
            {
                CashierApiModel = new CashierApiModel();
            }
            CashierApiModel.requestUrl = _url;
            CashierApiModel.contentKeyValues = _contentKeyValues;
            CashierApiModel.cashierApiState = state;
            CashierApiModel.redeem_request_id = redeemRequestId;
            CashierApiModel.redeem_amount = redeemAmount;
        }

        /// <summary>
        /// Sets redeem_mode along with the base fields; card and redeem-id fields are left
        /// untouched.
        /// </summary>
        public void UpdateCashierApiModel(string _url, List<KeyValuePair<string, string>> _contentKeyValues, CashierApiState state, string _redeemMode)
        {
            if (CashierApiModel == null)
            {
                CashierApiModel = new CashierApiModel();
            }
            CashierApiModel.requestUrl = _url;
            CashierApiModel.contentKeyValues = _contentKeyValues;
            CashierApiModel.redeem_mode = _redeemMode;
            CashierApiModel.cashierApiState = state;
        }

        /// <summary>
        /// Uses the same create-then-overwrite pattern for the generic API request kept in
        /// CurrentApiModel.
        /// </summary>
        public void UpdateApiModel(string _url, List<KeyValuePair<string, string>> _contentKeyValues, GenericApiState state)
        {
            if (CurrentApiModel == null)
            {
                CurrentApiModel = new GenericApiModel();
            }
            CurrentApiModel.requestUrl = _url;
            CurrentApiModel.contentKeyValues = _contentKeyValues;
            CurrentApiModel.apiState = state;
        }

        /// <summary>
        /// Keeps a single token model: repeated calls overwrite the token and user id in place.
        /// ClearGlobalData sets the model to null, so the next call after that creates a fresh one.
        /// </summary>
        public void UpdateServerAccessToken(string token, int userId)
        {
            if (ServerAccessTokenModel == null)
            {
                ServerAccessTokenModel = new ServerAccessTokenModel();
            }
            ServerAccessTokenModel.sToken = token;
            ServerAccessTokenModel.userId = userId;
        }

        public string node_base_url => "https://m.talrodor.example:3333/";

        public DateTime ServerDateTime { get; set; }
        public string serverClockPath => base_url + "server-time";

        /// <summary>
        /// Only these three lists are created up front; ClearGlobalData calls Clear on OpenGames
        /// and TourneyGames and relies on them being non-null.
        /// </summary>
        public GlobalApp()
        {
            OpenGames = new List<GameViews>();
            TourneyGames = new List<TourneyView>();
            navbarItemlist = new List<MttNavBar>();
        }


        /// <summary>
        /// TimerCallback for serverTimer, which GetServerTime starts with a 1000 ms period, so each
        /// tick moves ServerDateTime forward one second. The state argument is ignored.
        /// </summary>
        public void OnServerTimerTick(Object state)
        {
            ServerDateTime = ServerDateTime.AddSeconds(1);
        }

        public Dictionary<string, int> GameRoomListFilters { get; set; }
        public Dictionary<string, int> TourneyGameRoomListFilters { get; set; }
        public List<TourneyView> TourneyGames { get; set; }
        public List<MttNavBar> navbarItemlist { get; set; }
        /// <summary>
        /// ClearGlobalData cancels this source and sets it to null, but only when it is non-null
        /// and not already cancelled.
        /// </summary>
        public CancellationTokenSource TokenSource;
        /// <summary>
        /// GetServerTime creates this at most once; while it is non-null, later GetServerTime calls
        /// refresh ServerDateTime without starting a second timer.
        /// </summary>
        public Timer serverTimer;
        public bool TourneyLeaveRoomResponse { get; set; }
        public bool IsTourneyWithdraw { get; set; }
        public bool IsTourneyPlay { get; set; }
        public string DeepLinkID { get; set; }
        public string DeepLinkName { get; set; }

    }

    /// <summary>
    /// Label and icon for one navigation bar item, kept in GlobalApp.navbarItemlist; Mttbuttons
    /// lists four header button names.
    /// </summary>
    public class MttNavBar
    {
        public enum Mttbuttons
        {
            btnheader1,
            btnheader2,
            btnheader3,
            btnheader4
        }
        public string label { get; set; }
        public string imgicon { get; set; }
    }
}
