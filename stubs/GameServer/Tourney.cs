// Stand-in for the game's SmartFox server: a tourney. Its lobby room TourneyLobby#<configId>
// sends the tourney's data as SmartFox classes (mtt.MttInfo, MttRankInfo, MttPrizeInfo,
// MttTableInfo), takes registrations (mtt.reg, mtt.lateReg with an EntryChip paid in chips or a
// claimed ticket; a club tourney answers a lower loyalty level with mtt.clubResponse), starts at
// its time seating the registered players (robots make up the minimum), raises the level on a
// clock, offers rebuys to players who lose their chips and pays the prizes by rank. The seed may
// register players already, or hold a tourney that has ended.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sfs2X.Entities.Data;
using MonoRummy.Model.common;

namespace GameServers
{
    public class Tourney
    {
        private readonly Zone zone;
        private readonly List<Entrant> entrants = new List<Entrant>();
        private readonly List<Table> tables = new List<Table>();
        private readonly DateTime created = DateTime.UtcNow;
        private string status;
        private int level = 1;
        private int finished;

        private class Entrant
        {
            public Player Player;
            public EntryOption Paid;
            public double Chips;
            public int Rank;
            public int Rebuys;
            public bool RebuyOffered;
        }

        public Tourney(Zone zone, TourneyConfig config)
        {
            this.zone = zone;
            Config = config;
            Lobby = zone.AddRoom("TourneyLobby", false, 500, config.ConfigId);
            Lobby.Tourney = this;
            foreach (var player in config.Entrants.Select(zone.Store.FindPlayer).Where(p => p != null))
                entrants.Add(new Entrant { Player = player, Paid = config.Entries.FirstOrDefault() ?? new EntryOption(), Chips = config.StartChips,
                    Rank = config.Finished ? entrants.Count + 1 : 0 });
            if (config.Finished)
            {
                status = "Completed";
                EndTime = At(0);
                return;
            }
            status = config.RegisterAfter > 0 ? "Announced" : "Registering";
            if (config.RegisterAfter > 0)
                zone.Clock.After(config.RegisterAfter, () => SetStatus("Registering"));
            zone.Clock.After(config.StartAfter, Start);
        }

        public TourneyConfig Config { get; }
        public Room Lobby { get; }
        public string Status { get { return status; } }
        public int Registered { get { return entrants.Count; } }
        public DateTime StartTime { get { return At(Config.StartAfter); } }
        public DateTime RegisterTime { get { return At(Config.RegisterAfter); } }
        public DateTime EndTime { get; private set; }

        /// <summary>The paid ranks: rank, player and prize.</summary>
        public IEnumerable<(int Rank, string Name, int Prize)> Winners
        {
            get
            {
                return entrants.Where(e => e.Rank >= 1 && e.Rank <= Config.Prizes.Count).OrderBy(e => e.Rank)
                    .Select(e => (e.Rank, e.Player.Name, Config.Prizes[e.Rank - 1]));
            }
        }
        public float Multiplier { get { return Config.Levels.Count == 0 ? 1 : Config.Levels[Math.Min(level, Config.Levels.Count) - 1]; } }

        public bool IsRegistered(Player player)
        {
            return entrants.Any(e => e.Player.Id == player.Id);
        }

        private Entrant EntrantOf(Player player)
        {
            return entrants.FirstOrDefault(e => e.Player.Id == player.Id);
        }

        private DateTime At(int seconds)
        {
            return created.AddSeconds(seconds * zone.Clock.Scale).ToLocalTime();
        }

        private static string Time(DateTime time)
        {
            return time.ToString("MMM d, yyyy HH:mm:ss", CultureInfo.GetCultureInfo("en-US"));
        }

        // ---- the lobby's data ----

        private static SFSObject Class(string type, Action<SFSObject> fill)
        {
            var fields = new SFSObject();
            fill(fields);
            var obj = new SFSObject();
            obj.PutUtfString("$C", type);
            obj.PutSFSObject("$F", fields);
            return obj;
        }

