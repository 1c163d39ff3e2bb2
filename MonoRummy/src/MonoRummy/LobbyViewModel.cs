using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MonoRummy.Global;
using MonoRummy.Messanger;
using MonoRummy.Messenger;
using MonoRummy.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Newtonsoft.Json;
using rummy;

namespace MonoRummy
{
    /// <summary>
    /// The main lobby screen's view model: the game and tourney lists, account and cashier entry.
    /// Game server replies reach it through the lobby view, which hands on OnAccountInfo,
    /// OnUserCount, UserRoomJoinedList and ServerAccessTokenMessage; results go back as messages.
    /// The cashier requests are in LobbyViewModel.Cashier.cs.
    /// </summary>
    public partial class LobbyViewModel : MvxViewModel
    {
        private ISmartfoxService _smarfoxservice;
        private IMvxMessenger _messenger;
        private IPhpService _phpService;

        /// <summary>
        /// Every row of the last games list and of the last tourney list; the lists shown are
        /// taken from them.
        /// </summary>
        private List<Game> _games = new List<Game>();
        private List<TourneyGame> _tourneys = new List<TourneyGame>();

        /// <summary>
        /// The variant last asked for ("101", "201", "POINTS", "DEALSRUMMY"); empty keeps every
        /// variant.
        /// </summary>
        private string _gameVariant = "POINTS";
        private List<Game> _gameEntity = new List<Game>();
        private List<TourneyGame> _tourneyGameEntity = new List<TourneyGame>();

        public LobbyViewModel(ISmartfoxService smartfoxservice, IMvxMessenger Messenger)
        {
            _smarfoxservice = smartfoxservice;
            _messenger = Messenger;
            _phpService = new PHPService();
        }

        #region Properties

        /// <summary>
        /// The player's balances from the last whole-account reply of the game server.
        /// </summary>
        public AccountEntity accountEntity { get; set; }

        /// <summary>
        /// The web API's account details, set by the view before the account screen opens.
        /// </summary>
        public AccountInfoEntity _accountInfoEntity { get; set; }

        public Promotions promotionsEntity { get; set; }

        public GeoIpBlock _iPBlock { get; set; }

        public bool IsMMDBVAlidationRunning;

        public ChangePassword ChangePaswordEntity { get; set; }

        /// <summary>
        /// The cash-table rows shown: those of the chip type played and the variant chosen.
        /// </summary>
        public List<Game> GameEntity
        {
            get { return _gameEntity; }
            set { SetProperty(ref _gameEntity, value); }
        }

        public List<TourneyGame> TourneyGameEntity
        {
            get { return _tourneyGameEntity; }
            set { SetProperty(ref _tourneyGameEntity, value); }
        }

        /// <summary>
        /// The player's id on the game server, which the web API calls name the player by.
        /// </summary>
        private int MyPlayerId
        {
            get { return _smarfoxservice.GetMyPlayerId(); }
        }

        #endregion

        #region Game list

        /// <summary>
        /// Loads the rows of the points tab, the one a new lobby list shows, and asks the game
        /// server for the balances shown beside them.
        /// </summary>
        public void LoadGameList()
        {
            SendAccountInfoRequest();
            LoadGames("POINTS");
        }

        public IMvxCommand LoadVariantGames
        {
            get { return new MvxCommand<string>(LoadGames); }
        }

        /// <summary>
        /// The rows come in GameEntity, then ShowRoomList; without a reply HideLoader takes the
        /// wait sign away.
        /// </summary>
        private async void LoadGames(string gameVariant)
        {
            _gameVariant = gameVariant ?? string.Empty;
            try
            {
                Games games = await _phpService.LoadGamesList();
                if (games == null)
                {
                    _messenger.Publish(new HideLoader(this));
                    return;
                }
                _games = games.Game ?? new List<Game>();
                GameEntity = FilterGames();
                _messenger.Publish(new ShowRoomList(this));
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "LobbyViewModel LoadGames");
            }
        }

