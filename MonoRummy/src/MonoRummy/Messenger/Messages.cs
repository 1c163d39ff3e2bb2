// Messages the core publishes through the MvvmCross messenger; views subscribe to them.
using System.Collections.Generic;
using common;
using mtt;
using rummy;
using MonoRummy.Model;
using MonoRummy.Model.rummy;
using MvvmCross.Plugins.Messenger;

namespace MonoRummy
{
    /// <summary>
    /// A table the player entered is set up and can be shown.
    /// </summary>
    public class AddNewGameRoomFromLobby : MvxMessage
    {
        public AddNewGameRoomFromLobby(object sender, string roomName) : base(sender)
        {
            RoomName = roomName;
        }

        public string RoomName { get; set; }
    }

    public class ClearGameAssetsOnReconnection : MvxMessage
    {
        public ClearGameAssetsOnReconnection(object sender) : base(sender) { }
    }

    public class CloseGameAreaOnLogout : MvxMessage
    {
        public CloseGameAreaOnLogout(object sender) : base(sender) { }
    }

    public class CloseGameAreaOnReconnectionFailure : MvxMessage
    {
        public CloseGameAreaOnReconnectionFailure(object sender) : base(sender) { }
    }

    public class OnAdminMsg : MvxMessage
    {
        public OnAdminMsg(object sender, string adminMsg) : base(sender)
        {
            this.adminMsg = adminMsg;
        }

        public string adminMsg { get; set; }
    }

    /// <summary>
    /// Tables the server no longer seats the player at; null means all of them.
    /// </summary>
    public class RemoveAllGameArea : MvxMessage
    {
        public RemoveAllGameArea(object sender, List<string> roomNames) : base(sender)
        {
            RoomNames = roomNames;
        }

        public List<string> RoomNames { get; set; }
    }

    public class RemoveSameIpRoom : MvxMessage
    {
        public RemoveSameIpRoom(object sender, string roomName) : base(sender)
        {
            this.roomName = roomName;
        }

        public string roomName { get; set; }
    }
}

namespace MonoRummy.Messenger
{
    /// <summary>
    /// Login succeeded.
    /// </summary>
    public class ShowLobby : MvxMessage
    {
        public ShowLobby(object sender) : base(sender) { }
    }

    public class OnLoginFailure : MvxMessage
    {
        public OnLoginFailure(object sender, string message) : base(sender)
        {
            Message = message;
        }

        public string Message { get; set; }
    }

    public class OnConnectionFailure : MvxMessage
    {
        public OnConnectionFailure(object sender) : base(sender) { }
    }

    public class OnConnectionResume : MvxMessage
    {
        public OnConnectionResume(object sender) : base(sender) { }
    }

    public class OnConnectionRetry : MvxMessage
    {
        public OnConnectionRetry(object sender) : base(sender) { }
    }

    public class RedirectToGameArea : MvxMessage
    {
        public RedirectToGameArea(object sender) : base(sender) { }
    }

    public class OnReconnectionFailure : MvxMessage
    {
        public OnReconnectionFailure(object sender) : base(sender) { }
    }

    public class OnRoomJoinError : MvxMessage
    {
        public OnRoomJoinError(object sender) : base(sender) { }
    }

    public class ShowDisconnectionMessage : MvxMessage
    {
        public ShowDisconnectionMessage(object sender) : base(sender) { }
    }

    public class CloseLobbyOnLogout : MvxMessage
    {
        public CloseLobbyOnLogout(object sender) : base(sender) { }
    }

    public class OnAccountInfo : MvxMessage
    {
        public OnAccountInfo(object sender, AccountEntity accountEntity) : base(sender)
        {
            this.accountEntity = accountEntity;
        }

        public AccountEntity accountEntity { get; set; }
    }

    public class OnUserCount : MvxMessage
    {
        public OnUserCount(object sender, string usercountstr, string bestcountstr) : base(sender)
        {
            this.usercountstr = usercountstr;
            this.bestcountstr = bestcountstr;
        }

        public string usercountstr { get; set; }
        public string bestcountstr { get; set; }
    }

    public class ShowLobbyMessages : MvxMessage
    {
        public ShowLobbyMessages(object sender, string message) : base(sender)
        {
            Message = message;
        }

        public string Message { get; set; }
    }

    public class ShowAlertBox : MvxMessage
    {
        public ShowAlertBox(object sender, string alertType, string message, string alertFor) : base(sender)
        {
            AlertType = alertType;
            Message = message;
            AlertFor = alertFor;
        }

        public string AlertType { get; set; }
        public string Message { get; set; }
        public string AlertFor { get; set; }
    }

    public class OnAlreadyJoinedRoom : MvxMessage
    {
        public OnAlreadyJoinedRoom(object sender, string roomName) : base(sender)
        {
            this.roomName = roomName;
        }