        private static SFSObject Chips(IEnumerable<EntryOption> options, int initAmt)
        {
            return Class("mtt.EntryChipInfo", f =>
            {
                var list = new SFSArray();
                foreach (var o in options)
                    list.Add(Class("mtt.EntryChip", c =>
                    {
                        c.PutUtfString("type", AppChip(o.Type));
                        c.PutInt("amt", o.Amount);
                        c.PutInt("initAmt", initAmt);
                    }));
                f.PutSFSArray("entryChips", list);
            });
        }

        /// <summary>The app's name of a chip type in an EntryChip: practice chips are "dummy".</summary>
        private static string AppChip(string type)
        {
            return string.Equals(type, "PRACTICE", StringComparison.OrdinalIgnoreCase) ? "dummy" : type;
        }

        private SFSObject Data(string key, SFSObject value)
        {
            var data = new SFSObject();
            data.PutUtfString("roomName", Lobby.Name);
            if (key != null)
                data.PutSFSObject(key, value);
            return data;
        }

        private SFSObject Info()
        {
            return Class("mtt.MttInfo", f =>
            {
                f.PutInt("rgp", entrants.Count);
                f.PutInt("mxp", Config.MaxPlayers);
                f.PutInt("mip", Config.MinPlayers);
                f.PutBool("isRebuy", Config.Rebuy);
                f.PutSFSObject("entryChipInfo", Chips(Config.Entries, Config.StartChips));
                f.PutUtfString("ltyst", At(0).ToString("M/d", CultureInfo.InvariantCulture));
                f.PutUtfString("ltyet", At(Config.StartAfter).ToString("M/d", CultureInfo.InvariantCulture));
                f.PutBool("disunreg", status != "Registering");
                f.PutSFSObject("rebuyChipInfo", Chips(Config.RebuyCost == null ? new EntryOption[0] : new[] { Config.RebuyCost }, Config.RebuyChips));
                f.PutBool("isLateReg", Config.LateRegSeconds > 0);
                f.PutInt("lateregtime", Config.LateRegSeconds / 60);
                f.PutInt("minLateReg", Config.LateRegSeconds / 60);
                f.PutBool("isPrizeStruc", Config.Prizes.Count > 0);
                f.PutUtfString("rgst", Time(At(Config.RegisterAfter)));
                f.PutUtfString("rget", Time(At(Config.StartAfter)));
                f.PutUtfString("mtst", Time(At(Config.StartAfter)));
                f.PutInt("maxRebuys", Config.Rebuy ? Config.MaxRebuys : 0);
                f.PutInt("tourneyLevel", level);
                f.PutUtfString("tourneyFormat", "TOURNEY");
                f.PutUtfString("tourneyLevelInfo", string.Concat(Config.Levels.Select((m, i) =>
                    (i + 1) + ",0," + m.ToString(CultureInfo.InvariantCulture) + ",0;")));
                f.PutDouble("noOfRebuy", Config.Rebuy ? Config.MaxRebuys : 0);
                f.PutDouble("rebuyChips", Config.RebuyChips);
            });
        }

        private SFSObject Ranks()
        {
            return Class("mtt.MttRankInfo", f =>
            {
                var list = new SFSArray();
                int next = 1;
                foreach (var e in entrants.OrderBy(e => e.Rank == 0 ? 0 : e.Rank).ThenByDescending(e => e.Chips))
                    list.Add(Class("mtt.MttRank", r =>
                    {
                        r.PutInt("rnk", e.Rank > 0 ? e.Rank : next++);
                        r.PutUtfString("usr", e.Player.Name);
                        r.PutInt("uid", e.Player.Id);
                        r.PutDouble("ch", e.Chips);
                        r.PutUtfString("chipType", Config.ChipType);
                        r.PutInt("level", level);
                    }));
                f.PutSFSArray("mttRanks", list);
            });
        }

