/*
 * Keeps the client-side state of one rummy table and links the game server to that table's views.
 * Player actions go out through the shared service as named requests, and most of them carry
 * RoomName. Server events come back through the public On... methods. These store a few values
 * such as GameStateKey, JokerCard or RoundId, map player ids to seat ids through Seats, and then
 * republish the event on the messenger with the room name. Seats must be current before those
 * handlers run, because a player with no occupied seat gets seat id -1. Account replies are routed
 * by pending-purpose flags that callers set before calling SendAccountRequest.
 */
using common;
using MonoRummy.Global;
using MonoRummy.Messenger;
using MonoRummy.Messenger.Gameplay;
using MonoRummy.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using mtt;
using rummy;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;

namespace MonoRummy
{
	/// <summary>
	/// Screen model for one game room. It tracks seat, hand, joker, turn, meld, sit-out and tourney
	/// state, sends player actions to the game server under the room name, and passes server events
	/// to the views through the messenger tagged with RoomName.
	/// </summary>
	public class GameFragmentViewModel : MvxViewModel
	{
		#region Variables

		/// <summary>
		/// The numbers are not consecutive, so converting between these names and integers must use
		/// a cast rather than a position. For example, DECK_PICKED casts to 20 and DROP_CARD casts
		/// to 24.
		/// </summary>
		public enum UserActions
		{
			/// <summary>
			/// Action codes exchanged with the server; the values are fixed by the protocol.
			/// </summary>
			TIMED_OUT = 9, DECK_PICKED = 20, DISCARD_PILE_PICKED = 21, CARD_DISCARD = 22, DROP_CARD = 24
		}

        /// <summary>
        /// Room configuration as sent by the server. The constructor creates an empty one. The
        /// GameRoomData setter replaces it whole and derives the game type, tourney format, chip
        /// type and rebuy flag from the new value.
        /// </summary>
        private Model.GameRoomData _GameRoomData;
		/// <summary>
		/// This field is static, so all instances share one service reference, and each constructor
		/// call overwrites it with the service it was given.
		/// </summary>
		public static ISmartfoxService _smarfoxservice;
		private string _roomName;
		private int _TimerTick;
		/// <summary>
		/// Every message published through this messenger carries the room name, so listeners can
		/// tell this table's events apart from another table's.
		/// </summary>
		private IMvxMessenger _Messanger;
		/// <summary>
		/// -1 means no seat has been chosen.
		/// </summary>
		private int _TakeSeatId = -1;
		/// <summary>
		/// This public field also backs IsSitHereVisible. Writing the field directly skips the
		/// change notification that the property setter raises through SetProperty.
		/// </summary>
		public bool _IsSitHereVisible;
		/// <summary>
		/// Current seating. The seat-mapping handlers search it by player id, and most of them also
		/// require the occupied flag.
		/// </summary>
		private List<Seat> _seats;
		private bool _IsSeatClicked;
		private List<Card> _DiscardedCardList;
		private List<Card> _HandCardsList;
		private List<List<CardItem>> _GestureCardsCollection;
		private List<float> _cardhistory;
		/// <summary>
		/// The last state key received in OnMeld, OnPickedCard or OnUserTurn. SendAction and
		/// SendMeldAction echo it back to the server.
		/// </summary>
		private int _GameStateKey;
		private StringBuilder _DealerChat;
		private bool _IsSitOut;
		private bool _AutoSitooutExpire;
		private int _CardClickCount;
		private bool _IsMyTurn;
		private bool _IsPointValueGame;
		private string _GameType;
		private string _GameVariant;
		private int _MyTurnAction;
		private int _MyPlayerId;
		private bool _IsMeTakeSeat;
		private List<CardItem> _PickedCard;
		private Card _JokerCard;
		private Card _PreviousJokerCard;
		private Card _NichluCard;
		private Card _PapluCard;
		private string _JokerStr;
		private string _PreviousJokerStr;
		private string _DiscardCardString;
		private CardItem _SelectedCard;
		private CardItem _CardTobeDiscard;
		private string _SelectedStr;
		private bool _IsCardPicked;
		private bool _IsMeldTimeOut;
		private bool _isJoinedFromReconnection;
		private List<CardItem> _GroupCardItem;
		private CardItem _DiscardCardPicked;
		private string _PickedCardStr;
		private List<Points> _ScoreBoard;
		public List<Points> Points;
		public Dictionary<int, Card> _DiscardCardhistory;
		private bool _IsDropAndGetHandCard;
		private string _GameState;
		private bool _IsPlayerGotHandCards;
		private string _ChipType;
		private bool _IsTopUpRequest;
		private bool _TopUpRequested;
		/// <summary>
		/// Backing field for ShowMinPlayerMsg. It starts true, so the property reads true until
		/// something assigns it.
		/// </summary>
		private bool ShowMinMsg = true;
		private bool _ShowMinPlayerMsg;
		private bool _StartPlaying;
		private int _ChipsInAccount;
		private bool _IsNextHandChecked;
		private int _RoundId;
		private int _TurnTime;
		private int _MeldTime;
		private int _StartTime;
		private int _DeclareTimer;
		private bool _IsSideMenuOpen;
		private Dictionary<int, string> _DroppedUsers;
		private bool _IsSitoutExpired;
		private int _TakeSeatAmount;
		/// <summary>
		/// Sit-out length, 15 by default.
		/// </summary>
		public int SitoutDuration = 15;
		private List<Seat> _SttSeats;
		private bool _IsCardPickedSitout;
		private bool _IsGameStarted;
		private bool _IsCheckBoxChecked;
		/// <summary>
		/// Maps seat id to player id for other players who are sitting out. It stays null until
		/// OnSitOutResponse records the first sit-out.
		/// </summary>
		private Dictionary<int, int> _SitoutUsers;
		/// <summary>
		/// "NONE" until room data or game info marks the room as time-based or hands-based.
		/// </summary>
		private string _TourneyFormat = "NONE";
		private bool _IsSttStarted;
		private bool _IsDeckPicked;
		private bool _IsPilePicked;
		/// <summary>
		/// Set by JoinSimilar and cleared by AccountinfoResponse when that reply takes the
		/// join-similar branch.
		/// </summary>
		private bool _isJoinSimilarAccountRequest;

		/// <summary>
		/// If client readly is already sent or not 
		/// </summary>
		public bool IsClientReadySent { get; set; }

		/// <summary>
		/// These auto-properties raise no property-changed notification, so a bound view does not
		/// see their changes unless it reads them again.
		/// </summary>
		public bool IsAutoDropChecked { get; set; }
		public bool IsMeDropped { get; set; }
		public bool IsForConcede { get; set; }
		public bool IsRematchAccept { get; set; }
		public bool IsRematchButtonAvailable { get; set; }
		public bool IsRematchPopUpVisible { get; set; }
		public int ConcedeOptionTimer { get; set; }
		public bool IsConcedeTimerRunning { get; set; }

		public bool IsSplitTimerRunning { get; set; }
		public bool IsSplitClicked { get; set; }
		public bool IsSplitPopUpVisible { get; set; }
		public int splitTime { get; set; }
		public int SplitPopUpTime { get; set; }

		public bool IsConcedeClicked { get; set; }
		public bool IsGameStartTimerComes { get; set; }
		public bool IsShowConcedeWinnerPopUp { get; set; }
		public bool IsShowSplitTimerPopUp { get; set; }
		/// <summary>
		/// AccountRequestForSplit and SplitAmount are read together in AccountinfoResponse. Set
		/// both before sending the account request that should decide a split rematch.
		/// </summary>
		public bool AccountRequestForSplit { get; set; }
		public int SplitAmount { get; set; }
		public bool AccountRequestForWinner { get; set; }
		public bool RequesterRematchAllowed { get; set; } 
		public int ConcedePopUpVisibleTimer { get; set; } 

		public List<string> GroupCard1;
		public List<string> GroupCard2;
		public List<string> GroupCard3;
		public List<string> GroupCard4;
		public List<string> GroupCard5;

		public int CardGroup1Count;
		public int CardGroup2Count;
		public int CardGroup3Count;
		public int CardGroup4Count;
		public int CardGroup5Count;
		/// <summary>
		/// String form of the current hand. OnHandCard clears this list and then replaces the
		/// reference with the list the server sent.
		/// </summary>
		public List<string> CardArray;
		private UserAction _UserAction;
		private UserTurnEntity _UserTurnEntity;
		private MeldEntity _MeldEntity;
		private Card _ShowDiscardCard;
		private DeclareInitEntity _DeclareInit;
		private string _CurrenMultiPlier;
		private string _CurrentThreshold;
		private string _NextThreshhold;
		private string _CurrentHand;
		private string _TourneyLevel;
		private string _TotalHands;
		/// <summary>
		/// Rebuilt by every OnGameInfo call, either with the level and hand counts or with only the
		/// time-based format.
		/// </summary>
		public MttTourneyHandLevel TourneylevelObj;
		public bool _IsTourneyGameEnded;
		public string _PointTimer;
		
		private bool _IsRebuy;
		private RebuyChipInfo _RebuyChipInfo;
		private bool _RequestedRebuy;
		private int _RebuySecLeft;
		public bool _IsRebuyRunning;
		public bool IsUnbindDrawable { get; set;} 
		/// <summary>
		/// Holds the response object last handed to OnRebuyChipInfo.
		/// </summary>
		public Model.RebuyAddOnEntity rebuyAddOnEntity;
		#endregion

		#region Initialization


