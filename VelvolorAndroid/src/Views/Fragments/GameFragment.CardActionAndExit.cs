/*
 * Runs the in-game hand controls of the card-table fragment. One action button either discards the
 * selected card or forms a new group from the picked cards, depending on its text, and there are
 * also exit and lobby buttons. A discard goes to the view model as a CARD_DISCARD action, except
 * jokers and, in point-value games, value cards, which first raise a confirmation alert. Grouping
 * removes the picked cards from the five string lists GroupCard1 to GroupCard5, shifts the
 * remaining groups up so GroupCard1 is free, puts the picked cards there, then rebuilds CardArray
 * and redraws the hand. Both paths end by hiding the action button through
 * ClearDiscardOrGroupButton, and Binding wires the menu and root-view commands and attaches the
 * exit and lobby handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Util;
using MvvmCross.Platform;
using MvvmCross.Binding.BindingContext;
using MonoRummy;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Media;
using MvvmCross.Droid.Support.V4;
using Android.Content.PM;
using System.Timers;
using MonoRummy.Global;
using static MonoRummy.Global.GlobalApp;
using Android.Views.Animations;
using Square.Picasso;

namespace Velvolor.Android.Views.Fragments
{
    public partial class GameFragment : MvxFragment
    {
        /// <summary>
        /// Chooses the action from the button's visible text, so only "DISCARD" and "GROUP" do
        /// anything and any other text is just logged. An exception in either branch is reported
        /// through the logger and swallowed, so the view model keeps whatever changes were made
        /// before the failure.
        /// </summary>
        private void BtnCardAction_Click(object sender, EventArgs e)
        {
            try
            {
                Button button = (Button)sender;
                // The log line carries the room name and the button text, so the log shows which
                // action was requested in which room.
                App.Logger.WriteToFile(GlobalApp.LogTags.Binding.ToString(), "btnCardActionClick" + roomName + " Btntext " + button.Text);
                if (button.Text == "DISCARD")
                {
    
                    // A discard needs a selected card. With none, the user is told to pick one and
                    // nothing is sent.
                    if (GameFragmentViewModel.SelectedCard == null)
                    {
                        App.Logger.WriteToFile("BtnCardAction_Click", button.Text + " Clicked selected card null");
                        ShowAlertBox("INFO", AlertType.OK, "Please select a card first");
                        return;
                    }
                    // Takes the face part of the card string by dropping its first character. A
                    // three-character string such as "S10" gives "10", a two-character string
                    // gives its second character, and a single character gives an empty value,
                    // which is then passed to IsCutJoker.
                    var fullChars = GameFragmentViewModel.SelectedStr.ToCharArray();
                    string value = string.Empty;
    
                    if (fullChars.Length == 3)
                    {
                        string first = fullChars[1].ToString();
                        string second = fullChars[2].ToString();
                        value = first + second;
                    }
                    else if (fullChars.Length == 1)
                    {
                        value = string.Empty;
                    }
                    else
                    {
                        value = fullChars[1].ToString();
                    }
                    // Jokers, and in point-value games any card that IsValueCard accepts, are not
                    // discarded directly. A confirmation alert tagged "DISCARD" is shown instead,
                    // and the method returns without sending an action or hiding the button.
                    if ((GameFragmentViewModel.IsPointValueGame && IsValueCard(GameFragmentViewModel.SelectedStr)) || IsCutJoker(value))
                    {
                        App.Logger.WriteToFile("BtnCardAction_Click", button.Text + " joker card discard alert");
                        ShowAlertBox("INFO", AlertType.CONFIRM, "You are about to discard Joker", IsFor: "DISCARD");
                        return;
                    }                
                    
                    // PickedCardStr, CardToBeDiscard and MyTurnAction are all set before
                    // SendAction, so they are already in place when the action is sent.
                    this.GameFragmentViewModel.PickedCardStr = string.Empty;
                    this.GameFragmentViewModel.CardToBeDiscard = this.GameFragmentViewModel.SelectedCard;
                    this.GameFragmentViewModel.MyTurnAction = (int)GameFragmentViewModel.UserActions.CARD_DISCARD;
                    if (this.GameFragmentViewModel.SelectedCard != null)
                        this.GameFragmentViewModel.SendAction(GameFragmentViewModel.SelectedCard.card, "btn action click DISCARD selected card not null");
                    else
                        this.GameFragmentViewModel.SendAction(null, "btn action click DISCARD");
                    App.Logger.WriteToFile("BtnCardAction_Click", button.Text + " send action sent ");
                    // Once the discard is sent, this hides the action button and resets
                    // CardClickCount to zero.
                    ClearDiscardOrGroupButton();
                }
                else if (button.Text == "GROUP")
                {
                    // Five groups is the limit, so when all five already hold cards no new group
                    // can be made. Because of this check, at least one group is empty after the
                    // picked cards are removed below, and the shifting steps depend on that.
                    if (GameFragmentViewModel.GroupCard1.Count > 0 && GameFragmentViewModel.GroupCard2.Count > 0 && GameFragmentViewModel.GroupCard3.Count > 0 && GameFragmentViewModel.GroupCard4.Count > 0 && GameFragmentViewModel.GroupCard5.Count > 0)
                    {
                        ShowAlertBox("INFO", AlertType.OK, "You have already created maximum allowed groups. Please add these cards to existing group.");
                        return;
                    }
                    // Clears the selection, so a later DISCARD press needs a fresh choice.
                    GameFragmentViewModel.SelectedCard = null;
                    // Buckets the picked cards by the group they sit in now, so each card is
                    // removed from its own GroupCardN list. A GroupIndex outside 1 to 5 matches no
                    // case below, so those cards are not removed from any list.
                    var GrouPicked = GameFragmentViewModel.PickedCard.GroupBy(a => a.GroupIndex).Select(b => b.ToList()).ToList();
    
                    foreach (var Picked in GrouPicked.ToList())
                    {
                        // Every card in a bucket shares one GroupIndex, so the first card decides
                        // the target list.
                        var GroupId = Picked.FirstOrDefault().GroupIndex;
                        switch (GroupId)
                        {
                            case 1:
                                foreach (var cardItem in Picked)
                                {
                                    // Groups store each card as its suit text followed by its face
                                    // text, and the same key is built here to find the card.
                                    // List.Remove drops only the first equal entry, so duplicate
                                    // keys lose one entry per picked card.
                                    if (GameFragmentViewModel.GroupCard1.Exists(a => a == cardItem.card._suit._text + cardItem.card._face._text))
                                    {
                                        GameFragmentViewModel.GroupCard1.Remove(cardItem.card._suit._text + cardItem.card._face._text);
                                    }
                                }
                                break;
                            case 2:
                                foreach (var cardItem in Picked)
                                {
                                    if (GameFragmentViewModel.GroupCard2.Exists(a => a == cardItem.card._suit._text + cardItem.card._face._text))
                                    {
                                        GameFragmentViewModel.GroupCard2.Remove(cardItem.card._suit._text + cardItem.card._face._text);
                                    }
                                }
                                break;
                            case 3:
                                foreach (var cardItem in Picked)
                                {
                                    if (GameFragmentViewModel.GroupCard3.Exists(a => a == cardItem.card._suit._text + cardItem.card._face._text))
                                    {
                                        GameFragmentViewModel.GroupCard3.Remove(cardItem.card._suit._text + cardItem.card._face._text);
                                    }
                                }
                                break;
                            case 4:
                                foreach (var cardItem in Picked)
                                {
                                    if (GameFragmentViewModel.GroupCard4.Exists(a => a == cardItem.card._suit._text + cardItem.card._face._text))
                                    {
                                        GameFragmentViewModel.GroupCard4.Remove(cardItem.card._suit._text + cardItem.card._face._text);
                                    }
                                }
                                break;
                            case 5:
                                foreach (var cardItem in Picked)
                                {
                                    if (GameFragmentViewModel.GroupCard5.Exists(a => a == cardItem.card._suit._text + cardItem.card._face._text))
                                    {
                                        GameFragmentViewModel.GroupCard5.Remove(cardItem.card._suit._text + cardItem.card._face._text);
                                    }
                                }
                                break;
                        }
    
                    }
                    // count becomes the group that receives the new cards. Each block below works
                    // on one empty target group, from GroupCard5 down to GroupCard2. If every
                    // lower group holds cards, each lower group moves up one slot and GroupCard1
                    // is emptied. Otherwise count records the highest empty lower group and
                    // nothing moves.
                    int count = 0;
                    // Example: groups 1 to 4 hold cards and group 5 is empty. None of the checks
                    // below changes count from 0, so groups 1 to 4 move up to 2 to 5.
                    if (GameFragmentViewModel.GroupCard5.Count <= 0)
                    {
                        count = 0;
                        if (GameFragmentViewModel.GroupCard1.Count <= 0)
                            count = 1;
                        if (GameFragmentViewModel.GroupCard2.Count <= 0)
                            count = 2;
                        if (GameFragmentViewModel.GroupCard3.Count <= 0)
                            count = 3;
                        if (GameFragmentViewModel.GroupCard4.Count <= 0)
                            count = 4;
                        if (count == 0)
                        {
                            int index = 0;
                            // Copies from a ToList snapshot of the source. Only the destination
                            // list changes inside the loop, and the source is cleared afterwards.
                            foreach (var Card in GameFragmentViewModel.GroupCard4.ToList())
                            {
                                GameFragmentViewModel.GroupCard5.Add(Card);
                                // When the card taken from the discard pile (PickedCardStr,
                                // compared ignoring case) moves with its group, DiscardCardPicked
                                // follows it. GroupIndex goes up by one and CardId keeps its
                                // position, because the destination list was empty before the
                                // copy.
                                if (!string.IsNullOrEmpty(GameFragmentViewModel.PickedCardStr) && GameFragmentViewModel.DiscardCardPicked.GroupIndex == 4 && Card.ToUpper() == GameFragmentViewModel.PickedCardStr.ToUpper())
                                {
                                    GameFragmentViewModel.DiscardCardPicked.GroupIndex = 5;
                                    GameFragmentViewModel.DiscardCardPicked.CardId = index;
                                }
                                index++;
                            }
                            // Each source list is cleared only after its copy. The moves run from
                            // the highest group down, so each destination is already empty when it
                            // is filled.
                            GameFragmentViewModel.GroupCard4.Clear();
                            index = 0;
                            foreach (var Card in GameFragmentViewModel.GroupCard3.ToList())
                            {
                                GameFragmentViewModel.GroupCard4.Add(Card);
                                if (!string.IsNullOrEmpty(GameFragmentViewModel.PickedCardStr) && GameFragmentViewModel.DiscardCardPicked.GroupIndex == 3 && Card.ToUpper() == GameFragmentViewModel.PickedCardStr.ToUpper())
                                {
                                    GameFragmentViewModel.DiscardCardPicked.GroupIndex = 4;
                                    GameFragmentViewModel.DiscardCardPicked.CardId = index;
                                }
                                index++;
                            }
                            GameFragmentViewModel.GroupCard3.Clear();
    
                            index = 0;
                            foreach (var Card in GameFragmentViewModel.GroupCard2.ToList())
                            {
                                GameFragmentViewModel.GroupCard3.Add(Card);
                                if (!string.IsNullOrEmpty(GameFragmentViewModel.PickedCardStr) && GameFragmentViewModel.DiscardCardPicked.GroupIndex == 2 && Card.ToUpper() == GameFragmentViewModel.PickedCardStr.ToUpper())
                                {
                                    GameFragmentViewModel.DiscardCardPicked.GroupIndex = 3;
                                    GameFragmentViewModel.DiscardCardPicked.CardId = index;
                                }
                                index++;
                            }
                            GameFragmentViewModel.GroupCard2.Clear();
    
                            index = 0;
                            foreach (var Card in GameFragmentViewModel.GroupCard1.ToList())
                            {
                                GameFragmentViewModel.GroupCard2.Add(Card);
                                if (!string.IsNullOrEmpty(GameFragmentViewModel.PickedCardStr) && GameFragmentViewModel.DiscardCardPicked.GroupIndex == 1 && Card.ToUpper() == GameFragmentViewModel.PickedCardStr.ToUpper())
                                {
                                    GameFragmentViewModel.DiscardCardPicked.GroupIndex = 2;
                                    GameFragmentViewModel.DiscardCardPicked.CardId = index;
                                }
                                index++;
                            }
                            GameFragmentViewModel.GroupCard1.Clear();
                            // GroupCard1 is now empty, so the new group is placed there.
                            count = 1;
                            index = 0;
                        }
                    }
                    // Same shift, with GroupCard4 as the free slot. If the block above already
                    // shifted, GroupCard4 now holds the old group 3 and this block is skipped.
                    // Example: groups 1 to 3 full and 4 and 5 empty. The block above sets count to
                    // 4 without moving anything, and this block moves groups 1 to 3 up to 2 to 4.
                    if (GameFragmentViewModel.GroupCard4.Count <= 0)
                    {
                        count = 0;
                        if (GameFragmentViewModel.GroupCard1.Count <= 0)
                            count = 1;
                        if (GameFragmentViewModel.GroupCard2.Count <= 0)
                            count = 2;
                        if (GameFragmentViewModel.GroupCard3.Count <= 0)
                            count = 3;
                        if (count == 0)
                        {
                            int index = 0;
                            // Loops over the source list directly. That works because only the
                            // destination list is changed during the loop.
                            foreach (var Card in GameFragmentViewModel.GroupCard3)
                            {
                                GameFragmentViewModel.GroupCard4.Add(Card);
                                if (!string.IsNullOrEmpty(GameFragmentViewModel.PickedCardStr) && GameFragmentViewModel.DiscardCardPicked.GroupIndex == 3 && Card.ToUpper() == GameFragmentViewModel.PickedCardStr.ToUpper())
                                {
                                    GameFragmentViewModel.DiscardCardPicked.GroupIndex = 4;
                                    GameFragmentViewModel.DiscardCardPicked.CardId = index;
                                }
                                index++;
                            }
                            GameFragmentViewModel.GroupCard3.Clear();
                            index = 0;
    
                            foreach (var Card in GameFragmentViewModel.GroupCard2)
                            {
                                GameFragmentViewModel.GroupCard3.Add(Card);
                                if (!string.IsNullOrEmpty(GameFragmentViewModel.PickedCardStr) && GameFragmentViewModel.DiscardCardPicked.GroupIndex == 2 && Card.ToUpper() == GameFragmentViewModel.PickedCardStr.ToUpper())
                                {
                                    GameFragmentViewModel.DiscardCardPicked.GroupIndex = 3;
                                    GameFragmentViewModel.DiscardCardPicked.CardId = index;
                                }
                                index++;
                            }
                            // Group 2 is emptied only after its cards reach group 3, so the copy
                            // from group 1 can refill it next.
                            GameFragmentViewModel.GroupCard2.Clear();
                            index = 0;
    
                            foreach (var Card in GameFragmentViewModel.GroupCard1)
                            {
                                GameFragmentViewModel.GroupCard2.Add(Card);
                                if (!string.IsNullOrEmpty(GameFragmentViewModel.PickedCardStr) && GameFragmentViewModel.DiscardCardPicked.GroupIndex == 1 && Card.ToUpper() == GameFragmentViewModel.PickedCardStr.ToUpper())
                                {
                                    GameFragmentViewModel.DiscardCardPicked.GroupIndex = 2;
                                    GameFragmentViewModel.DiscardCardPicked.CardId = index;
                                }
                                index++;
                            }
                            GameFragmentViewModel.GroupCard1.Clear();
                            count = 1;
                            index = 0;
                        }
                    }
                    // Same step with GroupCard3 as the free slot. It runs only when groups 1 and 2
                    // both hold cards, and moves them up to 2 and 3.
                    if (GameFragmentViewModel.GroupCard3.Count <= 0)
                    {
                        count = 0;
                        if (GameFragmentViewModel.GroupCard1.Count <= 0)
                            count = 1;
                        if (GameFragmentViewModel.GroupCard2.Count <= 0)
                            count = 2;
                        if (count == 0)
                        {
                            int index = 0;
                            foreach (var Card in GameFragmentViewModel.GroupCard2)
                            {
                                GameFragmentViewModel.GroupCard3.Add(Card);
                                if (!string.IsNullOrEmpty(GameFragmentViewModel.PickedCardStr) && GameFragmentViewModel.DiscardCardPicked.GroupIndex == 2 && Card.ToUpper() == GameFragmentViewModel.PickedCardStr.ToUpper())
                                {
                                    GameFragmentViewModel.DiscardCardPicked.GroupIndex = 3;
                                    GameFragmentViewModel.DiscardCardPicked.CardId = index;
                                }
                                index++;
                            }
                            GameFragmentViewModel.GroupCard2.Clear();
                            index = 0;
    
                            foreach (var Card in GameFragmentViewModel.GroupCard1)
                            {
                                GameFragmentViewModel.GroupCard2.Add(Card);
                                if (!string.IsNullOrEmpty(GameFragmentViewModel.PickedCardStr) && GameFragmentViewModel.DiscardCardPicked.GroupIndex == 1 && Card.ToUpper() == GameFragmentViewModel.PickedCardStr.ToUpper())
                                {
                                    GameFragmentViewModel.DiscardCardPicked.GroupIndex = 2;
                                    GameFragmentViewModel.DiscardCardPicked.CardId = index;
                                }
                                index++;
                            }
                            GameFragmentViewModel.GroupCard1.Clear();
                            count = 1;
                            index = 0;
                        }
                    }
                    // The last shift moves GroupCard1 into an empty GroupCard2 to free group 1.
                    if (GameFragmentViewModel.GroupCard2.Count <= 0)
                    {
                        count = 0;
                        if (GameFragmentViewModel.GroupCard1.Count <= 0)
                            count = 1;
                        if (count == 0)
                        {
                            int index = 0;
                            foreach (var Card in GameFragmentViewModel.GroupCard1)
                            {
                                GameFragmentViewModel.GroupCard2.Add(Card);
                                if (!string.IsNullOrEmpty(GameFragmentViewModel.PickedCardStr) && GameFragmentViewModel.DiscardCardPicked.GroupIndex == 1 && Card.ToUpper() == GameFragmentViewModel.PickedCardStr.ToUpper())
                                {
                                    GameFragmentViewModel.DiscardCardPicked.GroupIndex = 2;
                                    GameFragmentViewModel.DiscardCardPicked.CardId = index;
                                }
                                index++;
                            }
                            GameFragmentViewModel.GroupCard1.Clear();
                            count = 1;
                            index = 0;
                        }
                    }
                    // The check at the top guarantees an empty group, and the lowest empty group
                    // triggers a shift above. So by this point GroupCard1 is empty and count is
                    // set to 1.
                    if (GameFragmentViewModel.GroupCard1.Count <= 0)
                    {
                        count = 1;
                    }
                    // Inserting at i into an empty list keeps the picked cards in PickedCard
                    // order. If one of them is the card taken from the discard pile,
                    // DiscardCardPicked is pointed at its new slot in the receiving group.
                    for (int i = 0; i < GameFragmentViewModel.PickedCard.Count; i++)
                    {
                        var Picked = GameFragmentViewModel.PickedCard[i];
                        switch (count)
                        {
                            case 1:
                                GameFragmentViewModel.GroupCard1.Insert(i, Picked.card._suit._text + Picked.card._face._text);
                                if (!string.IsNullOrEmpty(GameFragmentViewModel.PickedCardStr) && (Picked.card._suit._text + Picked.card._face._text).ToUpper() == GameFragmentViewModel.PickedCardStr.ToUpper())
                                {
                                    GameFragmentViewModel.DiscardCardPicked.CardId = i;
                                    GameFragmentViewModel.DiscardCardPicked.GroupIndex = 1;
                                }
                                break;
                            case 2:
                                GameFragmentViewModel.GroupCard2.Insert(i, Picked.card._suit._text + Picked.card._face._text);
                                if (!string.IsNullOrEmpty(GameFragmentViewModel.PickedCardStr) && (Picked.card._suit._text + Picked.card._face._text).ToUpper() == GameFragmentViewModel.PickedCardStr.ToUpper())
                                {
                                    GameFragmentViewModel.DiscardCardPicked.CardId = i;
                                    GameFragmentViewModel.DiscardCardPicked.GroupIndex = 2;
                                }
                                break;
                            case 3:
                                GameFragmentViewModel.GroupCard3.Insert(i, Picked.card._suit._text + Picked.card._face._text);
                                if (!string.IsNullOrEmpty(GameFragmentViewModel.PickedCardStr) && (Picked.card._suit._text + Picked.card._face._text).ToUpper() == GameFragmentViewModel.PickedCardStr.ToUpper())
                                {
                                    GameFragmentViewModel.DiscardCardPicked.CardId = i;
                                    GameFragmentViewModel.DiscardCardPicked.GroupIndex = 3;
                                }
                                break;
                            case 4:
                                GameFragmentViewModel.GroupCard4.Insert(i, Picked.card._suit._text + Picked.card._face._text);
                                if (!string.IsNullOrEmpty(GameFragmentViewModel.PickedCardStr) && (Picked.card._suit._text + Picked.card._face._text).ToUpper() == GameFragmentViewModel.PickedCardStr.ToUpper())
                                {
                                    GameFragmentViewModel.DiscardCardPicked.CardId = i;
                                    GameFragmentViewModel.DiscardCardPicked.GroupIndex = 4;
                                }
                                break;
                            case 5:
                                GameFragmentViewModel.GroupCard5.Insert(i, Picked.card._suit._text + Picked.card._face._text);
                                if (!string.IsNullOrEmpty(GameFragmentViewModel.PickedCardStr) && (Picked.card._suit._text + Picked.card._face._text).ToUpper() == GameFragmentViewModel.PickedCardStr.ToUpper())
                                {
                                    GameFragmentViewModel.DiscardCardPicked.CardId = i;
                                    GameFragmentViewModel.DiscardCardPicked.GroupIndex = 5;
                                }
                                break;
                        }
                    }
                    // Publishes the new group sizes, then rebuilds CardArray as groups 1 to 5
                    // joined in order with empty groups skipped. CardArray must be complete before
                    // CreateHandCardGroup redraws the hand.
                    GameFragmentViewModel.CardGroup1Count = GameFragmentViewModel.GroupCard1.Count;
                    GameFragmentViewModel.CardGroup2Count = GameFragmentViewModel.GroupCard2.Count;
                    GameFragmentViewModel.CardGroup3Count = GameFragmentViewModel.GroupCard3.Count;
                    GameFragmentViewModel.CardGroup4Count = GameFragmentViewModel.GroupCard4.Count;
                    GameFragmentViewModel.CardGroup5Count = GameFragmentViewModel.GroupCard5.Count;
                    GameFragmentViewModel.CardArray.Clear();
                    if (GameFragmentViewModel.GroupCard1.Count > 0)
                        GameFragmentViewModel.CardArray.AddRange(GameFragmentViewModel.GroupCard1);
                    if (GameFragmentViewModel.GroupCard2.Count > 0)
                        GameFragmentViewModel.CardArray.AddRange(GameFragmentViewModel.GroupCard2);
                    if (GameFragmentViewModel.GroupCard3.Count > 0)
                        GameFragmentViewModel.CardArray.AddRange(GameFragmentViewModel.GroupCard3);
                    if (GameFragmentViewModel.GroupCard4.Count > 0)
                        GameFragmentViewModel.CardArray.AddRange(GameFragmentViewModel.GroupCard4);
                    if (GameFragmentViewModel.GroupCard5.Count > 0)
                        GameFragmentViewModel.CardArray.AddRange(GameFragmentViewModel.GroupCard5);
                    CreateHandCardGroup();
                    ClearDiscardOrGroupButton();
                }
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "GameFragment BtnCardActionClick");
            }
        }
    
        /// <summary>
        /// Takes the action button off the bottom layout and hides it. With clearCardCount true,
        /// the default used by both branches above, it also resets CardClickCount to zero. A null
        /// button only skips the removal, and any failure is logged rather than thrown.
        /// </summary>
        internal void ClearDiscardOrGroupButton(bool clearCardCount = true)
        {
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.Binding.ToString(), "ClearDiscardOrGroupButton" + roomName);
                if (btnCardAction != null)
                {
                    this.LLBottom.RemoveView(btnCardAction);
                    btnCardAction.Visibility = ViewStates.Gone;
                }
                if (clearCardCount)
                    GameFragmentViewModel.CardClickCount = 0;
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "GameFragment ClearDiscardOrGroupButton");
            }
        }
    
        /// <summary>
        /// Uses MvvmCross to bind the menu button to ShowMenu and taps on the root view to
        /// ClearPopUps. The bindings take effect only once set.Apply() runs at the end.
        /// </summary>
        private void Binding()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Binding.ToString(), "Binding" + roomName);
    
            var set = this.CreateBindingSet<GameFragment, MonoRummy.GameFragmentViewModel>();
    
            set.Bind(LLbtnMenu).For("Click").To(vm => vm.ShowMenu);
            set.Bind(RLRootView).For("Click").To(vm => vm.ClearPopUps);
            // Removing the handlers before adding them means repeated calls to Binding never
            // attach the exit or lobby handler twice, which would otherwise fire the exit and
            // lobby commands twice per tap.
            LLbtnExit.Click -= LLbtnExit_Click;
            LLbtnLobby.Click -= LLbtnLobby_Click;
            LLbtnExit.Click += LLbtnExit_Click;
            LLbtnLobby.Click += LLbtnLobby_Click;
            set.Apply();
        }
    
        /// <summary>
        /// Goes to the lobby, then asks for the joined-user list and the account data. The three
        /// requests run in this order, and each one is sent without waiting for the one before it
        /// to finish.
        /// </summary>
        private void LLbtnLobby_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Binding.ToString(), "LLbtnLobbyClick" + roomName);
            GameFragmentViewModel.GoToLobby.Execute(null);
            GameFragmentViewModel.SendUserJoinedListRequest.Execute();
    
            GameFragmentViewModel.SendAccountRequest(true);
        }
    
        /// <summary>
        /// Chooses a confirmation message based on seat, game type, game state and level. Each
        /// confirmation alert is tagged "ROOMEXIT", and in those cases no exit is sent from here.
        /// The user leaves without being asked only when holding no seat, or when seated in a
        /// points game where IsDropAndGetHandCard is set.
        /// </summary>
        private void LLbtnExit_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Binding.ToString(), "LlBtnExitClick" + roomName);
            if (GameFragmentViewModel.IsMeTakeSeat)
            {
                // The game type is compared in upper case, so "points" and "Points" also match.
                if (GameFragmentViewModel.GameRoomData.GameType.ToUpper() == "POINTS")
                {
                    if (GameFragmentViewModel.IsDropAndGetHandCard)
                    {
                        // Once the player has dropped in a points game, leaving needs no warning,
                        // so the room is exited at once and the joined-user list is requested.
                        GameFragmentViewModel.ExitRoomCommand.Execute();
                        GameFragmentViewModel.SendUserJoinedListRequest.Execute();
                        return;
                    }
                    else
                    {
                        // The warning depends on GameState. "MELD" warns of the max-points
                        // penalty, "START" warns of a full-hand deduction once hand cards have
                        // been dealt, and any other state gets the plain prompt.
                        if (this.GameFragmentViewModel.GameState == "MELD")
                            ShowAlertBox("EXIT ROOM", AlertType.CONFIRM, "Max Points Penalty will be deducted on leaving . Continue to leave seat ?", IsFor: "ROOMEXIT");
                        else if (this.GameFragmentViewModel.GameState == "START")
                        {
                            if (this.GameFragmentViewModel.IsPlayerGotHandCards)
                                ShowAlertBox("EXIT ROOM", AlertType.CONFIRM, "Your Full hand will be deducted on leaving. Continue to leave seat ?", IsFor: "ROOMEXIT");
                            else
                                ShowAlertBox("EXIT ROOM", AlertType.CONFIRM, "Are you sure you want to exit currently joined room?", IsFor: "ROOMEXIT");
                        }
                        else
                            ShowAlertBox("EXIT ROOM", AlertType.CONFIRM, "Are you sure you want to exit currently joined room?", IsFor: "ROOMEXIT");
                    }
                    return;
                }
                else
                {
                    // Deals, 101, 201 and best-of-three tables share one warning. The word
                    // "tourney" in it is replaced with "game" before it is shown.
                    if (this.GameFragmentViewModel.GameRoomData.GameType.ToUpper() == "DEALSRUMMY" || GameFragmentViewModel.GameRoomData.GameType.ToUpper() == "101" || GameFragmentViewModel.GameRoomData.GameType.ToUpper() == "201" || GameFragmentViewModel.GameRoomData.GameType.ToUpper() == "BESTOFTHREE")
                    {
                        ShowAlertBox("EXIT ROOM", AlertType.CONFIRM, "If you exit room you will be eliminated from the tourney. Are you sure you want to exit?".Replace("tourney", "game"), IsFor: "ROOMEXIT");
                    }
                    else
                    {
                        // All other non-points game types get tourney wording. The message depends
                        // on whether the arrange-cards notice is showing and on the level text
                        // read from the layout.
                        var _roundText = view.FindViewById<TextView>(Resource.Id.textView_level);
                        if (txt_arrangecardmsg != null && txt_arrangecardmsg.Visibility == ViewStates.Visible)
                        {
                            ShowAlertBox("EXIT ROOM", AlertType.CONFIRM, "Tourney in Progress. Waiting for all tables to finish current level. Exit ?", IsFor: "ROOMEXIT");
                        }
                        else if (!string.IsNullOrEmpty(_roundText.Text))
                        {
                            // A level text of "1/1" or "1 / 1" while the state is "START" gets the
                            // "taken to lobby" message. Any other non-empty level text, or an
                            // empty one, gets the elimination warning.
                            if ((_roundText.Text == "1/1" || _roundText.Text == "1 / 1") && this.GameFragmentViewModel.GameState == "START")
                            {
                                ShowAlertBox("EXIT ROOM", AlertType.CONFIRM, "Tourney in Progress. You will be taken to lobby. Exit ?", IsFor: "ROOMEXIT");
                            }
                            else
                            {
                                ShowAlertBox("EXIT ROOM", AlertType.CONFIRM, "If you exit room you will be eliminated from the tourney.Are you sure you want to exit?", IsFor: "ROOMEXIT");
                            }
                        }
                        else
                        {
                            ShowAlertBox("EXIT ROOM", AlertType.CONFIRM, "If you exit room you will be eliminated from the tourney.Are you sure you want to exit?", IsFor: "ROOMEXIT");
                        }
                        return;
                    }
                }
            }
            else
            {
                // Without a seat, the room is left at once and the joined-user list requested,
                // with no confirmation.
                GameFragmentViewModel.ExitRoomCommand.Execute();
                GameFragmentViewModel.SendUserJoinedListRequest.Execute();
                return;
            }
    
        }
    
        public void LeaveRoom()
        {
        }
    }
}