        private SFSObject Prizes()
        {
            return Class("mtt.MttPrizeInfo", f =>
            {
                var list = new SFSArray();
                for (int i = 0; i < Config.Prizes.Count; i++)
                {
                    var winner = entrants.FirstOrDefault(e => e.Rank == i + 1);
                    int rank = i + 1, prize = Config.Prizes[i];
                    list.Add(Class("mtt.MttPrize", p =>
                    {
                        p.PutInt("rnk", rank);
                        p.PutInt("prize", prize);
                        p.PutUtfString("usr", winner?.Player.Name ?? "");
                        p.PutInt("uid", winner?.Player.Id ?? 0);
                        p.PutUtfString("prizeDL", prize + " chips");
                        p.PutDouble("prizePercent", 0);
                        p.PutUtfString("chipType", Config.PrizeChipType);
                    }));
                }
                f.PutSFSArray("mttPrizes", list);
                f.PutUtfString("chipType", Config.PrizeChipType);
                f.PutUtfString("gameDetail", Config.Name);
            });
        }

        private SFSObject Tables()
        {
            return Class("mtt.MttTableInfo", f =>
            {
                var list = new SFSArray();
                foreach (var t in tables.Where(t => t.SeatedCount > 0))
                    list.Add(Class("mtt.MttTable", m =>
                    {
                        var ids = new SFSArray();
                        foreach (var s in t.Seats.Where(s => s.Occupied))
                            ids.Add(s.Player.Id);
                        m.PutUtfString("tbl", t.Room.Name);
                        m.PutInt("pl", t.SeatedCount);
                        m.PutInt("st", t.Config.Players);
                        m.PutInt("lt", 0);
                        m.PutSFSArray("players", ids);
                        m.PutInt("numHands", 0);
                        m.PutInt("totalNumHands", 0);
                    }));
                f.PutSFSArray("mttTables", list);
            });
        }

        private void SendLobby(Session session)
        {
            session.Ext(Constants.MTTINFO, Data("MttInfo", Info()), Lobby);
            session.Ext(Constants.MTTPRIZES, Data("MttPrizeInfo", Prizes()), Lobby);
            session.Ext(Constants.MTTRANKS, Data("MttRankInfo", Ranks()), Lobby);
            session.Ext(Constants.MTTTABLES, Data("MttTableInfo", Tables()), Lobby);
            var reg = Data(null, null);
            reg.PutBool("reg", IsRegistered(session.Player));
            var st = Data(null, null);
            st.PutBool("reg", status == "Registering");
            st.PutUtfString("status", status);
            session.Ext(Constants.MTTSTATUS, st, Lobby);
            session.Ext(Constants.MTTACCOUNT, reg, Lobby);
            var e = EntrantOf(session.Player);
            var rebuy = Data(null, null);
            rebuy.PutInt("rebuyDone", e?.Rebuys ?? 0);
            rebuy.PutInt("addonDone", 0);
            session.Ext(Constants.MTTREBUYINFO, rebuy, Lobby);
        }

        private void Refresh()
        {
            foreach (var session in Lobby.Users.ToList())
                SendLobby(session);
        }

        private void SetStatus(string value)
        {
            status = value;
            Refresh();
        }

        public void OnJoin(Session session)
        {
            SendLobby(session);
        }

        // ---- registration ----