        public string roomName { get; set; }
    }

    public class LobbyLoaderMessage : MvxMessage
    {
        public LobbyLoaderMessage(object sender, bool isVisible, string message) : base(sender)
        {
            this.isVisible = isVisible;
            this.message = message;
        }

        public bool isVisible { get; set; }
        public string message { get; set; }
    }

    public class ShowMenuPopUp : MvxMessage
    {
        public ShowMenuPopUp(object sender, bool isVisible, string roomName) : base(sender)
        {
            IsVisible = isVisible;
            RoomName = roomName;
        }

        public bool IsVisible { get; set; }
        public string RoomName { get; set; }
    }

    public class ShowGameInfo : MvxMessage
    {
        public ShowGameInfo(object sender, bool isVisible, string roomName) : base(sender)
        {
            IsVisible = isVisible;
            RoomName = roomName;
        }

        public bool IsVisible { get; set; }
        public string RoomName { get; set; }
    }

    public class ShowBuyInPopUp : MvxMessage
    {
        public ShowBuyInPopUp(object sender, bool isVisible, string roomName) : base(sender)
        {
            IsVisible = isVisible;
            RoomName = roomName;
        }

        public bool IsVisible { get; set; }
        public string RoomName { get; set; }
    }

    public class ClearPopUps : MvxMessage
    {
        public ClearPopUps(object sender, string roomName) : base(sender)
        {
            RoomName = roomName;
        }

        public string RoomName { get; set; }
    }

    public class ShowTourneyLobbyFromGame : MvxMessage
    {
        public ShowTourneyLobbyFromGame(object sender, int configId, string sfsRoom) : base(sender)
        {
            ConfigId = configId;
            SfsRoom = sfsRoom;
        }

        public int ConfigId { get; set; }
        public string SfsRoom { get; set; }
    }

    public class MenuClick : MvxMessage
    {
        public MenuClick(object sender, string menuTitle) : base(sender)
        {
            MenuTitle = menuTitle;
        }

        public string MenuTitle { get; set; }
    }

    public class RebuyChipInfoResponse : MvxMessage
    {
        public RebuyChipInfoResponse(object sender, RebuyAddOnEntity rebuyAddOn, string roomName) : base(sender)
        {
            this.rebuyAddOn = rebuyAddOn;
            this.roomName = roomName;
        }

        public RebuyAddOnEntity rebuyAddOn { get; set; }
        public string roomName { get; set; }
    }

    public class OnTopupResponse : MvxMessage
    {
        public OnTopupResponse(object sender, string roomName, TopUpResponseEntity topUpEntity) : base(sender)
        {
            this.roomName = roomName;
            this.topUpEntity = topUpEntity;
        }

        public string roomName { get; set; }
        public TopUpResponseEntity topUpEntity { get; set; }
    }

    public class OnSeatInfo : MvxMessage
    {
        public OnSeatInfo(object sender, string roomName, List<Seat> seats) : base(sender)
        {
            this.roomName = roomName;
            this.seats = seats;
        }

        public string roomName { get; set; }
        public List<Seat> seats { get; set; }
    }

    public class ShowWinnerAccountMessage : MvxMessage
    {
        public ShowWinnerAccountMessage(object sender, bool isAmountSuffcient, string roomName) : base(sender)
        {
            IsAmountSuffcient = isAmountSuffcient;
            this.roomName = roomName;
        }

        public bool IsAmountSuffcient { get; set; }
        public string roomName { get; set; }
    }

    public class ShowConcedeAccountMessage : MvxMessage
    {
        public ShowConcedeAccountMessage(object sender, bool isAmountSuffcient, string roomName) : base(sender)
        {
            IsAmountSuffcient = isAmountSuffcient;
            this.roomName = roomName;
        }

        public bool IsAmountSuffcient { get; set; }
        public string roomName { get; set; }
    }

    public class SendAcceptRematchRequest : MvxMessage
    {
        public SendAcceptRematchRequest(object sender, string roomName, bool isShowMsg) : base(sender)
        {
            this.roomName = roomName;
            IsShowMsg = isShowMsg;
        }

        public string roomName { get; set; }
        public bool IsShowMsg { get; set; }
    }

    public class ShowCashierpopup : MvxMessage
    {
        public ShowCashierpopup(object sender, string roomName, string chipType) : base(sender)
        {
            this.roomName = roomName;
            this.chipType = chipType;
        }

        public string roomName { get; set; }
        public string chipType { get; set; }
    }

    public class ShowRoomJoinConfirmation : MvxMessage
    {
        public ShowRoomJoinConfirmation(object sender, string roomName) : base(sender)
        {
            this.roomName = roomName;
        }

        public string roomName { get; set; }
    }

    public class ShowMaxRoomPopupGameArea : MvxMessage
    {
        public ShowMaxRoomPopupGameArea(object sender, string roomName, string isFor) : base(sender)
        {
            this.roomName = roomName;
            this.isFor = isFor;
        }

