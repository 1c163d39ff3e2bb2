using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MonoRummy.Global;
using MonoRummy.Services;

namespace MonoRummy
{
    /// <summary>
    /// The web API's account, login-recovery, lobby, tourney and location calls. Every call uses
    /// cts, so cancelling it abandons the calls in flight; they then give null.
    /// </summary>
    public class PHPService : IPhpService
    {
        public CancellationTokenSource cts { get; set; } = new CancellationTokenSource();

        private CancellationToken Token
        {
            get { return cts == null ? CancellationToken.None : cts.Token; }
        }

        public Task<Games> LoadGamesList()
        {
            return WebApi.XmlAsync<Games>(GlobalApp.Current.RoomListUrl, null, Token);
        }

        /// <summary>
        /// The reply's Message is "SUCCESS" for a new account. A refusal leaves Message empty and
        /// says why under the field at fault (UserName, Password or Email); with no reply at all
        /// every field is empty.
        /// </summary>
        public async Task<Registration> RegisterNewUser(Registration reg)
        {
            var form = WebApi.Form("UserName", reg.UserName, "Password", reg.Password, "Email", reg.Email,
                "DobYear", reg.DobYear, "Gender", reg.Gender, "MobileNo", reg.MobileNo);
            return await WebApi.JsonAsync<Registration>(WebApi.Url("api/register"), form, Token) ?? new Registration();
        }

        /// <summary>
        /// The recovery, OTP and password calls carry the token this gives, kept in
        /// GlobalApp.AppToken by the callers.
        /// </summary>
        public Task<String> GetAppToken(String type)
        {
            return WebApi.SendAsync(WebApi.Url("api/app-token"), WebApi.Form("type", type), Token);
        }

        public Task<UserRecoverAccountInfo> GetRecoverAccountInfo(String value)
        {
            var form = WebApi.Form("value", value, "app_token", GlobalApp.Current.AppToken);
            return WebApi.JsonAsync<UserRecoverAccountInfo>(WebApi.Url("api/recover-account"), form, Token);
        }

        public Task<UserRecoverAccountInfo> SendOTP(String username, String requestfor)
        {
            var form = WebApi.Form("username", username, "request_for", requestfor, "app_token", GlobalApp.Current.AppToken);
            return WebApi.JsonAsync<UserRecoverAccountInfo>(WebApi.Url("api/otp/send"), form, Token);
        }

        /// <summary>
        /// The server clock as "yyyy-MM-dd HH:mm:ss".
        /// </summary>
        public Task<String> GetAsyncServerDate()
        {
            return WebApi.SendAsync(GlobalApp.Current.serverClockPath, null, Token);
        }

        /// <summary>
        /// On success the reply's message is the check value that ResetPassword sends back.
        /// </summary>
        public Task<UserRecoverAccountInfo> VerifyOTP(String userName, String otpRequest, String otp)
        {
            var form = WebApi.Form("username", userName, "request_for", otpRequest, "otp", otp, "app_token", GlobalApp.Current.AppToken);
            return WebApi.JsonAsync<UserRecoverAccountInfo>(WebApi.Url("api/otp/verify"), form, Token);
        }

        public Task<UserRecoverAccountInfo> ResetPassword(String userName, String password, String syscheck)
        {
            var form = WebApi.Form("username", userName, "password", password, "syscheck", syscheck, "app_token", GlobalApp.Current.AppToken);
            return WebApi.JsonAsync<UserRecoverAccountInfo>(WebApi.Url("api/reset-password"), form, Token);
        }

        /// <summary>
        /// For the logged-in player; both passwords come hashed.
        /// </summary>
        public Task<ChangePassword> ChangePassword(String oldPassword, String newPassword, Boolean forgotPasssword = false)
        {
            var form = WebApi.Form("username", GlobalApp.Current.Username, "old_password", oldPassword, "new_password", newPassword,
                "forgot_password", forgotPasssword.ToString().ToLower());
            return WebApi.JsonAsync<ChangePassword>(WebApi.Url("api/change-password"), form, Token);
        }

        public Task<TourneyGames> LoadTourneyGamesList(int user_id)
        {
            return WebApi.XmlAsync<TourneyGames>(WebApi.Url("api/tourney/list"), WebApi.Form("user_id", user_id.ToString()), Token);
        }

        /// <summary>
        /// The terms of use as HTML.
        /// </summary>
        public Task<String> GetAsyncPageInfo()
        {
            return WebApi.SendAsync(GlobalApp.Current.termsAndConditionUrl, null, Token);
        }