        /// <summary>
        /// A row's Remarks names its chip type and its Gametype the variant. The lobby filter's
        /// TABLE2/TABLE4/TABLE6 keep those table sizes; "Multiplier" sorts by stake (the buy-in of
        /// pool, deals and best-of-three rows, else the point value) and "Multiplayer" by table
        /// size, 1 ascending and 2 descending.
        /// </summary>
        private List<Game> FilterGames()
        {
            Dictionary<string, int> filters = GlobalApp.Current.GameRoomListFilters ?? new Dictionary<string, int>();
            IEnumerable<Game> rows = _games.Where(g => Same(g.Remarks, GlobalApp.Current.ChipType)
                && (_gameVariant.Length == 0 || Same(g.Gametype, _gameVariant)));
            if (filters.Keys.Any(k => k.StartsWith("TABLE")))
            {
                rows = rows.Where(g => filters.ContainsKey("TABLE" + (g.MaxPlayer ?? string.Empty).Trim()));
            }
            int direction;
            if (filters.TryGetValue("Multiplayer", out direction))
            {
                rows = Sort(rows, g => Number(g.MaxPlayer), direction);
            }
            else if (filters.TryGetValue("Multiplier", out direction))
            {
                rows = Sort(rows, g => new[] { "101", "201", "BESTOFTHREE", "DEALSRUMMY" }.Any(t => Same(g.Gametype, t)) ? Number(g.Buyin) : Number(g.PointValue), direction);
            }
            return rows.ToList();
        }

        /// <summary>
        /// usercountstr gives the players seated per lobby row ({rowId, users}), which become the
        /// rows' UserCount; bestcountstr gives the seats taken at each row's best table, kept in
        /// GlobalApp.vacantUserCount. The list is then drawn again.
        /// </summary>
        public void UpdateUserCount(OnUserCount obj)
        {
            try
            {
                foreach (RoomUsers room in JsonConvert.DeserializeObject<List<RoomUsers>>(obj.usercountstr ?? string.Empty) ?? new List<RoomUsers>())
                {
                    foreach (Game game in _games.Where(g => (g.Id ?? string.Empty).Trim() == room.rowId.ToString()))
                    {
                        game.UserCount = room.users.ToString();
                    }
                }
                GlobalApp.Current.vacantUserCount = new VacantUserCount
                {
                    Users = JsonConvert.DeserializeObject<List<VacantRoomUser>>(obj.bestcountstr ?? string.Empty) ?? new List<VacantRoomUser>()
                };
            }
            catch (JsonException ex)
            {
                App.Logger.ReportException(ex, "LobbyViewModel UpdateUserCount");
            }
            _messenger.Publish(new UpdateUserCount(this));
        }

        /// <summary>
        /// GlobalApp holds the new joined lists; the list is drawn again to mark the joined rows.
        /// </summary>
        public void OnUserJoinedList(UserRoomJoinedList obj)
        {
            _messenger.Publish(new UpdateUserCount(this));
        }

        /// <summary>
        /// A row picked: past the room limit the view says so, otherwise it checks the balance and
        /// asks before joining through SendRoomJoinRequest.
        /// </summary>
        public IMvxCommand LobbyListItemClickCommand
        {
            get
            {
                return new MvxCommand<Game>(game =>
                {
                    if (GlobalApp.Current.OpenGames.Count >= GlobalApp.Current.RoomJoinLimit)
                    {
                        _messenger.Publish(new ShowMaxRoomJoinPopUp(this));
                    }
                    else if (game != null)
                    {
                        _messenger.Publish(new OnRoomJoinAccountRequest(this, game));
                    }
                });
            }
        }

