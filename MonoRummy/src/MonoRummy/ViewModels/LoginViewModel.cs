/*
 * Handles login, sign-up, account recovery, OTP and password reset, terms display and location
 * checks for the login screen. Login checks the fields, stores the username and SHA-256-hashed
 * password in GlobalApp.Current, and asks the Smartfox service to connect. The outcome comes back
 * as ShowLobby, OnConnectionFailure or OnLoginFailure messages, which the constructor subscribes
 * to with strong references and Close unsubscribes. The recovery flow runs as steps that share
 * state through UserRecoverInfo and OtpRequest. Results reach the view as published messages
 * rather than return values.
 */
using MonoRummy.Global;
using MvvmCross.Core.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using System.Windows.Input;
using MonoRummy.Services;
using MonoRummy.Helpers;
using MonoRummy.Messanger;
using MvvmCross.Plugins.Messenger;
using MonoRummy.Messenger;
using MvvmCross.Platform.Core;
using System.Net.Http;
using System.Collections.Generic;
using System.Net.Http.Headers;

namespace MonoRummy.ViewModels
{
    public class LoginViewModel : MvxViewModel
    {
        /// <summary>
        /// Both service fields are static, so each new LoginViewModel replaces them for every
        /// instance; the constructor always creates a new PHPService.
        /// </summary>
        static ISmartfoxService _smarfoxservice;
        static IPhpService _phpService;

        string _username;
        string _password;
        string _LoginError;
        string _smartFoxError;
        bool _LoginSuccces;
        bool _enableLoginControls = true;
        public IMvxMessenger _messenger;
        MvxSubscriptionToken _token;
        string _SignUpError;
        UserRecoverAccountInfo _UserRecoverInfo;
        OtpRequesEntity _OtpRequest;
        bool _IsRememberMe;
        /// <summary>
        /// Holds the last geo-IP validation result, either returned by the PHP service or built
        /// locally in free-roll mode by GetMMDBValidation.
        /// </summary>
        public GeoIpValidation _geoIpBlock { get; set; }

        /// <summary>
        /// Holds the last CheckGeoIpBlock response, written by GetIpBlock just before it is
        /// published.
        /// </summary>
        public GeoIpBlock _iPBlock { get; set; }

        /// <summary>
        /// Within this class it is only set, to true, after a successful sign-up.
        /// </summary>
        public bool IsRememberMeRemoved { get; set; }

        /// <summary>
        /// for deep linking id it return and name of table.
        /// </summary>
        public string DeepLinkingID { get; set; }

        public string DeepLinkingName { get; set; }


        /// <summary>
        /// Set to true at the start of GetMMDBValidation.
        /// </summary>
        public bool IsMMDBVAlidationRunning;
        /// <summary>
        /// Filled by GetServerTimerStamp, which LoginCommand starts without awaiting, so it can
        /// still hold its earlier value (null at first) while login is in progress.
        /// </summary>
        public string currentServerTimeStamp { get; set; }
        public LoginViewModel(ISmartfoxService smartfoxservice, IMvxMessenger Messanger)
        {
            _smarfoxservice = smartfoxservice;
            _messenger = Messanger;
            _phpService = new PHPService();

            // Strong subscriptions keep these handlers alive until Close passes the stored tokens
            // to Unsubscribe; until then this instance keeps receiving all three messages.
            ShowLobbyToken = _messenger.Subscribe<ShowLobby>(OnLoginSuccess, MvxReference.Strong);
            OnConnectionFailureToken = _messenger.Subscribe<OnConnectionFailure>(OnConnectionFailure, MvxReference.Strong);
            OnLoginFailureToken = _messenger.Subscribe<OnLoginFailure>(OnLoginError, MvxReference.Strong);
        }

        /// <summary>
        /// Kept so Close can unsubscribe each of the three handlers.
        /// </summary>
        MvxSubscriptionToken ShowLobbyToken, OnConnectionFailureToken, OnLoginFailureToken;