        public void Handle(Session session, string cmd, SFSObject p)
        {
            if (cmd != Constants.MTTREGISTRATION && cmd != Constants.MTTLATEREGISTRATION)
                return;
            var player = session.Player;
            var chip = p.GetSFSObject("EntryChip") as SFSObject;
            var fields = chip?.GetSFSObject("$F") as SFSObject;
            string type = fields?.GetUtfString("type");
            bool late = cmd == Constants.MTTLATEREGISTRATION;
            string msg;
            int code = 205;
            bool reg = IsRegistered(player);
            if (!p.GetBool("reg"))
            {
                var e = EntrantOf(player);
                if (e == null || status != "Registering")
                    msg = "You cannot unregister now.";
                else
                {
                    entrants.Remove(e);
                    Pay(player, e.Paid.Type, -e.Paid.Amount);
                    zone.SendAccount(session, null, null);
                    msg = "You are unregistered from " + Config.Name + ".";
                    code = 201;
                    reg = false;
                }
            }
            else if (reg)
                msg = "You are already registered.";
            else if (Array.IndexOf(LoyaltyLevels, player.LoyaltyLevel) < Array.IndexOf(LoyaltyLevels, Config.Club))
            {
                var club = Data(null, null);
                club.PutUtfString("roomName", Lobby.Name);
                club.PutUtfString("msg", Config.Name + " is a club tourney for " + Config.Club + " level players and above.");
                session.Ext(Constants.TourneyClubResponse, club, Lobby);
                return;
            }
            else if (late ? !LateOpen() : status != "Registering")
                msg = "Registration is closed.";
            else if (entrants.Count >= Config.MaxPlayers)
                msg = "The tourney is full.";
            else
            {
                var option = Config.Entries.FirstOrDefault(o => string.Equals(AppChip(o.Type), type, StringComparison.OrdinalIgnoreCase)) ?? Config.Entries.FirstOrDefault() ?? new EntryOption();
                if (Holds(player, option.Type) < option.Amount)
                    msg = "You do not have enough chips to register.";
                else
                {
                    Register(player, option);
                    msg = "You are registered for " + Config.Name + ".";
                    code = 200;
                    reg = true;
                    if (late)
                        Seat(EntrantOf(player));
                }
            }
            var data = Data(null, null);
            data.PutUtfString("msg", msg);
            data.PutBool("reg", reg);
            data.PutInt("code", code);
            session.Ext(Constants.MTTREGISTRATION, data, Lobby);
            Refresh();
        }

        private static readonly string[] ChipTypes = { "PRACTICE", "DUMMY", "REAL", "VIP", "FREEROLL" };
        private static readonly string[] LoyaltyLevels = { "Bronze", "Silver", "Gold", "Platinum", "Diamond", "Royale" };

        /// <summary>What the player holds of an entry's type: chips, or else claimed tickets of that name.</summary>
        private double Holds(Player player, string type)
        {
            if (ChipTypes.Contains((type ?? "").ToUpper()))
                return player.Balance(type);
            return zone.Store.Tickets.Where(t => t.PlayerId == player.Id && t.Name == type && t.Claimed).Sum(t => t.Count);
        }

        /// <summary>Takes an entry's amount (a negative one gives it back): chips, or tickets of that name.</summary>
        private void Pay(Player player, string type, int amount)
        {
            if (ChipTypes.Contains((type ?? "").ToUpper()))
            {
                player.Add(type, -amount);
                return;
            }
            var ticket = zone.Store.Tickets.FirstOrDefault(t => t.PlayerId == player.Id && t.Name == type && t.Claimed && (amount < 0 || t.Count >= amount));
            if (ticket != null)
                ticket.Count -= amount;
        }

        private void Register(Player player, EntryOption option)
        {
            Pay(player, option.Type, option.Amount);
            entrants.Add(new Entrant { Player = player, Paid = option, Chips = Config.StartChips });
        }

        private bool LateOpen()
        {
            return status == "Started" && Config.LateRegSeconds > 0 && DateTime.UtcNow < created.AddSeconds((Config.StartAfter + Config.LateRegSeconds) * zone.Clock.Scale);
        }

        // ---- the game ----

        private void Start()
        {
            if (status != "Registering" && status != "Announced")
                return;
            if (entrants.Any(e => !e.Player.Robot))
                while (entrants.Count < Config.MinPlayers)
                {
                    var robot = zone.Store.Players.FirstOrDefault(r => r.Robot && !IsRegistered(r) && Config.Entries.Any(o => Holds(r, o.Type) >= o.Amount));
                    if (robot == null)
                        break;
                    Register(robot, Config.Entries.First(o => Holds(robot, o.Type) >= o.Amount));
                }
            if (entrants.Count < Config.MinPlayers)
            {
                foreach (var e in entrants)
                    Pay(e.Player, e.Paid.Type, -e.Paid.Amount);
                entrants.Clear();
                SetStatus("Canceled");
                return;
            }
            status = "Started";
            foreach (var e in entrants.OrderBy(e => Guid.NewGuid()).ToList())
                Seat(e);
            foreach (var session in zone.Rooms.SelectMany(r => r.Users).Distinct().ToList())
                zone.SendRoomList(session);
            Refresh();
            LevelClock();
        }

