// Stand-in for the game's SmartFox server: one rummy table (a game room). Points games settle
// every deal in chips; pool games (101/201) add points until players go out at the limit;
// deals games (DEALSRUMMY/BESTOFTHREE) pass game chips for a fixed number of deals. An empty
// seat is filled by a robot player so one app can play.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sfs2X.Entities.Data;
using MonoRummy.Model.common;

namespace GameServers
{
    public class Seat
    {
        public int No;
        public Player Player;
        /// <summary>Chips on the table: the buy-in (points), the entry (pool) or game chips (deals, tourney).</summary>
        public double Chips;
        /// <summary>What the player paid to sit (pool and deals), until the game starts.</summary>
        public double Entry;
        public List<string> Hand = new List<string>();
        public bool InDeal;
        public bool Played;
        public bool Dropped;
        public bool WrongShow;
        public int DealPoints;
        public int Total;
        public bool Out;
        public bool Picked;
        public bool EverPicked;
        public string LastPicked;
        public int Timeouts;
        public bool SittingOut;
        public bool Away;
        public bool Leaving;
        public int LastAction;
        public List<List<string>> Groups;
        public bool Rematch;
        public int Rebuys;
        /// <summary>Chips on the table a top-up asked for during a deal, given when it ends.</summary>
        public int TopUpTo;

        public bool Occupied { get { return Player != null; } }
    }

    public partial class Table
    {
        private readonly Zone zone;
        private readonly Random random = new Random();
        private readonly List<string> dealerLog = new List<string>();
        private List<string> deck = new List<string>();
        private List<string> pile = new List<string>();
        private string cut;
        private string state = "Idle";
        private int roundId;
        private int key;
        private int turn;
        private int declarer;
        private int dealNo;
        private bool gameRunning;
        private bool awaitingRematch, endPending;
        private double pot;
        private string lastPoints;
        private DateTime turnEnds, meldEnds, startAt;
        private Action cancelTurn, cancelMeld, cancelStart, cancelRematch;

        public Table(Zone zone, Room room, TableConfig config)
        {
            this.zone = zone;
            Room = room;
            Config = config;
            Seats = Enumerable.Range(1, config.Players).Select(n => new Seat { No = n }).ToList();
        }

        public Room Room { get; }
        public TableConfig Config { get; }
        public List<Seat> Seats { get; }
        /// <summary>The tourney this table plays for, or null at a cash table.</summary>
        public Tourney Tourney { get; set; }

        public int SeatedCount { get { return Seats.Count(s => s.Occupied); } }
        private bool IsPoints { get { return Tourney == null && Config.GameType.ToUpper() == "POINTS"; } }
        private bool IsPool { get { return Config.GameType == "101" || Config.GameType == "201"; } }
        private bool IsDeals { get { return Config.GameType.ToUpper() == "DEALSRUMMY" || Config.GameType.ToUpper() == "BESTOFTHREE"; } }
        private int PoolLimit { get { return Config.GameType == "201" ? 201 : 101; } }
        public bool Running { get { return gameRunning || state == "Start" || state == "Meld"; } }

        public Seat SeatOf(Player player)
        {
            return Seats.FirstOrDefault(s => s.Player != null && s.Player.Id == player.Id);
        }

        /// <summary>A seat can be taken: points games any time, others only before the game.</summary>
        public bool HasFreeSeat { get { return Tourney == null && Seats.Any(s => !s.Occupied) && (IsPoints || !gameRunning); } }

        // ---- messages ----

        private SFSObject Data()
        {
            var data = new SFSObject();
            data.PutUtfString("roomName", Room.Name);
            return data;
        }

        private void Broadcast(string cmd, SFSObject data)
        {
            Room.Ext(cmd, data);
        }

        private Session SessionOf(Seat seat)
        {
            if (seat.Player == null || seat.Player.Robot)
                return null;
            var session = zone.SessionOf(seat.Player);
            return session != null && Room.Users.Contains(session) ? session : null;
        }

        private void To(Seat seat, string cmd, SFSObject data)
        {
            SessionOf(seat)?.Ext(cmd, data, Room);
        }

        private void Message(Session session, string type, string text, bool showBuyChips = false)
        {
            var data = Data();
            data.PutUtfStringArray("type", new[] { type, text });
            data.PutBool("showBuyChips", showBuyChips);
            session?.Ext(Constants.MESSAGERESPONSE, data, Room);
        }

        private void Log(string line)
        {
            dealerLog.Add(line.Replace("#", " ").Replace("|", " "));
            if (dealerLog.Count > 20)
                dealerLog.RemoveAt(0);
        }