        void OnConnectionFailure(OnConnectionFailure obj)
        {
            // Turning the controls back on undoes the disable done by ConnectToSfsServer, so the
            // user can retry.
            LoginError = "Unable to connect to server. Please try again later.";
            EnableLoginControls = true;
        }

        void OnLoginError(OnLoginFailure obj)
        {
            // Shows the server's failure text, and publishes ShowLoginScreen when GlobalApp
            // reports the login screen as not visible.
            LoginError = obj.Message;
            EnableLoginControls = true;
            if (!GlobalApp.Current.IsLoginVisible)
            {
                _messenger.Publish(new ShowLoginScreen(this));
            }
        }

        void OnLoginSuccess(ShowLobby obj)
        {
            // RemoveFocus goes out first; the LoginSuccess setter then does the hand-off to the
            // lobby and closes this view model.
            _messenger.Publish(new RemoveFocus(this));
            LoginSuccess = true;
            EnableLoginControls = true;
        }
        public string UserName
        {
            get
            {
                return _username;
            }
            set
            {
                SetProperty(ref _username, value);
            }
        }

        public string Pass
        {
            get { return _password; }
            set
            {
                SetProperty(ref _password, value);
            }
        }

        public string LoginError
        {
            get
            {
                return _LoginError;
            }
            set
            {
                SetProperty(ref _LoginError, value);
                // Any assignment, even "Logging in..." or an empty string, turns the controls back
                // on, so code that must leave them disabled has to set LoginError before
                // disabling.
                EnableLoginControls = true;
            }
        }

        public string SmartfoxError
        {
            get
            {
                return _smartFoxError;
            }
            set
            {
                SetProperty(ref _smartFoxError, value);
            }
        }

        public bool EnableLoginControls
        {
            get
            {
                return _enableLoginControls;
            }
            set
            {
                SetProperty(ref _enableLoginControls, value);
            }
        }

        public string SignUpError
        {
            get
            {
                return _SignUpError;
            }
            set
            {
                SetProperty(ref _SignUpError, value);
            }
        }

        public UserRecoverAccountInfo UserRecoverInfo
        {
            get
            {
                return _UserRecoverInfo;
            }
            set
            {
                SetProperty(ref _UserRecoverInfo, value);
            }
        }

        public OtpRequesEntity OtpRequest
        {
            get
            {
                return _OtpRequest;
            }
            set
            {
                SetProperty(ref _OtpRequest, value);
            }
        }

        public bool IsRememberMe
        {
            get
            {
                return _IsRememberMe;
            }
            set
            {
                SetProperty(ref _IsRememberMe, value);
            }
        }


