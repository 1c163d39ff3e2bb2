// Stand-in for the game's servers: the web API's part of the store. The first fields come from
// seed.json (pages, bonus codes, scratch cards, banks, states, profiles, geo regions, app
// versions); the lists after them are what the web API records as it is used (purchases,
// redemptions, bonuses, OTPs, tokens) and may be seeded too.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServers
{
    public partial class Store
    {
        /// <summary>Seconds a web token from api/cashier/token-validity stays valid.</summary>
        public int WebTokenLifetime = 900;
        /// <summary>Minutes an OTP stays valid.</summary>
        public int OtpMinutes = 4;
        public double CardLimit = 10000;
        public double NoncardLimit = 20000;
        public double MinRedeem = 100;
        /// <summary>A redemption above this needs the player's PAN.</summary>
        public double PanLimit = 10000;
        /// <summary>The name under which the payment page reaches the app's JavaScript interface.</summary>
        public string PaymentJsInterface = "PaymentJsInterface";
        public string MerchantKey = "";
        public string DefaultPromoCode = "";
        /// <summary>HTML pages by name: termsOfUse, cashierTerms, redeemTerms.</summary>
        public Dictionary<string, string> Pages = new Dictionary<string, string>();
        public List<BonusCode> BonusCodes = new List<BonusCode>();
        public List<ScratchCard> ScratchCards = new List<ScratchCard>();
        public List<NamedItem> Banks = new List<NamedItem>();
        public List<NamedItem> Wallets = new List<NamedItem>();
        public List<NamedItem> States = new List<NamedItem>();
        public List<Profile> Profiles = new List<Profile>();
        public List<Ticket> Tickets = new List<Ticket>();
        /// <summary>Promotions as the app reads them (id, name, url, fields).</summary>
        public JArray Promotions = new JArray();
        /// <summary>States where cash play is barred, and the area each state covers.</summary>
        public List<string> BlockedStates = new List<string>();
        public List<Region> Regions = new List<Region>();
        /// <summary>The state the server's IP look-up gives for the loopback address (empty: none).</summary>
        public string IpState = "";
        /// <summary>Latest version per app name; an empty app name stands for any other.</summary>
        public List<AppVersion> Versions = new List<AppVersion>();

        public List<Purchase> Purchases = new List<Purchase>();
        public List<Redemption> Redemptions = new List<Redemption>();
        public List<BonusRecord> Bonuses = new List<BonusRecord>();
        public List<TdsRecord> Tds = new List<TdsRecord>();
        public List<Otp> Otps = new List<Otp>();
        public List<AccessToken> WebTokens = new List<AccessToken>();
        public List<string> AppTokens = new List<string>();
        public List<Launch> Launches = new List<Launch>();
        /// <summary>Tourneys the app said the player joined (api/tourney/action add), by player id.</summary>
        public List<KeyValuePair<int, int>> TourneyJoins = new List<KeyValuePair<int, int>>();

        /// <summary>The player's profile, made empty on first use.</summary>
        public Profile ProfileOf(Player player)
        {
            lock (Sync)
            {
                var profile = Profiles.FirstOrDefault(p => p.PlayerId == player.Id);
                if (profile == null)
                {
                    profile = new Profile { PlayerId = player.Id };
                    Profiles.Add(profile);
                }
                return profile;
            }
        }

        public Player FindPlayerBy(string nameEmailOrMobile)
        {
            lock (Sync)
                return FindPlayer(nameEmailOrMobile) ?? Players.FirstOrDefault(p => !p.Robot && !string.IsNullOrEmpty(nameEmailOrMobile)
                    && (string.Equals(p.Email, nameEmailOrMobile, StringComparison.OrdinalIgnoreCase) || p.Mobile == nameEmailOrMobile));
        }

        /// <summary>A new web token for the player, valid for WebTokenLifetime seconds.</summary>
        public string IssueWebToken(Player player)
        {
            lock (Sync)
            {
                var token = new AccessToken { Token = Guid.NewGuid().ToString("N"), PlayerId = player.Id, Expires = DateTime.UtcNow.AddSeconds(WebTokenLifetime) };
                WebTokens.Add(token);
                return token.Token;
            }
        }

        /// <summary>The player when the web token is theirs and not expired, else null.</summary>
        public Player CheckWebToken(string userId, string token)
        {
            lock (Sync)
            {
                var t = WebTokens.FirstOrDefault(a => a.Token == token);
                return t == null || t.Expires < DateTime.UtcNow || t.PlayerId.ToString() != userId ? null : FindPlayer(t.PlayerId);
            }
        }

        /// <summary>A new code for the player and purpose (mobile, email, reset...), replacing the
        /// one before.</summary>
        public Otp NewOtp(Player player, string purpose, string code, int minutes)
        {
            lock (Sync)
            {
                Otps.RemoveAll(o => o.PlayerId == player.Id && o.Purpose == purpose);
                var otp = new Otp { PlayerId = player.Id, Purpose = purpose, Code = code, Expires = DateTime.UtcNow.AddMinutes(minutes) };
                Otps.Add(otp);
                return otp;
            }
        }

        /// <summary>True, and the code is used up, when it is the player's live code for the purpose.</summary>
        public bool UseOtp(Player player, string purpose, string code)
        {
            lock (Sync)
            {
                var otp = Otps.FirstOrDefault(o => o.PlayerId == player.Id && o.Purpose == purpose);
                if (otp == null || otp.Expires < DateTime.UtcNow || string.IsNullOrEmpty(code) || otp.Code != code)
                    return false;
                Otps.Remove(otp);
                return true;
            }
        }

        public static int NextId(IEnumerable<int> ids, int first)
        {
            return Math.Max(first, ids.DefaultIfEmpty(0).Max() + 1);
        }
    }

    public class NamedItem
    {
        public string Id;
        public string Name;
    }

    /// <summary>What the cashier and redeem screens know of a player besides the account.</summary>
    public class Profile
    {
        public int PlayerId;
        public string FirstName = "";
        public string LastName = "";
        public string Gender = "";
        /// <summary>yyyy-MM-dd</summary>
        public string Dob = "";
        public string AlternateNumber = "";
        public string Pan = "";
        public bool PanVerified;
        public string CallFrom = "";
        public string CallTo = "";
        public string Address = "";
        public string City = "";
        public string Pincode = "";
        public string StateId = "";
        public string Country = "";
        public string PreferredNumber = "";
        public bool EmailVerified;
        public bool MobileVerified;
        public DateTime LastLogin;
        /// <summary>The bank account the last online redemption went to.</summary>
        public string AccountNumber = "";
        public string BankId = "";
        public string AccountType = "";
        public string Ifsc = "";
        public string BranchName = "";
    }

    public class BonusCode
    {
        public string Code;
        public string Message;
        /// <summary>yyyy-MM-dd, the last day the code is good for.</summary>
        public string ValidTo;
        public List<BonusOffer> Offers = new List<BonusOffer>();
    }

    /// <summary>One part of a bonus: flat chips, or a percentage of the deposit (ccOffer) capped
    /// at maxChips, from a deposit of depositStart.</summary>
    public class BonusOffer
    {
        /// <summary>promo (instant), promo_awarded (locked), freeroll, or a ticket name.</summary>
        public string ChipType = "promo";
        public string OfferType = "flat";
        public double DepositStart;
        public double Chips;
        public double CcOffer;
        public double MaxChips;

        public double Value(double amount)
        {
            return OfferType == "flat" ? Chips : Math.Min(amount * CcOffer / 100, MaxChips);
        }
    }

    public class ScratchCard
    {
        public string Code;
        public double Amount;
        /// <summary>The player who claimed it, 0 while unused.</summary>
        public int ClaimedBy;
    }

    public class Ticket
    {
        public int PlayerId;
        public string Id;
        public string Name;
        public int Count;
        public bool Claimed;
    }

    public class Region
    {
        public string State;
        public double LatMin;
        public double LatMax;
        public double LongMin;
        public double LongMax;

        public bool Holds(double lat, double lon)
        {
            return lat >= LatMin && lat <= LatMax && lon >= LongMin && lon <= LongMax;
        }
    }

    public class AppVersion
    {
        public string App = "";
        public string Version;
        /// <summary>The oldest version still allowed to play without updating.</summary>
        public string MinSupported;
        public string Link;
        public string ReleaseNote;
    }

    /// <summary>A chip purchase: Pending until the gateway answers, then Success or Failed.</summary>
    public class Purchase
    {
        public int Id;
        public int PlayerId;
        public double Amount;
        public string BonusCode = "";
        public string PaymentMode = "";
        /// <summary>The bank or wallet paid with, and the card type.</summary>
        public string BankCode = "";
        public string CardType = "";
        public string Status = "Pending";
        public DateTime Date;
        public double Promo;
        public double PromoAwarded;
        public double Freeroll;
    }

    /// <summary>A redemption: Pending (chips already taken), Cancelled (given back) or Processed.</summary>
    public class Redemption
    {
        public int Id;
        public int PlayerId;
        public double Amount;
        public string Mode;
        public string Status = "Pending";
        public DateTime Date;
    }

    /// <summary>A bonus credited: with a deposit (Code is the bonus code) or from a scratch card.</summary>
    public class BonusRecord
    {
        public int Id;
        public int PlayerId;
        public DateTime Date;
        public double Deposit;
        public double Chips;
        public string Code = "";
        public string ChipType = "promo";
    }

    public class TdsRecord
    {
        public int PlayerId;
        public DateTime Date;
        public double Amount;
    }

    public class Otp
    {
        public int PlayerId;
        public string Purpose;
        public string Code;
        public DateTime Expires;
    }

    public class Launch
    {
        public string DeviceId;
        public string DeviceName;
        public string OsVersion;
        public bool Install;
        public string AppVersion;
        public DateTime Date;
    }
}
