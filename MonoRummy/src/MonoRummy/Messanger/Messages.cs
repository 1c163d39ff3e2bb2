// Messages the core publishes through the MvvmCross messenger; views subscribe to them.
using MvvmCross.Plugins.Messenger;

namespace MonoRummy.Messanger
{
    /// <summary>
    /// The game server handed out an access token for the web API.
    /// </summary>
    public class ServerAccessTokenMessage : MvxMessage
    {
        public ServerAccessTokenMessage(object sender, string sToken, int userId) : base(sender)
        {
            this.sToken = sToken;
            this.userId = userId;
        }

        public string sToken { get; set; }
        public int userId { get; set; }
    }

    public class DisableLateRegistration : MvxMessage
    {
        public DisableLateRegistration(object sender) : base(sender) { }
    }

    public class UpdateRegisteredUser : MvxMessage
    {
        public UpdateRegisteredUser(object sender, int playerRegistered) : base(sender)
        {
            PlayerRegistered = playerRegistered;
        }

        public int PlayerRegistered { get; set; }
    }

    public class JoinTourneyRoomFromLobby : MvxMessage
    {
        public JoinTourneyRoomFromLobby(object sender, string roomName) : base(sender)
        {
            RoomName = roomName;
        }

        public string RoomName { get; set; }
    }

    public class ShowTourneyLobby : MvxMessage
    {
        public ShowTourneyLobby(object sender, string roomName) : base(sender)
        {
            this.roomName = roomName;
        }

        public string roomName { get; set; }
    }

    public class OnTourneyLobbyExit : MvxMessage
    {
        public OnTourneyLobbyExit(object sender, string roomName) : base(sender)
        {
            this.roomName = roomName;
        }

        public string roomName { get; set; }
    }

    public class SetRegistrationButtonLabel : MvxMessage
    {
        public SetRegistrationButtonLabel(object sender, bool isReg) : base(sender)
        {
            IsReg = isReg;
        }

        public bool IsReg { get; set; }
    }

    public class ShowRegistrationMsg : MvxMessage
    {
        public ShowRegistrationMsg(object sender, string message, int code) : base(sender)
        {
            Message = message;
            Code = code;
        }

        public string Message { get; set; }
        public int Code { get; set; }
    }

    public class EnableDisableRegistration : MvxMessage
    {
        public EnableDisableRegistration(object sender, bool isReg) : base(sender)
        {
            IsReg = isReg;
        }

        public bool IsReg { get; set; }
    }

    public class MttDisableRegButton : MvxMessage
    {
        public MttDisableRegButton(object sender, bool isDisable) : base(sender)
        {
            IsDisable = isDisable;
        }

        public bool IsDisable { get; set; }
    }

    public class HideViewLoader : MvxMessage
    {
        public HideViewLoader(object sender, string screenName) : base(sender)
        {
            ScreenName = screenName;
        }

        public string ScreenName { get; set; }
    }

    public class ShowLoginScreen : MvxMessage
    {
        public ShowLoginScreen(object sender) : base(sender) { }
    }

    public class RemoveFocus : MvxMessage
    {
        public RemoveFocus(object sender) : base(sender) { }
    }

    public class StoreRememberMe : MvxMessage
    {
        public StoreRememberMe(object sender, string userName, string password, bool isRememberMe) : base(sender)
        {
            this.userName = userName;
            this.password = password;
            IsRememberMe = isRememberMe;
        }

        public string userName { get; set; }
        public string password { get; set; }
        public bool IsRememberMe { get; set; }
    }

    public class StartLobbyActivity : MvxMessage
    {
        public StartLobbyActivity(object sender) : base(sender) { }
    }

    public class ShowHideLoginSignUp : MvxMessage
    {
        public ShowHideLoginSignUp(object sender, bool hideShowLogin, bool hideShowSignUp) : base(sender)
        {
            HideShowLogin = hideShowLogin;
            HideShowSignUp = hideShowSignUp;
        }

        public bool HideShowLogin { get; set; }
        public bool HideShowSignUp { get; set; }
    }

    public class ShowForgotPass : MvxMessage
    {
        public ShowForgotPass(object sender, bool isForgotPassVisible) : base(sender)
        {
            IsForgotPassVisible = isForgotPassVisible;
        }

        public bool IsForgotPassVisible { get; set; }
    }

    public class ShowEmailExist : MvxMessage
    {
        public ShowEmailExist(object sender) : base(sender) { }
    }

    public class ShowErrorMessage : MvxMessage
    {
        public ShowErrorMessage(object sender, string messageFor, string msg) : base(sender)
        {
            MessageFor = messageFor;
            Msg = msg;
        }

        public string MessageFor { get; set; }
        public string Msg { get; set; }
    }

    public class ShowPasswordRecover : MvxMessage
    {
        public ShowPasswordRecover(object sender) : base(sender) { }
    }

    public class SendForgotPassOtpPanel : MvxMessage
    {
        public SendForgotPassOtpPanel(object sender, UserRecoverAccountInfo userRecoverAccountInfo) : base(sender)
        {
            this.userRecoverAccountInfo = userRecoverAccountInfo;
        }

        public UserRecoverAccountInfo userRecoverAccountInfo { get; set; }
    }

    public class ShowResetPassPanel : MvxMessage
    {
        public ShowResetPassPanel(object sender, UserRecoverAccountInfo userRecoverAccountInfo) : base(sender)
        {
            this.userRecoverAccountInfo = userRecoverAccountInfo;
        }

        public UserRecoverAccountInfo userRecoverAccountInfo { get; set; }
    }

    public class ShowPasswordResetView : MvxMessage
    {
        public ShowPasswordResetView(object sender, string message) : base(sender)
        {
            this.message = message;
        }

        public string message { get; set; }
    }

    public class ShowPassResetSuccess : MvxMessage
    {
        public ShowPassResetSuccess(object sender) : base(sender) { }
    }

    public class ShowTermsOfUse : MvxMessage
    {
        public ShowTermsOfUse(object sender) : base(sender) { }
    }

    public class ShowMMDBVAlidationPopUp : MvxMessage
    {
        public ShowMMDBVAlidationPopUp(object sender, GeoIpValidation _geoIPBlock) : base(sender)
        {
            this._geoIPBlock = _geoIPBlock;
        }

        public GeoIpValidation _geoIPBlock { get; set; }
    }

    public class ShowLocationRestrictionPopUp : MvxMessage
    {
        public ShowLocationRestrictionPopUp(object sender, GeoIpBlock _iPBlock) : base(sender)
        {
            this._iPBlock = _iPBlock;
        }

        public GeoIpBlock _iPBlock { get; set; }
    }
}