        public ICommand LoginCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // This must come before ConnectToSfsServer: the LoginError setter re-enables
                    // the controls, and ConnectToSfsServer disables them again only when
                    // validation passes.
                    LoginError = "Logging in...";
                    ConnectToSfsServer();
                    // Runs even when validation failed, and is not awaited, so the timestamp
                    // request overlaps the connection attempt.
                    GetServerTimerStamp();
                }
                );
            }
        }
        /// <summary>
        /// this method checks the entered credentials and then connects the client to smartfox server
        /// </summary>

        void ConnectToSfsServer()
        {
            // Username is checked before password, so with both empty only "Please enter username"
            // is shown; the LoginError setter keeps the controls enabled.
            if (string.IsNullOrEmpty(UserName))
            {
                LoginError = "Please enter username";
                return;
            }
            else if (string.IsNullOrEmpty(Pass))
            {
                LoginError = "Please enter password";
                return;
            }

            GlobalApp.Current.Username = UserName;
            // Only the SHA-256 hash goes into GlobalApp; the plain text stays in Pass until
            // LoginSuccess clears it.
            GlobalApp.Current.Password = Utility.sha256_hash(Pass);
            EnableLoginControls = false;
            // The result arrives later as a ShowLobby, OnConnectionFailure or OnLoginFailure
            // message handled by the methods above.
            _smarfoxservice.ConnectToSfsServer();
        }

        public bool LoginSuccess
        {
            get
            {
                return _LoginSuccces;
            }
            set
            {
                SetProperty(ref _LoginSuccces, value);
                // Only a true value starts the hand-off; setting false just raises the property
                // change.
                if (value)
                {
                    App.Logger.WriteToFile($"LoginSuccess ", $"LoginSuccess {LoginSuccess.ToString()}");
                    // The credentials are captured before UserName and Pass are cleared, so
                    // StoreRememberMe gets the plain values along with the IsRememberMe choice.
                    var un = UserName;
                    var ps = Pass;
                    _messenger.Publish(new StoreRememberMe(this, un, ps, IsRememberMe));
                    UserName = string.Empty;
                    Pass = string.Empty;
                    _messenger.Publish(new StartLobbyActivity(this));
                    LoginError = string.Empty;
                    // Close also removes the three subscriptions, so later login messages no
                    // longer reach this instance.
                    Close(this);
                }
            }
        }

        #region forgot Password/registration related models
        /// <summary>
        /// Will sent request to php server for signup for new user..
        /// </summary>
        public ICommand GoToSignUp
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // Clears the error and the entered credentials, then asks the view to switch
                    // panels with the flags false, true; GoToLogin publishes the reverse pair.
                    LoginError = string.Empty;
                    UserName = string.Empty;
                    Pass = string.Empty;
                    _messenger.Publish(new ShowHideLoginSignUp(this, false, true));
                });
            }
        }
        /// <summary>
        /// If user has account and wants to go to login.
        /// </summary>
        public ICommand GoToLogin
        {
            get
            {
                return new MvxCommand(() =>
                {
                    _messenger.Publish(new ShowHideLoginSignUp(this, true, false));
                });
            }
        }
        /// <summary>
        /// if user want to go for forget and reset password.
        /// </summary>
        public ICommand GotoForgotPassword
        {
            get
            {
                return new MvxCommand(() =>
                {
                    _messenger.Publish(new ShowForgotPass(this, true));
                });
            }
        }
        /// <summary>
        /// for registration of new user.
        /// </summary>
        public ICommand RegisterNewUser
        {
            get
            {
                return new MvxCommand<Registration>(UserSignUp);
            }
        }

        //will get the server time stamp so that all users should get same time for game no.
        async void GetServerTimerStamp()
        {
            // Overwrites currentServerTimeStamp only once the PHP call completes.
            currentServerTimeStamp = await _phpService.GetAsyncServerDate();
        }

        /// <summary>
        /// if user will request for signup to uppper level(php)
        /// </summary>
        /// <param name="obj"></param>
        async void UserSignUp(Registration obj)
        {
            // A null Registration does nothing. The plain password is kept in Pass for the
            // follow-up login, while obj.Password is replaced in place by its hash, so the
            // caller's object changes and the server receives the hash.
            if (obj != null)
            {
                UserName = obj.UserName;
                Pass = obj.Password;
                obj.Password = Utility.sha256_hash(obj.Password);
                //Wait for message from upper level
                Registration result = await _phpService.RegisterNewUser(obj);
                // Any message other than "SUCCESS" falls through to the error branch below.
                if (result.Message != null && result.Message.ToUpper() == "SUCCESS")
                {
                    // Because of ToUpper, "success" and "Success" also count. LoginCommand then
                    // rereads UserName and Pass, so it checks and connects with the credentials
                    // just registered and writes the same hash into GlobalApp again.
                    App.Logger.WriteToFile($"UserSignUp ", $"UserSignUp message {result.Message.ToUpper()}");
                    GlobalApp.Current.Username = obj.UserName;
                    GlobalApp.Current.Password = obj.Password;

                    IsRememberMeRemoved=true;
                    _messenger.Publish(new Messanger.HideViewLoader(this, "REGISTRATION"));
                    LoginCommand.Execute(null);
                }
                else
                {
                    // Only the first non-empty field is reported, in the order UserName, Password,
                    // Email, Message; for example, a result with both UserName and Email set shows
                    // just the UserName text. The Email case publishes ShowEmailExist and leaves
                    // capturingMessage empty, so ShowErrorMessage is still published, with an
                    // empty string.
                    string capturingMessage = string.Empty;

                    if (!string.IsNullOrEmpty(result.UserName))
                    {
                        capturingMessage = result.UserName;
                    }
                    else if (!string.IsNullOrEmpty(result.Password))
                    {
                        capturingMessage = result.Password;
                    }
                    else if (!string.IsNullOrEmpty(result.Email))
                    {
                        _messenger.Publish(new ShowEmailExist(this));
                    }
                    else
                    {
                        capturingMessage = string.IsNullOrEmpty(result.Message) ? "Some server issue please try after some time." : result.Message;
                    }
                    SignUpError = capturingMessage;
                    _messenger.Publish(new ShowErrorMessage(this, "SIGNUP", SignUpError));
                }
            }
        }


        /// <summary>
        /// it will show the password recover...
        /// </summary>
        public ICommand ShowPasswordRecover
        {
            get
            {
                return new MvxCommand(() =>
                  {
                      _messenger.Publish(new ShowPasswordRecover(this));
                  });
            }
        }

        /// <summary>
        /// if user wants to get the recover account info.
        /// </summary>
        public ICommand RecoverAccountInfo
        {
            get
            {
                return new MvxCommand<string>(GetRecoverAccountInfo);
            }
        }
        public async void GetRecoverAccountInfo(string value)
        {
            // Each recovery, OTP and reset call first stores a newly generated app token in
            // GlobalApp.Current, ahead of the request that follows it.
            GlobalApp.Current.AppToken = await _phpService.GetAppToken("generate");
            var response = await _phpService.GetRecoverAccountInfo(value);
            if (response != null)
            {
                // The status is upper-cased before comparison. A FAIL with no message is not
                // treated as failure and falls through to the contact check. Every return path
                // publishes HideViewLoader with "FORGOTFIRST".
                if (response.status.ToUpper() == "FAIL" && !string.IsNullOrEmpty(response.message))
                {
                    SignUpError = (response.message);
                    _messenger.Publish(new HideViewLoader(this, "FORGOTFIRST"));
                    return;
                }

                // Recovery needs at least one contact; with both email and mobile number empty,
                // the flow stops before the OTP panel.
                if (string.IsNullOrEmpty(response.Email) && string.IsNullOrEmpty(response.MobileNo))
                {
                    response.message = "You don't enter email or mobile number in your account.";
                    _messenger.Publish(new HideViewLoader(this, "FORGOTFIRST"));
                    return;
                }
                UserRecoverInfo = new UserRecoverAccountInfo();
                UserRecoverInfo = response;
                // The response, now held in UserRecoverInfo, goes to the OTP panel before the
                // loader is hidden.
                _messenger.Publish(new SendForgotPassOtpPanel(this, response));
                _messenger.Publish(new HideViewLoader(this, "FORGOTFIRST"));
            }
            else
            {
                SignUpError = "Please try after some time.";
                _messenger.Publish(new HideViewLoader(this, "FORGOTFIRST"));
            }

        }

        /// <summary>
        /// for request to generate Otp from server.
        /// </summary>
        public ICommand RequestForOtp
        {
            get
            {
                return new MvxCommand<OtpRequesEntity>(SendOtpRequest);
            }


        }
        async void SendOtpRequest(OtpRequesEntity obj)
        {
            // A null request does nothing. OtpUserName and OtpRequestFor are sent to the server,
            // while RequestFor only keys the published ShowErrorMessage.
            if (obj != null)
            {
                GlobalApp.Current.AppToken = await _phpService.GetAppToken("generate");
                var response = await _phpService.SendOTP(obj.OtpUserName, obj.OtpRequestFor);
                if (response != null)
                {
                    // Unlike GetRecoverAccountInfo, the status must equal "Fail" exactly; any
                    // other casing counts as success.
                    if (response.status == "Fail" && !string.IsNullOrEmpty(response.message))
                    {
                        SignUpError = (response.message);
                        _messenger.Publish(new ShowErrorMessage(this, obj.RequestFor, SignUpError));
                        
                        return;
                    }
                    // For a "SECONDTIME" request, a successful reply only publishes an empty error
                    // and leaves UserRecoverInfo and the panels unchanged.
                    if (obj.RequestFor == "SECONDTIME")
                    {
                        SignUpError = "";
                        _messenger.Publish(new ShowErrorMessage(this, obj.RequestFor, SignUpError));
                        return;
                    }
                    UserRecoverInfo = new UserRecoverAccountInfo();
                    UserRecoverInfo = response;
                    // Other successful requests store the response in UserRecoverInfo and open the
                    // reset panel with it.
                    _messenger.Publish(new ShowResetPassPanel(this, response));
                }
                else
                {
                    SignUpError = ("Please try after some time ");
                    _messenger.Publish(new ShowErrorMessage(this, obj.RequestFor, SignUpError));
                    return;
                }
            }
        }

        /// <summary>
        /// for varification of otp from server.
        /// </summary>
        public ICommand VarifyOtp
        {
            get
            {
                return new MvxCommand<OtpRequesEntity>(OtpVerification);
            }
        }
        async void OtpVerification(OtpRequesEntity obj)
        {
            if (obj != null)
            {
                GlobalApp.Current.AppToken = await _phpService.GetAppToken("generate");
                var response = await _phpService.VerifyOTP(obj.OtpUserName, obj.OtpRequestFor, obj.OTPText);
                if (response != null)
                {
                    if (response.status == "Fail" && !string.IsNullOrEmpty(response.message))
                    {
                        // Any failure that carries a message is shown as the fixed text "Incorrect
                        // OTP." instead of the server's message.
                        SignUpError = ("Incorrect OTP.");
                        _messenger.Publish(new ShowErrorMessage(this, obj.RequestFor, SignUpError));
                        return;
                    }
                    // The verified response replaces UserRecoverInfo; SendPassReseRequest later
                    // passes its message as the third argument of ResetPassword.
                    UserRecoverInfo = response;
                    _messenger.Publish(new ShowPasswordResetView(this, response.message));
                }
                else
                {
                    SignUpError = ("Please try after some time ");
                    _messenger.Publish(new ShowErrorMessage(this, obj.RequestFor, SignUpError));
                    return;
                }
            }
        }

        /// <summary>
        /// for request to reset password on server.
        /// </summary>
        public ICommand PasswordResetRequest
        {
            get
            {
                return new MvxCommand<string>(SendPassReseRequest);
            }
        }
        async void SendPassReseRequest(string obj)
        {
            // Null or empty input does nothing. OtpRequest, which is set from outside this class,
            // and UserRecoverInfo, which OtpVerification sets, must both be non-null, because both
            // are dereferenced below.
            if (!string.IsNullOrEmpty(obj))
            {
                GlobalApp globalApp = GlobalApp.Current;
                globalApp.AppToken = await _phpService.GetAppToken("generate");
                // The new password goes through the same sha256_hash that ConnectToSfsServer
                // applies at login.
                var response = await _phpService.ResetPassword(OtpRequest.OtpUserName, Utility.sha256_hash(obj), UserRecoverInfo.message);
                if (response.status == "Fail" && !string.IsNullOrEmpty(response.message))
                {
                    _messenger.Publish(new ShowErrorMessage(this, "RESET", UserRecoverInfo.message));
                    return;
                }
                else
                {
                    _messenger.Publish(new ShowPassResetSuccess(this));
                }
            }
        }

        /// <summary>
        /// get term and condition.
        /// </summary>
        public ICommand GetTermAndCondition
        {
            get
            {
                return new MvxCommand(GetTermsandC);
            }
        }
        async void GetTermsandC()
        {
            GlobalApp globalApp = GlobalApp.Current;
            string asyncPageInfo = await _phpService.GetAsyncPageInfo();
            // The terms text is stored in GlobalApp before ShowTermsOfUse is published, so it is
            // already there when that message is handled.
            globalApp.TermsAndCondition = asyncPageInfo;
            _messenger.Publish(new ShowTermsOfUse(this));
        }

        #endregion

        public ICommand CloseLoginViewModel
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Close(this);
                }
                );
            }
        }
        protected void Close(IMvxViewModel viewModel)
        {
            // The viewModel argument is ignored and this instance is closed; unsubscribing first
            // stops the three login handlers from running on a closed view model.
            _messenger.Unsubscribe<ShowLobby>(ShowLobbyToken);
            _messenger.Unsubscribe<OnConnectionFailure>(OnConnectionFailureToken);
            _messenger.Unsubscribe<OnLoginFailure>(OnLoginFailureToken);
            var _closer = Mvx.Resolve<IViewModelCloser>();
            _closer.RequestClose(this);
        }

        public ICommand MMDBValidation
        {
            get
            {
                return new MvxCommand(GetMMDBValidation);
            }
        }
        async void GetMMDBValidation()
        {
            try
            {
                IsMMDBVAlidationRunning = true;
                //for bypassing the geoIP checking 
                if (GlobalApp.Current.IsFreeRoll)
                {
                    // In free-roll mode no request is made; a local result with status false, an
                    // empty blocked-state list and "INFO" texts is published instead.
                    _geoIpBlock = new GeoIpValidation();
                    _geoIpBlock.status = false;
                    _geoIpBlock.blocked_state_list = new List<string>();
                    _geoIpBlock.display_header = "INFO";
                    _geoIpBlock.display_message = "INFO";
                    _geoIpBlock.display_message_geoip_notaccess = "INFO";
                    _messenger.Publish(new ShowMMDBVAlidationPopUp(this, _geoIpBlock));
                    return;
                }

                // Otherwise the PHP result is stored in _geoIpBlock and published. Any exception
                // along the way is only logged, and no popup is published.
                _geoIpBlock = await _phpService.GetMMDBValidation();
                App.Logger.WriteToFile($"GetMMDBValidation ", $"GetMMDBValidation loginviewmodel ");

                var _dispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();
                _messenger.Publish(new ShowMMDBVAlidationPopUp(this, _geoIpBlock));

            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "Logger Exception");

            }
        }

        public ICommand IpBlock
        {
            get
            {
                return new MvxCommand<GetLatLong>(GetIpBlock);
            }
        }

        async void GetIpBlock(GetLatLong latLong)
        {
            App.Logger.WriteToFile($"GetIpBlock ", $"GetIpBlock login view model {System.DateTime.Now}");
            // A one-second wait comes before the CheckGeoIpBlock call, and the log entries on
            // either side record when the request starts and when its response arrives.
            await Task.Delay(1000);
            _iPBlock = await _phpService.CheckGeoIpBlock(latLong);
            App.Logger.WriteToFile($"GetIpBlock ", $"GetIpBlock login view model get response {System.DateTime.Now}");
            _messenger.Publish(new ShowLocationRestrictionPopUp(this, _iPBlock));
            return;
        }

    }

    /// <summary>
    /// Carries OTP request data. OtpUserName and OtpRequestFor are sent to the PHP service, OTPText
    /// is the code passed to VerifyOTP, and RequestFor keys the published ShowErrorMessage;
    /// OtpValue is not read in this class.
    /// </summary>
    public class OtpRequesEntity
    {
        public string OtpUserName { get; set; }
        public string OtpRequestFor { get; set; }
        public string OtpValue { get; set; }
        public string RequestFor { get; set; }
        public string OTPText { get; set; }
    }
}
