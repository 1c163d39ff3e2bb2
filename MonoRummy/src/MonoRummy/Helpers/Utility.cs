/*
 * Static helpers used across the client. They convert avatar ids between the "avatarN" form and
 * the "guyN"/"girlN" form, compute SHA-256 hex digests, change string case, parse fixed-format
 * en-US tourney dates, build rank suffixes and materialize queries. AvatarMapping is the entry
 * point for incoming avatars: it strips a letter prefix and passes the rest to
 * StringConversionForClient, while StringConversionForServer maps the other way. ClearGlobalData
 * resets session fields on GlobalApp.Current. GetServerTime fetches server time once and starts
 * the timer that keeps GlobalApp.ServerDateTime advancing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PCLCrypto;
using System.Net.Http;
using Newtonsoft.Json.Linq;

using System.Globalization;
using MonoRummy.Global;
using System.Threading;

namespace  MonoRummy.Helpers
{
    public  class Utility
    {
        /// <summary>
        /// Replaced by a new PHPService on each GetServerTime call.
        /// </summary>
        private static IPhpService _phpService;  // servie object
        /// <summary>
        /// Maps "guyN" to "avatar(10-N)" and "girl1" through "girl6" to "avatar15" through
        /// "avatar10". An "avatarN" above 30 is capped at "avatar30", and anything else comes back
        /// unchanged. seatId is not used.
        /// </summary>
        public static string StringConversionForClient(string AvatarID, int seatId)
        {
            string prefix = string.Empty;
            int number = 0;
            // The prefix is everything except the last character, so only single-digit suffixes
            // match: "guy3" gives prefix "guy" and becomes "avatar7", while "guy10" gives prefix
            // "guy1" and is returned as is.
            prefix = AvatarID.Substring(0, AvatarID.Length - 1);
            if (prefix.Equals("guy"))
            {
                number = Convert.ToInt32(AvatarID.Replace("guy", ""));
                int avatarNumber = 10 - number;

                AvatarID = "avatar" + avatarNumber;
            }
            else
             if (prefix == "girl")
            {
                switch (AvatarID)
                {
                    case "girl6":
                        AvatarID = "avatar10";
                        break;
                    case "girl5":
                        AvatarID = "avatar11";
                        break;
                    case "girl4":
                        AvatarID = "avatar12";
                        break;
                    case "girl3":
                        AvatarID = "avatar13";
                        break;
                    case "girl2":
                        AvatarID = "avatar14";
                        break;
                    case "girl1":
                        AvatarID = "avatar15";
                        break;


                }
            }
            else
            {
                // For example, "avatar42" becomes "avatar30", while "avatar12" is left unchanged.
                if (AvatarID.Contains("avatar"))
                {
                    number = Convert.ToInt32(AvatarID.Replace("avatar", ""));
                    if (number > 30)
                    {
                        AvatarID = "avatar30";
                    }
                }
                
            }

            return AvatarID;
        }

        /// <summary>
        /// A null or empty avatar, or one that is only the prefix letter, falls back to "avatar"
        /// plus the seat number, so seat 2 gives "avatar2".
        /// </summary>
        public static string AvatarMapping(string avatar, int seatID)
        {
            string avatarId = string.Empty;
            if (string.IsNullOrEmpty(avatar))
            {
                return "avatar" + seatID;
            }

            // Replace removes every "M" (or "F" in the else branch), not just the first one:
            // "Mguy3" becomes "guy3", and StringConversionForClient then turns it into "avatar7".
            if (avatar.StartsWith("M"))
            {
                avatarId = avatar.Replace("M", "");
            }
            else
            {
                avatarId = avatar.Replace("F", "");
            }
            if (string.IsNullOrEmpty(avatarId))
            {
                return "avatar" + seatID;
            }
            else
            {
                return StringConversionForClient(avatarId, seatID);
            }


        }

        /// <summary>
        /// Reverses StringConversionForClient: numbers up to 9 give "guy(10-N)", so "avatar7"
        /// becomes "guy3", and 10 to 15 give girl names, so "avatar13" becomes "girl3". Numbers of
        /// 16 or more return the input unchanged. The input must be "avatar" followed by an
        /// integer, or Convert.ToInt32 throws.
        /// </summary>
        public static string StringConversionForServer(string avatar)
        {
            string result = string.Empty;
            int num = Convert.ToInt32(avatar.Replace("avatar", ""));
            if (num <= 9)
            {
                num = 10 - num;

                result = "guy" + num;
            }
            else
            {
                switch (avatar)
                {

                    case "avatar10":
                        result = "girl6";
                        break;
                    case "avatar11":
                        result = "girl5";
                        break;
                    case "avatar12":
                        result = "girl4";
                        break;
                    case "avatar13":
                        result = "girl3";
                        break;
                    case "avatar14":
                        result = "girl2";
                        break;
                    case "avatar15":
                        result = "girl1";
                        break;

                    default:
                        result = avatar;
                        break;

                }
            }
            return result;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of value with SHA-256 and returns 64 lowercase hex characters,
        /// two per byte. The X2 format produces uppercase, and the final ToLower sets the case.
        /// </summary>
        public static string sha256_hash(string value)
        {
            IHashAlgorithmProvider hasher = WinRTCrypto.HashAlgorithmProvider.OpenAlgorithm(HashAlgorithm.Sha256);

            byte[] data = UTF8Encoding.UTF8.GetBytes(value);
            byte[] hashed = hasher.HashData(data);
            var sb = new StringBuilder();
            for (int i = 0; i < hashed.Length; i++)
            {
                sb.Append(hashed[i].ToString("X2"));
            }
            return sb.ToString().ToLower();

        }



        /// <summary>
        /// Resets the logged-in session on GlobalApp.Current in place. An exception is reported but
        /// not rethrown, so a failure partway through leaves the later fields unchanged.
        /// </summary>
        public static void ClearGlobalData()
        {

            try
            {
                GlobalApp.Current.Username = string.Empty;
                GlobalApp.Current.Password = String.Empty;
                GlobalApp.Current.IsLogged = false;
                if (GlobalApp.Current.IsFreeRoll)
                {
                    GlobalApp.Current.ChipType = "PRACTICE";//free roll
                }
                else
                {
                    GlobalApp.Current.ChipType = "REAL";
                }
                GlobalApp.Current.GameType = "POINTS";
                GlobalApp.Current.IsLobbyView = false;
                GlobalApp.Current.OpenGames.Clear();
                GlobalApp.Current.vacantUserCount = null;
                GlobalApp.Current.IslogOutRequestSent = false;
                GlobalApp.Current.gameJoinedList = null;
                GlobalApp.Current.tourneyJoinedList = null;
                GlobalApp.Current.GameRoomListFilters = null;
                GlobalApp.Current.TourneyGameRoomListFilters = null;
                GlobalApp.Current.TourneyGames.Clear();
                // Cancel is called only on a live source, and the field is then set to null; a
                // source that is already cancelled stays in the field.
                if (GlobalApp.Current.TokenSource != null &&
                   !GlobalApp.Current.TokenSource.IsCancellationRequested)
                {
                    GlobalApp.Current.TokenSource.Cancel();
                    GlobalApp.Current.TokenSource = null;
                }

                GlobalApp.Current.ServerAccessTokenModel = null;
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "Utility ClearGlobalDAta");
            }

        }

        /// <summary>
        /// Uppercases only the first character and leaves the rest as is, so "hELLO" becomes
        /// "HELLO"; null or empty input gives an empty string.
        /// </summary>
        public static string UppercaseFirst(string s)
        {
            // Check for empty string.
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            // Return char and concat substring.
            return char.ToUpper(s[0]) + s.Substring(1);
        }

        /// <summary>
        /// Parses and re-formats with the same "d MMM hh:mm tt" pattern and en-US month and AM/PM
        /// names, which mainly drops a leading zero on the day. Input in any other shape makes
        /// ParseExact throw.
        /// </summary>
        public static string ParseTourneyDetailDate(string date)
        {
            if (string.IsNullOrEmpty(date))
            {
                return string.Empty;
            }

            var provider = CultureInfo.InvariantCulture;
            provider = new CultureInfo("en-US");
            DateTime dateTime = DateTime.ParseExact(date.Trim(), "d MMM hh:mm tt", provider);
            string result = dateTime.ToString("d MMM hh:mm tt");
            return result;
        }

        /// <summary>
        /// The input uses a 24-hour clock and includes a year. The output drops the year and
        /// seconds and switches to a 12-hour clock with AM/PM, so 19:30:00 becomes "07:30 PM" after
        /// the month and day.
        /// </summary>
        public static string ParseTourneyDate(string date)
        {
            if (string.IsNullOrEmpty(date))
            {
                return string.Empty;
            }

            var provider = CultureInfo.InvariantCulture;
            provider = new CultureInfo("en-US");
            DateTime dateTime = DateTime.ParseExact(date.Trim(), "MMM d, yyyy HH:mm:ss", provider);
            string result = dateTime.ToString("MMM d, hh:mm tt");
            return result;
        }

        /// <summary>
        /// Empty input falls back to the device's current local time instead of throwing; otherwise
        /// the string is parsed as in ParseTourneyDate.
        /// </summary>
        public static DateTime GetDateFromString(string date)
        {
            if (string.IsNullOrEmpty(date))
            {
                return DateTime.Now;
            }

            var provider = CultureInfo.InvariantCulture;
            provider = new CultureInfo("en-US");
            DateTime dateTime = DateTime.ParseExact(date.Trim(), "MMM d, yyyy HH:mm:ss", provider);
            return dateTime;
        }


        /// <summary>
        /// Any rank of 4 or more gets "th", so 21 gives "21&lt;sup&gt;th&lt;/sup&gt;"; 3 gets "rd",
        /// 2 gets "nd", and every value below 2, including 0 and negatives, gets "st". The output
        /// contains HTML superscript tags.
        /// </summary>
        public static string GetRank(int rank)
        {
            if (rank >= 4)
            {
                return rank + "<sup>th</sup>";
            }
            else
            {
                if (rank == 3)
                {
                    return rank + "<sup>rd</sup>";
                }
                else
                {
                    if (rank == 2)
                    {
                        return rank + "<sup>nd</sup>";
                    }
                    else
                    {
                        return rank + "<sup>st</sup>";
                    }
                }
            }
        }

        /// <summary>
        /// Unlike UppercaseFirst, this lowercases the rest of the string, so "hELLO" becomes
        /// "Hello". A one-character or empty string is simply uppercased, and null returns null.
        /// </summary>
        public static string FirstCharToUpper(string str)
        {
            if (str == null)
            {
                return null;
            }

            if (str.Length > 1)
            {
                return char.ToUpper(str[0]) + str.Substring(1).ToLower();
            }
            return str.ToUpper();
        }

        /// <summary>
        /// Declared async void, so callers cannot await it; every exception is caught and reported
        /// here.
        /// </summary>
        public static async void GetServerTime()
        {
            try
            {
                _phpService = new PHPService();

                // Used only as the timer's state object, which OnServerTimerTick ignores.
                AutoResetEvent autoEvent = new AutoResetEvent(false);
                string result = await _phpService.GetAsyncServerDate();
                if (!string.IsNullOrEmpty(result))
                {
                    var provider = CultureInfo.InvariantCulture;
                    provider = new CultureInfo("en-US");
                    // The server string must match "yyyy-MM-dd HH:mm:ss"; any other shape throws,
                    // the catch reports it, and ServerDateTime keeps its old value.
                    GlobalApp.Current.ServerDateTime = DateTime.ParseExact(result.Trim(), "yyyy-MM-dd HH:mm:ss", provider);
                    // The stored time is set 15 seconds ahead of the time the server returned.
                    GlobalApp.Current.ServerDateTime = GlobalApp.Current.ServerDateTime.AddSeconds(15);
                    // The timer ticks at once (due time 0) and then every 1000 ms. It is never
                    // replaced once created, so repeat calls only reset ServerDateTime.
                    if (GlobalApp.Current.serverTimer == null)
                    {
                        GlobalApp.Current.serverTimer = new Timer(GlobalApp.Current.OnServerTimerTick, autoEvent, 0, 1000);
                    }
                }
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "Utility GetServerTimer");
            }
        }

        /// <summary>
        /// ToList runs the query and copies its results into a new list, so later changes to the
        /// source are not reflected.
        /// </summary>
        public static List<T> ConvertQueryToList<T>(IQueryable<T> query)
        {
            List<T> neededList = query.ToList();
            return neededList;
        }
    }
}
