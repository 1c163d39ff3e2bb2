using System;
using System.Collections.Generic;
using common;
using rummy;
using MonoRummy.Model;
using MonoRummy.Model.common;

namespace MonoRummy.Handler
{
    /// <summary>
    /// Routes the parsed game-server events of one table to that table's view model.
    /// </summary>
    public class GameResponseHandler : IGameResponsehandler
    {
        public string roomName;
        private readonly GameFragmentViewModel model;

        public GameResponseHandler(string roomName, GameFragmentViewModel model)
        {
            this.roomName = roomName;
            this.model = model;
        }

        public void SeatInfoExecute(List<Seat> seats)
        {
            // SeatInfoResponse reads the seating from the view model's Seats, so it is set first.
            model.Seats = seats;
            model.SeatInfoResponse(seats);
        }

        public void OnStarted(GameStarted gameStarted)
        {
            model.OnGameStarted(gameStarted);
        }

        public void OnHandcard(List<Card> handCards, List<string> cardArray)
        {
            model.OnHandCard(handCards, cardArray);
        }

        public void OnCutjoker(Card cutJokerCard, String card)
        {
            model.JokerStr = card;
            model.OnCutJoker(cutJokerCard);
        }

        public void OnDiscard(Card discardedCard, String discard)
        {
            model.DiscardCardString = discard;
            model.OnDiscardCard(discardedCard);
        }

        public void OnUserAction(UserAction userAction)
        {
            model.OnUserAction(userAction);
        }

        public void OnPoint(List<Points> points, float multiplier)
        {
            model.OnPoints(points, multiplier);
        }

        public void OnMeld(MeldEntity meldEntity)
        {
            model.OnMeld(meldEntity);
        }

        public void OnMeldResp(MeldResponseEntity meldResponseEntity)
        {
            model.OnMeldResponse(meldResponseEntity);
        }

        public void OnMeldInfo(MeldInfoEntity meldInfoEntity)
        {
            model.OnMeldInfo(meldInfoEntity);
        }

        public void OnPickedCard(PickedCardEntity pickedCardEntity)
        {
            model.OnPickedCard(pickedCardEntity);
        }

        public void OnUserTurn(UserTurnEntity userTurnEntity)
        {
            model.OnUserTurn(userTurnEntity);
        }

        public void OnPlayerAway(PlayerAwayEntity playerAwayEntity)
        {
            model.OnPlayerAway(playerAwayEntity);
        }

        public void OnWinner(List<Winner> winners, bool isGameConceded, bool isShowPopUp)
        {
            model.OnWinner(winners, isGameConceded, isShowPopUp);
        }

        public void OnGameInfo(GameInfo gameInfo)
        {
            model.OnGameInfo(gameInfo);
        }

        public void OnShuffleDeck()
        {
            model.OnReShuffleDeck();
        }

        public void OnSittingOut(SitoutEntity sitout)
        {
            model.OnSitOutResponse(sitout);
        }

        public void OnDeclareInit(DeclareInitEntity declareinit)
        {
            model.OnDeclareInit(declareinit);
        }

        public void OnWrongDeclare(MeldResultEntity resultEnitiy)
        {
            model.OnWrongDeclare(resultEnitiy);
        }

        public void OnGameEnded(string roomName)
        {
            model.OnGameEnded(roomName);
        }

        public void OnPlayerTimedOut(int count)
        {
            model.OnPlayerTimedOut(count);
        }

        public void OnTopupResponse(Model.rummy.TopUpResponseEntity topUpResponse)
        {
            model.OnTopResponse(topUpResponse);
        }

        public void AccountInfo(AccountEntity AccountEntity)
        {
            model.AccountinfoResponse(AccountEntity);
        }

        public void GameStartTimer(GameStartTimer gameStartTimer)
        {
            model.OnGameStartTimer(gameStartTimer);
        }

        public void OnGameMessage(GameMessageEntity gameMeesage)
        {
            model.OnGameMessage(gameMeesage);
        }

        public void OnRebuyChipInfo(Model.RebuyAddOnEntity rebuyChipInfo)
        {
            model.OnRebuyChipInfo(rebuyChipInfo);
        }

        /// <summary>
        /// The server confirmed that this player left the table.
        /// </summary>
        public void OnRoomExit()
        {
            model.OnExitRoomResponse();
        }

        // SmartfoxService raises none of these, and the view model has no step for them.
        public void OnRoomData() { }
        public void OnLoyalityEarned() { }
        public void OnRebuyInfo() { }
        public void OnRebuyResponse() { }
        public void OnRebuySuccessList() { }
        public void OnTakeSeat() { }
        public void OnGameStartTimer() { }
    }
}