		/// <summary>
		/// MvvmCross passes navigation parameters to Init by name. The room name set here is the
		/// one every request and every published message uses, so it must be set before any command
		/// runs.
		/// </summary>
		public void Init(string roomName)
		{
			RoomName = roomName;
		}

		public string RoomName
		{
			get { return _roomName; }
			set
			{
				SetProperty(ref _roomName, value);
			}
		}

		public bool IsSitHereVisible
		{
			get { return _IsSitHereVisible; }
			set
			{
				SetProperty(ref _IsSitHereVisible, value);
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Collections and entities are created here so handlers can add to them or read them at
		/// once. SttSeats and SitoutUsers are left null and are created on first use.
		/// </summary>
		public GameFragmentViewModel(ISmartfoxService smartfoxservice, IMvxMessenger Messanger)
		{
			_smarfoxservice = smartfoxservice;
			_Messanger = Messanger;
			_GameRoomData = new Model.GameRoomData();
			_seats = new List<Seat>();
			_DiscardedCardList = new List<Card>();
			_GestureCardsCollection = new List<List<CardItem>>();
			_cardhistory = new List<float>();
			_HandCardsList = new List<Card>();
			_PickedCard = new List<CardItem>();
			_DealerChat = new StringBuilder();
			_GroupCardItem = new List<CardItem>();
			_ScoreBoard = new List<Points>();
			_DiscardCardhistory = new Dictionary<int, Card>();
			_UserAction = new UserAction();
			_UserTurnEntity = new UserTurnEntity();
			_MeldEntity = new MeldEntity();
			_DeclareInit = new DeclareInitEntity();
			_DroppedUsers = new Dictionary<int, string>();
			GroupCard1 = new List<string>();
			GroupCard2 = new List<string>();
			GroupCard3 = new List<string>();
			GroupCard4 = new List<string>();
			GroupCard5 = new List<string>();
			CardArray = new List<string>();
		}

		#endregion

		#region "Properties"

		/// <summary>
		/// Sent as the first argument of game.takeseat. Keep it at -1 until the player picks a
		/// seat.
		/// </summary>
		public int TakeSeatId
		{
			get { return _TakeSeatId; }
			set { SetProperty(ref _TakeSeatId, value); }

		}

		public bool IsSeatClicked
		{
			get { return _IsSeatClicked; }
			set
			{
				SetProperty(ref _IsSeatClicked, value);
			}
		}

		public int TimerTick
		{
			get { return _TimerTick; }
			set
			{
				SetProperty(ref _TimerTick, value);
			}
		}

		public List<Seat> Seats
		{
			get { return _seats; }
			set
			{
				SetProperty(ref _seats, value);
			}
		}


		public List<Card> DiscardedCards
		{
			get { return _DiscardedCardList; }
			set
			{
				SetProperty(ref _DiscardedCardList, value);
			}
		}

		public List<Card> HandCards
		{
			get { return _HandCardsList; }
			set
			{
				SetProperty(ref _HandCardsList, value);
			}
		}

		public List<List<CardItem>> GestureCardsCollection
		{
			get { return _GestureCardsCollection; }
			set
			{
				SetProperty(ref _GestureCardsCollection, value);
			}
		}
		public List<float> Cardhistory
		{
			get { return _cardhistory; }
			set
			{
				SetProperty(ref _cardhistory, value);
			}
		}

		/// <summary>
		/// The log line runs once before and once after SetProperty, so the log shows the old key
		/// followed by the new one.
		/// </summary>
		public int GameStateKey
		{
			get { return _GameStateKey; }
			set
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "GAMESTATEKEY " + GameStateKey);
				SetProperty(ref _GameStateKey, value);
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "GAMESTATEKEY " + GameStateKey);
			}
		}

		public StringBuilder DealerChat
		{
			get { return _DealerChat; }
			set
			{
				SetProperty(ref _DealerChat, value);
			}
		}

		public bool IsSitOut
		{
			get { return _IsSitOut; }
			set
			{
				SetProperty(ref _IsSitOut, value);
			}

		}

		public bool AutoSitOutExpire
		{
			get { return _AutoSitooutExpire; }
			set
			{
				SetProperty(ref _AutoSitooutExpire, value);
			}

		}

		public int CardClickCount
		{
			get { return _CardClickCount; }
			set
			{
				SetProperty(ref _CardClickCount, value);
			}
		}

		public bool IsMyTurn
		{
			get { return _IsMyTurn; }
			set
			{
				SetProperty(ref _IsMyTurn, value);
			}
		}

		public int MyPlayerId
		{
			get { return _MyPlayerId; }
			set
			{
				SetProperty(ref _MyPlayerId, value = _smarfoxservice.GetMyPlayerId());
			}
		}

		public bool IsMeTakeSeat
		{
			get { return _IsMeTakeSeat; }
			set
			{
				SetProperty(ref _IsMeTakeSeat, value);
			}
		}

		public List<CardItem> PickedCard
		{
			get { return _PickedCard; }
			set
			{
				SetProperty(ref _PickedCard, value);
			}
		}

		/// <summary>
		/// Set by OnCutJoker and by OnGameInfo. OnPoints copies it to PreviousJokerCard before a
		/// new round replaces it.
		/// </summary>
		public Card JokerCard
		{
			get { return _JokerCard; }
			set
			{
				SetProperty(ref _JokerCard, value);
			}
		}

        public Card PreviousJokerCard
        {
            get { return _PreviousJokerCard; }
            set
            {
                SetProperty(ref _PreviousJokerCard, value);
            }
        }
		public Card NichluCard
		{
			get { return _NichluCard; }
			set
			{
				SetProperty(ref _NichluCard, value);
			}
		}

		public Card PapluCard
		{
			get { return _PapluCard; }
			set
			{
				SetProperty(ref _PapluCard, value);
			}
		}

		public string DiscardCardString
		{
			get { return _DiscardCardString; }
			set
			{
				SetProperty(ref _DiscardCardString, value);
			}
		}

		public bool IsPointValueGame
		{
			get { return _IsPointValueGame; }
			set
			{
				SetProperty(ref _IsPointValueGame, value);
			}
		}

		public string GameType
		{
			get { return _GameType; }
			set
			{
				SetProperty(ref _GameType, value);
			}
		}

		public string GameVariant
		{
			get { return _GameVariant; }
			set
			{
				SetProperty(ref _GameVariant, value);
			}
		}

		public int MyTurnAction
		{
			get { return _MyTurnAction; }
			set
			{
				SetProperty(ref _MyTurnAction, value);
			}
		}

		public string JokerStr
		{
			get { return _JokerStr; }
			set
			{
				SetProperty(ref _JokerStr, value);
			}
		}
        public string PreviousJokerStr
        {
            get { return _PreviousJokerStr; }
            set
            {
                SetProperty(ref _PreviousJokerStr, value);
            }
        }
		public CardItem SelectedCard
		{
			get { return _SelectedCard; }
			set
			{
				SetProperty(ref _SelectedCard, value);
			}
		}

		public CardItem CardToBeDiscard
		{
			get { return _CardTobeDiscard; }
			set
			{
				SetProperty(ref _CardTobeDiscard, value);
			}
		}

		public string SelectedStr
		{
			get { return _SelectedStr; }
			set
			{
				SetProperty(ref _SelectedStr, value);
			}
		}

		public bool IsCardPicked
		{
			get { return _IsCardPicked; }
			set
			{
				SetProperty(ref _IsCardPicked, value);
			}
		}

		public bool IsMeldTimeOut
		{
			get { return _IsMeldTimeOut; }
			set
			{
				SetProperty(ref _IsMeldTimeOut, value);
			}
		}

		/// <summary>
		/// This property and the next few assign their fields directly, so bound views get no
		/// change notification when they are set.
		/// </summary>
		public List<CardItem> GroupCardItem
		{
			get { return _GroupCardItem; }
			set
			{
				_GroupCardItem = value;
			}
		}

		public CardItem DiscardCardPicked
		{
			get { return _DiscardCardPicked; }
			set
			{
				_DiscardCardPicked = value;
			}
		}

		public string PickedCardStr
		{
			get { return _PickedCardStr; }
			set
			{
				_PickedCardStr = value;
			}
		}

		/// <summary>
		/// Replaced with the server's list each time OnPoints runs.
		/// </summary>
		public List<Points> ScroeBoard
		{
			get { return _ScoreBoard; }
			set
			{
				_ScoreBoard = value;
			}
		}

		/// <summary>
		/// Read and cleared by OnGameInfo. While it is true, the next game info that carries hand
		/// cards is handled as a reconnection and triggers an asset refresh.
		/// </summary>
		public bool IsJoinedFromReconnection
		{
			get { return _isJoinedFromReconnection; }
			set
			{
				SetProperty(ref _isJoinedFromReconnection, value);
			}
		}

		public bool IsDropAndGetHandCard
		{
			get { return _IsDropAndGetHandCard; }
			set
			{
				SetProperty(ref _IsDropAndGetHandCard, value);
			}
		}

		/// <summary>
		/// Holds the upper-cased state from the latest game info that had a non-empty state.
		/// </summary>
		public string GameState
		{
			get { return _GameState; }
			set
			{
				SetProperty(ref _GameState, value);
			}
		}

		public bool IsPlayerGotHandCards
		{
			get { return _IsPlayerGotHandCards; }
			set
			{
				SetProperty(ref _IsPlayerGotHandCards, value);
			}
		}

