// Messages the lobby view model and the lobby screens pass through the MvvmCross messenger.
using System;
using System.Collections.Generic;
using rummy;
using MvvmCross.Plugins.Messenger;

namespace MonoRummy
{
    public class HideLoader : MvxMessage
    {
        public HideLoader(object sender) : base(sender) { }
    }

    public class ShowMaxRoomJoinPopUp : MvxMessage
    {
        public ShowMaxRoomJoinPopUp(object sender) : base(sender) { }
    }

    /// <summary>
    /// A lobby message handed on to the table on screen while the lobby is hidden.
    /// </summary>
    public class ShowMessageFromLobby : MvxMessage
    {
        public ShowMessageFromLobby(object sender, string msg) : base(sender)
        {
            this.msg = msg;
        }

        public string msg { get; set; }
    }

    /// <summary>
    /// A report for the crash log: an error is reported with ex, anything else is logged with Data.
    /// </summary>
    public class RegisterXamarininsights : MvxMessage
    {
        public RegisterXamarininsights(object sender, string screenName, string data, Exception ex, bool isError) : base(sender)
        {
            ScreenName = screenName;
            Data = data;
            this.ex = ex;
            IsError = isError;
        }

        public string ScreenName { get; set; }
        public string Data { get; set; }
        public Exception ex { get; set; }
        public bool IsError { get; set; }
    }
}

namespace MonoRummy.Messenger
{
    public class ShowActiveTablesPopUp : MvxMessage
    {
        public ShowActiveTablesPopUp(object sender) : base(sender) { }
    }

    public class ShowChangePassword : MvxMessage
    {
        public ShowChangePassword(object sender, bool isVisible) : base(sender)
        {
            IsVisible = isVisible;
        }

        public bool IsVisible { get; set; }
    }

    public class BlinkOpenTablesOnUserTurn : MvxMessage
    {
        public BlinkOpenTablesOnUserTurn(object sender) : base(sender) { }
    }

    public class ConcedePopupForMe : MvxMessage
    {
        public ConcedePopupForMe(object sender) : base(sender) { }
    }

    /// <summary>
    /// The seat counts of the lobby rows changed; the cash-table list is drawn again.
    /// </summary>
    public class UpdateUserCount : MvxMessage
    {
        public UpdateUserCount(object sender) : base(sender) { }
    }

    public class UserRoomJoinedList : MvxMessage
    {
        public UserRoomJoinedList(object sender) : base(sender) { }
    }

    public class ShowLobbyFilter : MvxMessage
    {
        public ShowLobbyFilter(object sender) : base(sender) { }
    }

    /// <summary>
    /// The rows of the chosen variant are in GameEntity.
    /// </summary>
    public class ShowRoomList : MvxMessage
    {
        public ShowRoomList(object sender) : base(sender) { }
    }

    public class ShowAllTourneyList : MvxMessage
    {
        public ShowAllTourneyList(object sender, TourneyGame flagshipTourney, List<TourneyGame> joinedGame) : base(sender)
        {
            _FlagshipTourney = flagshipTourney;
            JoinedGame = joinedGame;
        }

        public TourneyGame _FlagshipTourney { get; set; }
        public List<TourneyGame> JoinedGame { get; set; }
    }

    public class ShowTourneyList : MvxMessage
    {
        public ShowTourneyList(object sender, bool isSearch) : base(sender)
        {
            IsSearch = isSearch;
        }

        public bool IsSearch { get; set; }
    }

    /// <summary>
    /// A lobby row was picked; the view checks the balance against its buy-in before joining.
    /// </summary>
    public class OnRoomJoinAccountRequest : MvxMessage
    {
        public OnRoomJoinAccountRequest(object sender, Game currentGameRowEntity) : base(sender)
        {
            this.currentGameRowEntity = currentGameRowEntity;
        }

        public Game currentGameRowEntity { get; set; }
    }

    public class OnAccountApiResponse : MvxMessage
    {
        public OnAccountApiResponse(object sender, AccountInfoEntity accountInfo) : base(sender)
        {
            this.accountInfo = accountInfo;
        }

        public AccountInfoEntity accountInfo { get; set; }
    }

    /// <summary>
    /// The lobby view model's accountEntity holds new balances.
    /// </summary>
    public class UpdateLobbyAccount : MvxMessage
    {
        public UpdateLobbyAccount(object sender) : base(sender) { }
    }

    public class ShowPromotions : MvxMessage
    {
        public ShowPromotions(object sender, Promotions promo) : base(sender)
        {
            this.promo = promo;
        }

        public Promotions promo { get; set; }
    }

    public class ShowClaimTourneyTkt : MvxMessage
    {
        public ShowClaimTourneyTkt(object sender, List<TourneyTkts> tkts) : base(sender)
        {
            Tkts = tkts;
        }

        public List<TourneyTkts> Tkts { get; set; }
    }

    public class ShowVerificationPopUP : MvxMessage
    {
        public ShowVerificationPopUP(object sender, VerificationPopUpResult showPopUP) : base(sender)
        {
            ShowPopUP = showPopUP;
        }

        public VerificationPopUpResult ShowPopUP { get; set; }
    }

    public class ReverificationOtpSent : MvxMessage
    {
        public ReverificationOtpSent(object sender, ReverificationRequestOtpResult msg) : base(sender)
        {
            this.msg = msg;
        }

        public ReverificationRequestOtpResult msg { get; set; }
    }

    public class ReverificationOtpResult : MvxMessage
    {
        public ReverificationOtpResult(object sender, ReverificationSendOtpResult msg) : base(sender)
        {
            this.msg = msg;
        }

        public ReverificationSendOtpResult msg { get; set; }
    }
}
