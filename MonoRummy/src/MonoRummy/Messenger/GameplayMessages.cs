// Messages each table's view model publishes for its game screen, tagged with the room name.
using System.Collections.Generic;
using common;
using rummy;
using MonoRummy.Model.common;
using MvvmCross.Plugins.Messenger;

namespace MonoRummy.Messenger.Gameplay
{
    public class OnGameStartTimer : MvxMessage
    {
        public OnGameStartTimer(object sender, string roomName, GameStartTimer startTimer) : base(sender)
        {
            this.roomName = roomName;
            StartTimer = startTimer;
        }

        public string roomName { get; set; }
        public GameStartTimer StartTimer { get; set; }
    }

    public class OnHandcard : MvxMessage
    {
        public OnHandcard(object sender, string roomName, List<Card> handCards, List<string> cardArray, string isFrom) : base(sender)
        {
            this.roomName = roomName;
            this.handCards = handCards;
            this.cardArray = cardArray;
            this.isFrom = isFrom;
        }

        public string roomName { get; set; }
        public List<Card> handCards { get; set; }
        public List<string> cardArray { get; set; }
        public string isFrom { get; set; }
    }

    public class OnCutjoker : MvxMessage
    {
        public OnCutjoker(object sender, string roomName, Card cutJokerCard) : base(sender)
        {
            this.roomName = roomName;
            this.cutJokerCard = cutJokerCard;
        }

        public string roomName { get; set; }
        public Card cutJokerCard { get; set; }
    }

    public class OnDiscard : MvxMessage
    {
        public OnDiscard(object sender, string roomName, Card discardedCard) : base(sender)
        {
            this.roomName = roomName;
            this.discardedCard = discardedCard;
        }

        public string roomName { get; set; }
        public Card discardedCard { get; set; }
    }

    public class OnUserAction : MvxMessage
    {
        public OnUserAction(object sender, string roomName, UserAction userAction) : base(sender)
        {
            this.roomName = roomName;
            this.userAction = userAction;
        }

        public string roomName { get; set; }
        public UserAction userAction { get; set; }
    }

    public class OnPoint : MvxMessage
    {
        public OnPoint(object sender, string roomName, List<Points> points, float multiplier) : base(sender)
        {
            this.roomName = roomName;
            this.points = points;
            Multiplier = multiplier;
        }

        public string roomName { get; set; }
        public List<Points> points { get; set; }
        public float Multiplier { get; set; }
    }

    public class OnMeld : MvxMessage
    {
        public OnMeld(object sender, string roomName, MeldEntity meldEntity) : base(sender)
        {
            this.roomName = roomName;
            this.meldEntity = meldEntity;
        }

        public string roomName { get; set; }
        public MeldEntity meldEntity { get; set; }
    }

    public class OnMeldResp : MvxMessage
    {
        public OnMeldResp(object sender, string roomName, MeldResponseEntity meldResponseEntity) : base(sender)
        {
            this.roomName = roomName;
            this.meldResponseEntity = meldResponseEntity;
        }

        public string roomName { get; set; }
        public MeldResponseEntity meldResponseEntity { get; set; }
    }

    public class OnMeldInfo : MvxMessage
    {
        public OnMeldInfo(object sender, string roomName, MeldInfoEntity meldInfoEntity) : base(sender)
        {
            this.roomName = roomName;
            this.meldInfoEntity = meldInfoEntity;
        }

        public string roomName { get; set; }
        public MeldInfoEntity meldInfoEntity { get; set; }
    }

    public class OnPickedCard : MvxMessage
    {
        public OnPickedCard(object sender, string roomName, PickedCardEntity pickedCardEntity) : base(sender)
        {
            this.roomName = roomName;
            this.pickedCardEntity = pickedCardEntity;
        }

        public string roomName { get; set; }
        public PickedCardEntity pickedCardEntity { get; set; }
    }

    public class OnUserTurn : MvxMessage
    {
        public OnUserTurn(object sender, string roomName, UserTurnEntity userTurnEntity) : base(sender)
        {
            this.roomName = roomName;
            this.userTurnEntity = userTurnEntity;
        }

        public string roomName { get; set; }
        public UserTurnEntity userTurnEntity { get; set; }
    }