        public string roomName { get; set; }
        public string isFor { get; set; }
    }

    public class OnTourneyFormat : MvxMessage
    {
        public OnTourneyFormat(object sender, MttTourneyHandLevel tourneyHandLevel, string roomName) : base(sender)
        {
            TourneyHandLevel = tourneyHandLevel;
            RoomName = roomName;
        }

        public MttTourneyHandLevel TourneyHandLevel { get; set; }
        public string RoomName { get; set; }
    }

    /// <summary>
    /// A tourney table paused between levels ("PAUSE") or merged into another ("MERGE").
    /// </summary>
    public class OnTableMergePause : MvxMessage
    {
        public OnTableMergePause(object sender, bool istablePaused, bool isTableMerge, string messageFor, int tourneyLevel, string roomName) : base(sender)
        {
            IstablePaused = istablePaused;
            IsTableMerge = isTableMerge;
            MessageFor = messageFor;
            TourneyLevel = tourneyLevel;
            RoomName = roomName;
        }

        public bool IstablePaused { get; set; }
        public bool IsTableMerge { get; set; }
        public string MessageFor { get; set; }
        public int TourneyLevel { get; set; }
        public string RoomName { get; set; }
    }

    public class IsRebuyChecked : MvxMessage
    {
        public IsRebuyChecked(object sender, bool isChecked, string roomName) : base(sender)
        {
            IsChecked = isChecked;
            RoomName = roomName;
        }

        public bool IsChecked { get; set; }
        public string RoomName { get; set; }
    }

    public class DisplayRematchButton : MvxMessage
    {
        public DisplayRematchButton(object sender, RematchButtonEntity rematchButtonEntity) : base(sender)
        {
            this.rematchButtonEntity = rematchButtonEntity;
        }

        public RematchButtonEntity rematchButtonEntity { get; set; }
    }

    public class ResetTableRematchAccepted : MvxMessage
    {
        public ResetTableRematchAccepted(object sender, string roomName) : base(sender)
        {
            this.roomName = roomName;
        }

        public string roomName { get; set; }
    }

    public class DeclinedOpponentPopUp : MvxMessage
    {
        public DeclinedOpponentPopUp(object sender, string roomName) : base(sender)
        {
            this.roomName = roomName;
        }

        public string roomName { get; set; }
    }

    public class ConcedeOptionResponse : MvxMessage
    {
        public ConcedeOptionResponse(object sender, ConcedeOptionEntity concedeOptionEntity) : base(sender)
        {
            this.concedeOptionEntity = concedeOptionEntity;
        }

        public ConcedeOptionEntity concedeOptionEntity { get; set; }
    }

    public class ShowSplitPopUp : MvxMessage
    {
        public ShowSplitPopUp(object sender, string roomName, int timer) : base(sender)
        {
            this.roomName = roomName;
            this.timer = timer;
        }

        public string roomName { get; set; }
        public int timer { get; set; }
    }

    public class ShowSplitOptionsPopUp : MvxMessage
    {
        public ShowSplitOptionsPopUp(object sender, string roomName, int timer, double splitAmount, bool requesterRematchAllowed) : base(sender)
        {
            this.roomName = roomName;
            this.timer = timer;
            this.splitAmount = splitAmount;
            RequesterRematchAllowed = requesterRematchAllowed;
        }

        public string roomName { get; set; }
        public int timer { get; set; }
        public double splitAmount { get; set; }
        public bool RequesterRematchAllowed { get; set; }
    }

    public class ShowSplitDeclinedPopUp : MvxMessage
    {
        public ShowSplitDeclinedPopUp(object sender, string roomName, int timer) : base(sender)
        {
            this.roomName = roomName;
            this.timer = timer;
        }

        public string roomName { get; set; }
        public int timer { get; set; }
    }

    public class ShowConcedeTimerPopUp : MvxMessage
    {
        public ShowConcedeTimerPopUp(object sender, bool isShowPopUp, int concendeTime, string roomName) : base(sender)
        {
            IsShowPopUp = isShowPopUp;
            this.concendeTime = concendeTime;
            this.roomName = roomName;
        }

        public bool IsShowPopUp { get; set; }
        public int concendeTime { get; set; }
        public string roomName { get; set; }
    }

    public class RemoveSplitTimerMessage : MvxMessage
    {
        public RemoveSplitTimerMessage(object sender, string roomName) : base(sender)
        {
            this.roomName = roomName;
        }

        public string roomName { get; set; }
    }

    public class TourneyClubResponse : MvxMessage
    {
        public TourneyClubResponse(object sender, string roomName, string msg) : base(sender)
        {
            this.roomName = roomName;
            this.msg = msg;
        }

        public string roomName { get; set; }
        public string msg { get; set; }
    }
}
