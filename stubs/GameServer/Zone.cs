// Stand-in for the game's SmartFox server: the RummyKing zone. Login against the store, the room
// list (game tables with their configId room variable, tourney lobbies), the zone-level
// extension requests, and the hand-over of table requests to each room's table or tourney.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sfs2X.Entities.Data;
using MonoRummy.Model.common;

namespace GameServers
{
    public partial class Zone
    {
        private readonly Dictionary<int, Session> online = new Dictionary<int, Session>();
        private int nextRoom;

        public Zone(Store store, double timeScale = 1)
        {
            Store = store;
            Clock = new Clock(store.Sync) { Scale = timeScale };
            foreach (var config in store.Tables)
                for (int i = 0; i < Math.Max(1, config.Rooms); i++)
                    AddTable(config);
            foreach (var config in store.Tourneys)
                Tourneys.Add(new Tourney(this, config));
        }

        public Store Store { get; }
        public object Sync { get { return Store.Sync; } }
        public Clock Clock { get; }
        public List<Room> Rooms { get; } = new List<Room>();
        public List<Tourney> Tourneys { get; } = new List<Tourney>();

        public IEnumerable<Session> Online { get { return online.Values; } }

        public Session SessionOf(Player player)
        {
            return player != null && online.TryGetValue(player.Id, out var session) && !session.Closed ? session : null;
        }

        public Room AddRoom(string prefix, bool isGame, int maxUsers, int configId)
        {
            var room = new Room { Id = ++nextRoom, IsGame = isGame, MaxUsers = maxUsers, Group = isGame ? "games" : "lobby" };
            room.Name = prefix + "#" + (prefix.StartsWith("TourneyLobby") ? configId : 1000 + room.Id);
            room.Vars.PutInt("configId", configId);
            Rooms.Add(room);
            return room;
        }

        public Table AddTable(TableConfig config)
        {
            var room = AddRoom(config.Name, true, config.Players + 10, config.ConfigId);
            room.Table = new Table(this, room, config);
            return room.Table;
        }

        /// <summary>A robot with enough chips that sits at no table.</summary>
        public Player FreeRobot(string chipType, double amount)
        {
            var busy = Rooms.Where(r => r.Table != null).SelectMany(r => r.Table.Seats).Where(s => s.Occupied).Select(s => s.Player.Id).ToList();
            return Store.Players.FirstOrDefault(p => p.Robot && !busy.Contains(p.Id) && p.Balance(chipType) >= amount);
        }

        public void Handle(Session session, JObject message)
        {
            string action = (string)message["a"];
            if (action == "login")
            {
                Login(session, (string)message["user"], (string)message["pass"], (string)message["zone"],
                    message["params"] is JObject p ? SFSObject.FromJObject(p) : new SFSObject());
                return;
            }
            if (session.Player == null)
                return;
            var room = message["room"]?.Type == JTokenType.String ? Rooms.FirstOrDefault(r => r.Name == (string)message["room"]) : null;
            switch (action)
            {
                case "logout":
                    Logout(session);
                    break;
                case "join":
                    Join(session, room, (string)message["room"]);
                    break;
                case "leave":
                    if (room != null)
                        LeaveRoom(session, room, false);
                    break;
                case "ext":
                    var data = message["params"] is JObject d ? SFSObject.FromJObject(d) : new SFSObject();
                    string cmd = (string)message["cmd"];
                    if (room == null)
                        ZoneRequest(session, cmd, data);
                    else if (room.Users.Contains(session))
                    {
                        if (room.Table != null)
                            room.Table.Handle(session, cmd, data);
                        else
                            room.Tourney?.Handle(session, cmd, data);
                    }
                    break;
            }
        }

        // ---- login, logout, connection ----

        private void Login(Session session, string name, string hash, string zoneName, SFSObject parameters)
        {
            var player = Store.FindPlayer(name ?? "");
            if (zoneName != Cmd.Zone)
            {
                session.Send(new JObject { ["e"] = "loginError", ["errorMessage"] = "The zone " + zoneName + " does not exist.", ["errorCode"] = "1" });
                return;
            }
            if (player == null || player.Robot || !string.Equals(player.PasswordHash, hash, StringComparison.OrdinalIgnoreCase))
            {
                session.Send(new JObject { ["e"] = "loginError", ["errorMessage"] = "Invalid username or password.", ["errorCode"] = "2" });
                return;
            }
            var old = SessionOf(player);
            if (old != null && old != session)
            {
                var notice = new SFSObject();
                notice.PutUtfString("userNewDevice", parameters.GetUtfString("appName") ?? "another device");
                old.Ext(Constants.USER_DISCONNECT, notice);
                foreach (var r in old.Rooms.ToList())
                    r.Users.Remove(old);
                old.Rooms.Clear();
                old.Player = null;
                old.Disconnect(Cmd.KICK);
            }
            session.Player = player;
            online[player.Id] = session;
            var vars = new SFSObject();
            vars.PutInt("PlayerId", player.Id);
            session.Send(new JObject
            {
                ["e"] = "login", ["zone"] = Cmd.Zone,
                ["user"] = new JObject { ["id"] = player.Id, ["name"] = player.Name, ["vars"] = vars.ToJObject() },
                ["rooms"] = new JArray(Rooms.Select(r => r.ToJson())), ["data"] = new SFSObject().ToJObject(),
            });
            SendPreferences(session);
            var joined = new SFSObject();
            joined.PutUtfStringArray("rooms", Rooms.Where(r => r.Table != null && r.Table.SeatOf(player) != null).Select(r => r.Name).ToArray());
            session.Ext(Constants.GETJOINEDROOMS, joined);
            SendUserCount(session);
        }