    public class OnPlayerAway : MvxMessage
    {
        public OnPlayerAway(object sender, string roomName, PlayerAwayEntity playerAwayEntity) : base(sender)
        {
            this.roomName = roomName;
            this.playerAwayEntity = playerAwayEntity;
        }

        public string roomName { get; set; }
        public PlayerAwayEntity playerAwayEntity { get; set; }
    }

    public class OnWinner : MvxMessage
    {
        public OnWinner(object sender, string roomName, List<Winner> winners, bool isConceded, bool isShowPopUp) : base(sender)
        {
            this.roomName = roomName;
            this.winners = winners;
            IsConceded = isConceded;
            IsShowPopUp = isShowPopUp;
        }

        public string roomName { get; set; }
        public List<Winner> winners { get; set; }
        public bool IsConceded { get; set; }
        public bool IsShowPopUp { get; set; }
    }

    public class OnPlayersInfo : MvxMessage
    {
        public OnPlayersInfo(object sender, string roomName, List<PlayerDetails> playersInfo) : base(sender)
        {
            this.roomName = roomName;
            this.playersInfo = playersInfo;
        }

        public string roomName { get; set; }
        public List<PlayerDetails> playersInfo { get; set; }
    }

    public class OnGameStarted : MvxMessage
    {
        public OnGameStarted(object sender, string roomName, GameStarted gameStarted) : base(sender)
        {
            this.roomName = roomName;
            this.gameStarted = gameStarted;
        }

        public string roomName { get; set; }
        public GameStarted gameStarted { get; set; }
    }

    public class OnGameMessage : MvxMessage
    {
        public OnGameMessage(object sender, string roomName, GameMessageEntity gameMessage) : base(sender)
        {
            this.roomName = roomName;
            this.gameMessage = gameMessage;
        }

        public string roomName { get; set; }
        public GameMessageEntity gameMessage { get; set; }
    }

    public class OnDealerMessage : MvxMessage
    {
        public OnDealerMessage(object sender, string roomName, string msg) : base(sender)
        {
            this.roomName = roomName;
            this.msg = msg;
        }

        public string roomName { get; set; }
        public string msg { get; set; }
    }

    public class OnPlayerTimedOut : MvxMessage
    {
        public OnPlayerTimedOut(object sender, string roomName, int timeOutCount) : base(sender)
        {
            this.roomName = roomName;
            TimeOutCount = timeOutCount;
        }

        public string roomName { get; set; }
        public int TimeOutCount { get; set; }
    }

    public class OnSittingOut : MvxMessage
    {
        public OnSittingOut(object sender, string roomName, SitoutEntity sitout) : base(sender)
        {
            RoomName = roomName;
            this.sitout = sitout;
        }

        public string RoomName { get; set; }
        public SitoutEntity sitout { get; set; }
    }

    public class OnDeclareInit : MvxMessage
    {
        public OnDeclareInit(object sender, string roomName, DeclareInitEntity declareInit) : base(sender)
        {
            this.roomName = roomName;
            this.declareInit = declareInit;
        }

        public string roomName { get; set; }
        public DeclareInitEntity declareInit { get; set; }
    }

    public class OnWrongDeclare : MvxMessage
    {
        public OnWrongDeclare(object sender, string roomName, MeldResultEntity meldResult) : base(sender)
        {
            this.roomName = roomName;
            this.meldResult = meldResult;
        }

        public string roomName { get; set; }
        public MeldResultEntity meldResult { get; set; }
    }

    public class OnRoomExitExecute : MvxMessage
    {
        public OnRoomExitExecute(object sender, string roomName) : base(sender)
        {
            this.roomName = roomName;
        }

        public string roomName { get; set; }
    }

    public class RefereshAssets : MvxMessage
    {
        public RefereshAssets(object sender, string roomName) : base(sender)
        {
            this.roomName = roomName;
        }

        public string roomName { get; set; }
    }

    public class OnShuffleDeck : MvxMessage
    {
        public OnShuffleDeck(object sender, string roomName) : base(sender)
        {
            this.roomName = roomName;
        }

        public string roomName { get; set; }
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

    public class OnGameEnded : MvxMessage
    {
        public OnGameEnded(object sender, string roomName) : base(sender)
        {
            RoomName = roomName;
        }

        public string RoomName { get; set; }
    }
}
