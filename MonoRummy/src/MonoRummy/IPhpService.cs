/*
 * Async contract for calls to the backend web service: game and tourney lists, registration,
 * account recovery by one-time code, password changes, promotions, geo-location checks, launch
 * data and reverification. Most members return a Task of a typed result for the caller to await.
 * registerLastLoginTime, TourneyAction and ClaimTourneyTkts return void, so a caller can neither
 * await them nor see their failures. The cts property is settable, so any holder of the service
 * can swap or cancel the shared token source.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Threading;
namespace MonoRummy
{
    public interface IPhpService
    {
        /// <summary>
        /// Settable from outside, so a caller can replace the source or cancel it while requests
        /// may be in flight.
        /// </summary>
        System.Threading.CancellationTokenSource cts { get; set; }
        Task<Games> LoadGamesList();

        System.Threading.Tasks.Task<Registration> RegisterNewUser(Registration reg);
        Task<String> GetAppToken(String type);
        System.Threading.Tasks.Task<UserRecoverAccountInfo> GetRecoverAccountInfo(String value);
        Task<UserRecoverAccountInfo> SendOTP(String username, String requestfor);
        Task<String> GetAsyncServerDate();
        Task<UserRecoverAccountInfo> VerifyOTP(String userName, String otpRequest, String otp);
        Task<UserRecoverAccountInfo> ResetPassword(String userName, String password, String syscheck);

        Task<ChangePassword> ChangePassword(String oldPassword, String newPassword, Boolean forgotPasssword = false);

        Task<TourneyGames> LoadTourneyGamesList(int user_id);
        Task<String> GetAsyncPageInfo();
        void registerLastLoginTime(int userId);
        Task<Promotions> GetPromotions(int userId);

        Task<GeoIpValidation> GetMMDBValidation();
        Task<GetLatLong> GetLatitudeLongitude();
        /// <summary>
        /// Takes the result of GetLatitudeLongitude, so that call has to finish first.
        /// </summary>
        Task<GeoIpBlock> CheckGeoIpBlock(GetLatLong latLong);
        Task<String> PostAppLaunchData(PostLaunchData postLaunchData);
        Task<List<WinnerList>> GetWinnerList(string configId);
        Task<GameConfigStatus> TourneyStatus(string configId);

        void TourneyAction(string user_id, string id, string action);
        Task<List<TourneyTkts>> TourneyTktList(string userId);

        void ClaimTourneyTkts(string userId, string tktName);
        Task<VerificationPopUpResult> GetVerificationPopUp(string userId);
        /// <summary>
        /// Both GetReverificationOtpResult overloads return the same result type. One takes a
        /// mobile number and code, the other only a user id.
        /// </summary>
        Task<ReverificationRequestOtpResult> GetReverificationOtp(string userId, string mobile, string email);
        Task<ReverificationSendOtpResult> GetReverificationOtpResult(string userId, string mobile, string otp);
        Task<ReverificationSendOtpResult> GetReverificationOtpResult(string userId);
    }
}
