// Stand-in for the game's servers: the one in-memory store that both the SmartFox zone and the
// web API read and write. It is filled from seed.json; names in the seed match these fields
// without regard to case. Other parts of the stand-in add their own data in further partial
// pieces of Store (a field there is filled from the seed the same way).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace GameServers
{
    public partial class Store
    {
        public List<Player> Players = new List<Player>();
        public List<TableConfig> Tables = new List<TableConfig>();
        public List<TourneyConfig> Tourneys = new List<TourneyConfig>();
        /// <summary>Seconds a token from user.accesstoken stays valid.</summary>
        public int TokenLifetime = 1800;
        public List<AccessToken> Tokens = new List<AccessToken>();

        /// <summary>Every read or write of the store holds this lock.</summary>
        [JsonIgnore]
        public readonly object Sync = new object();

        public static Store Load(string path)
        {
            var store = new Store();
            JsonConvert.PopulateObject(File.ReadAllText(path), store, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
            return store;
        }

        /// <summary>Lower-case hex SHA-256 of the UTF-8 text, the form the app sends as password.</summary>
        public static string Hash(string text)
        {
            using (var sha = SHA256.Create())
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }

        public Player FindPlayer(string name)
        {
            lock (Sync)
                return Players.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public Player FindPlayer(int id)
        {
            lock (Sync)
                return Players.FirstOrDefault(p => p.Id == id);
        }

        /// <summary>Adds a player (sign-up) with the next free id; the password is the app's hash.</summary>
        public Player AddPlayer(string name, string email, string mobile, string passwordHash)
        {
            lock (Sync)
            {
                var player = new Player
                {
                    Id = Players.Count == 0 ? 1 : Players.Max(p => p.Id) + 1,
                    Name = name, Email = email, Mobile = mobile, PasswordHash = passwordHash,
                };
                Players.Add(player);
                return player;
            }
        }

        /// <summary>A new access token for the player, valid for TokenLifetime seconds.</summary>
        public AccessToken IssueToken(Player player)
        {
            lock (Sync)
            {
                var token = new AccessToken
                {
                    Token = Guid.NewGuid().ToString("N"), PlayerId = player.Id,
                    Expires = DateTime.UtcNow.AddSeconds(TokenLifetime),
                };
                Tokens.Add(token);
                return token;
            }
        }

        /// <summary>The player a token belongs to, or null when it is unknown or expired.</summary>
        public Player CheckToken(string token)
        {
            lock (Sync)
            {
                var t = Tokens.FirstOrDefault(a => a.Token == token);
                return t == null || t.Expires < DateTime.UtcNow ? null : FindPlayer(t.PlayerId);
            }
        }
    }

    public class Player
    {
        public int Id;
        public string Name;
        public string Email;
        public string Mobile;
        /// <summary>Lower-case hex SHA-256 of the password.</summary>
        public string PasswordHash;
        /// <summary>A robot fills empty seats; it never logs in.</summary>
        public bool Robot;
        public double Real;
        public double Practice;
        public double Promo;
        public double Freeroll;
        public double Vip;
        public double VipInPlay;
        public int LoyaltyPoints;
        public string LoyaltyLevel = "Bronze";
        public Preferences Preferences = new Preferences();

        /// <summary>The balance a table of this chip type draws on.</summary>
        public double Balance(string chipType)
        {
            switch ((chipType ?? "").ToUpper())
            {
                case "REAL": return Real;
                case "VIP": return Vip;
                case "FREEROLL": return Freeroll;
                default: return Practice;
            }
        }

        public void Add(string chipType, double amount)
        {
            switch ((chipType ?? "").ToUpper())
            {
                case "REAL": Real += amount; break;
                case "VIP": Vip += amount; break;
                case "FREEROLL": Freeroll += amount; break;
                default: Practice += amount; break;
            }
        }
    }

    /// <summary>The fields of the app's UserPreferences, sent back as JSON.</summary>
    public class Preferences
    {
        public string theme = "green";
        public bool soundMute;
        public bool showHandStrength;
        public bool showHandRanking;
        public string avtarName = "avatar1";
        public int seatId2Table;
        public int seatId4Table;
        public int seatId6Table;
        public int seatId9Table;
        public bool multiRunAllowed;
        public bool vibrateMode;
    }

    /// <summary>A lobby entry: the config id the app's lobby lists and the rooms that play it.</summary>
    public class TableConfig
    {
        public int ConfigId;
        /// <summary>Room names are Name#number.</summary>
        public string Name;
        /// <summary>POINTS, 101, 201, DEALSRUMMY or BESTOFTHREE.</summary>
        public string GameType = "POINTS";
        public string PointsVariant = "13CARD";
        public int Players = 2;
        public int MinPlayers = 2;
        public int BuyInLow;
        public int BuyInHigh;
        /// <summary>PRACTICE, REAL, VIP or FREEROLL.</summary>
        public string ChipType = "PRACTICE";
        public int TurnTime = 30;
        public int MeldTime = 30;
        public int StartTime = 10;
        public int InitDropPoints = 20;
        public int MidDropPoints = 40;
        /// <summary>Chips per point in a points game.</summary>
        public float Multiplier = 1;
        /// <summary>Per cent of the winnings the house keeps.</summary>
        public float Rake;
        /// <summary>Deals in a deals game.</summary>
        public int Deals = 2;
        /// <summary>A prearranged top of the shoe, to try a table out: the cut joker, each seat's
        /// 13 in seat order, the open card, then the deck; the shuffled rest follows.</summary>
        public List<string> Shoe;
        public int Rooms = 1;
    }

    public class TourneyConfig
    {
        public int ConfigId;
        public string Name;
        public string ChipType = "PRACTICE";
        /// <summary>Seconds after the server starts when registration opens and the tourney starts.</summary>
        public int RegisterAfter;
        public int StartAfter = 120;
        public int LateRegSeconds;
        public int MinPlayers = 2;
        public int MaxPlayers = 6;
        public int SeatsPerTable = 2;
        /// <summary>Entry options: chip type and amount.</summary>
        public List<EntryOption> Entries = new List<EntryOption>();
        public int StartChips = 1000;
        /// <summary>Chips per point at each level, one level per LevelSeconds.</summary>
        public List<float> Levels = new List<float> { 1, 2, 4 };
        public int LevelSeconds = 300;
        public bool Rebuy;
        public int MaxRebuys = 1;
        public int RebuyChips = 1000;
        public EntryOption RebuyCost;
        /// <summary>Prize per rank, from rank 1.</summary>
        public List<int> Prizes = new List<int>();
        public string PrizeChipType = "PRACTICE";
        public int TurnTime = 30;
        /// <summary>Players registered before the server started (their entry paid then); in a
        /// finished tourney, in the order of their ranks.</summary>
        public List<string> Entrants = new List<string>();
        /// <summary>The tourney ended before the server started.</summary>
        public bool Finished;
        /// <summary>A club tourney: the lowest loyalty level that may register (else any).</summary>
        public string Club;
    }

    public class EntryOption
    {
        public string Type = "PRACTICE";
        public int Amount;
    }

    public class AccessToken
    {
        public string Token;
        public int PlayerId;
        public DateTime Expires;
    }
}
