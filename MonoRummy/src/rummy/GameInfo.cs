/*
 * Models rummy table state; several types derive from SmartFox SerializableSFSType so they can use
 * SFS2X class serialization. GameInfo is the aggregate. Players, points and hand cards each appear
 * twice in it: once as a serializable wrapper around an untyped IEnumerable (playersInfo,
 * pointsInfo, handCards) and once as a typed List (PlayersInfo, PointsInfo, HandCards), and
 * nothing here copies one into the other. Seat, SeatInfo, PlayerDetails, Points and Winner are
 * further serializable pieces. The remaining classes are plain payloads for turns, picks, melds,
 * sit-outs and away status.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Util;
using Sfs2X.Core;
using System.Collections;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

using common;


namespace rummy
{
	/// <summary>
	/// loyaltyPts, tournyLevel, currHand and noOfHands start at -1 through their backing fields, so
	/// reading -1 means either unassigned or explicitly set to -1. The three bools are initialized
	/// to false, which is the same as the default.
	/// </summary>
	public class GameInfo:SerializableSFSType{
		private int _loyaltyPts = -1;
		private int _tournyLevel = -1;
		private int _currHand = -1;
		private int _noOfHands = -1;
		private bool _isTablePaused = false;
		private bool _isTblMerge = false;
		private bool _isRebuyChk = false;


		public string RoomName{ get; set; }
			public  Card discardedCard{ get; set; }
			public  Card cutJoker{ get; set; }

			public  int whoseTurnId{ get; set; }

			public  int roundId{ get; set; }

			public  int turnTime{ get; set; }

			/// <summary>
			/// playersInfo and PlayersInfo differ only by case. The first is the serializable
			/// wrapper with an untyped sequence, and the second is a typed
			/// List&lt;PlayerDetails&gt;. The pointsInfo and handCards pairs below follow the same
			/// pattern, and each member of a pair must be filled separately.
			/// </summary>
			public  PlayersInfo playersInfo{ get; set; }

			public List<PlayerDetails> PlayersInfo{ get; set; }
			public  PointsInfo pointsInfo{ get; set; }

			public  List<Points> PointsInfo{ get; set; }
			public  HandCards handCards{ get; set; }

			public  List<Card> HandCards{ get; set; }

			public  int gameTimer{ get; set; }

			public  int meldTimer{ get; set; }

			public  string gameState{ get; set; }

			public bool requestedTopup { get; set; }

			/// <summary>
			/// Past chat is held as an untyped System.Array, while DealerChat and UserChat are
			/// StringBuilders that accumulate text. Nothing here moves text between them, and all
			/// four are null until assigned.
			/// </summary>
			public  Array dealerPastChat{ get; set; }

			public  Array userPastChat{ get; set; }

			public  StringBuilder DealerChat{ get; set; }

			public  StringBuilder UserChat{ get; set; }
			public  UserPreferences userPrefObj{ get; set; }

			public  int timeBankLeft{ get; set; }

			public  bool fromTimeBank{ get; set; }
			public int loyaltyPts { get { return _loyaltyPts; } set { _loyaltyPts = value; } }
		    public int tournyLevel { get { return _tournyLevel; } set { _tournyLevel = value; } }
			public int currHand { get { return _currHand; } set { _currHand = value; } }
			public int noOfHands { get { return _noOfHands; } set { _noOfHands = value; } }
			public bool isTablePaused { get { return _isTablePaused; } set { _isTablePaused = value; } }
		    public bool isTblMerge { get { return _isTblMerge; } set { _isTblMerge = value; } }
            public bool isRebuyChk { get { return _isRebuyChk; } set { _isRebuyChk = value; } }
			public int MyPlayerId { get; set; }
		/// <summary>
		/// JokerStr, DiscardedString and CardArray hold card text beside the Card-typed cutJoker
		/// and discardedCard, and they are updated independently.
		/// </summary>
		public String JokerStr { get; set; }
		public String DiscardedString{ get; set; }
		public List<string> CardArray{ get; set; }

	}

	public class GameStarted
	{
		public  string RoomName{ get; set; }

			public  int RoundId{ get; set; }

			public  int MidDropPoints{ get; set; }

			public  int InitDropPoints{ get; set; }

			public  string IsFrom{ get; set; }
	}

	public class GameStartTimer
	{
		public  string RoomName{ get; set; }

			public  int RoundId{ get; set; }

			public  int StartTime{ get; set; }

	}
	/// <summary>
	/// _handCards is public and untyped, so the accessor pair adds nothing over the field, and
	/// readers must cast each item.
	/// </summary>
	public class HandCards : SerializableSFSType {
		public System.Collections.IEnumerable _handCards;
		public System.Collections.IEnumerable gethandCards() {
			return _handCards;
		}
		public void sethandCards(System.Collections.IEnumerable handCards) {
			this._handCards = handCards;
		}

	}
	public class MeldInfoEntity
	{
		public int  meldTimer{ get; set; }
	}
	public class MeldResponseEntity
	{
		public bool IsMeldSuccess{ get; set; }

	}

	/// <summary>
	/// Flags and Lengths are separate arrays, and nothing here requires them to be the same length,
	/// so code that pairs them by index should check both bounds.
	/// </summary>
	public class MeldResultEntity
	{
		public string RoomName{ get; set; }

		public int [] Flags{ get; set; }

		public int [] Lengths{ get; set; }

		public string Message{ get; set; }

		public List<Card> HandCards{ get; set; }

	}

	public class PickedCardEntity
	{
		public  Card pickedCard{ get; set; }

			public  int GameStateKey{ get; set; }

	}

	public class PlayerAwayEntity
	{
		public  bool IsAway{ get; set; }

			public  int PlayerId{ get; set; }

			public  bool IsMe{ get; set; }

		public int PlayerSeatId{ get; set; }
	}

	/// <summary>
	/// Fields are public with lowercase get/set methods over them; _action is a bare int with no
	/// constraint on its range.
	/// </summary>
	public class PlayerDetails : SerializableSFSType {
		public int _playerId;
		public String _name;
		public int _seatId;
		public int _points;
		public bool _away;
		public int _action;
		public bool _sittingOut;
		public int getaction(){
			return _action;
		}
		public void setaction(int action){
			this._action = action;
		}
		public int getplayerId() {
			return _playerId;
		}

		public void setplayerId(int playerId) {
			this._playerId = playerId;
		}

		public int getseatId() {
			return _seatId;
		}

		public void setseatId(int seatId) {
			this._seatId = seatId;
		}

		public int getpoints() {
			return _points;
		}

		public void setpoints(int points){
			this._points = points;
		}

		public String getname() {
			return _name;
		}

		public void setname(String name) {
			this._name = name;
		}

		public bool getaway() {
			return _away;
		}

		public void setaway(bool value) {
			this._away = value;
		}

		public bool getsittingOut() {
			return _sittingOut;
		}

		public void setsittingOut(bool value) {

			this._sittingOut = value;
		}

	}

	public class PlayersInfo : SerializableSFSType {
		public System.Collections.IEnumerable _playerDetailsList;

		public void setplayerDetailsList(System.Collections.IEnumerable playerDetailsList) {
			this._playerDetailsList = playerDetailsList;
		}

		public System.Collections.IEnumerable getplayerDetailsList() {
			return _playerDetailsList;
		}
	}

	/// <summary>
	/// _playerName and _result start as string.Empty, so unset values read as "" and not null.
	/// _setsPoints and _setLengths have no initializer and stay null until set, so check them
	/// before iterating.
	/// </summary>
	public class Points : SerializableSFSType {
		private string _playerName = string.Empty;

		private string _result = string.Empty;

		public  int playerId{ get; set; }

			public  string playerName
			{
				get { return _playerName; }
				set { _playerName = value; }
			}

			public  string result
			{
				get { return _result; }
				set { _result = value; }
			}

			public  HandCards meldedCards{ get; set; }

			public  List<Card> MeldedCards{ get; set; }

		private List<int> _setsPoints;
		public  List<int> setsPoints
			{
				get { return _setsPoints; }
				set { _setsPoints = value; }
			}

			public  int points{ get; set; }

			public  bool eligibleForValues{ get; set; }

			public  int valuesPoints{ get; set; }

			public  int valuesCr{ get; set; }

			public  int valueDr{ get; set; }

			/// <summary>
			/// tValuePoints and totPoints are doubles, while points and the other values fields are
			/// ints.
			/// </summary>
			public  double tValuePoints{ get; set; }

			public  bool marriage{ get; set; }

		private bool _upperLimit;
		public  bool upperLimit
			{
				get { return _upperLimit; }
				set { _upperLimit = value; }
			}

			public  double totPoints{ get; set; }

		private System.Collections.Generic.List<int> _setLengths;
		public  List<int> setLengths
			{
				get { return _setLengths; }
				set { _setLengths = value; }
			}

	}

	/// <summary>
	/// When _pointsList is null, enumeration uses a new empty array, so foreach over an unfilled
	/// PointsInfo runs zero times instead of throwing NullReferenceException. Otherwise it returns
	/// the underlying sequence's own enumerator.
	/// </summary>
	public class PointsInfo :SerializableSFSType, IEnumerable{
		public System.Collections.IEnumerable _pointsList;
		public System.Collections.IEnumerator GetEnumerator() {
			return _pointsList != null ? _pointsList.GetEnumerator() : new object[0].GetEnumerator();
		}
		}

	/// <summary>
	/// Public underscore fields have get/set pairs; _chips is a double. IsAssetVisible and
	/// SeatImage are properties over private fields.
	/// </summary>
	public class Seat : SerializableSFSType {
		public int _playerId; 
		public String _playerName;
		public int _seatId;
		public bool _occupied; 
		public String _avatar;
		public double  _chips; 
		public bool _isRebuy;
		public bool _isRebuyOffered;
		public bool _isRebuyAllowed;

		public int  getplayerId() {
			return _playerId;
		}

		public void setplayerId(int playerid) {
			this._playerId = playerid;
		}

		public String getplayerName() {
			return _playerName;
		}

		public void setplayerName(String playerName) {
			this._playerName = playerName;
		}

		public int getseatId() {
			return _seatId;
		}

		public void setseatId(int seatId) {
			this._seatId = seatId;
		}

		public bool getoccupied() {
			return _occupied;
		}

		public void setoccupied(bool occupied) {
			this._occupied = occupied;
		}

		public String getavatar() {
			return _avatar;
		}

		public void setavatar(String avatar) {
			this._avatar = avatar;
		}

		public double getchips() {
			return _chips;
		}

		public void setchips(double chips) {
			this._chips = chips;
		}

		public bool getisRebuy() {
			return _isRebuy;
		}
		public void setisRebuy(bool value) {
			this._isRebuy = value;
		}

		public bool getisRebuyOffered() {
			return _isRebuyOffered;
		}
		public void setisRebuyOffered(bool value) {
			this._isRebuyOffered = value;
		}

		public bool getisRebuyAllowed() {
			return _isRebuyAllowed;
		}
		public void setisRebuyAllowed(bool value) {
			this._isRebuyAllowed = value;
		}
		private bool _AssVisibility;
		public bool IsAssetVisible {
			get{ return _AssVisibility;} set{ _AssVisibility = value;}
		}
		public String SeatImage { 
			get{ return _seatImage;} 
			set{ _seatImage = value;}
		}
		/// <summary>
		/// This field is declared after the property that uses it, which C# allows, so a seat whose
		/// image is never set reads "sit_here_bg".
		/// </summary>
		string _seatImage = "sit_here_bg";
		/// <summary>
		/// Returns the constant "rummy", the same value as SeatInfo's method of the same name.
		/// </summary>
		public  string GetJavaPackageName() {
			return "rummy";
		}
	}

	/// <summary>
	/// seats is an untyped IEnumerable, and its accessor pair reads and writes the public field
	/// directly.
	/// </summary>
	public class SeatInfo : SerializableSFSType
	{
		public System.Collections.IEnumerable seats;

		public System.Collections.IEnumerable getSeats() {
			return seats;
		}

		public void setSeats(System.Collections.IEnumerable seats) {
			this.seats = seats;
		}
		public  string GetJavaPackageName() {
			return "rummy";
		}
	}
	public class SitoutEntity
	{
		
		public  int PlayerId{ get; set; }

		public  bool IsSitout{ get; set; }

		public  bool IsMesitOut{ get; set; }

		public int SitoutSeatId{ get; set; }

		public double SeatChips{ get; set; }
	}

	public class UserAction
	{
		public  string DiscardedCard{ get; set; }

		public  Card CardPicked{ get; set; }

		public  int PlayerId{ get; set; }

		public  int Points{ get; set; }

		public  int Action{ get; set; }

		/// <summary>
		/// discardCardhistory maps an int key to a Card. Dictionary.Add throws on a duplicate key,
		/// while the indexer overwrites the existing entry.
		/// </summary>
		public Dictionary<int, Card> discardCardhistory{ get; set; }

		public  int ActionSeatId{ get; set; }

		public  bool IsMyAction{ get; set; }

			
	}

	/// <summary>
	/// seatId2Table, seatId4Table, seatId6Table and seatId9Table store four separate int seat
	/// values, each 0 until set.
	/// </summary>
	public class UserPreferences
	{
		public  string theme{ get; set; }
			public  bool soundMute{ get; set; }
			public  bool showHandStrength{ get; set; }
			public  bool showHandRanking{ get; set; }
			public  string avtarName{ get; set; }

			public  int seatId2Table{ get; set; }

			public  int seatId4Table{ get; set; }

			public  int seatId6Table{ get; set; }

			public  int seatId9Table{ get; set; }
			public  bool multiRunAllowed{ get; set; }

			public  bool vibrateMode{ get; set; }
		

	}

	/// <summary>
	/// IsMyPlayerId and IsMyTurn are stored independently, so neither can be inferred from the
	/// other here.
	/// </summary>
	public class UserTurnEntity
	{
		public  int PlayerId{ get; set; }


			public  bool IsMyPlayerId{ get; set; }

			public  bool IsMyTurn{ get; set; }

			public  int TurnTime{ get; set; }

			public  int TimeBank{ get; set; }

			public  bool IsTimeBank{ get; set; }

			public  bool IsCutJokerPickable{ get; set; }

			public int GameStateKey{ get; set; }

		    public int UserTurnSeatId{ get; set; }

	}

	/// <summary>
	/// Amount is an int, unlike Seat's double chips, so a fractional amount cannot be held here.
	/// </summary>
	public class Winner : SerializableSFSType
	{
		public  int PlayerId{ get; set; }



			public  int Amount{ get; set; }

	}
}