        public void registerLastLoginTime(int userId)
        {
            WebApi.Post(WebApi.Url("api/last-login"), WebApi.Form("user_id", userId.ToString()));
        }

        public Task<Promotions> GetPromotions(int userId)
        {
            return WebApi.JsonAsync<Promotions>(WebApi.Url("api/promotions"), WebApi.Form("user_id", userId.ToString()), Token);
        }

        /// <summary>
        /// The states play is blocked in, judged by the server from where the request comes from.
        /// </summary>
        public Task<GeoIpValidation> GetMMDBValidation()
        {
            return WebApi.JsonAsync<GeoIpValidation>(WebApi.Url("api/geo/mmdb-validation"), null, Token);
        }

        public Task<GetLatLong> GetLatitudeLongitude()
        {
            return WebApi.JsonAsync<GetLatLong>(WebApi.Url("api/geo/lat-long"), null, Token);
        }

        public Task<GeoIpBlock> CheckGeoIpBlock(GetLatLong latLong)
        {
            var form = WebApi.Form("lat", latLong?.Lat, "long", latLong?.Long);
            return WebApi.JsonAsync<GeoIpBlock>(WebApi.Url("api/geo/block"), form, Token);
        }

        /// <summary>
        /// Gives "1" once the server has recorded the launch.
        /// </summary>
        public Task<String> PostAppLaunchData(PostLaunchData postLaunchData)
        {
            var form = WebApi.Form("device_id", postLaunchData.device_id, "device_name", postLaunchData.device_name,
                "os_version", postLaunchData.os_version, "is_install", postLaunchData.is_install.ToString().ToLower(),
                "firebase_token", postLaunchData.firebase_token, "app_version", postLaunchData.app_version);
            return WebApi.SendAsync(WebApi.Url("api/app-launch"), form, Token);
        }

        /// <summary>
        /// The Winners text holds one line per winner: rank, player and prize separated by "|".
        /// </summary>
        public async Task<List<WinnerList>> GetWinnerList(string configId)
        {
            WinnerString winners = await WebApi.XmlAsync<WinnerString>(WebApi.Url("api/tourney/winners"), WebApi.Form("config_id", configId), Token);
            if (winners == null)
            {
                return null;
            }
            return (winners.Winners ?? string.Empty)
                .Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.Trim().Split('|'))
                .Where(fields => fields.Length == 3)
                .Select(fields => new WinnerList(fields[0], fields[1], fields[2]))
                .ToList();
        }

        public Task<GameConfigStatus> TourneyStatus(string configId)
        {
            return WebApi.XmlAsync<GameConfigStatus>(WebApi.Url("api/tourney/status"), WebApi.Form("config_id", configId), Token);
        }

        /// <summary>
        /// Records that the player joined ("add") or left ("del") tourney id.
        /// </summary>
        public void TourneyAction(string user_id, string id, string action)
        {
            WebApi.Post(WebApi.Url("api/tourney/action"), WebApi.Form("user_id", user_id, "id", id, "action", action));
        }

        public Task<List<TourneyTkts>> TourneyTktList(string userId)
        {
            return WebApi.JsonAsync<List<TourneyTkts>>(WebApi.Url("api/tourney/tickets"), WebApi.Form("user_id", userId), Token);
        }

        public void ClaimTourneyTkts(string userId, string tktName)
        {
            WebApi.Post(WebApi.Url("api/tourney/tickets/claim"), WebApi.Form("user_id", userId, "tkt_name", tktName));
        }

        public Task<VerificationPopUpResult> GetVerificationPopUp(string userId)
        {
            return WebApi.JsonAsync<VerificationPopUpResult>(WebApi.Url("api/reverification/popup"), WebApi.Form("user_id", userId), Token);
        }

        public Task<ReverificationRequestOtpResult> GetReverificationOtp(string userId, string mobile, string email)
        {
            var form = WebApi.Form("user_id", userId, "mobile", mobile, "email", email);
            return WebApi.JsonAsync<ReverificationRequestOtpResult>(WebApi.Url("api/reverification/otp"), form, Token);
        }

        public Task<ReverificationSendOtpResult> GetReverificationOtpResult(string userId, string mobile, string otp)
        {
            var form = WebApi.Form("user_id", userId, "mobile", mobile, "otp", otp);
            return WebApi.JsonAsync<ReverificationSendOtpResult>(WebApi.Url("api/reverification/verify"), form, Token);
        }

        public Task<ReverificationSendOtpResult> GetReverificationOtpResult(string userId)
        {
            return WebApi.JsonAsync<ReverificationSendOtpResult>(WebApi.Url("api/reverification/verify"), WebApi.Form("user_id", userId), Token);
        }
    }
}
