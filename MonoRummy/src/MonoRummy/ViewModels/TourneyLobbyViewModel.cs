/*
 * Holds the lobby state of one tournament room and turns server updates into bindable text and
 * messenger notifications. Each mtt entity arrives through a property setter, and several setters
 * act at once: they publish messages to show the lobby, label or enable the registration button,
 * show registration results, or join the player's own table. The MttStatus setter maps the raw
 * status onto TourneyStatus and HeaderText, using IsAlreadyRegistered, IsLateRegActive and the
 * registration flag kept from the previous status update. Registration, unregistration and late
 * registration go out as SmartFox requests through SendRegistrationRequest. Seat lookups scan the
 * table list in MttTableInfo for the current player id.
 */
namespace MonoRummy.ViewModels
{
    using MonoRummy.Global;
    using MonoRummy.Messanger;
    using MonoRummy.Services;
    using MonoRummy.ViewModels;
    using MvvmCross.Binding.ExtensionMethods;
    using MvvmCross.Core.ViewModels;
    using MvvmCross.Platform;
    using Sfs2X.Entities.Variables;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class TourneyLobbyViewModel : MvxViewModel
    {
        private String _RoomName;
        /// <summary>
        /// Static and public, so each constructor replaces the service that every instance uses for
        /// requests and player id lookups.
        /// </summary>
        public static ISmartfoxService _smarfoxservice;
        private MvvmCross.Plugins.Messenger.IMvxMessenger _Messanger;
        private mtt.MttInfoEntity _MttInfo;
        private mtt.MttRankInfoEntity _MttRankInfo;
        private mtt.MttTableInfoEntity _mttTableInfo;
        private mtt.MttPrizeInfoEntity _mttPrizeinfo;
        private mtt.MttAccount _mttAccount;
        private mtt.MttRebuyInfo _mttRebuyInfo;
        private mtt.MttStatus _mttStatus;
        private mtt.MttRegistration _mttReg;
        private mtt.MttRebuyResponse _mttRebuyResponse;
        private mtt.MttResponse _mttResponse;
        private mtt.MttDisable _mttDisable;
        private mtt.MttTourneyLevel _mttTourneyLevel;
        private String _TourneyFormat;
        private string _Current_State;
        private string _TourneyName;
        private string _TourneyStatus;
        private string _HeaderText;
        /// <summary>
        /// Set from IsReturn on each MttReg update.
        /// </summary>
        public bool unRegAndReg = false;
        /// <summary>
        /// Copied from RegFlag at the end of each MttStatus update and published by the MttReg
        /// setter. The STARTED header logic reads it before that copy, so at that point it still
        /// holds the previous update's value.
        /// </summary>
        public bool enableDisableRegistrationFlag = false;
        private List<TourneyLevelPointInfo> _PointsLevel;
        private int _CurrentRank;
        private bool _IsLateRegActive;
        private bool _DisableLateReg;
        private bool _IsAlreadyRegistered;
        private bool _IsRegisterEnable;
        /// <summary>
        /// Every mtt entity starts as an empty instance, so the getters return objects rather than
        /// null before the first server update.
        /// </summary>
        public TourneyLobbyViewModel(String roomName, ISmartfoxService smartfoxservice)
        {
            this.RoomName = roomName;
            _smarfoxservice = smartfoxservice;
            _Messanger = Mvx.Resolve<MvvmCross.Plugins.Messenger.IMvxMessenger>();
            _MttInfo = new mtt.MttInfoEntity();
            _MttRankInfo = new mtt.MttRankInfoEntity();
            _mttTableInfo = new mtt.MttTableInfoEntity();
            _mttPrizeinfo = new mtt.MttPrizeInfoEntity();
            _mttAccount = new mtt.MttAccount();
            _mttRebuyInfo = new mtt.MttRebuyInfo();
            _mttStatus = new mtt.MttStatus();
            _mttReg = new mtt.MttRegistration();
            _mttRebuyResponse = new mtt.MttRebuyResponse();
            _mttResponse = new mtt.MttResponse();
            _mttDisable = new mtt.MttDisable();
            _mttTourneyLevel = new mtt.MttTourneyLevel();
        }

        public String RoomName
        {
            get { return _RoomName; }
            set { SetProperty(ref _RoomName, value); }
        }

        public mtt.MttInfoEntity MttInfo
        {
            get
            {
                return _MttInfo;
            }
            set
            {
                _MttInfo = value;
            }
        }

        public mtt.MttRankInfoEntity MttRankInfo
        {
            get
            {
                return _MttRankInfo;
            }
            set
            {
                _MttRankInfo = value;
            }
        }


        public mtt.MttTableInfoEntity MttTableInfo
        {
            get
            {
                return _mttTableInfo;
            }
            set
            {
                _mttTableInfo = value;
                
                // A join is published only during tourney play, when the table info just stored
                // seats the player at a table whose name is not empty. IsMePlaying and
                // MyplayingRoomName both read this new value.
                if (GlobalApp.Current.IsTourneyPlay)
                {
                    if (IsMePlaying() >= 0)
                    {
                        if (!String.IsNullOrEmpty(MyplayingRoomName()))
                        {
                            _Messanger.Publish<JoinTourneyRoomFromLobby>(new JoinTourneyRoomFromLobby(this, MyplayingRoomName()));
                        }
                        
                    }
                }
            }
        }

        public mtt.MttPrizeInfoEntity MttPrizeinfo
        {
            get
            {
                return _mttPrizeinfo;
            }
            set
            {
                _mttPrizeinfo = value;
                // The prize info's gameDetail becomes the bound TourneyName, so the value and its
                // mttPrizeinfo must not be null.
                TourneyName = value.mttPrizeinfo.gameDetail; // filling Value of tourneyName

                
            }
        }

        public mtt.MttAccount MttAccount
        {
            get
            {
                return _mttAccount;
            }
            set
            {
                _mttAccount = value;

                // The account's RegFlag decides the registration button label.
                _Messanger.Publish<SetRegistrationButtonLabel>(new SetRegistrationButtonLabel(this, value.RegFlag));
            }
        }

        public mtt.MttRebuyInfo MttRebuyInfo
        {
            get
            {
                return _mttRebuyInfo;
            }
            set
            {
                _mttRebuyInfo = value;
            }
        }

        public mtt.MttStatus MttStatus
        {
            get
            {
                return _mttStatus;
            }
            set
            {
                _mttStatus = value;

                // The status is trimmed and upper-cased before every comparison, so " registering"
                // gives REG and REGISTRATION STARTED. A status outside these lists leaves
                // TourneyStatus and HeaderText unchanged, and Status must not be null.
                if (MttStatus.Status.Trim().ToUpper() == "ANNOUNCED" || MttStatus.Status.Trim().ToUpper() == "REGISTERING" || MttStatus.Status.Trim().ToUpper() == "ACTIVE")
                {
                    this.TourneyStatus = "REG";
                }
                else if (MttStatus.Status.Trim().ToUpper() == "STARTED")
                {
                    this.TourneyStatus = "RUNNING";
                }
                else if (MttStatus.Status.Trim().ToUpper() == "COMPLETED" || MttStatus.Status.Trim().ToUpper() == "CANCELED")
                {
                    this.TourneyStatus = "COMPLETE";
                }
                if (MttStatus.Status.Trim().ToUpper() == "ANNOUNCED")
                {
                    this.HeaderText = "TOURNAMENT ANNOUNCED";
                }
                else if (MttStatus.Status.Trim().ToUpper() == "REGISTERING" || MttStatus.Status.Trim().ToUpper() == "ACTIVE")
                {
                    this.HeaderText = "REGISTRATION STARTED";
                }
                else if (MttStatus.Status.Trim().ToUpper() == "STARTED")
                {
                    // In STARTED, the header is LATE REGISTRATION GOING only when the player is
                    // not yet registered, the previous update's flag is false and late
                    // registration is active. Every other combination shows TOURNAMENT IN
                    // PROGRESS.
                    if (!IsAlreadyRegistered)
                    {
                        if (!enableDisableRegistrationFlag)
                        {
                            if (IsLateRegActive)
                            {
                                this.HeaderText = "LATE REGISTRATION GOING";

                            }
                            else
                            {
                                this.HeaderText = "TOURNAMENT IN PROGRESS";
                            }
                        }
                        else
                        {
                            this.HeaderText = "TOURNAMENT IN PROGRESS";
                        }
                    }
                    else
                    {
                        this.HeaderText = "TOURNAMENT IN PROGRESS";
                    }
                }
                else if (MttStatus.Status.Trim().ToUpper() == "COMPLETED" || MttStatus.Status.Trim().ToUpper() == "CANCELED")
                {
                    this.HeaderText = "TOURNAMENT FINISHED";
                }

                enableDisableRegistrationFlag = value.RegFlag;


                // ShowTourneyLobby is published on every status update, whatever the status.
                _Messanger.Publish<ShowTourneyLobby>(new ShowTourneyLobby(this, _RoomName));

                // A join is triggered here only during tourney play when TourneyStatus is
                // COMPLETE. It goes to the player's named table when seated, or carries an empty
                // room name when the player has no seat.
                if (GlobalApp.Current.IsTourneyPlay)
                {
                    
                    // Here, as in the table setter, IsMePlaying of zero or more means a seat, so a
                    // seat at the first table (index 0) counts as playing.
                    if (TourneyStatus=="COMPLETE")
                    {
                       
                        if (IsMePlaying() >= 0)
                        {
                            if (!String.IsNullOrEmpty(MyplayingRoomName()))
                            {
                                _Messanger.Publish<JoinTourneyRoomFromLobby>(new JoinTourneyRoomFromLobby(this, MyplayingRoomName()));
                            }

                        }
                        else
                        {
                            _Messanger.Publish<JoinTourneyRoomFromLobby>(new JoinTourneyRoomFromLobby(this, ""));
                        }
                    }
                    }
            }
        }

        public mtt.MttRegistration MttReg
        {
            get
            {
                return _mttReg;
            }
            set
            {
                _mttReg = value;
                // IsReturn drives both unRegAndReg and the button label. The enable state reuses
                // the flag left by the last MttStatus update.
                unRegAndReg = value.IsReturn;

                _Messanger.Publish<ShowRegistrationMsg>(new ShowRegistrationMsg(this, value.Message, value.Code));
                _Messanger.Publish<EnableDisableRegistration>(new EnableDisableRegistration(this, enableDisableRegistrationFlag));
                _Messanger.Publish<SetRegistrationButtonLabel>(new SetRegistrationButtonLabel(this, value.IsReturn));
            }
        }

        public mtt.MttRebuyResponse MttRebuyResponse
        {
            get
            {
                return _mttRebuyResponse;
            }
            set
            {
                _mttRebuyResponse = value;
            }
        }

        public mtt.MttResponse MttResponse
        {
            get
            {
                return _mttResponse;
            }
            set
            {
                _mttResponse = value;
                // Only the message and code are forwarded. The response itself is just stored.
                _Messanger.Publish<ShowRegistrationMsg>(new ShowRegistrationMsg(this, value.Message, value.Code));
            }
        }

        public mtt.MttDisable MttDisable
        {
            get
            {
                return _mttDisable;
            }
            set
            {
                _mttDisable = value;
                // IsDisable is forwarded unchanged to the registration button.
                _Messanger.Publish<MttDisableRegButton>(new MttDisableRegButton(this, value.IsDisable));
            }
        }

        public mtt.MttTourneyLevel MttTourneyLevel
        {
            get
            {
                return _mttTourneyLevel;
            }
            set
            {
                _mttTourneyLevel = value;
            }
        }

        public string Current_State
        {
            get { return _Current_State; }
            set { SetProperty(ref _Current_State, value); }
        }

        public string TourneyFormat
        {
            get { return _TourneyFormat; }
            set { SetProperty(ref _TourneyFormat, value); }
        }


        public string TourneyName
        {
            get { return _TourneyName; }
            set { SetProperty(ref _TourneyName, value); }
        }

        public string TourneyStatus
        {
            get { return _TourneyStatus; }
            set { SetProperty(ref _TourneyStatus, value); }
        }

        public string HeaderText
        {
            get { return _HeaderText; }
            set { SetProperty(ref _HeaderText, value); }
        }


        public List<TourneyLevelPointInfo> PointsLevel
        {
            get { return _PointsLevel; }
            set { SetProperty(ref _PointsLevel, value); }
        }

        public int CurrentRank
        {
            get { return _CurrentRank; }
            set
            {
                SetProperty(ref _CurrentRank, value);
            }
        }

        public bool IsLateRegActive
        {
            get { return _IsLateRegActive; }
            set { SetProperty(ref _IsLateRegActive, value); }
        }

        public bool DisableLateReg
        {
            get { return _DisableLateReg; }
            set { SetProperty(ref _DisableLateReg, value); }
        }

        public bool IsAlreadyRegistered
        {
            get { return _IsAlreadyRegistered; }
            set { SetProperty(ref _IsAlreadyRegistered, value); }
        }

        #region Command
        public IMvxCommand SendRegistrationRequest
        {
            get
            {
                // A new command is built on each read, and its parameter is the
                // TourneyRegisterRequest passed from the view.
                return new MvxCommand<TourneyRegisterRequest>(RegisterTourneyUser);
            }
        }


        /// <summary>
        /// The flags are tested in the order IsReg, IsUnreg, IsLateReg, and only the first true one
        /// acts. A null request, or one with no flag set, sends nothing.
        /// </summary>
        private void RegisterTourneyUser(TourneyRegisterRequest obj)
        {
            if (obj == null)
            {
                return;
            }

            IPhpService _TourneyPHPRequest = new PHPService();
            // Runs before any branch, so RoomName must contain '#' or indexing [1] throws. For
            // example, "mtt#4521" yields "4521", which only the unregister PHP call uses.
            string tourneyGameId = RoomName.Split('#')[1];
            if (obj.IsReg)
            {
                List<String> request = new List<String>();
                request.Add(String.Format("true")); // Regstration true / false
                request.Add(RoomName);
                // The registration payload is "true" or "false" followed by the room name, and the
                // entry chip is passed as a separate argument.
                _smarfoxservice.SendSfsRequest("mtt.reg", request, null, null, obj.entryChip, null);

            }
            else if (obj.IsUnreg)
            {
                // Unregistering first sends "del" to the PHP service for this player and game id,
                // then sends the SmartFox request with "false".
                _TourneyPHPRequest.TourneyAction(MyPlayerId.ToString(), tourneyGameId, "del");
                //SFs call
                List<String> request = new List<String>();
                request.Add(String.Format("false")); // Regstration true / false
                request.Add(RoomName);
                _smarfoxservice.SendSfsRequest("mtt.reg", request, null, null, obj.entryChip, null);
            }
            else if (obj.IsLateReg)
            {
                //Sfs call
                List<String> request = new List<String>();
                request.Add(String.Format("true")); // Regstration true / false
                request.Add(RoomName);
                // Late registration uses its own mtt.lateReg command with the same "true" and room
                // name payload.
                _smarfoxservice.SendSfsRequest("mtt.lateReg", request, null, null, obj.entryChip, null);
            }

        }
        #endregion

        public int MyPlayerId
        {
            get
            {
                // Read from the SmartFox service on every access rather than cached.
                return _smarfoxservice.GetMyPlayerId();
            }
        }


        /// <summary>
        /// Returns the tbl of the table holding the current player. It returns an empty string when
        /// the id is not positive, the table info or its list is missing, or no table lists the
        /// player.
        /// </summary>
        private string MyplayingRoomName()
        {
            string roomName = string.Empty;

            var obj_myPlayerId = MyPlayerId;
            if (obj_myPlayerId > 0)
            {
                if (MttTableInfo != null)
                {
                    if (MttTableInfo.mttTableinto != null)
                    {
                        // The tables are copied into a typed list so they can be indexed, and Cast
                        // throws if any element is not an mtt.MttTable.
                        List<mtt.MttTable> gameRoomList = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<mtt.MttTable>(MttTableInfo.mttTableinto.mttTables));

                        int atIndex = -1;
                        atIndex = GetIndexForPlayButton(gameRoomList, obj_myPlayerId);

                        if (atIndex >= 0)
                        {
                            roomName = gameRoomList.ElementAt(atIndex).tbl;
                        }
                    }
                }
            }

            return roomName;
        }