        /// <summary>
        /// Asks for a table of the row: [config id, watch "false", no current room, "Lobby"].
        /// </summary>
        public void SendRoomJoinRequest(Game game)
        {
            _smarfoxservice.SendSfsRequest(Model.common.Constants.JOINROOM, new List<string> { game.Id, "false", string.Empty, "Lobby" }, null, null);
        }

        public IMvxCommand ShowFilterScreen
        {
            get { return new MvxCommand(() => _messenger.Publish(new ShowLobbyFilter(this))); }
        }

        public IMvxCommand ShowActiveTables
        {
            get { return new MvxCommand(() => _messenger.Publish(new ShowActiveTablesPopUp(this))); }
        }

        public IMvxCommand RestoreJoinedRoomsCommand
        {
            get { return new MvxCommand(() => _smarfoxservice.RestoreJoinedRooms()); }
        }

        public IMvxCommand SendUserJoinedListRequest
        {
            get { return new MvxCommand(() => _smarfoxservice.SendSfsRequest(Model.common.Constants.USERJOINEDLIST, null, null, null)); }
        }

        #endregion

        #region Tourneys

        /// <summary>
        /// Switches the lobby to tourneys and loads them: the list in TourneyGameEntity, then
        /// ShowAllTourneyList with the flagship and the player's joined tourneys.
        /// </summary>
        public IMvxCommand LoadTourneys
        {
            get { return new MvxCommand(LoadTourneyList); }
        }

