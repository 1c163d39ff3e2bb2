/*
 * Callback contract through which the game layer hands parsed server events to a listener such as
 * a table screen. Most methods take model objects of the kinds SFSConverter builds: seats, cards,
 * points, winners and game info. A few take no arguments and only signal that an event happened.
 * An implementer must supply every member, even for events it ignores.
 */
using System;
using System.Collections.Generic;
using common;
using rummy;
using MonoRummy.Model;
using MonoRummy.Model.common;
namespace MonoRummy.Handler
{
    public interface IGameResponsehandler
    {
        void SeatInfoExecute(List<Seat> seats);
        void OnStarted(GameStarted gameStarted);
        /// <summary>
        /// The pair has the shape of GameInfo.HandCards and GameInfo.CardArray: the same hand as
        /// parsed cards and as raw tokens in matching order.
        /// </summary>
        void OnHandcard(List<Card> handCards,List<string> cardArray);
        /// <summary>
        /// The card comes with its text form, like GameInfo.cutJoker with JokerStr and
        /// discardedCard with DiscardedString.
        /// </summary>
        void OnCutjoker(Card cutJokerCard,String card);
        void OnDiscard(Card discardedCard,String discard);
        void OnUserAction(UserAction userAction);
        void OnPoint(List<Points> points,float multiplier);
        void OnMeld(MeldEntity meldEntity);
        void OnMeldResp(MeldResponseEntity meldResponseEntity);
        void OnMeldInfo(MeldInfoEntity meldInfoEntity);
        void OnPickedCard(PickedCardEntity pickedCardEntity);
        void OnUserTurn(UserTurnEntity userTurnEntity);
        void OnPlayerAway(PlayerAwayEntity playerAwayEntity);
        void OnWinner(List<Winner> winners, bool isGameConceded,bool isShowPopUp);
        void OnRoomData();
        void OnGameInfo(GameInfo gameInfo);
        void OnShuffleDeck();
        void OnSittingOut(SitoutEntity sitout);
        void OnDeclareInit(DeclareInitEntity declareinit);
        void OnWrongDeclare(MeldResultEntity resultEnitiy);
        void OnLoyalityEarned();
        void OnRebuyInfo();
        void OnRebuyResponse();
        void OnRebuySuccessList();
        void OnTakeSeat();

        void OnGameEnded(string roomName);
        void OnGameStartTimer();
        void OnPlayerTimedOut(int count);

        /// <summary>
        /// Model.rummy and Model resolve from the enclosing MonoRummy namespace, so these refer to
        /// MonoRummy.Model.rummy and MonoRummy.Model types.
        /// </summary>
        void OnTopupResponse(Model.rummy.TopUpResponseEntity topUpResponse);
        void AccountInfo(AccountEntity AccountEntity);
        void GameStartTimer(GameStartTimer gameStartTimer);
        void OnGameMessage(GameMessageEntity gameMeesage);
        void OnRebuyChipInfo(Model.RebuyAddOnEntity rebuyChipInfo);

    }
}