        /// <summary>
        /// Same lookup as MyplayingRoomName, but it returns the table index: -1 when there is no
        /// seat, while 0 is a valid seat.
        /// </summary>
        private int IsMePlaying()
        {
            int atIndex = -1;
            var obj_myPlayerId = MyPlayerId;
            if (MyPlayerId > 0)
            {
                if (MttTableInfo != null)
                {
                    if (MttTableInfo.mttTableinto != null)
                    {
                        List<mtt.MttTable> gameRoomList = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<mtt.MttTable>(MttTableInfo.mttTableinto.mttTables));

                        atIndex = GetIndexForPlayButton(gameRoomList, MyPlayerId);

                    }
                }
            }

            return atIndex;
        }

        /// <summary>
        /// Each player entry is converted with Convert.ToInt64, so every entry must be numeric. The
        /// break leaves only the inner loop, so scanning continues and the last table that lists
        /// the player wins. For example, tables [["12","40"],["7"]] with id 7 return 1, and id 99
        /// returns -1.
        /// </summary>
        private int GetIndexForPlayButton(List<mtt.MttTable> gameRoomList, int playerID)
        {
            int atIndex = -1;
            for (int i = 0; i < gameRoomList.Count; i++)
            {
                for (int j = 0; j < gameRoomList[i].players.Count(); j++)
                {
                    if (playerID == Convert.ToInt64(gameRoomList[i].players.ElementAt(j)))
                    {
                        atIndex = i;
                        break;
                    }

                }
            }
            return atIndex;
        }
    }

    /// <summary>
    /// Carries the view's choice, and the handler acts on the first true flag among IsReg, IsUnreg
    /// and IsLateReg.
    /// </summary>
    public class TourneyRegisterRequest
    {
        public mtt.EntryChip entryChip { get; set; }
        public bool IsReg { get; set; }
        public bool IsUnreg { get; set; }
        public bool IsLateReg { get; set; }
    }

    /// <summary>
    /// One row of level point data for PointsLevel, with every field kept as a string.
    /// </summary>
    public class TourneyLevelPointInfo
    {
        public string Level { get; set; }
        public string Threshold { get; set; }
        public string Multiplier { get; set; }
        public string Hands { get; set; }
    }
}