        private async void LoadTourneyList()
        {
            GlobalApp.Current.ChipType = "TOURNEY";
            GlobalApp.Current.GameType = "Tourney";
            try
            {
                TourneyGames tourneys = await _phpService.LoadTourneyGamesList(MyPlayerId);
                if (tourneys == null)
                {
                    _messenger.Publish(new LobbyLoaderMessage(this, false, string.Empty));
                    _messenger.Publish(new HideLoader(this));
                    return;
                }
                _tourneys = tourneys.TourneyList?.Game ?? new List<TourneyGame>();
                TourneyGameEntity = FilterTourneys(string.Empty);
                _messenger.Publish(new ShowAllTourneyList(this, tourneys.FlagShipTourney?.Game, tourneys.JoinedTourney?.Game ?? new List<TourneyGame>()));
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "LobbyViewModel LoadTourneys");
            }
        }

        /// <summary>
        /// The search box's text narrows the tourney list by name.
        /// </summary>
        public void UpdateOtherTourney(string search)
        {
            TourneyGameEntity = FilterTourneys(search);
        }

        /// <summary>
        /// Once the lobby filter is saved, ended tourneys show only with END and only joined ones
        /// with JOINED; START sorts (1 ascending, 2 descending) by the FOURSORT field: 1 status,
        /// 2 club, 3 start time (also with no FOURSORT), 4 registration time.
        /// </summary>
        private List<TourneyGame> FilterTourneys(string search)
        {
            IEnumerable<TourneyGame> rows = _tourneys.Where(t => string.IsNullOrEmpty(search)
                || (t.Remarks ?? string.Empty).IndexOf(search.Trim(), StringComparison.OrdinalIgnoreCase) >= 0);
            Dictionary<string, int> filters = GlobalApp.Current.TourneyGameRoomListFilters;
            if (filters == null)
            {
                return rows.ToList();
            }
            if (!filters.ContainsKey("END"))
            {
                rows = rows.Where(t => !Same(t.MttStatus, "Completed"));
            }
            if (filters.ContainsKey("JOINED"))
            {
                List<int> joined = GlobalApp.Current.tourneyJoinedList ?? new List<int>();
                rows = rows.Where(t => joined.Contains((int)Number(t.Id)));
            }
            int direction, field;
            filters.TryGetValue("START", out direction);
            filters.TryGetValue("FOURSORT", out field);
            switch (field)
            {
                case 1:
                    return Sort(rows, t => t.MttStatus, direction).ToList();
                case 2:
                    return Sort(rows, t => t.IsClub, direction).ToList();
                case 4:
                    return Sort(rows, t => Date(t.RegStartDate), direction).ToList();
                default:
                    return Sort(rows, t => Date(t.StartDate), direction).ToList();
            }
        }

        /// <summary>
        /// Opens the tourney's lobby room: [config id, watch "false", no current room, "Lobby",
        /// "TOURNEY"]; the game server then sends the lobby (ShowTourneyLobby).
        /// </summary>
        public void TournySelectedItem(TourneyGame game)
        {
            JoinTourneyLobby(game.Id);
        }

        public IMvxCommand TourneyItemSelectedCommand
        {
            get { return new MvxCommand<TourneyGame>(TournySelectedItem); }
        }

        /// <summary>
        /// A tourney link the app was opened with; it is used once.
        /// </summary>
        public void JoinDeepLinkTourneyJoin(string tourneyId, string tourneyName)
        {
            GlobalApp.Current.DeepLinkID = string.Empty;
            GlobalApp.Current.DeepLinkName = string.Empty;
            JoinTourneyLobby(tourneyId);
        }

        private void JoinTourneyLobby(string configId)
        {
            _smarfoxservice.SendSfsRequest(Model.common.Constants.JOINROOM, new List<string> { configId, "false", string.Empty, "Lobby", "TOURNEY" }, null, null);
        }

        /// <summary>
        /// Leaves every tourney lobby room held; the game server's exit event clears them.
        /// </summary>
        public IMvxCommand SendLeaveTourneyLobbyRequest
        {
            get
            {
                return new MvxCommand(() =>
                {
                    foreach (TourneyView tourney in GlobalApp.Current.TourneyGames.ToList())
                    {
                        _smarfoxservice.SendSfsRequest(Model.common.Constants.LEAVEROOM, new List<string> { tourney.RoomName }, null, null);
                    }
                });
            }
        }

        public Task<List<WinnerList>> GetTourneyWinnerList(string configId)
        {
            return _phpService.GetWinnerList(configId);
        }

        /// <summary>
        /// The player's unclaimed tourney tickets (ShowClaimTourneyTkt), then, when the web API
        /// asks for it, the mobile number check (ShowVerificationPopUP): the popups the lobby
        /// opens with.
        /// </summary>
        public async void GetTourneyTktList()
        {
            try
            {
                List<TourneyTkts> tickets = await _phpService.TourneyTktList(MyPlayerId.ToString());
                List<TourneyTkts> unclaimed = (tickets ?? new List<TourneyTkts>()).Where(t => t.claim != "1").ToList();
                if (unclaimed.Count > 0)
                {
                    _messenger.Publish(new ShowClaimTourneyTkt(this, unclaimed));
                }
                VerificationPopUpResult verification = await _phpService.GetVerificationPopUp(MyPlayerId.ToString());
                if (verification != null && verification.show_popup == "1")
                {
                    _messenger.Publish(new ShowVerificationPopUP(this, verification));
                }
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "LobbyViewModel GetTourneyTktList");
            }
        }

        public void ClaimTourneyTkt(List<TourneyTkts> tickets)
        {
            foreach (TourneyTkts ticket in tickets)
            {
                _phpService.ClaimTourneyTkts(MyPlayerId.ToString(), ticket.tkt_name);
            }
        }

        #endregion

        #region Account and menu

        /// <summary>
        /// Asks the game server for the whole account; the reply comes back through OnAccountInfo.
        /// </summary>
        public void SendAccountInfoRequest()
        {
            _smarfoxservice.SendSfsRequest(Model.common.Constants.GetAccount, new List<string>(), null, null);
        }

        /// <summary>
        /// Only a whole-account reply is kept: one naming a chip type carries a table's balance.
        /// </summary>
        public void OnAccountInfo(OnAccountInfo obj)
        {
            if (obj != null && obj.accountEntity != null && string.IsNullOrEmpty(obj.accountEntity.ChipType))
            {
                accountEntity = obj.accountEntity;
                _messenger.Publish(new UpdateLobbyAccount(this));
            }
        }

        /// <summary>
        /// Tops the practice chips up; the game server answers with the account.
        /// </summary>
        public IMvxCommand SendReloadChips
        {
            get { return new MvxCommand(() => _smarfoxservice.SendSfsRequest(Model.common.Constants.RELOAD, null, null, null)); }
        }

        public IMvxCommand OnLobbyMenuClick
        {
            get { return new MvxCommand<string>(title => _messenger.Publish(new MenuClick(this, title))); }
        }

        /// <summary>
        /// Sends GlobalApp._userPrefrences.
        /// </summary>
        public IMvxCommand SendUserPrefrencesRequest
        {
            get { return new MvxCommand(() => _smarfoxservice.SendSfsRequest(Model.common.Constants.SENDUSERPREFERENSES, null, null, null)); }
        }

        public async void ShowPromotions()
        {
            try
            {
                Promotions promotions = await _phpService.GetPromotions(MyPlayerId);
                if (promotions != null && promotions.status && promotions.data != null && promotions.data.promotions != null)
                {
                    _messenger.Publish(new ShowPromotions(this, promotions));
                }
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "LobbyViewModel ShowPromotions");
            }
        }

        public void SaveLastLogin()
        {
            _phpService.registerLastLoginTime(MyPlayerId);
        }

        /// <summary>
        /// True before the player's first deposit, which takes the first-purchase flow.
        /// </summary>
        public async Task<bool> CheckFirstDeposit()
        {
            IBankingService bankingService = new BankingService();
            return await bankingService.CheckFirstDeposit(MyPlayerId) == 0;
        }

        public IMvxCommand ChangePassword
        {
            get { return new MvxCommand(() => _messenger.Publish(new ShowChangePassword(this, true))); }
        }

        /// <summary>
        /// Both passwords come hashed. The reply's status is "Success" when changed; otherwise its
        /// message is shown on the screen.
        /// </summary>
        public IMvxCommand RequestChangePassword
        {
            get
            {
                return new MvxCommand<ChangePassword>(async entity =>
                {
                    ChangePassword reply = await _phpService.ChangePassword(entity.OldPassword, entity.NewPassword);
                    _messenger.Publish(new HideViewLoader(this, "CHANGEPASSWORD"));
                    if (reply != null && Same(reply.status, "Success"))
                    {
                        _messenger.Publish(new ShowPassResetSuccess(this));
                    }
                    else
                    {
                        _messenger.Publish(new ShowErrorMessage(this, "CHANGEPASSWORD", string.IsNullOrEmpty(reply?.message) ? "Please try again after some time" : reply.message));
                    }
                });
            }
        }

        #endregion

        #region Location and mobile check

        public IMvxCommand MMDBValidation
        {
            get { return new MvxCommand(GetMMDBValidation); }
        }

        /// <summary>
        /// Free-roll play is not checked: it is reported unblocked.
        /// </summary>
        async void GetMMDBValidation()
        {
            try
            {
                IsMMDBVAlidationRunning = true;
                GeoIpValidation geoIpBlock;
                if (GlobalApp.Current.IsFreeRoll)
                {
                    geoIpBlock = new GeoIpValidation();
                    geoIpBlock.status = false;
                    geoIpBlock.blocked_state_list = new List<string>();
                    geoIpBlock.display_header = "INFO";
                    geoIpBlock.display_message = "INFO";
                    geoIpBlock.display_message_geoip_notaccess = "INFO";
                }
                else
                {
                    geoIpBlock = await _phpService.GetMMDBValidation();
                }
                _messenger.Publish(new ShowMMDBVAlidationPopUp(this, geoIpBlock));
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "LobbyViewModel GetMMDBValidation");
            }
        }

        public IMvxCommand IpBlock
        {
            get { return new MvxCommand<GetLatLong>(GetIpBlock); }
        }

        async void GetIpBlock(GetLatLong latLong)
        {
            _iPBlock = await _phpService.CheckGeoIpBlock(latLong);
            _messenger.Publish(new ShowLocationRestrictionPopUp(this, _iPBlock));
        }

        public IMvxCommand RequestReverificationOtp
        {
            get
            {
                return new MvxCommand<ReverificationOtpRequest>(async request =>
                {
                    ReverificationRequestOtpResult result = await _phpService.GetReverificationOtp(MyPlayerId.ToString(), request.mobile, request.email);
                    _messenger.Publish(new ReverificationOtpSent(this, result));
                });
            }
        }

        public IMvxCommand ReverificationSendOtp
        {
            get
            {
                return new MvxCommand<ReverificationOtpSendRequest>(async request =>
                {
                    ReverificationSendOtpResult result = await _phpService.GetReverificationOtpResult(MyPlayerId.ToString(), request.mobile, request.otp);
                    _messenger.Publish(new ReverificationOtpResult(this, result));
                });
            }
        }

        /// <summary>
        /// For a number the web API already knows as verified.
        /// </summary>
        public async void ReverificationAutoVerify()
        {
            ReverificationSendOtpResult result = await _phpService.GetReverificationOtpResult(MyPlayerId.ToString());
            _messenger.Publish(new ReverificationOtpResult(this, result));
        }

        #endregion

        #region Logout and close

        /// <summary>
        /// The rooms held are left first, one per exit event, and the game server's logout reply
        /// then closes the lobby (CloseLobbyOnLogout).
        /// </summary>
        public IMvxCommand LogoutCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    GlobalApp.Current.IslogOutRequestSent = true;
                    if (_smarfoxservice.smartFoxJoinedRooms().Count > 0 || GlobalApp.Current.TourneyGames.Count > 0)
                    {
                        _smarfoxservice.ExitRoomsOnLogout();
                    }
                    else
                    {
                        _smarfoxservice.SendLogoutRequest();
                    }
                });
            }
        }

        public IMvxCommand RemoveSfsListerns
        {
            get { return new MvxCommand(() => _smarfoxservice.RemoveListeners()); }
        }

        public IMvxCommand CloseLobbyViewModel
        {
            get { return new MvxCommand(() => Close(this)); }
        }

        protected void Close(IMvxViewModel viewModel)
        {
            var _closer = Mvx.Resolve<IViewModelCloser>();
            _closer.RequestClose(this);
        }

        /// <summary>
        /// Drops the lobby's web calls in flight (such as a tourney's winners) and the cashier
        /// request under way.
        /// </summary>
        public void CancelPendingRequests()
        {
            _phpService.cts.Cancel();
            _phpService.cts = new CancellationTokenSource();
            if (GlobalApp.Current.TokenSource != null && !GlobalApp.Current.TokenSource.IsCancellationRequested)
            {
                GlobalApp.Current.TokenSource.Cancel();
                GlobalApp.Current.TokenSource = null;
            }
        }

        #endregion

        #region Helpers

        private static bool Same(string a, string b)
        {
            return string.Equals((a ?? string.Empty).Trim(), (b ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private static double Number(string text)
        {
            double number;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : 0;
        }

        /// <summary>
        /// Tourney dates come as "MM/dd/yyyy HH:mm:ss".
        /// </summary>
        private static DateTime Date(string text)
        {
            DateTime date;
            return DateTime.TryParse(text, CultureInfo.GetCultureInfo("en-US"), DateTimeStyles.None, out date) ? date : DateTime.MinValue;
        }

        private static IEnumerable<T> Sort<T, TKey>(IEnumerable<T> rows, Func<T, TKey> key, int direction)
        {
            return direction == 1 ? rows.OrderBy(key) : direction == 2 ? rows.OrderByDescending(key) : rows;
        }

        #endregion
    }
}