        private void Logout(Session session)
        {
            foreach (var room in session.Rooms.ToList())
                LeaveRoom(session, room, false);
            foreach (var table in Rooms.Where(r => r.Table != null).Select(r => r.Table))
                table.Leave(session.Player);
            online.Remove(session.Player.Id);
            session.Player = null;
            session.Send(new JObject { ["e"] = "logout", ["zone"] = Cmd.Zone });
        }

        /// <summary>The socket closed: the player stays seated, marked away, and can come back.</summary>
        internal void Gone(Session session)
        {
            if (session.Player == null)
                return;
            foreach (var room in session.Rooms.ToList())
            {
                room.Users.Remove(session);
                var seat = room.Table?.SeatOf(session.Player);
                if (seat != null)
                    room.Table.SetAway(seat, true);
            }
            session.Rooms.Clear();
            if (online.TryGetValue(session.Player.Id, out var s) && s == session)
                online.Remove(session.Player.Id);
        }

        // ---- rooms ----

        public void SendRoomList(Session session)
        {
            session.Send(new JObject { ["e"] = "roomList", ["rooms"] = new JArray(Rooms.Select(r => r.ToJson())) });
        }

        private void Join(Session session, Room room, string name)
        {
            if (room == null || session.Rooms.Contains(room))
            {
                session.Send(new JObject
                {
                    ["e"] = "roomJoinError", ["errorMessage"] = room == null ? "The room " + name + " does not exist." : "You are already in the room.",
                    ["errorCode"] = room == null ? "19" : "21",
                });
                return;
            }
            room.Users.Add(session);
            session.Rooms.Add(room);
            session.Send(new JObject { ["e"] = "roomJoin", ["room"] = room.ToJson() });
            if (room.Table != null)
                room.Table.OnJoin(session);
            else
                room.Tourney?.OnJoin(session);
        }

        /// <summary>The user leaves a room; at a table that gives up the seat too.</summary>
        private void LeaveRoom(Session session, Room room, bool reply)
        {
            room.Table?.Leave(session.Player);
            if (reply)
            {
                var data = new SFSObject();
                data.PutUtfString("roomName", room.Name);
                session.Ext(Constants.LEAVEROOMREQ, data);
            }
            if (!session.Rooms.Contains(room))
                return;
            var user = new JObject { ["id"] = session.Player.Id, ["name"] = session.Player.Name, ["vars"] = new JObject() };
            foreach (var other in room.Users.ToList())
                other.Send(new JObject { ["e"] = "userExitRoom", ["room"] = room.Name, ["user"] = user });
            room.Users.Remove(session);
            session.Rooms.Remove(room);
        }

        // ---- zone requests ----

        private void ZoneRequest(Session session, string cmd, SFSObject p)
        {
            var player = session.Player;
            switch (cmd)
            {
                case Constants.KEEPALIVEREQUEST:
                    session.Ext(Constants.KEEPALIVERESPONSE, new SFSObject());
                    break;
                case Constants.GetAccessToken:
                    var token = Store.IssueToken(player);
                    var t = new SFSObject();
                    t.PutUtfString("sToken", token.Token);
                    t.PutInt("userId", player.Id);
                    session.Ext(Constants.GETACCESSTOKEN, t);
                    break;
                case Constants.GetAccount:
                    SendAccount(session, p.GetUtfString("chipType"), p.GetUtfString("roomName"));
                    break;
                case Constants.USERJOINEDLIST:
                    var list = new SFSObject();
                    list.PutIntArray("joinedGameList", Rooms.Where(r => r.Table != null && (r.Table.SeatOf(player) != null || r.Users.Contains(session)))
                        .Select(r => r.Table.Config.ConfigId).Distinct().ToArray());
                    list.PutIntArray("joinedTourneyList", Tourneys.Where(x => x.IsRegistered(player)).Select(x => x.Config.ConfigId).ToArray());
                    session.Ext(Constants.JOINEDROOMRESPONSE, list);
                    break;
                case Constants.SENDUSERPREFERENSES:
                    player.Preferences.soundMute = p.GetBool("soundMute");
                    player.Preferences.vibrateMode = p.GetBool("vibrateMode");
                    SendPreferences(session);
                    break;
                case Constants.RELOAD:
                    player.Practice = Math.Max(player.Practice, PracticeReload);
                    SendAccount(session, null, null);
                    break;
                case Constants.JOINROOM:
                    JoinRoom(session, p);
                    break;
                case Constants.LEAVEROOM:
                    string name = p.GetUtfString("roomName");
                    var room = Rooms.FirstOrDefault(r => r.Name == name);
                    if (room != null)
                        LeaveRoom(session, room, true);
                    break;
            }
        }