		public string ChipType
		{
			get { return _ChipType; }
			set
			{
				SetProperty(ref _ChipType, value);
			}
		}

		public bool IsNextHandChecked
		{
			get { return _IsNextHandChecked; }
			set
			{
				SetProperty(ref _IsNextHandChecked, value);
			}
		}

		/// <summary>
		/// Set by OnGameInfo while a round is running and by OnGameStarted.
		/// </summary>
		public int RoundId
		{
			get { return _RoundId; }
			set
			{
				SetProperty(ref _RoundId, value);
			}
		}
		public bool IsCheckBoxChecked
		{

			get { return _IsCheckBoxChecked; }
			set
			{
				SetProperty(ref _IsCheckBoxChecked, value);
			}

		}
		public int TurnTime
		{
			get { return _TurnTime; }
			set
			{
				SetProperty(ref _TurnTime, value);
			}
		}
		public int MeldTime
		{
			get { return _MeldTime; }
			set
			{
				SetProperty(ref _MeldTime, value);
			}
		}
		/// <summary>
		/// Countdown value copied from game info whenever its game timer is not -1.
		/// </summary>
		public int StartTime
		{
			get { return _StartTime; }
			set
			{
				SetProperty(ref _StartTime, value);
			}
		}
		public int DeclareTime
		{
			get { return _DeclareTimer; }
			set
			{
				SetProperty(ref _DeclareTimer, value);
			}
		}
		public bool IsSitoutExpired
		{
			get { return _IsSitoutExpired; }
			set
			{
				SetProperty(ref _IsSitoutExpired, value);
			}
		}
		public string PointTimer
		{
			get { return _PointTimer; }
			set
			{
				SetProperty(ref _PointTimer, value);
			}
		}
		public bool IsDeckPicked
		{
			get { return _IsDeckPicked; }
			set
			{
				_IsDeckPicked = value;
			}
		}
		public bool IsPilePicked
		{
			get { return _IsPilePicked; }
			set
			{
				_IsPilePicked = value;
			}
		}
		#region Json Parsing Objects
		public Model.GameRoomData GameRoomData
		{
			get { return _GameRoomData; }
			set
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "GAmeRoomData ");
				_GameRoomData = value;
				// The notification is raised before the derived properties are updated, so a
				// listener reacting to GameRoomData still sees the previous GameType, ChipType and
				// TourneyFormat.
				RaisePropertyChanged(() => GameRoomData);
				// A null value only raises the notification, and every derived value keeps what it
				// held before.
				if (_GameRoomData != null)
				{
					IsGameStartTimerComes = false;
					// The points variant is compared upper-cased against "13CARD_VALUE" and
					// "21CARD". IsPointValueGame is only ever set to true here and is never reset.
					if (_GameRoomData.PointsVariant.ToUpper() == "13CARD_VALUE" || _GameRoomData.PointsVariant.ToUpper() == "21CARD")
					{
						IsPointValueGame = true;
					}
					GameType = _GameRoomData.GameType;
					// Both "HANDSTOURNEY" and "HANDS TOURNEY" are treated as a hands-based
					// tourney. GameType is then rewritten to "TOURNEY" so later checks see one
					// type name.
					if (_GameRoomData.GameType.Trim().ToUpper() == "TOURNEY")
					{
						TourneyFormat = "TIME_BASED";
					}
					else if (GameType.Trim().ToUpper() == "HANDSTOURNEY" || GameType.Trim().ToUpper() == "HANDS TOURNEY")
					{
						TourneyFormat = "HANDS_BASED";
						GameType = "TOURNEY";
					}
					ChipType = _GameRoomData.ChipType;
					IsRebuy = _GameRoomData.IsRebuy;
					// Analytics properties for this room. The open-games count is added only when
					// the global list exists.
					Dictionary<string, string> properties = new Dictionary<string, string>();
					properties.Add("Room_Data", _GameRoomData.RoomName);
					properties.Add("Game_type", GameType);
					if (GlobalApp.Current.OpenGames != null)
					{
						properties.Add("Open_Games", GlobalApp.Current.OpenGames.Count.ToString());
					}
					App.Logger.RegisterFirebaseEvent("GameRoom_Data", properties);
				}
			}
		}
		public UserAction UserAction
		{
			get { return _UserAction; }
			set
			{
				SetProperty(ref _UserAction, value);
			}
		}
		public UserTurnEntity UserTurn
		{
			get { return _UserTurnEntity; }
			set
			{
				SetProperty(ref _UserTurnEntity, value);
			}
		}
		public MeldEntity MeldEntity
		{
			get { return _MeldEntity; }
			set
			{
				SetProperty(ref _MeldEntity, value);
			}
		}

		public Card ShowDiscardCard
		{
			get { return _ShowDiscardCard; }
			set
			{
				SetProperty(ref _ShowDiscardCard, value);
			}
		}
		#endregion

		/// <summary>
		/// Only the room name is sent, so the server must work out the seat from the sender. An
		/// analytics event is then logged with the room and game type.
		/// </summary>
		public void SendLeaveSeat()
		{
			App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "SEndLeaveSEAT ");
			List<string> arguments = new List<string>();
			arguments.Add(RoomName);
			_smarfoxservice.SendSfsRequest("game.leaveseat", arguments, null, null, null, null);
			Dictionary<string, string> properties = new Dictionary<string, string>();
			properties.Add("Leave_Seat", RoomName);
			properties.Add("Game_type", GameType);
			App.Logger.RegisterFirebaseEvent("Leave_Seat", properties);
		}

		public bool IsTopUpRequest
		{
			get { return _IsTopUpRequest; }
			set
			{
				SetProperty(ref _IsTopUpRequest, value);
			}
		}

		public bool TopUpRequested
		{
			get { return _TopUpRequested; }
			set
			{
				SetProperty(ref _TopUpRequested, value);
			}
		}

		/// <summary>
		/// Reads and writes ShowMinMsg rather than _ShowMinPlayerMsg, and raises no change
		/// notification.
		/// </summary>
		public bool ShowMinPlayerMsg
		{
			get
			{
				return ShowMinMsg;
			}
			set
			{
				ShowMinMsg = value;
			}
		}

		public bool StartPlaying
		{
			get { return _StartPlaying; }
			set
			{
				_StartPlaying = value;
			}
		}

		public int ChipsInAccount
		{
			get { return _ChipsInAccount; }
			set
			{
				_ChipsInAccount = value;
			}
		}

		public bool IsSideMenuOpen
		{
			get { return _IsSideMenuOpen; }
			set
			{
				SetProperty(ref _IsSideMenuOpen, value);
			}
		}

		public int TakeSeatAmount
		{
			get { return _TakeSeatAmount; }
			set
			{
				SetProperty(ref _TakeSeatAmount, value);
			}
		}

		public bool IsCardPickedSitout
		{
			get { return _IsCardPickedSitout; }
			set
			{
				SetProperty(ref _IsCardPickedSitout, value);
			}
		}

		public Dictionary<int, string> DroppedUsers
		{
			get { return _DroppedUsers; }
			set
			{
				SetProperty(ref _DroppedUsers, value);
			}
		}
		public List<Seat> SttSeats
		{
			get { return _SttSeats; }
			set
			{
				SetProperty(ref _SttSeats, value);
			}
		}
		public bool IsGameStarted
		{
			get { return _IsGameStarted; }
			set
			{
				SetProperty(ref _IsGameStarted, value);
			}
		}
		public Dictionary<int, int> SitoutUsers
		{
			get { return _SitoutUsers; }
			set
			{
				SetProperty(ref _SitoutUsers, value);
			}
		}
		public bool IsSttStarted
		{
			get { return _IsSttStarted; }
			set
			{
				SetProperty(ref _IsSttStarted, value);
			}
		}
		public DeclareInitEntity DeclareInit
		{
			get { return _DeclareInit; }
			set
			{
				SetProperty(ref _DeclareInit, value);
			}
		}

		public string TourneyFormat
		{
			get { return _TourneyFormat; }
			set
			{
				SetProperty(ref _TourneyFormat, value);
			}
		}

		public string CurrenMultiPlier
		{
			get { return _CurrenMultiPlier; }
			set
			{
				SetProperty(ref _CurrenMultiPlier, value);
			}
		}

		public string CurrenThreshhold
		{
			get { return _CurrentThreshold; }
			set
			{
				SetProperty(ref _CurrentThreshold, value);
			}
		}
		public string NextThreshhold
		{
			get { return _NextThreshhold; }
			set
			{
				SetProperty(ref _NextThreshhold, value);
			}
		}

		public string CurrentHand
		{
			get { return _CurrentHand; }
			set
			{
				SetProperty(ref _CurrentHand, value);
			}
		}
		public string TourneyLevel
		{
			get { return _TourneyLevel; }
			set
			{
				SetProperty(ref _TourneyLevel, value);
			}
		}
		public string TotalHands
		{
			get { return _TotalHands; }
			set
			{
				SetProperty(ref _TotalHands, value);
			}
		}
		

		public bool IsTourneyGameEnded
		{
			get { return _IsTourneyGameEnded; }
			set
			{
				SetProperty(ref _IsTourneyGameEnded, value);
			}
		}

		public bool IsRebuy
		{
			get { return _IsRebuy; }
			set
			{
				_IsRebuy = value;
			}
		}

		public bool IsRebuyRunning
		{
			get { return _IsRebuyRunning; }
			set {
				_IsRebuyRunning = value;
			}
		}
		public RebuyChipInfo RebuyAddOnChipInfo
		{
			get { return _RebuyChipInfo; }
			set { _RebuyChipInfo = value; }
		}

		public bool RequestedRebuy
		{
			get { return _RequestedRebuy; }
			set { _RequestedRebuy = value; }
		}

		public int RebuySecLeft
		{
			get { return _RebuySecLeft; }
			set { _RebuySecLeft = value; }
		}

		#endregion

		#region ICommand

		/// <summary>
		/// Each read of a command property here builds a new MvxCommand, so two bindings of one
		/// property get two distinct command objects.
		/// </summary>
		public ICommand GoToLobby
		{
			get
			{
				return new MvxCommand(() =>
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "GOTOLOBBY ");
					// Navigation comes first, then an account request with no arguments so the
					// lobby gets a fresh balance.
					ShowViewModel<LobbyViewModel>();
					List<string> arguments = new List<string>();
					_smarfoxservice.SendSfsRequest("game.account", arguments, null, null, null, null);
				});
			}
		}

		public ICommand SendClientReady
		{
			get
			{
				return new MvxCommand(() =>
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "SENDCLIENTREADY ");
					List<string> arguments = new List<string>();
					arguments.Add(RoomName);
					arguments.Add("false");
					arguments.Add(App.Logger.GetAppVersion());
					_smarfoxservice.SendSfsRequest("game.clientready", arguments, null, null, null, null);
					// The "false" argument sits between the room name and the app version, and
					// that position is part of the request.
					IsClientReadySent = true;
				});
			}
		}

		public ICommand ExitRoomCommand
		{
			get
			{
				return new MvxCommand(() => {
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "EXitRoomCommand ");
					List<string> arguments = new List<string>();
					arguments.Add(RoomName);
					_smarfoxservice.SendSfsRequest("game.leaveRoomReq", arguments, null, null, null, null);
					Dictionary<string, string> properties = new Dictionary<string, string>();
					properties.Add("RoomExit_User", RoomName);
					properties.Add("Game_type", GameType);
					App.Logger.RegisterFirebaseEvent("Exit_Room", properties);

				});
			}
		}

		/// <summary>
		/// Close comes from MvxViewModel and asks the presenter to remove this view model's view.
		/// </summary>
		public ICommand CloseGameFragmentViewModel
		{
			get
			{
				return new MvxCommand(() =>
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "CloseGameFragmentViewModel ");
					Close(this);
				});
			}
		}

		/// <summary>
		/// The outcome is decided later in AccountinfoResponse. With a low balance it shows a
		/// cashier pop-up, and otherwise it shows a room-join confirmation.
		/// </summary>
		public void JoinSimilar()
		{
			// At most three open games are allowed. With three or more, join similar does nothing.
			if (GlobalApp.Current.OpenGames.Count < 3)
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "JoinSimilar ");
				_isJoinSimilarAccountRequest = true;
				SendAccountRequest();
			}
		}

		public ICommand ShowMenu
		{
			get
			{
				return new MvxCommand(() =>
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "ShowMenu ");
					_Messanger.Publish(new Messenger.ShowMenuPopUp(this, true, RoomName));
				});
			}
		}

		public ICommand ShowBuyInPopUp
		{
			get
			{
				return new MvxCommand(() =>
				{
				});
			}
		}

		public ICommand ClearPopUps
		{
			get
			{
				return new MvxCommand(() =>
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "ClearpopUps ");
					_Messanger.Publish(new Messenger.ClearPopUps(this, RoomName));
				});
			}
		}

		/// <summary>
		/// The integer command parameter is passed straight through as the top-up amount.
		/// </summary>
		public ICommand TopUpRequest
		{
			get
			{
				return new MvxCommand<int>(SendTopUpRequest);
			}
		}

		/// <summary>
		/// The arguments are the sit-out and expired flags as "True" or "False" text, then the room
		/// name. Callers set IsSitOut and IsSitoutExpired first, as OnPlayerTimedOut does.
		/// </summary>
		public ICommand SendSitout
		{
			get
			{
				return new MvxCommand(() =>
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "SEndSitout ");
					List<string> arguments = new List<string>();
					arguments.Add(IsSitOut.ToString());
					arguments.Add(IsSitoutExpired.ToString());
					arguments.Add(RoomName);
					_smarfoxservice.SendSfsRequest("game.sittingOut", arguments, null, null, null, null);
				});
			}
		}


		public ICommand ShowGameInfo
		{
			get
			{
				return new MvxCommand(() =>
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "ShowGameINfo ");
					_Messanger.Publish(new Messenger.ShowGameInfo(this, true, RoomName));
				});
			}
		}

		/// <summary>
		/// The reply arrives at AccountinfoResponse, and the branch taken there depends on which
		/// pending flag was set before this call.
		/// </summary>
		public void SendAccountRequest(bool IsForLobby = false)
		{
			List<string> arguments = new List<string>();
			// Lobby account requests send no arguments. Table requests send the chip type and then
			// the room name, in that order.
			if (!IsForLobby)
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "SENdAccountRequest ");

				arguments.Add(GameRoomData.ChipType);
				arguments.Add(GameRoomData.RoomName);
			}
			_smarfoxservice.SendSfsRequest("game.account", arguments, null, null, null, null);
		}

		/// <summary>
		/// The arguments are seat id, amount, "false" and the room name. For example, with
		/// TakeSeatId 3, TakeSeatAmount 0 and BuyInLow 500, the list sent is 3, 500, false and the
		/// room name.
		/// </summary>
		public void SendTakeSeat()
		{
			App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "SEndTakeSEAT ");
			List<string> arguments = new List<string>();
			arguments.Add(TakeSeatId.ToString());
			// A positive TakeSeatAmount sends a chosen buy-in. Zero or less falls back to the
			// room's minimum buy-in. The amount is reset after each request so a later seat
			// request does not reuse it.
			if (TakeSeatAmount > 0)
			{
				arguments.Add(Convert.ToString(TakeSeatAmount));
			}
			else
			{
				arguments.Add(Convert.ToString(GameRoomData.BuyInLow));
			}
			arguments.Add("false");
			arguments.Add(RoomName);
			_smarfoxservice.SendSfsRequest("game.takeseat", arguments, null, null, null, null);
			TakeSeatAmount = 0;
		}

		/// <summary>
		/// The arguments are the amount and then the room name.
		/// </summary>
		public void SendTopUpRequest(int amount)
		{
			App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "SendTopUpRequest ");
			// TopUpRequested marks a top-up as sent, and IsTopUpRequest is cleared so the next
			// account response does not open the buy-in pop-up again.
			TopUpRequested = true;
			List<string> arguments = new List<string>();
			arguments.Add(Convert.ToString(amount));
			arguments.Add(RoomName);
			_smarfoxservice.SendSfsRequest("game.buyinTopup", arguments, null, null, null, null);
			IsTopUpRequest = false;
		}

		public ICommand SendUserJoinedListRequest
		{
			get
			{
				return new MvxCommand(() =>
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "SendUserJoinedListRequest ");
					// This request passes no arguments, so it is not tied to the room name.
					_smarfoxservice.SendSfsRequest("game.userJoinedList", null, null, null, null, null);
				});
			}
		}

		public ICommand ShowTourneyFromGameLobby
		{
			get
			{
				return new MvxCommand(() =>
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "ShowTourneyFromGameLobby ");
					// The room config id and the room object are both looked up from the service
					// by this table's room name.
					_Messanger.Publish(new Messenger.ShowTourneyLobbyFromGame(this, _smarfoxservice.RoomConfigId(RoomName), _smarfoxservice.SfsRoom(RoomName)));
				});
			}
		}
		public ICommand ShowCashierFromGameArea
		{
			get
			{
				return new MvxCommand(() =>
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "ShowCashierFromGameARea ");
					_Messanger.Publish(new Messenger.MenuClick(this, "Cashier"));
				});
			}
		}

		public ICommand ShowAccountFromGameArea
		{
			get
			{
				return new MvxCommand(() =>
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "ShowAccountFromGameArea ");
					_Messanger.Publish(new Messenger.MenuClick(this, "Account"));
				});
			}
		}

		public ICommand SendRebuyRequest
		{
			get
			{
				// The RebuyPreRequest command parameter goes to RequestRebuy, which passes it to
				// the service as the last request argument.
				return new MvxCommand<RebuyPreRequest>(RequestRebuy);
			}
		}

		private void RequestRebuy(RebuyPreRequest obj)
		{
			// A null rebuy request is ignored and sends nothing.
			if (obj != null)
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "RebuyRequest ");
				RequestedRebuy = true;
				List<string> arguments = new List<string>();
				arguments.Add(RoomName);
				_smarfoxservice.SendSfsRequest("game.rebuy", arguments, null, null, null, obj);
			}
		}

		/// <summary>
		/// Both fields end up holding the response's own objects, so the stored chip info and
		/// entity are the ones the published message carries.
		/// </summary>
		public void OnRebuyChipInfo(Model.RebuyAddOnEntity rebuyChipInfo)
		{
			App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnRebuyChipInfo ");
			RebuyAddOnChipInfo = new RebuyChipInfo();
			RebuyAddOnChipInfo = rebuyChipInfo.entryChipInfo;
			rebuyAddOnEntity = new Model.RebuyAddOnEntity();
			rebuyAddOnEntity = rebuyChipInfo;
			_Messanger.Publish(new Messenger.RebuyChipInfoResponse(this, rebuyChipInfo, RoomName));
		}

		/// <summary>
		/// Forwards the top-up reply to the views. A failure while publishing is reported and not
		/// rethrown.
		/// </summary>
		public void OnTopResponse(Model.rummy.TopUpResponseEntity topUpResponse)
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "ONtopUpreponse ");
				_Messanger.Publish(new Messenger.OnTopupResponse(this, RoomName, topUpResponse));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnTopUpReponse");
			}
		}

		public void SeatInfoResponse(List<Seat> seats)
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "SeatInfoResponse ");
				// Seat ownership is read from the Seats property, not from the seats argument.
				// Seats must already hold the new list before this is called, or the old seating
				// is used.
				IsMeTakeSeat = Seats.Exists(x => x._playerId == MyPlayerId && x._occupied == true);
				// If the server offers this player a rebuy on their seat, rebuy chip info is
				// requested at once.
				if (IsMeTakeSeat && Seats.Find(x => x._playerId == MyPlayerId && x._occupied == true)._isRebuyOffered)
				{
					// The Find above uses the same test that set IsMeTakeSeat, so it returns a
					// seat whenever that flag is true. Executing the freshly built command sends
					// game.rebuyChipInfo at once.
					SendRebuyChipInfo.Execute(null);
				}
				// Only these game types snapshot the starting seats. The snapshot is taken once,
				// on the first seat info after the game starts, and IsSttStarted keeps it from
				// being taken again.
				if(GameType.ToUpper() == "101" || GameType.ToUpper() == "201" ||GameType.ToUpper() == "DEALSRUMMY" || GameType.ToUpper() == "BESTOFTHREE" )
				{
					if (!IsSttStarted  && IsGameStarted)
					{
						// SttSeats stays null until this point. Once created, it is not rebuilt or
						// cleared anywhere in this class.
						if (SttSeats == null)
						{
							SttSeats = new List<Seat>();
							foreach (Seat seat in Seats)
							{
								SttSeats.Add(seat);
							}
							IsSttStarted = true;
						}
					}
				}
				// The views receive the argument list, not Seats.
				_Messanger.Publish(new Messenger.OnSeatInfo(this, RoomName, seats));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnSeatInfoResponse");
			}
		}

		public ICommand SendRebuyChipInfo
		{
			get
			{
				return new MvxCommand(() =>
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "SendRebuyChipInfo ");
					List<string> arguments = new List<string>();
					arguments.Add(RoomName);
					_smarfoxservice.SendSfsRequest("game.rebuyChipInfo", arguments, null, null, null, null);
				});
			}
		}

		/// <summary>
		/// Takes the account reply, chooses the balance that matches the room's chip type, and then
		/// acts on at most one pending purpose. Every failure is reported and not rethrown.
		/// </summary>
		public void AccountinfoResponse(AccountEntity _account)
		{
			try
			{
				// Account responses are ignored while the lobby view is showing, so lobby balance
				// checks do not start table pop-ups.
				if (!GlobalApp.Current.IsLobbyView)
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "AccountInfoResponse ");
					// The real chip balance is the default. It is replaced by the dummy, real or
					// general chip count according to the room's chip type, compared without
					// regard to case.
					ChipsInAccount = (int)_account.RealChips;
					if (GameRoomData.ChipType.ToUpper() == "PRACTICE" || GameRoomData.ChipType.ToUpper() == "DUMMY")
					{
						ChipsInAccount = (int)_account.DummyChips;
					}
					else if (GameRoomData.ChipType.ToUpper() == "REAL")
					{
						ChipsInAccount = (int)_account.RealChips;
					}
					else {
						ChipsInAccount = (int)_account.Chips;
					}

					// Only one pending account purpose is handled per response, in this order:
					// winner, split, concede, join similar, seat click, top-up, then start
					// playing. Each flag is cleared after use except IsTopUpRequest and
					// StartPlaying.
					if (AccountRequestForWinner)
					{
						// A zero or negative balance and a balance below the minimum buy-in both
						// publish false. For example, 300 chips against BuyInLow 500 publishes
						// false, and 600 publishes true.
						if (ChipsInAccount > 0)
						{
							if (ChipsInAccount >= GameRoomData.BuyInLow)
							{
								_Messanger.Publish(new Messenger.ShowWinnerAccountMessage(this, true, RoomName));
							} else
							{
								_Messanger.Publish(new Messenger.ShowWinnerAccountMessage(this, false, RoomName));
							}
						}
						else
						{
							_Messanger.Publish(new Messenger.ShowWinnerAccountMessage(this, false, RoomName));
						}
						AccountRequestForWinner = false;
					}
					else if (AccountRequestForSplit)
					{
						// Rematch after a split is refused when the balance plus the split amount
						// is zero or less, or below the minimum buy-in. For example, 40 chips plus
						// a split of 50 is 90; with BuyInLow 100 the value true is published.
						if ((ChipsInAccount + SplitAmount <= 0) || (ChipsInAccount + SplitAmount < GameRoomData.BuyInLow))
						{
							_Messanger.Publish(new Messenger.SendAcceptRematchRequest(this, RoomName, true));
						}
						else
						{
							_Messanger.Publish(new Messenger.SendAcceptRematchRequest(this, RoomName, false));
						}
						AccountRequestForSplit = false;
					}
					else if (IsForConcede)
					{
						// A concede goes to the server only when the balance covers the minimum
						// buy-in. Otherwise an account message is shown and nothing is sent.
						if (ChipsInAccount <= 0 || ChipsInAccount<GameRoomData.BuyInLow)
						{
							// With a low balance the flag is still cleared, so the next account
							// reply does not retry the concede.
							_Messanger.Publish(new Messenger.ShowConcedeAccountMessage(this, true, RoomName));
							IsForConcede = false;
						}
						else
						{
							// SendConcedeCommand sends game.concede with the room name. IsMyTurn
							// is then cleared locally without waiting for the server.
							SendConcedeCommand.Execute(null);
							IsForConcede = false;
							IsMyTurn = false;
						}
					}
					else if (_isJoinSimilarAccountRequest)
					{
						_isJoinSimilarAccountRequest = false;
						// The flag is cleared before the balance check. A pop-up appears only for
						// practice, dummy or real chips, and other chip types show nothing when
						// the balance is low.
						if (ChipsInAccount <= 0 || ChipsInAccount < GameRoomData.BuyInLow)
						{
							if (GameRoomData.ChipType.ToUpper() == "PRACTICE" || GameRoomData.ChipType.ToUpper() == "DUMMY")
							{
								_Messanger.Publish(new Messenger.ShowCashierpopup(this, RoomName, "PRACTICE"));
							}
							else if (GameRoomData.ChipType.ToUpper() == "REAL")
							{
								_Messanger.Publish(new Messenger.ShowCashierpopup(this, RoomName, "REAL"));
							}
						}
						else 
						{

							_Messanger.Publish(new Messenger.ShowRoomJoinConfirmation(this, RoomName));
						}
					}
					else if (IsSeatClicked)
					{
						// No balance check is made here. The seat request goes out with
						// TakeSeatAmount or with the room minimum.
						SendTakeSeat();
						IsSeatClicked = false;
					}
					else if (IsTopUpRequest)
					{
						// IsTopUpRequest is not cleared here. SendTopUpRequest clears it once the
						// top-up is sent.
						_Messanger.Publish(new Messenger.ShowBuyInPopUp(this, true, RoomName));
					}
					else if (StartPlaying && IsMeTakeSeat == false && GameRoomData.GameType == "POINTS")
					{
						// This branch runs only for points games where the player has no seat yet.
						// GameType is compared exactly with "POINTS", without upper-casing, unlike
						// the other checks here.
						if (ChipsInAccount <= 0 || ChipsInAccount<GameRoomData.BuyInLow)
						{
							if (GameRoomData.ChipType.ToUpper() == "PRACTICE" || GameRoomData.ChipType.ToUpper() == "DUMMY")
							{
								_Messanger.Publish(new Messenger.ShowCashierpopup(this, RoomName, "PRACTICE"));
							}
							else if (GameRoomData.ChipType.ToUpper() == "REAL")
							{
								_Messanger.Publish(new Messenger.ShowCashierpopup(this, RoomName, "REAL"));
							}
						}else{
						
						_Messanger.Publish(new Messenger.ShowBuyInPopUp(this, true, RoomName));
						}

					}

				}
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel AccountInfoReponse");
			}
		}

		/// <summary>
		/// The arguments are "0", "false", the room name, "Game", and the new-opponent flag as
		/// "True" or "False".
		/// </summary>
		public void SendJoinRoomRequest(bool IsNewOpponent = false)
		{
			App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "SEndJoinRoomRequest ");
			// With three or more open games no join request is sent, and a max-room pop-up is
			// shown instead. The "OPPONENT" tag marks a request for a new opponent.
			if (GlobalApp.Current.OpenGames.Count < 3)
			{
				List<string> arguments = new List<string>();
				arguments.Add("0");
				arguments.Add("false");
				arguments.Add(RoomName);
				arguments.Add("Game");
				arguments.Add(IsNewOpponent.ToString());
				_smarfoxservice.SendSfsRequest("game.joinRoom", arguments, null, null, null, null);
			}
			else {
				if (IsNewOpponent)
				{
					_Messanger.Publish(new Messenger.ShowMaxRoomPopupGameArea(this, RoomName, "OPPONENT"));
				} else {
					_Messanger.Publish(new Messenger.ShowMaxRoomPopupGameArea(this, RoomName,""));
				}
			}

		}

		/// <summary>
		/// Also called by OnGameInfo with a timer built from the game info, so live start timers
		/// and replayed ones reach the views the same way.
		/// </summary>
		public void OnGameStartTimer(GameStartTimer _gameStartTimer)
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnGameStartTimer ");
				_Messanger.Publish(new Messenger.Gameplay.OnGameStartTimer(this, RoomName, _gameStartTimer));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnGameStartTimer");
			}
		}

		public void OnHandCard(List<Card> handCards, List<string> cardArray, string isFRom = "")
		{
			try
			{
                
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnhandCards IsFrom "+ isFRom);
				// Clearing empties the old list object before the reference is replaced, so any
				// other holder of that old list sees it empty.
				CardArray.Clear();
				CardArray = cardArray;				
				_Messanger.Publish(new Messenger.Gameplay.OnHandcard(this, RoomName, handCards, cardArray, isFRom));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnHandCard");
			}

		}

		/// <summary>
		/// Only the card is stored here. JokerStr is set by OnGameInfo before it calls this method.
		/// </summary>
		public void OnCutJoker(Card _cutJoker)
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnCutJoker ");
				JokerCard = _cutJoker;
				_Messanger.Publish(new Messenger.Gameplay.OnCutjoker(this, RoomName, _cutJoker));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnCutJoker");
			}
		}

		public void OnDiscardCard(Card discardCard)
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnDiscardCArd ");
				ShowDiscardCard = discardCard;
				_Messanger.Publish(new Messenger.Gameplay.OnDiscard(this, RoomName, discardCard));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnDiscardCard");
			}
		}

		public void OnUserAction(UserAction userAction)
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnUSerAction " + userAction.PlayerId);
				// Player ids from the server are mapped to the occupied seat holding them. A seat
				// id of -1 means the player has no occupied seat at this table.
				if (Seats.Exists(x => x._playerId == userAction.PlayerId && x._occupied == true))
				{
					userAction.ActionSeatId = Seats.Find(x => x._playerId == userAction.PlayerId && x._occupied == true)._seatId;
				}
				else
				{
					userAction.ActionSeatId = -1;
				}

				// Stored after the seat id is filled in, so a later read of UserAction carries the
				// mapped seat.
				UserAction = userAction;

				// When a discard is present, the card shown is taken from CardPicked, not from
				// DiscardedCard.
				if (!string.IsNullOrEmpty(userAction.DiscardedCard))
				{
					ShowDiscardCard = new Card();
					ShowDiscardCard = userAction.CardPicked;
				}
				_Messanger.Publish(new Messenger.Gameplay.OnUserAction(this, RoomName, userAction));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnUserAction");
			}
		}

		/// <summary>
		/// The multiplier is not stored and is only passed on to the views.
		/// </summary>
		public void OnPoints(List<Points> points, float multiplier)
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnPoints ");
                // The joker is saved as the previous joker when points arrive, before the next
                // round sets a new cut joker.
                PreviousJokerCard = JokerCard;
				ScroeBoard = points;
                
				_Messanger.Publish(new Messenger.Gameplay.OnPoint(this, RoomName, points, multiplier));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnPoints");
			}

		}

		public void OnMeld(MeldEntity meldEntity)
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnMeld "+ meldEntity.MeldplayerId);
				// The key is stored before the seat lookup, so even a meld from an unseated player
				// updates the key that the next SendAction or SendMeldAction sends.
				GameStateKey = meldEntity.GameStateKey;
				// Player id 0 or below is never matched to a seat, so an empty seat whose id field
				// is 0 cannot take a meld.
				if (Seats.Exists(x => x._occupied == true && x._playerId > 0 && x._playerId == meldEntity.MeldplayerId))
				{
					meldEntity.MeldSeatId = Seats.Find(x => x._occupied == true && x._playerId > 0 && x._playerId == meldEntity.MeldplayerId)._seatId;
				}
				else
				{
					meldEntity.MeldSeatId = -1;
				}

				MeldEntity = meldEntity;
				_Messanger.Publish(new Messenger.Gameplay.OnMeld(this, RoomName, meldEntity));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnMeld");
			}
		}

		public void OnMeldResponse(MeldResponseEntity meldResponseEntity)
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnMeldResponse ");
				_Messanger.Publish(new Messenger.Gameplay.OnMeldResp(this, RoomName, meldResponseEntity));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnMeldResponse");
			}
		}

		public void OnMeldInfo(MeldInfoEntity meldInfoEntity)
		{
			try
			{
				// Forwards meld timer info. OnGameInfo also calls this with a timer rebuilt from
				// game info.
				_Messanger.Publish(new Messenger.Gameplay.OnMeldInfo(this, RoomName, meldInfoEntity));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnMeldInfo");
			}
		}

		public void OnPickedCard(PickedCardEntity pickedCardEntity)
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnMeldInfo ");
				// The key is stored before publishing, so a handler that sends an action right
				// away echoes the key from this pick.
				GameStateKey = pickedCardEntity.GameStateKey;
				_Messanger.Publish(new Messenger.Gameplay.OnPickedCard(this, RoomName, pickedCardEntity));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnPickedCard");
			}
		}

		public void OnUserTurn(UserTurnEntity userTurnEntity)
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnUserTurn " + userTurnEntity.PlayerId);
				if (Seats.Exists(x => x._playerId == userTurnEntity.PlayerId && x._occupied == true))
				{
					userTurnEntity.UserTurnSeatId = Seats.Find(x => x._playerId == userTurnEntity.PlayerId && x._occupied == true)._seatId;
					
				}
				else
				{
					userTurnEntity.UserTurnSeatId = -1;
				}
				// IsMyTurn comes from the entity's own flag, not from comparing player ids. The
				// seat id filled in above is used only by the views.
				IsMyTurn = userTurnEntity.IsMyTurn;
				GameStateKey = userTurnEntity.GameStateKey;
				UserTurn = userTurnEntity;
				_Messanger.Publish(new Messenger.Gameplay.OnUserTurn(this, RoomName, userTurnEntity));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnUserTurn");
			}
		}

		public void OnPlayerAway(PlayerAwayEntity playerAwayEntity)
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnPlayerAway " + playerAwayEntity.PlayerId);
				// The same occupied-seat lookup as OnUserAction. A player with no occupied seat is
				// published with seat id -1.
				if (Seats.Exists(x => x._playerId == playerAwayEntity.PlayerId && x._occupied == true))
				{
					playerAwayEntity.PlayerSeatId = Seats.Find(x => x._playerId == playerAwayEntity.PlayerId && x._occupied == true)._seatId;
				}
				else
				{
					playerAwayEntity.PlayerSeatId = -1;
				}
				_Messanger.Publish(new Messenger.Gameplay.OnPlayerAway(this, RoomName, playerAwayEntity));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnPlayerAway");
			}
		}

		public void OnWinner(List<Winner> winner, bool isGameConceded,bool isShowPopUp)
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnWinner ");
				// The start-timer flag is reset, so a later game start timer is treated as new.
				IsGameStartTimerComes = false;
				_Messanger.Publish(new Messenger.Gameplay.OnWinner(this, RoomName, winner, isGameConceded,isShowPopUp));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnWinner");
			}
		}

		public void OnGameInfo(GameInfo gameInfo)
		{
			try
			{
				// Analytics properties are gathered while the info is processed and sent once at
				// the end. An exception partway through skips that event.
				Dictionary<string, string> properties = new Dictionary<string, string>();
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "ONGameINfo ");
				properties.Add("Game_State", gameInfo.gameState);
				if (!string.IsNullOrEmpty(gameInfo.gameState))
				{
					GameState = gameInfo.gameState.ToUpper();
					// Any state other than Idle, GameOver or Show counts as a round in progress,
					// so IsGameStarted is set. The compared values are case-sensitive, though
					// GameState stores the upper-cased form.
					if (gameInfo.gameState != "Idle" && gameInfo.gameState != "GameOver" && gameInfo.gameState != "Show")
					{
						GameStarted gameStarted = new GameStarted();
						RoundId = gameInfo.roundId;
						gameStarted.RoundId = gameInfo.roundId;
						gameStarted.RoomName = gameInfo.RoomName;
						gameStarted.IsFrom = "gameinfo";
						IsGameStarted = true;
					}
				}
				// The level is logged before the branch below publishes the tourney format built
				// from it.
				properties.Add("TOURNEY_Level", gameInfo.tournyLevel.ToString());
				// A tourney level of -1 marks a time-based format; any other value is hands-based
				// and carries the current hand and the hand count.
				if (gameInfo.tournyLevel != -1)
				{
					TourneylevelObj = new MttTourneyHandLevel();
					TourneylevelObj.TourneyLevel = gameInfo.tournyLevel.ToString();
					TourneylevelObj.CurrentHand = gameInfo.currHand.ToString();
					TourneylevelObj.NumberOfHand = gameInfo.noOfHands.ToString();
					TourneylevelObj.TourneyFormat = "HANDS_BASED";
					_Messanger.Publish(new Messenger.OnTourneyFormat(this, TourneylevelObj, gameInfo.RoomName));
				}else
				{
					TourneylevelObj = new MttTourneyHandLevel();
					TourneylevelObj.TourneyFormat = "TIME_BASED";
					_Messanger.Publish(new Messenger.OnTourneyFormat(this, TourneylevelObj, gameInfo.RoomName));
				}
				// Pause and merge messages are published only when the table is paused. An
				// unpaused table publishes nothing about pauses.
				properties.Add("Is_Paused", gameInfo.isTablePaused.ToString());

				if (gameInfo.isTablePaused)
				{
					// A merge takes precedence over a pause. A merge is published as not paused
					// with level -1; a plain pause carries the tourney level.
					if (gameInfo.isTblMerge)
					{
						_Messanger.Publish(new Messenger.OnTableMergePause(this, false, gameInfo.isTblMerge, "MERGE", -1, gameInfo.RoomName));
					}
					else
					{
						_Messanger.Publish(new Messenger.OnTableMergePause(this, gameInfo.isTablePaused, false, "PAUSE", gameInfo.tournyLevel, gameInfo.RoomName));
					}
				}
				properties.Add("Game_Timer", gameInfo.gameTimer.ToString());
				// A game timer of -1 means no countdown is running. Otherwise it is replayed
				// through OnGameStartTimer and stored in StartTime.
				if (gameInfo.gameTimer != -1)
				{
					GameStartTimer gameStartTimer = new GameStartTimer();
					gameStartTimer.RoundId = gameInfo.roundId;
					gameStartTimer.StartTime = gameInfo.gameTimer;
					StartTime = gameInfo.gameTimer;
					OnGameStartTimer(gameStartTimer);
				}
				

				// Hand cards are replayed only when present, and the source tag sent to the views
				// tells a normal update apart from a reconnection.
				if (gameInfo.HandCards != null)
				{
					properties.Add("Hand_Cards", gameInfo.HandCards.Count.ToString());
					if (!IsJoinedFromReconnection)
					{
						OnHandCard(gameInfo.HandCards, gameInfo.CardArray, "Not Reconnection");

					}
					else
					{
						OnHandCard(gameInfo.HandCards, gameInfo.CardArray, "Reconnected");
						// Cleared before the asset refresh, so the next game info is handled as a
						// normal update rather than another reconnection.
						IsJoinedFromReconnection = false;
						RefreshGameAssetsOnReconnection();
                        // A 13-card hand after reconnecting means no picked card is still held.
                        // The pending pick state is cleared so the view does not wait for a
                        // discard.
                        if (IsCardPicked && gameInfo.CardArray.Count==13)
                        {
                            DiscardCardPicked = null;
                            PickedCardStr = string.Empty;
                            IsCardPicked = false;
                        }
					}
				}
				// JokerCard and JokerStr are set first, and OnCutJoker then stores the card again
				// and publishes it.
				if (gameInfo.cutJoker != null)
				{
					JokerCard = gameInfo.cutJoker;
					JokerStr = gameInfo.JokerStr;
					OnCutJoker(gameInfo.cutJoker);

				}
				// The dealer chat builder is replaced whole, not appended to.
				if (gameInfo.DealerChat != null)
				{
					DealerChat = gameInfo.DealerChat;
				}
				// The discard text is stored before OnDiscardCard sets ShowDiscardCard and
				// publishes the card.
				if (gameInfo.discardedCard != null)
				{
					DiscardCardString = gameInfo.DiscardedString;
					OnDiscardCard(gameInfo.discardedCard);
				}

				// Player info is forwarded unchanged when present.
				if (gameInfo.PlayersInfo != null)
				{
					_Messanger.Publish(new Messenger.Gameplay.OnPlayersInfo(this, RoomName, gameInfo.PlayersInfo));
				}
				// A turn is replayed here only for another player. The local player's turn is not
				// rebuilt from game info.
				if (gameInfo.whoseTurnId != -1 && gameInfo.whoseTurnId != gameInfo.MyPlayerId)
				{
					// The turn is rebuilt from the turn time and time-bank fields of game info and
					// then run through OnUserTurn, so it gets the same seat mapping as a live
					// turn.
					UserTurnEntity userTurnEntity = new UserTurnEntity();
					userTurnEntity.PlayerId = gameInfo.whoseTurnId;
					userTurnEntity.TurnTime = gameInfo.turnTime;
					userTurnEntity.IsTimeBank = gameInfo.fromTimeBank;
					userTurnEntity.TimeBank = gameInfo.timeBankLeft;
					OnUserTurn(userTurnEntity);
				}

				// A meld timer of -1 means no meld phase is running.
				if (gameInfo.meldTimer != -1)
				{
					// Only the timer is filled in. OnMeldInfo forwards it as a live meld info
					// would be.
					MeldInfoEntity meldInfoEntity = new MeldInfoEntity();
					meldInfoEntity.meldTimer = gameInfo.meldTimer;
					OnMeldInfo(meldInfoEntity);
				}
				App.Logger.RegisterFirebaseEvent("Game_GameInfo", properties);
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnGameInfo");
			}
		}

		public void OnGameStarted(GameStarted gameStarted)
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnGameStarted ");
				// The round id is stored before publishing, so handlers of the started event can
				// read RoundId.
				RoundId = gameStarted.RoundId;
				_Messanger.Publish(new Messenger.Gameplay.OnGameStarted(this, RoomName, gameStarted));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnGameStarted");
			}
		}

		public void OnGameMessage(Model.common.GameMessageEntity gameMessage)
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnGAmeMessage ");
				_Messanger.Publish(new Messenger.Gameplay.OnGameMessage(this, RoomName, gameMessage));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnGamemessage");
			}
		}

		public void OnDealerMessage(string roomName, string msg)
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnDealerMessage ");
				// This method publishes with the roomName argument, not with this table's
				// RoomName.
				_Messanger.Publish(new Messenger.Gameplay.OnDealerMessage(this, roomName, msg));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnDealerMessage");
			}

		}

		public void OnPlayerTimedOut(int Count)
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "ONplayerTimedOut ");
				// Timeouts are not acted on in points games. In other games the second timeout and
				// any later one sit the player out automatically, with the expired flag cleared.
				if (GameRoomData.GameType.ToUpper() != "POINTS")
				{
					// For example, Count 1 only publishes the timeout. Count 2 first sends
					// game.sittingOut with "True", "False" and the room name, and then publishes.
					if (Count >= 2)
					{
						IsSitOut = true;
						IsSitoutExpired = false;
						SendSitout.Execute(null);
					}
					_Messanger.Publish(new Messenger.Gameplay.OnPlayerTimedOut(this, RoomName, Count));
				}
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnPlayerTimedOut");
			}
		}

		public void OnSitOutResponse(SitoutEntity sitout)
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnSitOutResponse ");
				// The seat match here does not require the seat to be occupied. Any seat with a
				// positive player id that matches is used to take the seat id and chips.
				if (Seats.Exists(x => x._playerId == sitout.PlayerId && x._playerId>0))
				{
					// The lookups repeat the Exists test, so they find a seat here. When nothing
					// matches, SitoutSeatId and SeatChips keep the values the entity arrived with.
					sitout.SitoutSeatId = Seats.Find(x => x._playerId == sitout.PlayerId && x._playerId > 0)._seatId;
					sitout.SeatChips = Seats.Find(x => x._playerId == sitout.PlayerId && x._playerId > 0)._chips;
				}

				// The local player's sit-out only updates IsSitOut. It is never added to
				// SitoutUsers.
				if (sitout.IsMesitOut)
				{
					IsSitOut = sitout.IsSitout;
				}
				else
				{
					if (sitout.IsSitout)
					{
						if (SitoutUsers != null)
						{
							// SitoutUsers is keyed by seat id. A second sit-out on the same seat
							// keeps the first player id, and the dictionary is created on first
							// use.
							if (!SitoutUsers.ContainsKey(sitout.SitoutSeatId))
							{
								SitoutUsers.Add(sitout.SitoutSeatId, sitout.PlayerId);
							}
						}
						else {
							SitoutUsers = new Dictionary<int, int>();
							SitoutUsers.Add(sitout.SitoutSeatId, sitout.PlayerId);
						}
					}
					else
					{
						if (SitoutUsers != null && SitoutUsers.ContainsKey(sitout.SitoutSeatId))
						{
							SitoutUsers.Remove(sitout.SitoutSeatId);
						}
					}
				}
				// Published in every case, after the local flags and SitoutUsers are updated.
				_Messanger.Publish(new Messenger.Gameplay.OnSittingOut(this, RoomName, sitout));

			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnSitOutReponse");
			}
		}

		public void SendAction(Card c = null, string isfrom = "")
		{
			App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "SendAction  From "+ isfrom);
			List<string> arguments = new List<string>();
			arguments.Add(MyTurnAction.ToString());
			// GameStateKey is the last key set by OnMeld, OnPickedCard or OnUserTurn. It travels
			// with every turn so the server can match the action to that state.
			arguments.Add(GameStateKey.ToString());
			arguments.Add(RoomName);
			// A fresh Card is built, and only face and suit text and values are copied into it.
			// For example, a card with face "a" is sent with face text "1" and its original face
			// value.
			Card cardData = new Card();
			if (c != null)
			{
				// The ace is sent with face text "1" rather than "A"; every other face text is
				// copied as it is. Only the face and suit text and value are copied into a new
				// Card before sending.
				if (c._face._text.ToUpper() == "A" || c._face._text.ToLower() == "a")
				{
					cardData._face._text = "1";
				}
				else
				{
					cardData._face._text = c._face._text;
				}
				cardData._face._value = c._face._value;
				cardData._suit._text = c._suit._text;
				cardData._suit._value = c._suit._value;
			}
			else
			{
				// With no card given, the turn request goes out with a null card, for actions such
				// as picking from the deck.
				cardData = c;
			}
			// The arguments are the action code, the state key and the room name. The card travels
			// in the separate card parameter.
			_smarfoxservice.SendSfsRequest("game.rummyuserturn", arguments, cardData, null, null, null);
		}

		/// <summary>
		/// The arguments are the group length, the state key, the meld timeout flag as "True" or
		/// "False", and the room name. The cards go in the separate card-list parameter.
		/// </summary>
		public void SendMeldAction(string groupLength, List<Card> cards)
		{
			App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "SendMeldAction ");
			List<string> arguments = new List<string>();
			arguments.Add(groupLength);
			arguments.Add(GameStateKey.ToString());
			arguments.Add(IsMeldTimeOut.ToString());
			arguments.Add(RoomName);
			_smarfoxservice.SendSfsRequest("game.meld", arguments, null, cards, null, null);
		}

		public void OnDeclareInit(DeclareInitEntity declareInit)
		{
			try
			{

				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnDeclareInit ");
				// The same occupied-seat test as OnMeld, with positive player ids only. An
				// unmatched declarer gets seat id -1.
				if (Seats.Exists(x => x._occupied == true && x._playerId > 0 && x._playerId == declareInit.PlayerId))
				{
					declareInit.DeclareSeatId = Seats.Find(x => x._occupied == true && x._playerId > 0 && x._playerId == declareInit.PlayerId)._seatId;
				}
				else
				{
					declareInit.DeclareSeatId = -1;
				}
				// Stored so the declare state can be read after the event.
				DeclareInit = declareInit;
				_Messanger.Publish(new Messenger.Gameplay.OnDeclareInit(this, RoomName, declareInit));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnDeclareInit");
			}
		}

		public void OnWrongDeclare(MeldResultEntity resultEntity)
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnWrongDeclare ");
				// Forwards the wrong-declare result to the views.
				_Messanger.Publish(new Messenger.Gameplay.OnWrongDeclare(this, RoomName, resultEntity));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnWrongDeclare");
			}
		}

		public void OnExitRoomResponse()
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnExitRoomResponse ");
				// The exit is published to the views first. Then an account request with no
				// arguments goes out, which is the lobby form used by SendAccountRequest.
				_Messanger.Publish(new Messenger.Gameplay.OnRoomExitExecute(this, RoomName));
				List<string> arguments = new List<string>();
				// After leaving the room, a lobby account request with no arguments refreshes the
				// balance.
				_smarfoxservice.SendSfsRequest("game.account", arguments, null, null, null, null);
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnExitRoomReponse");
			}
		}

		public void RefreshGameAssetsOnReconnection()
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "RefreshGameAssetsOnReconnection ");
				// Called by OnGameInfo after reconnect hand cards are replayed and the
				// reconnection flag is cleared.
				_Messanger.Publish(new Messenger.Gameplay.RefereshAssets(this, RoomName));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel RefreshGameAssetsOnReconnection");
			}
		}

		public void OnReShuffleDeck()
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnReshufleDeck ");
				// Only tells the views that the deck was reshuffled. No state in this class
				// changes.
				_Messanger.Publish(new Messenger.Gameplay.OnShuffleDeck(this, RoomName));
			}
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragmentViewModel OnReShuffleDeck");
			}
		}

		public void OnRebuyCheck(bool IsRebuyChecked)
		{
			App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnRebuyCheck ");
			// The checked state is passed to the views and is not stored here.
			_Messanger.Publish(new Messenger.IsRebuyChecked(this, IsRebuyChecked, RoomName));
		}

		#endregion

		#region Information panel

		public ICommand DisplaySeatInfo
		{
			get
			{
				return new MvxCommand(() =>
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "DisplaySetInfo ");
					// Seat info is republished only once at least one seat has a positive seat id.
					if (Seats.Exists(x => x._seatId > 0))
					{
						_Messanger.Publish(new Messenger.OnSeatInfo(this, RoomName, Seats));
					}
                        
				});
			}
		}

		public ICommand DisplayTurnInfo
		{
			get
			{
				return new MvxCommand(() =>
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "DisplayturnInfo ");
					// Republishes the last stored turn. Before any turn arrives, this is the empty
					// entity made in the constructor.
					_Messanger.Publish(new Messenger.Gameplay.OnUserTurn(this, RoomName, UserTurn));
				});
			}
		}

		public ICommand DisplayMeldInfo
		{
			get
			{
				return new MvxCommand(() =>
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "DisplayMeldINfo ");
					// Republishes the last stored meld. Before any meld arrives, this is the empty
					// entity made in the constructor.
					_Messanger.Publish(new Messenger.Gameplay.OnMeld(this, RoomName, MeldEntity));
				});
			}
		}

		public ICommand ShowJokerCard
		{
			get
			{
				return new MvxCommand(() =>
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "ShowJokerCard ");
					// Republishes JokerCard, which stays null until a cut joker arrives through
					// OnCutJoker or OnGameInfo.
					_Messanger.Publish(new Messenger.Gameplay.OnCutjoker(this, RoomName, JokerCard));
				});
			}
		}

		public ICommand ShowDisCardCard
		{
			get
			{
				return new MvxCommand(() =>
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "ShowDiscardCard ");
					// Republishes the last discard stored by OnDiscardCard or OnUserAction.
					_Messanger.Publish(new Messenger.Gameplay.OnDiscard(this, RoomName, ShowDiscardCard));
				});
			}
		}

		#endregion

		#region "For game ended result arrow button "
		public void OnGameEnded(string roomNAme)
		{
			App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "OnGameEnded ");
			// This method publishes with the roomNAme argument, not with this table's RoomName.
			_Messanger.Publish(new Messenger.Gameplay.OnGameEnded(this, roomNAme));
		}
		#endregion

		public ICommand SendRematchCommand
		{
			get
			{
				return new MvxCommand(() => {
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "SendRematchCommand ");
					// If the player id cannot be read, -1 is sent rather than failing the rematch
					// request. The accept flag is reset after each send.
					int playerId = -1;
					try
					{
						playerId = _smarfoxservice.GetMyPlayerId();
					}
					catch (Exception e)
					{
						App.Logger.ReportException(e, "GameFragmentViewModel SendRematchCommand GetMyPlayerId");
						playerId = -1;
					}
					List<string> arguments = new List<string>();
					arguments.Add(RoomName);
					arguments.Add(playerId.ToString());
					arguments.Add(IsRematchAccept.ToString());
					_smarfoxservice.SendSfsRequest("game.rematchAccept", arguments, null, null, null, null);
					IsRematchAccept = false;
				});
			}
		}

		public ICommand SendNewOpponent
		{
			get
			{
				return new MvxCommand(() => {
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "SendnewOpponent ");
					List<string> arguments = new List<string>();
					arguments.Add(RoomName);
					// Only the room name is sent. Any reply is handled outside this class.
					_smarfoxservice.SendSfsRequest("game.playAnotherOpponent", arguments, null, null, null, null);

				});
			}
		}

		public ICommand SendQuitRquest
		{
			get
			{
				return new MvxCommand(() => {
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "SendQuitRequest ");
					List<string> arguments = new List<string>();
					arguments.Add(RoomName);
					// Only the room name is sent, and no local state changes here.
					_smarfoxservice.SendSfsRequest("game.quit", arguments, null, null, null, null);
				});
			}
		}

		public ICommand SendSplitRquest
		{
			get
			{
				return new MvxCommand(() => {
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "SendSplitRequest ");
					List<string> arguments = new List<string>();
					arguments.Add(RoomName);
					// Only the room name is sent. The split pop-up and timer flags above are not
					// changed by this command.
					_smarfoxservice.SendSfsRequest("game.split", arguments, null, null, null, null);
				});
			}
		}

		public ICommand SendSplitRematchRquest
		{
			get
			{
				return new MvxCommand(() => {
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "SendSplitRematchRequest ");
					List<string> arguments = new List<string>();
					arguments.Add(RoomName);
					// Accepts a rematch after a split. Only the room name is sent.
					_smarfoxservice.SendSfsRequest("game.acceptSplitRematch", arguments, null, null, null, null);
				});
			}
		}

		public ICommand SendSplitAcceptRquest
		{
			get
			{
				return new MvxCommand(() => {
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "SendSplitAcceptRequest ");
					List<string> arguments = new List<string>();
					arguments.Add(RoomName);
					// Accepts a split offer. Only the room name is sent.
					_smarfoxservice.SendSfsRequest("game.acceptSplit", arguments, null, null, null, null);
				});
			}
		}

		public ICommand SendSplitDeclineRquest
		{
			get
			{
				return new MvxCommand(() => {
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "SEndSplitDeclineRequest ");
					List<string> arguments = new List<string>();
					arguments.Add(RoomName);
					// Declines a split. Only the room name is sent, and no local flag is reset.
					_smarfoxservice.SendSfsRequest("game.decline", arguments, null, null, null, null);
				});
			}
		}
		/// <summary>
		/// Sends the concede at once, without a balance check. AccountinfoResponse runs this only
		/// after the balance covers the minimum buy-in when IsForConcede is set.
		/// </summary>
		public ICommand SendConcedeCommand
		{
			get
			{
				return new MvxCommand(() => {
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENTVIEWMODEL.ToString(), "SEND Concedecommand ");
					List<string> arguments = new List<string>();
					arguments.Add(RoomName);
					_smarfoxservice.SendSfsRequest("game.concede", arguments, null, null, null, null);
				});
			}
		}

	}
}
