// Stand-in for the game's web API: the account, login-recovery, lobby, tourney, promotion,
// location and version paths that the app's PHPService (and GlobalApp's urls) call. OTPs go out
// through GameServer.SmsSent / MailSent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace GameServers
{
    public partial class GameServer
    {
        private void AddPhpRoutes()
        {
            routes["server-time"] = f => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", Invariant);
            routes["terms-of-use"] = f => Page("termsOfUse");
            routes["app-device-version"] = VersionInfo;
            routes["gamelobby/getGameListGametype"] = f => new XElement("games", Store.Tables.Select(GameRow));
            routes["api/register"] = Register;
            routes["api/app-token"] = f =>
            {
                string token = Guid.NewGuid().ToString("N");
                Store.AppTokens.Add(token);
                return token;
            };
            routes["api/recover-account"] = RecoverAccount;
            routes["api/otp/send"] = SendOtp;
            routes["api/otp/verify"] = f => VerifyOtp(f, false);
            routes["api/reset-password"] = ResetPassword;
            routes["api/change-password"] = ChangePassword;
            routes["api/last-login"] = f =>
            {
                var player = PlayerOf(f);
                if (player == null)
                    return "0";
                Store.ProfileOf(player).LastLogin = DateTime.Now;
                return "1";
            };
            routes["api/app-launch"] = f =>
            {
                if (f["device_id"] == "")
                    return "0";
                Store.Launches.Add(new Launch
                {
                    DeviceId = f["device_id"], DeviceName = f["device_name"], OsVersion = f["os_version"],
                    Install = f["is_install"] == "true", AppVersion = f["app_version"], Date = DateTime.Now,
                });
                return "1";
            };
            routes["api/promotions"] = f =>
            {
                if (PlayerOf(f) == null)
                    return new { status = false, error = "Unknown player." };
                // Links in the seed are relative to this server.
                var promotions = (JArray)Store.Promotions.DeepClone();
                foreach (var url in promotions.Descendants().OfType<JProperty>().Where(u => u.Name == "url" && !((string)u.Value).StartsWith("http")).ToList())
                    url.Value = BaseUrl + (string)url.Value;
                return new { status = true, error = "", data = new { promotions } };
            };
            routes["api/geo/mmdb-validation"] = f => IpValidation();
            routes["api/geo/lat-long"] = f =>
            {
                var region = Store.Regions.FirstOrDefault(r => r.State == Store.IpState);
                return new
                {
                    Lat = region == null ? "" : ((region.LatMin + region.LatMax) / 2).ToString(Invariant),
                    Long = region == null ? "" : ((region.LongMin + region.LongMax) / 2).ToString(Invariant),
                };
            };
            routes["api/geo/block"] = GeoBlock;
            routes["api/tourney/list"] = TourneyList;
            routes["api/tourney/status"] = f =>
            {
                var tourney = TourneyOf(f["config_id"]);
                return tourney == null ? null : Xml("GameConfigStatus", "GameConfigId", tourney.Status, "MttEnd", EndText(tourney));
            };
            routes["api/tourney/winners"] = f =>
            {
                var tourney = TourneyOf(f["config_id"]);
                return tourney == null ? null : new XElement("Winners", string.Concat(tourney.Winners.Select(w => w.Rank + "|" + w.Name + "|" + w.Prize + "\n")));
            };
            routes["api/tourney/action"] = f =>
            {
                var player = PlayerOf(f);
                var tourney = TourneyOf(f["id"]);
                if (player == null || tourney == null)
                    return "0";
                var join = new KeyValuePair<int, int>(player.Id, tourney.Config.ConfigId);
                Store.TourneyJoins.Remove(join);
                if (f["action"] == "add")
                    Store.TourneyJoins.Add(join);
                return "1";
            };
            routes["api/tourney/tickets"] = f =>
            {
                var player = PlayerOf(f);
                return Store.Tickets.Where(t => player != null && t.PlayerId == player.Id)
                    .Select(t => new { id = t.Id, tkt_name = t.Name, claim = t.Claimed ? "1" : "0", count = t.Count }).ToList();
            };
            routes["api/tourney/tickets/claim"] = f =>
            {
                var player = PlayerOf(f);
                var ticket = Store.Tickets.FirstOrDefault(t => player != null && t.PlayerId == player.Id && t.Name == f["tkt_name"]);
                if (ticket == null)
                    return "0";
                ticket.Claimed = true;
                return "1";
            };
            routes["api/reverification/popup"] = f =>
            {
                var player = PlayerOf(f);
                if (player == null)
                    return null;
                bool verified = Store.ProfileOf(player).MobileVerified;
                return new { show_popup = verified ? "0" : "1", verified = verified ? "1" : "0", mobile = player.Mobile };
            };
            routes["api/reverification/otp"] = ReverificationOtp;
            routes["api/reverification/verify"] = ReverificationVerify;
        }

        // ---- lobby ----

        private XElement GameRow(TableConfig table)
        {
            bool points = table.GameType == "POINTS";
            int seated = Zone.Rooms.Where(r => r.Table != null && r.Table.Config.ConfigId == table.ConfigId).Sum(r => r.Table.SeatedCount);
            return Xml("game", "Id", table.ConfigId, "Remarks", table.ChipType, "UserCount", seated, "Gametype", table.GameType,
                "GametVariant", table.GameType == "101" || table.GameType == "201" ? "POOL" : table.GameType,
                "Prize", points ? "" : Money(table.BuyInLow * table.Players * (100 - table.Rake) / 100), "Fee", points ? "" : Money(table.BuyInLow),
                "PointValue", table.Multiplier, "Buyin", table.BuyInLow, "MaxPlayer", table.Players);
        }

        /// <summary>The update the app named can get: "Name Not Found" for an unknown app, "No
        /// Update Available" when up to date, else the latest version, whether the running one is
        /// still supported, and where to get the new one.</summary>
        private object VersionInfo(WebForm f)
        {
            var latest = Store.Versions.FirstOrDefault(v => v.App == f["app_name"]) ?? Store.Versions.FirstOrDefault(v => v.App == "");
            if (latest == null)
                return new { msg = "Name Not Found" };
            if (CompareVersions(f["app_version"], latest.Version) >= 0)
                return new { version = latest.Version, is_supported = "true", link = "", msg = "No Update Available", release_note = "" };
            return new
            {
                version = latest.Version, is_supported = CompareVersions(f["app_version"], latest.MinSupported) >= 0 ? "true" : "false",
                link = latest.Link.StartsWith("http") ? latest.Link : BaseUrl + latest.Link, msg = "Update Available", release_note = latest.ReleaseNote,
            };
        }

        /// <summary>Compares versions like M1.2.3 part by part.</summary>
        private static int CompareVersions(string a, string b)
        {
            Func<string, int[]> parts = v => (v ?? "").Replace("M", "").Split('.').Select(p => { int n; int.TryParse(p, out n); return n; }).ToArray();
            int[] x = parts(a), y = parts(b);
            for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
            {
                int c = (i < x.Length ? x[i] : 0).CompareTo(i < y.Length ? y[i] : 0);
                if (c != 0)
                    return c;
            }
            return 0;
        }

        // ---- sign-up and account recovery ----

        /// <summary>SUCCESS with a new player, or the reason under the field at fault (a taken
        /// e-mail under Email), as the app's Registration reads it.</summary>
        private object Register(WebForm f)
        {
            string name = f["UserName"].Trim(), email = f["Email"].Trim(), mobile = f["MobileNo"].Trim();
            if (name.Length < 4 || !name.All(c => char.IsLetterOrDigit(c) || c == '_'))
                return new { UserName = "A user name needs at least 4 letters or digits." };
            if (Store.FindPlayer(name) != null)
                return new { UserName = "The user name " + name + " is taken." };
            if (f["Password"] == "" || f["Password"] == Store.Hash(""))
                return new { Password = "Please choose a password." };
            if (email != "" && TakenByOther(null, email, null))
                return new { Email = "This e-mail is already registered." };
            var player = Store.AddPlayer(name, email, mobile, f["Password"].ToLowerInvariant());
            player.Practice = Zone.PracticeReload;
            var profile = Store.ProfileOf(player);
            profile.Gender = f["Gender"];
            profile.Dob = f["DobYear"].Length == 4 ? f["DobYear"] + "-01-01" : "";
            return new { Message = "SUCCESS" };
        }

        private bool AppTokenOk(WebForm f)
        {
            return Store.AppTokens.Contains(f["app_token"]);
        }

        private static object Fail(string message)
        {
            return new { status = "Fail", message };
        }

        private object RecoverAccount(WebForm f)
        {
            if (!AppTokenOk(f))
                return Fail("Please try again.");
            var player = Store.FindPlayerBy(f["value"].Trim());
            if (player == null || player.Robot)
                return Fail("No account has the user name, e-mail or mobile number " + f["value"].Trim() + ".");
            return new { status = "Success", UserName = player.Name, Email = player.Email, MobileNo = player.Mobile, message = "" };
        }

        /// <summary>A new code to the player's e-mail or mobile (request_for), for api/otp/verify or
        /// api/cashier/otp/verify.</summary>
        private object SendOtp(WebForm f)
        {
            string channel = f["request_for"];
            var player = Store.FindPlayer(f["username"]);
            if (!AppTokenOk(f) || (channel != "email" && channel != "mobile"))
                return Fail("Please try again.");
            if (player == null || player.Robot)
                return Fail("No account has the user name " + f["username"] + ".");
            string to = channel == "email" ? player.Email : player.Mobile;
            if (string.IsNullOrEmpty(to))
                return Fail("Your account has no " + channel + ".");
            string code = random.Next(100000, 1000000).ToString(Invariant);
            Store.NewOtp(player, channel, code, Store.OtpMinutes);
            string text = "Your OTP is " + code + ". It is valid for " + Store.OtpMinutes + " minutes.";
            (channel == "email" ? MailSent : SmsSent)?.Invoke(to, text);
            return new { status = "Success", message = "An OTP has been sent to your " + channel + ".", UserName = player.Name, Email = player.Email, MobileNo = player.Mobile };
        }

        /// <summary>Checks the code. For the cashier (markVerified) a right code marks the e-mail or
        /// mobile verified; for a lost password the reply's message is the check value that
        /// api/reset-password takes.</summary>
        private object VerifyOtp(WebForm f, bool markVerified)
        {
            var player = Store.FindPlayer(f["username"]);
            if (!AppTokenOk(f) || player == null || !Store.UseOtp(player, f["request_for"], f["otp"].Trim()))
                return Fail("Incorrect OTP.");
            string message;
            if (markVerified)
            {
                var profile = Store.ProfileOf(player);
                if (f["request_for"] == "email")
                    profile.EmailVerified = true;
                else
                    profile.MobileVerified = true;
                message = "Your " + f["request_for"] + " is verified.";
            }
            else
            {
                message = Guid.NewGuid().ToString("N");
                Store.NewOtp(player, "reset", message, Store.OtpMinutes);
            }
            return new { status = "Success", message, UserName = player.Name, Email = player.Email, MobileNo = player.Mobile };
        }

        private object ResetPassword(WebForm f)
        {
            var player = Store.FindPlayer(f["username"]);
            if (!AppTokenOk(f) || player == null || !Store.UseOtp(player, "reset", f["syscheck"]))
                return Fail("The check has expired; please ask for a new OTP.");
            if (f["password"] == "" || f["password"] == Store.Hash(""))
                return Fail("Please choose a password.");
            player.PasswordHash = f["password"].ToLowerInvariant();
            return new { status = "Success", message = "Your password has been reset." };
        }

        /// <summary>Needs the old password, or with forgot_password a check value from a verified
        /// OTP.</summary>
        private object ChangePassword(WebForm f)
        {
            var player = Store.FindPlayer(f["username"]);
            bool allowed = player != null && (f["forgot_password"] == "true"
                ? Store.Otps.Any(o => o.PlayerId == player.Id && o.Purpose == "reset" && o.Expires > DateTime.UtcNow)
                : string.Equals(player.PasswordHash, f["old_password"], StringComparison.OrdinalIgnoreCase));
            if (!allowed)
                return Fail("The old password is not right.");
            if (f["new_password"] == "" || f["new_password"] == Store.Hash(""))
                return Fail("Please choose a password.");
            Store.Otps.RemoveAll(o => o.PlayerId == player.Id && o.Purpose == "reset");
            player.PasswordHash = f["new_password"].ToLowerInvariant();
            return new { status = "Success", message = "Your password has been changed." };
        }

        // ---- mobile re-verification ----

        private object ReverificationOtp(WebForm f)
        {
            var player = PlayerOf(f);
            string mobile = f["mobile"].Trim();
            if (player == null)
                return new { status = "fail", message = "Unknown player.", expiretime = "0" };
            if (!IsMobile(mobile))
                return new { status = "fail", message = "Please enter a valid mobile number.", expiretime = "0" };
            if (TakenByOther(player, null, mobile))
                return new { status = "fail", message = "This mobile number is registered to another account.", expiretime = "0" };
            // Four digits: the app sends the code as soon as four are typed.
            string code = random.Next(1000, 10000).ToString(Invariant);
            Store.NewOtp(player, "reverify:" + mobile, code, Store.OtpMinutes);
            SmsSent?.Invoke(mobile, "Your OTP is " + code + ". It is valid for " + Store.OtpMinutes + " minutes.");
            return new { status = "success", message = "An OTP has been sent to " + mobile + ".", expiretime = Store.OtpMinutes.ToString(Invariant) };
        }

        /// <summary>With an OTP: the code sent for that mobile makes it the player's verified
        /// number. Without: succeeds when the number on file is verified already.</summary>
        private object ReverificationVerify(WebForm f)
        {
            var player = PlayerOf(f);
            if (player == null)
                return new { status = "fail", message = "Unknown player.", expiretime = "0" };
            var profile = Store.ProfileOf(player);
            if (f.Has("otp"))
            {
                if (!Store.UseOtp(player, "reverify:" + f["mobile"].Trim(), f["otp"].Trim()))
                    return new { status = "fail", message = "Incorrect OTP.", expiretime = "0" };
                player.Mobile = f["mobile"].Trim();
                profile.MobileVerified = true;
            }
            else if (!profile.MobileVerified)
                return new { status = "fail", message = "Please verify your mobile number with an OTP.", expiretime = "0" };
            return new { status = "success", message = "Your mobile number " + player.Mobile + " is verified.", expiretime = "0" };
        }

        // ---- location ----

        private bool Blocked(string state)
        {
            return state != "" && Store.BlockedStates.Any(s => string.Equals(s, state, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Judged by where the request comes from: on the loopback address, IpState.</summary>
        private object IpValidation()
        {
            string state = Store.IpState ?? "";
            bool blocked = Blocked(state);
            return new
            {
                status = blocked, blocked_state_list = blocked ? new List<string> { state } : new List<string>(),
                display_header = "Location restricted",
                display_message = blocked ? "Cash games are not offered in " + state + "." : "",
                display_message_geoip_notaccess = "We could not tell where you are from your network.",
            };
        }

        /// <summary>The state whose area holds lat, long; blocked when that state is barred.</summary>
        private object GeoBlock(WebForm f)
        {
            double lat, lon;
            var region = TryNumber(f["lat"], out lat) && TryNumber(f["long"], out lon) ? Store.Regions.FirstOrDefault(r => r.Holds(lat, lon)) : null;
            string state = region == null ? "" : region.State;
            bool blocked = Blocked(state);
            return new { status = blocked, blocked_state = state, display_message_geoip = blocked ? "Cash games are not offered in " + state + "." : "" };
        }

        // ---- tourneys ----

        private Tourney TourneyOf(string configId)
        {
            return Zone.Tourneys.FirstOrDefault(t => t.Config.ConfigId.ToString(Invariant) == configId);
        }

        private static string EndText(Tourney tourney)
        {
            return tourney.Status == "Completed" ? tourney.EndTime.ToString("dd MMM yyyy HH:mm", Invariant) : "";
        }

        private object TourneyList(WebForm f)
        {
            var player = PlayerOf(f);
            var joined = Zone.Tourneys.Where(t => player != null
                && (t.IsRegistered(player) || Store.TourneyJoins.Contains(new KeyValuePair<int, int>(player.Id, t.Config.ConfigId))));
            return new XElement("games", new XElement("flagShipTourney"),
                new XElement("joinedTourney", joined.Select(TourneyRow)), new XElement("tourneyList", Zone.Tourneys.Select(TourneyRow)));
        }

        private XElement TourneyRow(Tourney tourney)
        {
            var c = tourney.Config;
            const string format = "MM/dd/yyyy HH:mm:ss";
            return Xml("game", "Id", c.ConfigId, "Remarks", c.Name, "UserCount", tourney.Registered, "Gametype", "POINTS",
                "GametVariant", "MTT", "Prize", c.Prizes.Sum(), "StartDate", tourney.StartTime.ToString(format, Invariant),
                "MttStatus", tourney.Status, "MttEnd", EndText(tourney), "RegStartDate", tourney.RegisterTime.ToString(format, Invariant),
                "RegEndDate", tourney.StartTime.AddSeconds(c.LateRegSeconds * TimeScale).ToString(format, Invariant), "LateReg", c.LateRegSeconds > 0 ? "true" : "false",
                "IsRebuy", c.Rebuy ? "true" : "false", "IsClub", c.Club != null ? "true" : "false", "EntryList", string.Join(",", c.Entries.Select(e => e.Type + ":" + e.Amount)),
                "Fee", c.Entries.Select(e => e.Amount).FirstOrDefault(), "MaxPlayer", c.MaxPlayers, "PointValue", c.Levels.FirstOrDefault(),
                "Buyin", c.StartChips, "LateRegPeriod", c.LateRegSeconds / 60, "LateRegCount", "0", "FSTourney", "", "FSBannerApp", "", "FSBannerFlex", "");
        }
    }
}