        private void LevelClock()
        {
            zone.Clock.After(Config.LevelSeconds, () =>
            {
                if (status != "Started")
                    return;
                if (level < Config.Levels.Count)
                {
                    level++;
                    var data = Data(null, null);
                    data.PutInt("tourneyLevel", level);
                    Lobby.Ext(Constants.TOURNEYLEVEL, data);
                    Refresh();
                }
                LevelClock();
            });
        }

        private Table NewTable()
        {
            var config = new TableConfig
            {
                ConfigId = Config.ConfigId, Name = "Tourney" + Config.ConfigId, GameType = "TOURNEY", Players = Config.SeatsPerTable,
                MinPlayers = 2, ChipType = Config.ChipType, TurnTime = Config.TurnTime, StartTime = 10,
                Multiplier = Multiplier, BuyInLow = Config.StartChips, BuyInHigh = Config.StartChips,
            };
            var table = zone.AddTable(config);
            table.Tourney = this;
            tables.Add(table);
            return table;
        }

        private void Seat(Entrant entrant)
        {
            var table = tables.FirstOrDefault(t => !t.Running && t.Seats.Any(s => !s.Occupied)) ?? NewTable();
            var seat = table.Seats.First(s => !s.Occupied);
            seat.Player = entrant.Player;
            seat.Chips = entrant.Chips;
            seat.Out = seat.InDeal = seat.Played = false;
            seat.Rebuys = entrant.Rebuys;
            seat.Away = !entrant.Player.Robot && !table.Room.Users.Contains(zone.SessionOf(entrant.Player));
            table.SendSeatInfo();
            table.MaybeStart();
        }

        /// <summary>Seconds the app gives the player to take a rebuy.</summary>
        private const int RebuyCountDown = 15;

        public bool RebuyAllowed(Seat seat)
        {
            var e = EntrantOf(seat.Player);
            return Config.Rebuy && e != null && e.Rebuys < Config.MaxRebuys && Config.RebuyCost != null;
        }

        public bool RebuyOffered(Seat seat)
        {
            return EntrantOf(seat.Player)?.RebuyOffered == true;
        }

        /// <summary>After each deal: chips are kept, players without chips get a rebuy offer or go out.</summary>
        public void DealEnded(Table table)
        {
            foreach (var seat in table.Seats.Where(s => s.Occupied))
            {
                var e = EntrantOf(seat.Player);
                e.Chips = seat.Chips;
                if (seat.Chips > 0 || e.Rank > 0)
                    continue;
                seat.Out = true;
                if (RebuyAllowed(seat) && !seat.Player.Robot)
                {
                    e.RebuyOffered = true;
                    // The app counts the offer down in real seconds and cancels it at the end; this
                    // is for a player who never answers.
                    zone.Clock.After((RebuyCountDown + 5) / zone.Clock.Scale, () =>
                    {
                        if (e.RebuyOffered)
                        {
                            e.RebuyOffered = false;
                            Bust(e);
                            table.SendSeatInfo();
                            if (TableOver(table))
                                table.EndTourneyTable();
                        }
                    });
                }
                else
                    Bust(e);
            }
            Refresh();
        }

        private void Bust(Entrant e)
        {
            e.Rank = entrants.Count(x => x.Rank == 0);
        }

        public bool TableOver(Table table)
        {
            var alive = table.Seats.Where(s => s.Occupied && !s.Out).ToList();
            return alive.Count < 2 && !table.Seats.Any(s => s.Occupied && RebuyOffered(s));
        }