        private static string Num(double value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        public void SendSeatInfo()
        {
            var data = Data();
            data.PutUtfString("seatinfo", string.Join(",", Seats.Select(s => s.Occupied
                ? string.Join(",", s.Player.Id, s.No, s.Player.Name, 1, s.Player.Preferences.avtarName, Num(s.Chips),
                    s.Rebuys > 0 ? 1 : 0, Tourney != null && Tourney.RebuyAllowed(s) ? 1 : 0, Tourney != null && Tourney.RebuyOffered(s) ? 1 : 0)
                : string.Join(",", 0, s.No, "", 0, "", 0, 0, 0, 0))));
            Broadcast(Constants.SEATINFO, data);
        }

        private int Left(DateTime until)
        {
            return Math.Max(0, (int)Math.Ceiling((until - DateTime.UtcNow).TotalSeconds / zone.Clock.Scale));
        }

        /// <summary>The whole table as one player sees it (GAMEINFO, 24 fields).</summary>
        private string GameInfo(Player player)
        {
            var mine = SeatOf(player);
            var turnSeat = state == "Start" ? Seats.FirstOrDefault(s => s.No == turn) : null;
            var players = Seats.Where(s => s.Occupied && s.Played).Select(s => string.Join(",", s.Player.Id, s.No, s.Player.Name,
                IsPool ? s.Total : s.DealPoints, s.Away ? 1 : 0, s.LastAction, s.SittingOut ? 1 : 0)).ToList();
            var prefs = player.Preferences;
            bool meldDue = state == "Meld" && mine != null && mine.InDeal && mine.Groups == null;
            return string.Join("|",
                Running && cut != null ? cut : "NULL",
                Running && pile.Count > 0 ? pile.Last() : "NULL",
                turnSeat != null ? turnSeat.Player.Id : -1,
                roundId,
                turnSeat != null ? Left(turnEnds) : Config.TurnTime,
                players.Count > 0 ? string.Join(":", players) : "NULL",
                state == "GameOver" && lastPoints != null ? lastPoints : "NULL",
                mine != null && mine.InDeal && mine.Hand.Count > 0 ? string.Join(",", mine.Hand) : "NULL",
                cancelStart != null ? Left(startAt) : -1,
                meldDue ? Left(meldEnds) : -1,
                state,
                0,
                dealerLog.Count > 0 ? string.Join("#", dealerLog) : "NULL",
                "NULL",
                string.Join("#", prefs.avtarName, prefs.theme, prefs.showHandRanking ? 1 : 0, prefs.showHandStrength ? 1 : 0, prefs.soundMute ? 1 : 0, prefs.vibrateMode ? 1 : 0),
                0,
                0,
                player.LoyaltyPoints,
                -1,
                dealNo,
                IsDeals ? Config.Deals : 0,
                "FALSE", "FALSE", "FALSE");
        }

        // ---- joining and seats ----

        /// <summary>A user entered the room: the room's data, as the app builds its table from it.</summary>
        public void OnJoin(Session session)
        {
            var data = Data();
            data.PutUtfString("gameType", Tourney != null ? "TOURNEY" : Config.GameType);
            data.PutInt("minPlayers", Config.MinPlayers);
            data.PutInt("players", Config.Players);
            data.PutInt("buyInHigh", Config.BuyInHigh);
            data.PutInt("buyInLow", Config.BuyInLow);
            data.PutUtfString("chipType", Config.ChipType);
            data.PutInt("turnTime", Config.TurnTime);
            data.PutFloat("rakeNonHeadsUp", Config.Rake);
            data.PutUtfString("pointsVariant", Config.PointsVariant);
            data.PutBool("isCoolOff", false);
            data.PutInt("initDropPoints", Config.InitDropPoints);
            data.PutFloat("multiplier", Config.Multiplier);
            data.PutBool("isRebuy", Tourney != null && Tourney.Config.Rebuy);
            data.PutInt("coolOffTime", 0);
            data.PutInt("midDropPoints", Config.MidDropPoints);
            data.PutUtfString("amount", IsPoints ? Num(Config.Multiplier) : "1#" + Num(Prize()));
            session.Ext(Constants.ROOMDATARESPONSE, data, Room);
            var seat = SeatOf(session.Player);
            if (seat != null && seat.Away)
                SetAway(seat, false);
        }

        /// <summary>The app's table page is ready: seats, the table state and the balance.</summary>
        public void ClientReady(Session session)
        {
            SendSeatInfo();
            var data = Data();
            data.PutUtfString("gameinfo", GameInfo(session.Player));
            session.Ext(Constants.GAMEINFO, data, Room);
            zone.SendAccount(session, Config.ChipType, Room.Name);
            var mine = SeatOf(session.Player);
            if (mine == null || !mine.InDeal)
                return;
            // The table page rebuilds another player's turn from GAMEINFO; its own turn or meld
            // is asked again.
            if (state == "Start" && turn == mine.No)
            {
                var again = Data();
                again.PutInt("playerId", mine.Player.Id);
                again.PutInt("turntime", Left(turnEnds));
                again.PutInt("gameStateKey", key);
                again.PutInt("timeBank", 0);
                again.PutBool("isTimeBank", false);
                again.PutBool("isCutJokerPickable", pile.Count == 1);
                session.Ext(Constants.RUMMYUSERTURN, again, Room);
                if (mine.Picked)
                {
                    var picked = Data();
                    picked.PutUtfString("Card", mine.LastPicked);
                    picked.PutInt("gameStateKey", key);
                    session.Ext(Constants.PICKEDCARD, picked, Room);
                }
            }
            else if (state == "Meld" && mine.Groups == null && (mine.No == declarer || Seats.Any(s => s.No == declarer && s.Groups != null)))
                AskMeld(mine);
        }

        public void SetAway(Seat seat, bool away)
        {
            seat.Away = away;
            var data = Data();
            data.PutBool("isAway", away);
            data.PutInt("PlayerId", seat.Player.Id);
            Broadcast(Constants.PLAYERAWAY, data);
        }

        public void TakeSeat(Session session, int seatId, int amount)
        {
            var player = session.Player;
            var seat = Seats.FirstOrDefault(s => s.No == seatId);
            if (SeatOf(player) != null || seat == null || seat.Occupied || Tourney != null)
                return;
            if (!IsPoints && gameRunning)
            {
                Message(session, "INFO", "The game has started. Please wait for the next one.");
                return;
            }
            if (!IsPoints)
                amount = Config.BuyInLow;
            amount = Math.Max(Config.BuyInLow, Math.Min(Config.BuyInHigh, amount));
            if (player.Balance(Config.ChipType) < amount)
            {
                Message(session, "INFO", "You do not have enough chips to take this seat.", true);
                return;
            }
            Sit(seat, player, amount);
            session.Ext(Constants.TAKESEAT, Data(), Room);
            SendSeatInfo();
            zone.SendUserCount();
            CallRobot();
            MaybeStart();
        }

        private void Sit(Seat seat, Player player, double amount)
        {
            player.Add(Config.ChipType, -amount);
            seat.Player = player;
            seat.Chips = IsDeals ? Rummy.MaxPoints * Config.Deals : amount;
            seat.Entry = amount;
            seat.Total = 0;
            seat.Out = seat.Leaving = seat.SittingOut = seat.Away = seat.Rematch = false;
            seat.Timeouts = seat.TopUpTo = 0;
            seat.InDeal = seat.Played = false;
            Log(player.Name + " took seat " + seat.No);
        }

        /// <summary>A seat is given up: what is left on it goes back to the player.</summary>
        private void Release(Seat seat)
        {
            if (!seat.Occupied)
                return;
            var player = seat.Player;
            if (IsPoints)
                player.Add(Config.ChipType, seat.Chips);
            else if (Tourney == null)
                player.Add(Config.ChipType, seat.Entry);
            Log(player.Name + " left the table");
            seat.Player = null;
            seat.Hand.Clear();
            seat.InDeal = seat.Played = false;
            seat.Chips = seat.Entry = 0;
            if (!Running && cancelStart != null && Seats.Count(s => s.Occupied && !s.SittingOut) < Config.MinPlayers)
            {
                cancelStart();
                cancelStart = null;
                state = "Idle";
            }
            zone.SendUserCount();
        }

        /// <summary>The player stands up (leave seat, leave room, log out): out of the deal now,
        /// charged a full hand, off the seat when the deal is settled.</summary>
        public void Leave(Player player)
        {
            var seat = SeatOf(player);
            if (seat == null)
                return;
            if (Tourney != null)
            {
                SetAway(seat, true);
                return;
            }
            if ((state == "Start" || state == "Meld") && seat.InDeal)
            {
                seat.Leaving = true;
                if (gameRunning)
                    seat.Out = true;
                Drop(seat, Rummy.MaxPoints);
                return;
            }
            if (gameRunning)
            {
                seat.Out = true;
                seat.Leaving = true;
                if (Seats.Count(s => s.Occupied && !s.Out) < 2)
                    EndGame();
                return;
            }
            Release(seat);
            SendSeatInfo();
            RobotsLeave();
        }

        public void SitOut(Session session, bool sitOut)
        {
            var seat = SeatOf(session.Player);
            if (seat == null)
                return;
            seat.SittingOut = sitOut;
            if (!sitOut)
                seat.Timeouts = 0;
            var data = Data();
            data.PutInt("playerId", seat.Player.Id);
            data.PutBool("isSitout", sitOut);
            Broadcast(Constants.SITTINGOUT, data);
            if (!sitOut)
                MaybeStart();
        }

        /// <summary>A top-up to the chips on the table the player asks for: at once between deals,
        /// pending during the player's deal and given when it ends (a new request replaces it).</summary>
        public void TopUp(Session session, int amount)
        {
            var seat = SeatOf(session.Player);
            string info = null;
            if (seat == null || !IsPoints)
                info = "Top up is not available at this table.";
            else if (amount <= seat.Chips || amount > Config.BuyInHigh)
                info = "The chips on the table must be above " + Num(seat.Chips) + " and not above " + Config.BuyInHigh + ".";
            else if (session.Player.Balance(Config.ChipType) < amount - seat.Chips)
                info = "You do not have enough chips.";
            if (info != null)
            {
                TopUpAnswer(seat, session, "failed", 0, info);
                return;
            }
            seat.TopUpTo = amount;
            if (Running && seat.InDeal)
                TopUpAnswer(seat, session, "pending", 0, "Your top up will be added after this deal.");
            else
                GiveTopUp(seat);
        }

        private void GiveTopUp(Seat seat)
        {
            int added = (int)Math.Min(seat.TopUpTo - seat.Chips, seat.Player.Balance(Config.ChipType));
            seat.TopUpTo = 0;
            if (added <= 0)
                return;
            seat.Player.Add(Config.ChipType, -added);
            seat.Chips += added;
            TopUpAnswer(seat, SessionOf(seat), "success", added, added + " chips added.");
            SendSeatInfo();
        }

        private void TopUpAnswer(Seat seat, Session session, string status, int added, string info)
        {
            var data = Data();
            data.PutUtfString("status", status);
            data.PutInt("chipsAdded", added);
            data.PutInt("totalChips", seat == null ? 0 : (int)seat.Chips);
            data.PutUtfString("info", info);
            session?.Ext(Constants.TopUpResponse, data, Room);
        }

        // ---- robots ----

        private void CallRobot()
        {
            if (Tourney != null || !Seats.Any(s => s.Occupied && !s.Player.Robot))
                return;
            zone.Clock.After(2, () =>
            {
                int wanted = Config.MinPlayers - Seats.Count(s => s.Occupied && !s.SittingOut);
                var free = Seats.FirstOrDefault(s => !s.Occupied);
                if (wanted <= 0 || free == null || !Seats.Any(s => s.Occupied && !s.Player.Robot) || (!IsPoints && gameRunning))
                    return;
                var robot = zone.FreeRobot(Config.ChipType, Config.BuyInLow);
                if (robot == null)
                    return;
                Sit(free, robot, IsPoints ? Math.Min(Config.BuyInHigh, Math.Max(Config.BuyInLow, Rummy.MaxPoints * Config.Multiplier * 5)) : Config.BuyInLow);
                SendSeatInfo();
                zone.SendUserCount();
                CallRobot();
                MaybeStart();
            });
        }

        /// <summary>Robots stand up once no person sits at the table.</summary>
        private void RobotsLeave()
        {
            if (Running || awaitingRematch || Seats.Any(s => s.Occupied && !s.Player.Robot))
                return;
            bool any = false;
            foreach (var seat in Seats.Where(s => s.Occupied && s.Player.Robot))
            {
                Release(seat);
                any = true;
            }
            if (any)
                SendSeatInfo();
        }

        private void RobotTurn(Seat seat)
        {
            if (state != "Start" || turn != seat.No)
                return;
            int now = key;
            string top = pile.Count > 0 ? pile.Last() : null;
            var current = Rummy.Best(seat.Hand, cut).Points;
            bool pickPile = top != null && (!Rummy.IsWild(top, cut) || pile.Count == 1)
                && BestDiscard(seat.Hand.Concat(new[] { top }).ToList(), out _).Points < current - 2;
            Act(seat, pickPile ? Cmd.PICK_PILE : Cmd.PICK_DECK, now, null);
            zone.Clock.After(1.5, () =>
            {
                if (state != "Start" || turn != seat.No || !seat.Picked)
                    return;
                var after = BestDiscard(seat.Hand, out string discard);
                Act(seat, after.Valid ? Cmd.DECLARE : Cmd.DISCARD_CARD, key, discard);
            });
        }

        /// <summary>The card to throw from 14 that leaves the best 13.</summary>
        private Arrangement BestDiscard(List<string> hand, out string discard)
        {
            Arrangement best = null;
            discard = null;
            foreach (var card in hand.Distinct())
            {
                var rest = hand.ToList();
                rest.Remove(card);
                var a = Rummy.Best(rest, cut);
                if (best == null || a.Points < best.Points || (a.Points == best.Points && Rummy.Value(card, cut) > Rummy.Value(discard, cut)))
                {
                    best = a;
                    discard = card;
                }
            }
            return best;
        }
    }
}