        /// <summary>Practice chips a reload tops the balance up to.</summary>
        public double PracticeReload = 10000;

        private void SendPreferences(Session session)
        {
            var prefs = new SFSObject();
            prefs.PutUtfString("userPreferences", JsonConvert.SerializeObject(session.Player.Preferences));
            session.Ext(Constants.USERPREFERENCES, prefs);
        }

        /// <summary>The whole account, or with a chip type and room one table's balance.</summary>
        public void SendAccount(Session session, string chipType, string roomName)
        {
            var player = session.Player;
            var data = new SFSObject();
            if (string.IsNullOrEmpty(chipType))
            {
                data.PutDouble("dummyChips", player.Practice);
                data.PutDouble("realChips", player.Real);
                data.PutDouble("Freeroll", player.Freeroll);
                data.PutDouble("vipChips", player.Vip);
                data.PutDouble("vipChipsInPlay", player.VipInPlay);
                data.PutInt("points", player.LoyaltyPoints);
                data.PutInt("promoChips", (int)player.Promo);
                data.PutUtfString("level", player.LoyaltyLevel);
            }
            else
            {
                data.PutUtfString("chipType", chipType);
                data.PutUtfString("roomName", roomName ?? "");
                data.PutDouble("chips", player.Balance(chipType));
                data.PutDouble("realChips", player.Real);
                data.PutDouble("vipChips", player.Vip);
                data.PutDouble("dummyChips", player.Practice);
                data.PutUtfString("level", player.LoyaltyLevel);
            }
            session.Ext(Constants.ACCOUNT, data);
        }

        /// <summary>Seated players per lobby entry (usercountstr) and the seats taken in its best room,
        /// the fullest with a free seat, else all (bestcountstr), as JSON lists of {rowId, users}.</summary>
        public void SendUserCount(Session only = null)
        {
            var tables = Rooms.Where(r => r.Table != null).Select(r => r.Table).GroupBy(t => t.Config.ConfigId).ToList();
            var data = new SFSObject();
            data.PutUtfString("usercountstr", JsonConvert.SerializeObject(tables.Select(g => new { rowId = g.Key, users = g.Sum(t => t.SeatedCount) })));
            data.PutUtfString("bestcountstr", JsonConvert.SerializeObject(tables.Select(g => new
            {
                rowId = g.Key, users = g.Where(t => t.HasFreeSeat).Select(t => t.SeatedCount).DefaultIfEmpty(g.First().Seats.Count).Max(),
            })));
            foreach (var session in only != null ? new[] { only } : online.Values.ToArray())
                session.Ext(Constants.USERCOUNT, data);
        }

        /// <summary>game.joinRoom: the rooms of a lobby entry the player may join (a new room when
        /// all are full), or the lobby room of a tourney.</summary>
        private void JoinRoom(Session session, SFSObject p)
        {
            int id = p.GetInt("Id");
            string current = p.GetUtfString("roomName");
            var names = new List<string>();
            var tourney = Tourneys.FirstOrDefault(x => x.Config.ConfigId == id);
            if (tourney != null && string.IsNullOrEmpty(current))
                names.Add(tourney.Lobby.Name);
            else
            {
                if (id == 0 && p.GetBool("playAnotherOpponent"))
                    id = Rooms.FirstOrDefault(r => r.Name == current)?.Table?.Config.ConfigId ?? 0;
                var tables = Rooms.Where(r => r.Table != null && r.Table.Tourney == null && r.Table.Config.ConfigId == id).Select(r => r.Table).ToList();
                var open = tables.Where(t => t.HasFreeSeat && t.Room.Name != current).ToList();
                if (open.Count == 0 && tables.Count > 0)
                    open.Add(AddTable(tables[0].Config));
                names.AddRange(open.Select(t => t.Room.Name));
            }
            SendRoomList(session);
            var data = new SFSObject();
            data.PutBool("watch", p.GetBool("watch"));
            data.PutUtfStringArray("rooms", names.ToArray());
            session.Ext(Constants.JOINROOM, data);
        }
    }
}