        /// <summary>A table has one player left: he waits for the others, then all left sit at a
        /// new table; the last one wins.</summary>
        public void TableEnded(Table table)
        {
            foreach (var s in table.Seats.Where(s => s.Occupied))
            {
                s.Player = null;
                s.Hand.Clear();
                s.InDeal = s.Played = false;
            }
            table.SendSeatInfo();
            var left = entrants.Where(e => e.Rank == 0).ToList();
            if (left.Count <= 1)
            {
                Finish(table);
                return;
            }
            if (tables.All(t => !t.Running))
                foreach (var e in left)
                    Seat(e);
            Refresh();
        }

        private void Finish(Table table)
        {
            var winner = entrants.FirstOrDefault(e => e.Rank == 0);
            if (winner != null)
                winner.Rank = 1;
            var winners = new List<string>();
            foreach (var e in entrants.Where(e => e.Rank >= 1 && e.Rank <= Config.Prizes.Count))
            {
                int prize = Config.Prizes[e.Rank - 1];
                e.Player.Add(Config.PrizeChipType, prize);
                winners.Add(e.Player.Id + "," + prize);
            }
            var data = new SFSObject();
            data.PutUtfString("roomName", table.Room.Name);
            data.PutBool("GameConceded", false);
            data.PutBool("showPopup", false);
            data.PutUtfString("WinnerInfo", string.Join(",", winners));
            table.Room.Ext(Constants.WINNER, data);
            var ended = new SFSObject();
            ended.PutUtfString("roomName", table.Room.Name);
            table.Room.Ext(Constants.ENDEDRESPONSE, ended);
            EndTime = DateTime.Now;
            SetStatus("Completed");
        }

        // ---- rebuy at the table ----

        public void HandleTable(Table table, Session session, string cmd, SFSObject p)
        {
            var seat = table.SeatOf(session.Player);
            var e = seat == null ? null : EntrantOf(seat.Player);
            if (e == null)
                return;
            if (cmd == Constants.RebuyChipInfoRequest)
            {
                var info = Class("mtt.RebuyChipInfo", f =>
                {
                    f.PutSFSObject("rebuyChipInfo", Chips(Config.RebuyCost == null ? new EntryOption[0] : new[] { Config.RebuyCost }, Config.RebuyChips));
                    f.PutInt("addonLeft", 0);
                    f.PutInt("rebuyLeft", Math.Max(0, Config.MaxRebuys - e.Rebuys));
                    f.PutBool("isAddon", false);
                    f.PutInt("countDown", RebuyCountDown);
                    f.PutInt("chipsToBeGranted", Config.RebuyChips);
                });
                var data = new SFSObject();
                data.PutUtfString("roomName", table.Room.Name);
                data.PutSFSObject("RebuyChipInfo", info);
                data.PutBool("openPopup", RebuyAllowed(seat));
                data.PutBool("rebuyAgain", false);
                session.Ext(Constants.RebuyChipInfoResponse, data, table.Room);
                return;
            }
            var request = (p.GetSFSObject("RebuyPreRequest") as SFSObject)?.GetSFSObject("$F") as SFSObject;
            bool cancelled = request == null || request.GetBool("isCancelled");
            var response = Data(null, null);
            if (cancelled || !RebuyAllowed(seat) || Holds(session.Player, Config.RebuyCost.Type) < Config.RebuyCost.Amount)
            {
                response.PutUtfString("msg", cancelled ? "Rebuy cancelled." : "Rebuy is not possible.");
                response.PutBool("ret", false);
                response.PutInt("code", 205);
            }
            else
            {
                Pay(session.Player, Config.RebuyCost.Type, Config.RebuyCost.Amount);
                e.Rebuys++;
                e.RebuyOffered = false;
                e.Rank = 0;
                seat.Chips += Config.RebuyChips;
                seat.Rebuys = e.Rebuys;
                seat.Out = false;
                e.Chips = seat.Chips;
                response.PutUtfString("msg", "Rebuy done: " + Config.RebuyChips + " chips added.");
                response.PutBool("ret", true);
                response.PutInt("code", 200);
                table.SendSeatInfo();
                table.MaybeStart();
            }
            foreach (var s in Lobby.Users.Where(u => u == session))
                s.Ext(Constants.MTTREBUYRESPONSE, response, Lobby);
            Refresh();
        }
    }
}
