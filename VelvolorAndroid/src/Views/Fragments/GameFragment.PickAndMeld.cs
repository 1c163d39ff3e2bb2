/*
 * Handles server game events for this table: a player going away or coming back, the result of
 * picking a card, the meld countdown and the meld result. Each public handler posts its work to
 * the UI thread with mActivity.RunOnUiThread, returns early for a null event or one whose roomName
 * differs from this fragment's roomName, and passes any exception to App.Logger instead of
 * rethrowing. The handlers share state through GameFragmentViewModel: the five lists GroupCard1 to
 * GroupCard5, the flat CardArray rebuilt from them in group order, the picked-card fields, and
 * timers held in fragment fields that each handler disposes before replacing. GetReplaceGroup,
 * GetCardId and GetGroupId turn a flat hand index into a group number and a position inside that
 * group. ShowGameStatus and HideGameStatus own the one pulsing status animation kept in
 * _AlphaAnimation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using rummy;
using System.Timers;
using MonoRummy.Global;
using MonoRummy;
using MonoRummy.Converter;
using Newtonsoft.Json;
using Android.Graphics.Drawables;
using Android.Content.Res;
using static MonoRummy.Global.GlobalApp;
using static Android.Views.View;
using System.Threading;
using Android.Views.Animations;
using DialogFragment = Android.Support.V4.App.DialogFragment;
using Android.Media;
using Android.Support.V4.App;
using Java.Lang;
using static Android.Support.V4.View.ViewPager;
using MvvmCross.Droid.Support.V4;
using MonoRummy.Messenger.Gameplay;

namespace Velvolor.Android.Views.Fragments
{
    public partial class GameFragment : MvxFragment
    {
        /// <summary>
        /// Updates the status label and chip amount of one seat. The seat id is used as a suffix to
        /// look up the views by resource name, so seat 3 resolves "txtplayermoney3" and
        /// "txt_playerstatus3" through GetIdentifier. A seat id with no matching layout id gives no
        /// view, and the first use of that view throws into the catch below.
        /// </summary>
        public void PlayersAway(OnPlayerAway obj)
        {
            mActivity.RunOnUiThread(() =>
            {
                try
                {
                    if (obj == null)
                        return;

                    if (obj.roomName == roomName)
                    {
                        App.Logger.WriteToFile(LogTags.DEBUG.ToString(), "PlayersAway " + roomName + " Player Id " + obj.playerAwayEntity.PlayerId);
                        System.Console.WriteLine("onplayeraway playerid " + obj.playerAwayEntity.PlayerId + " seat id " + obj.playerAwayEntity.PlayerSeatId + " is me " + obj.playerAwayEntity.IsMe);
                        // Only seat ids above zero are handled; an event with seat id 0 or below
                        // changes nothing.
                        if (obj.playerAwayEntity.PlayerSeatId > 0)
                        {
                            // An event about this player that arrives during this player's own
                            // turn is dropped, so the seat labels stay as they are while the turn
                            // is in progress.
                            if (GameFragmentViewModel.UserTurn != null && GameFragmentViewModel.UserTurn.IsMyTurn && obj.playerAwayEntity.IsMe)
                                return;
                            int LbId = mActivity.Resources.GetIdentifier("txtplayermoney" + obj.playerAwayEntity.PlayerSeatId, "id", mActivity.PackageName);
                            TextView txtamount = view.FindViewById<TextView>(LbId);
                            int LbIdStatus = mActivity.Resources.GetIdentifier("txt_playerstatus" + obj.playerAwayEntity.PlayerSeatId, "id", mActivity.PackageName);
                            TextView txtplayerStatus = view.FindViewById<TextView>(LbIdStatus);

                            txtplayerStatus.SetTypeface(calibari, TypefaceStyle.Normal);

                            // The label is hidden first, so every later path starts from the same
                            // state and only the Disconnect and SitOut branches make it visible
                            // again.
                            txtplayerStatus.Visibility = ViewStates.Invisible;

                            // IsAway wins over sit-out: an away player shows "Disconnect" even if
                            // the seat is also in SitoutUsers.
                            if (obj.playerAwayEntity.IsAway)
                            {
                                txtplayerStatus.Visibility = ViewStates.Visible;
                                txtplayerStatus.Text = "Disconnect";
                            }
                            else
                            {
                                // SitoutUsers is keyed by seat id. Another player's sitting-out
                                // seat shows "SitOut"; for this player's own seat the label stays
                                // hidden and the chip amount is shown instead.
                                if (GameFragmentViewModel.SitoutUsers != null && GameFragmentViewModel.SitoutUsers.ContainsKey(obj.playerAwayEntity.PlayerSeatId))
                                {
                                    if (obj.playerAwayEntity.PlayerId != GameFragmentViewModel.MyPlayerId)
                                    {
                                        txtplayerStatus.Visibility = ViewStates.Visible;
                                        txtplayerStatus.Text = "SitOut";
                                    }
                                    else
                                    {
                                        // Seats.Find returns null when no seat has this id, and
                                        // reading _chips then throws. The "0.##" format prints at
                                        // most two decimals and drops trailing zeros, so 1250.5
                                        // shows as "1250.5" and 100.00 as "100".
                                        txtamount.Text = GameFragmentViewModel.Seats.Find(x => x._seatId == obj.playerAwayEntity.PlayerSeatId)._chips.ToString("0.##");
                                        txtplayerStatus.Text = string.Empty;
                                    }
                                }
                                else
                                {
                                    txtamount.Text = GameFragmentViewModel.Seats.Find(x => x._seatId == obj.playerAwayEntity.PlayerSeatId)._chips.ToString("0.##");
                                    txtplayerStatus.Text = string.Empty;
                                }


                            }

                        }
                    }
                }
                catch(System.Exception ex)
                {
                    App.Logger.ReportException(ex, "Game Fragment PlayersAway");

                }



            });
        }

        /// <summary>
        /// Applies the server's confirmation of a picked card to the local hand. When CardArray
        /// already holds 14 cards, the picked card is already in the hand, so its image is looked
        /// up and its group and position are recorded. Otherwise the card is added to the end of
        /// the last non-empty group. Either way CardArray is rebuilt, the hand is redrawn and the
        /// player is asked to discard. If the player is sitting out, the picked card is discarded
        /// automatically after two seconds.
        /// </summary>
        public void PickedCardResponse(OnPickedCard obj)
        {
            mActivity.RunOnUiThread(() =>
            {
                try
                {

                    App.Logger.WriteToFile(LogTags.DEBUG.ToString(), "PickedCardResponse " + roomName);
                    if (obj == null)
                        return;

                    if (obj.roomName == roomName)
                    {
                        System.Console.WriteLine(" picked card response comes  face is " + obj.pickedCardEntity.pickedCard._face._text + " suit is " + obj.pickedCardEntity.pickedCard._suit._text + " is picked card " + GameFragmentViewModel.IsCardPicked.ToString());
                        // The top-card view is looked up again here, so the Click handler removed
                        // below is removed from the view currently in the layout.
                        txttopcard = view.FindViewById<TextView>(Resource.Id.txttopcard);
                        System.Console.WriteLine(" picked card response comes  face is " + obj.pickedCardEntity.pickedCard._face._text + " suit is " + obj.pickedCardEntity.pickedCard._suit._text);
                        // IsCardPicked still being set while the hand holds only 13 cards means
                        // the earlier pick state has no card behind it, so it is cleared before
                        // this pick is recorded.
                        if (GameFragmentViewModel.IsCardPicked && GameFragmentViewModel.CardArray.Count == 13)
                        {
                            GameFragmentViewModel.DiscardCardPicked = null;
                            GameFragmentViewModel.PickedCardStr = string.Empty;
                            GameFragmentViewModel.IsCardPicked = false;
                        }


                        ClearDiscardOrGroupButton(true);
                        CardItem cardpicked = new CardItem();

                        // With these handlers removed, taps on the deck or the top card no longer
                        // run the pick handlers for the rest of this turn.
                        imgdeckCard.Click -= ImgdeckCard_Click;
                        txttopcard.Click -= Txttopcard_Click;

                        GameFragmentViewModel.IsCardPicked = true;

                        // When DiscardCardPicked is already set, the hand is not searched or
                        // changed on this path; only the glow is turned off before the common
                        // rebuild below.
                        if (GameFragmentViewModel.DiscardCardPicked != null)
                        {
                            IsCardGlow = false;
                        }
                        else
                        {
                            List<ImageView> listdragcard = new List<ImageView>();

                            // Cards are compared as suit text followed by face text, upper-cased
                            // on both sides. The loop only confirms the card is in CardArray; the
                            // matching images are then taken from CardImages by their Tag. If the
                            // card is not found, listdragcard stays empty.
                            foreach (string card in GameFragmentViewModel.CardArray)
                            {
                                if (card.ToUpper() == (obj.pickedCardEntity.pickedCard._suit._text.ToUpper() + obj.pickedCardEntity.pickedCard._face._text.ToUpper()))
                                {
                                    listdragcard = CardImages.FindAll(d => ((d.Tag).ToString().ToUpper() == obj.pickedCardEntity.pickedCard._suit._text.ToUpper() + obj.pickedCardEntity.pickedCard._face._text.ToUpper()));
                                    break;
                                }
                            }

                            System.Console.WriteLine(" onpicked card response group 1 count " + GameFragmentViewModel.GroupCard1.Count + " group 2 count " + GameFragmentViewModel.GroupCard2.Count + " group 3 count " + GameFragmentViewModel.GroupCard3.Count + " group 4 count " + GameFragmentViewModel.GroupCard4.Count + " group 5 count " + GameFragmentViewModel.GroupCard5.Count + " card array count " + GameFragmentViewModel.CardArray.Count);
                            // 14 cards means the picked card is already part of the hand, so only
                            // its place is recorded and nothing is added.
                            if (GameFragmentViewModel.CardArray.Count == 14)
                            {
                                // If no image carries the card's tag, DiscardCardPicked stays null
                                // and only the glow is cleared.
                                if (listdragcard.Exists(a => ((a.Tag).ToString().ToUpper() == obj.pickedCardEntity.pickedCard._suit._text.ToUpper() + obj.pickedCardEntity.pickedCard._face._text.ToUpper())))
                                {
                                    ImageView imagedragcard = listdragcard.FirstOrDefault(a => ((a.Tag).ToString().ToUpper() == obj.pickedCardEntity.pickedCard._suit._text.ToUpper() + obj.pickedCardEntity.pickedCard._face._text.ToUpper()));

                                    cardpicked.card = SFSConverter.stringTocard((imagedragcard.Tag).ToString());

                                    // The image Id is treated as the card's flat index across all
                                    // groups. With group sizes 3 and 4, Id 5 maps to group "Two",
                                    // so groupindex is 2 and cardid is 5 - 3 = 2.
                                    int groupindex = GetGroupId(GetReplaceGroup(imagedragcard.Id));
                                    int cardid = GetCardId(imagedragcard.Id);

                                    cardpicked.GroupIndex = groupindex;
                                    cardpicked.CardId = cardid;

                                    GameFragmentViewModel.DiscardCardPicked = cardpicked;
                                    GameFragmentViewModel.PickedCardStr = obj.pickedCardEntity.pickedCard._suit._text + obj.pickedCardEntity.pickedCard._face._text;
                                }
                                IsCardGlow = false;
                            }
                            else
                            {
                                // Each check below overwrites the one before, so the card goes to
                                // the highest-numbered group that has cards: with only groups 1
                                // and 3 non-empty, DropGroupIndex ends as 3. If all five groups
                                // are empty it stays 0, no case matches, and the card is added to
                                // no group. DiscardCardPicked is still set, with CardId and
                                // GroupIndex not assigned here.
                                int DropGroupIndex = 0;

                                if (GameFragmentViewModel.GroupCard1.Count > 0)
                                    DropGroupIndex = 1;

                                if (GameFragmentViewModel.GroupCard2.Count > 0)
                                    DropGroupIndex = 2;

                                if (GameFragmentViewModel.GroupCard3.Count > 0)
                                    DropGroupIndex = 3;

                                if (GameFragmentViewModel.GroupCard4.Count > 0)
                                    DropGroupIndex = 4;

                                if (GameFragmentViewModel.GroupCard5.Count > 0)
                                    DropGroupIndex = 5;

                                cardpicked.card = obj.pickedCardEntity.pickedCard;

                                switch (DropGroupIndex)
                                {
                                    case 1:
                                        // CardId takes the count before the insert, which is the
                                        // new card's zero-based index in the group; inserting at
                                        // Count appends to the end.
                                        cardpicked.CardId = GameFragmentViewModel.GroupCard1.Count;
                                        cardpicked.GroupIndex = DropGroupIndex;
                                        GameFragmentViewModel.GroupCard1.Insert(GameFragmentViewModel.GroupCard1.Count, obj.pickedCardEntity.pickedCard._suit._text + obj.pickedCardEntity.pickedCard._face._text);
                                        break;
                                    case 2:
                                        cardpicked.CardId = GameFragmentViewModel.GroupCard2.Count;
                                        cardpicked.GroupIndex = DropGroupIndex;
                                        GameFragmentViewModel.GroupCard2.Insert(GameFragmentViewModel.GroupCard2.Count, obj.pickedCardEntity.pickedCard._suit._text + obj.pickedCardEntity.pickedCard._face._text);
                                        break;
                                    case 3:
                                        cardpicked.CardId = GameFragmentViewModel.GroupCard3.Count;
                                        cardpicked.GroupIndex = DropGroupIndex;
                                        GameFragmentViewModel.GroupCard3.Insert(GameFragmentViewModel.GroupCard3.Count, obj.pickedCardEntity.pickedCard._suit._text + obj.pickedCardEntity.pickedCard._face._text);
                                        break;
                                    case 4:
                                        cardpicked.CardId = GameFragmentViewModel.GroupCard4.Count;
                                        cardpicked.GroupIndex = DropGroupIndex;
                                        GameFragmentViewModel.GroupCard4.Insert(GameFragmentViewModel.GroupCard4.Count, obj.pickedCardEntity.pickedCard._suit._text + obj.pickedCardEntity.pickedCard._face._text);
                                        break;
                                    case 5:
                                        cardpicked.CardId = GameFragmentViewModel.GroupCard5.Count;
                                        cardpicked.GroupIndex = DropGroupIndex;
                                        GameFragmentViewModel.GroupCard5.Insert(GameFragmentViewModel.GroupCard5.Count, obj.pickedCardEntity.pickedCard._suit._text + obj.pickedCardEntity.pickedCard._face._text);
                                        break;
                                }

                                GameFragmentViewModel.DiscardCardPicked = cardpicked;
                                GameFragmentViewModel.PickedCardStr = obj.pickedCardEntity.pickedCard._suit._text + obj.pickedCardEntity.pickedCard._face._text;
                                // The glow is turned on only on this path, where the card has just
                                // been appended to a group.
                                IsCardGlow = true;
                            }
                        }

                        // CardArray is rebuilt as groups 1 to 5 in order, so its indices line up
                        // with the flat Ids that GetReplaceGroup expects. The CardGroupNCount
                        // values take the current group sizes. CreateHandCardGroup is called after
                        // this rebuild.
                        GameFragmentViewModel.CardArray.Clear();
                        GameFragmentViewModel.CardGroup1Count = GameFragmentViewModel.GroupCard1.Count;
                        GameFragmentViewModel.CardGroup2Count = GameFragmentViewModel.GroupCard2.Count;
                        GameFragmentViewModel.CardGroup3Count = GameFragmentViewModel.GroupCard3.Count;
                        GameFragmentViewModel.CardGroup4Count = GameFragmentViewModel.GroupCard4.Count;
                        GameFragmentViewModel.CardGroup5Count = GameFragmentViewModel.GroupCard5.Count;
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
                        ShowGameStatus("DISCARD CARD");
                        HideUserActionButton();

                        // While sitting out, the picked card is discarded without user input. Any
                        // earlier pending auto-action timer is disposed first, so only one is
                        // waiting at a time.
                        if (GameFragmentViewModel.IsSitOut)
                        {
                            if (AutoActionDelayTimer != null)
                            {
                                AutoActionDelayTimer.Dispose();
                                AutoActionDelayTimer = null;
                            }


                            // The first tick comes 2000 ms after the timer is enabled, and the
                            // Elapsed handler is attached before then. A System.Timers.Timer
                            // repeats by default, so the handler disposes the timer to stop later
                            // ticks.
                            AutoActionDelayTimer = new System.Timers.Timer(2000);
                            AutoActionDelayTimer.Enabled = true;
                            AutoActionDelayTimer.Elapsed += delegate
                            {
                                mActivity.RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        // The tick runs on a timer thread, so the work is posted
                                        // to the UI thread. It sets the turn action to
                                        // CARD_DISCARD, sends the card that was picked, and
                                        // disposes the turn timer and this timer.
                                        GameFragmentViewModel.MyTurnAction = (int)GameFragmentViewModel.UserActions.CARD_DISCARD;
                                        GameFragmentViewModel.SendAction(obj.pickedCardEntity.pickedCard, "Onpicked card response");
                                        
                                        if (TurnTimer != null)
                                        {
                                            TurnTimer.Dispose();
                                            TurnTimer = null;
                                        }

                                        if (AutoActionDelayTimer != null)
                                        {
                                            AutoActionDelayTimer.Dispose();
                                            AutoActionDelayTimer = null;
                                        }

                                    }
                                    catch (System.Exception ex)
                                    {
                                        App.Logger.ReportException(ex, "Game Fragment PickedCardResponse timer");

                                    }
                                });
                            };
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    App.Logger.ReportException(ex, "Game Fragment PickedCardResponse");
                    App.Logger.WriteToFile("On picked card response ", ex.Message);
                }
            });
        }

        /// <summary>
        /// Maps a flat index across the hand to the name of the group that holds it, using running
        /// totals of the group sizes. With sizes 3, 4, 3, 3 and 1, ids 0 to 2 give "One", 3 to 6
        /// "Two", 7 to 9 "Three", 10 to 12 "Four" and 13 "Five". An empty group covers no ids. An
        /// id at or past the total gives "". A negative id gives "One" when group one has cards,
        /// and "" when every group is empty.
        /// </summary>
        private string GetReplaceGroup(int replaceGetID)
        {
            App.Logger.WriteToFile(LogTags.DEBUG.ToString(), "GetReplaceGroup " + roomName + " ReplaceId " + replaceGetID);
            string group = "";

            if (replaceGetID < GameFragmentViewModel.GroupCard1.Count)
                group = "One";
            else if ((replaceGetID >= GameFragmentViewModel.GroupCard1.Count && replaceGetID < GameFragmentViewModel.GroupCard1.Count + GameFragmentViewModel.GroupCard2.Count))
                group = "Two";
            else if ((replaceGetID >= GameFragmentViewModel.GroupCard1.Count + GameFragmentViewModel.GroupCard2.Count) && (replaceGetID < GameFragmentViewModel.GroupCard1.Count + GameFragmentViewModel.GroupCard2.Count + GameFragmentViewModel.GroupCard3.Count))
                group = "Three";
            else if ((replaceGetID >= GameFragmentViewModel.GroupCard1.Count + GameFragmentViewModel.GroupCard2.Count + GameFragmentViewModel.GroupCard3.Count) && (replaceGetID < GameFragmentViewModel.GroupCard1.Count + GameFragmentViewModel.GroupCard2.Count + GameFragmentViewModel.GroupCard3.Count + GameFragmentViewModel.GroupCard4.Count))
                group = "Four";
            else if ((replaceGetID >= GameFragmentViewModel.GroupCard1.Count + GameFragmentViewModel.GroupCard2.Count + GameFragmentViewModel.GroupCard3.Count + GameFragmentViewModel.GroupCard4.Count) && (replaceGetID < GameFragmentViewModel.GroupCard1.Count + GameFragmentViewModel.GroupCard2.Count + GameFragmentViewModel.GroupCard3.Count + GameFragmentViewModel.GroupCard4.Count + GameFragmentViewModel.GroupCard5.Count))
                group = "Five";

            return group;
        }

        /// <summary>
        /// Turns a flat index into a position inside its group by subtracting the sizes of the
        /// groups before it. With sizes 3 and 4, Id 5 is in "Two" and gives 5 - 3 = 2. When
        /// GetReplaceGroup returns "", the result is 0, which looks the same as the first card of
        /// group one.
        /// </summary>
        private int GetCardId(int Id)
        {
            App.Logger.WriteToFile(LogTags.DEBUG.ToString(), "GetCardId " + roomName + " cardid " + Id);
            int cardid = 0;
            switch (GetReplaceGroup(Id))
            {
                case "One":
                    cardid = Id;
                    break;
                case "Two":
                    cardid = Id - GameFragmentViewModel.GroupCard1.Count;
                    break;
                case "Three":
                    cardid = Id - (GameFragmentViewModel.GroupCard1.Count + GameFragmentViewModel.GroupCard2.Count);
                    break;
                case "Four":
                    cardid = Id - (GameFragmentViewModel.GroupCard1.Count + GameFragmentViewModel.GroupCard2.Count + GameFragmentViewModel.GroupCard3.Count);
                    break;
                case "Five":
                    cardid = Id - (GameFragmentViewModel.GroupCard1.Count + GameFragmentViewModel.GroupCard2.Count + GameFragmentViewModel.GroupCard3.Count + GameFragmentViewModel.GroupCard4.Count);
                    break;

            }
            return cardid;
        }

        /// <summary>
        /// Converts a group name from GetReplaceGroup to its number 1 to 5. Any other value,
        /// including "", gives 0, which no group uses.
        /// </summary>
        private int GetGroupId(string Group)
        {
            App.Logger.WriteToFile(LogTags.DEBUG.ToString(), "GetGroupId " + roomName + " GROUp " + Group);
            int groupid = 0;
            switch (Group)
            {
                case "One":
                    groupid = 1;
                    break;
                case "Two":
                    groupid = 2;
                    break;
                case "Three":
                    groupid = 3;
                    break;
                case "Four":
                    groupid = 4;
                    break;
                case "Five":
                    groupid = 5;
                    break;
            }

            return groupid;

        }


        /// <summary>
        /// Shows a status text with a pulsing fade. Any previous animation is cancelled and
        /// disposed first, so only one animation is ever held.
        /// </summary>
        private void ShowGameStatus(string status)
        {
            App.Logger.WriteToFile(LogTags.DEBUG.ToString(), "ShowGameStatus " + roomName);
            if (_AlphaAnimation != null)
            {
                _AlphaAnimation.Cancel();
                _AlphaAnimation.Dispose();
                _AlphaAnimation = null;
            }

            TextView txtGameStatus = view.FindViewById<TextView>(Resource.Id.txtGameStatus);
            txtGameStatus.Text = status;
            txtGameStatus.SetTypeface(calibari, TypefaceStyle.Bold);

            txtGameStatus.Visibility = ViewStates.Visible;

            // The alpha runs from 0.5 to 0.9 over 200 ms after a 20 ms offset. RepeatCount -1
            // repeats without end, and Reverse plays each repeat backwards, so the text pulses
            // until HideGameStatus or the next ShowGameStatus replaces the animation.
            _AlphaAnimation = new AlphaAnimation(0.5f, 0.9f)
            {
                Duration = 200,
                StartOffset = 20,
                RepeatMode = RepeatMode.Reverse,
                RepeatCount = -1
            };

            txtGameStatus.StartAnimation(_AlphaAnimation);
        }

        /// <summary>
        /// Undoes ShowGameStatus by hiding the label, clearing the animation from the view and
        /// releasing _AlphaAnimation. When no animation is held, only the label is hidden and its
        /// animation cleared.
        /// </summary>
        public void HideGameStatus()
        {
            App.Logger.WriteToFile(LogTags.DEBUG.ToString(), "HideGameStatus " + roomName);
            View txtGameStatus = view.FindViewById<TextView>(Resource.Id.txtGameStatus);
            txtGameStatus.Visibility = ViewStates.Invisible;
            txtGameStatus.ClearAnimation();

            if (_AlphaAnimation != null)
            {
                _AlphaAnimation.Cancel();
                _AlphaAnimation.Dispose();
                _AlphaAnimation = null;
            }
        }

        /// <summary>
        /// Starts the meld countdown for this room. The meld, turn and declare timers and the seat
        /// timer are stopped first, so the meld countdown is the only per-second timer this handler
        /// leaves running. The container shows the seconds from the event, and a one-second timer
        /// counts them down.
        /// </summary>
        public void MeldInformation(OnMeldInfo obj)
        {
            mActivity.RunOnUiThread(() =>
            {
                try
                {
                    App.Logger.WriteToFile(LogTags.DEBUG.ToString(), "MeldInformation " + roomName);
                    if (obj == null)
                        return;

                    if (obj.roomName == roomName)
                    {

                        if (meldinTimer != null)
                        {
                            meldinTimer.Dispose();
                            meldinTimer = null;
                        }


                        if (TurnTimer != null)
                        {
                            TurnTimer.Dispose();
                            TurnTimer = null;

                        }

                        // DeclareTime is reset to zero along with the declare timer, so a stopped
                        // declare countdown does not leave a remaining time behind.
                        if (DeclareTimer != null)
                        {
                            GameFragmentViewModel.DeclareTime = 0;
                            DeclareTimer.Dispose();
                            DeclareTimer = null;
                        }
                        RemoveSeatTimer();
                        LinearLayout llmeldingContainer = view.FindViewById<LinearLayout>(Resource.Id.llmeldingContainer);
                        TextView txttitle = view.FindViewById<TextView>(Resource.Id.txttitle);
                        TextView txtMeldingtimer = view.FindViewById<TextView>(Resource.Id.txtMeldingtimer);
                        txtMeldingtimer.SetTypeface(calibari, TypefaceStyle.Bold);
                        txttitle.SetTypeface(calibari, TypefaceStyle.Normal);
                        llmeldingContainer.Visibility = ViewStates.Visible;

                        GameFragmentViewModel.MeldTime = obj.meldInfoEntity.meldTimer;

                        // The timer is created and enabled even when the event gives no time left.
                        // In that case the container is hidden at once, the first tick takes
                        // MeldTime below zero, and that tick hides the container again and
                        // disposes the timer.
                        meldinTimer = new System.Timers.Timer(1000);
                        meldinTimer.Enabled = true;

                        if (GameFragmentViewModel.MeldTime > 0)
                        {
                            txtMeldingtimer.Text = GameFragmentViewModel.MeldTime.ToString() + " SEC";
                        }
                        else
                        {
                            llmeldingContainer.Visibility = ViewStates.Invisible;
                        }

                        // Each tick runs on a timer thread and posts to the UI thread, so MeldTime
                        // is changed and shown on the same thread. From 3 the text reads "3 SEC",
                        // then "2 SEC" and "1 SEC"; at 0 the container is hidden and the timer
                        // disposed.
                        meldinTimer.Elapsed += delegate
                        {
                            mActivity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    GameFragmentViewModel.MeldTime -= 1;
                                    if (GameFragmentViewModel.MeldTime > 0)
                                    {
                                        txtMeldingtimer.Text = GameFragmentViewModel.MeldTime + " SEC";
                                    }
                                    else
                                    {
                                        llmeldingContainer.Visibility = ViewStates.Invisible;
                                        if (meldinTimer != null)
                                        {
                                            meldinTimer.Dispose();
                                            meldinTimer = null;
                                        }
                                    }
                                }
                                catch (System.Exception t)
                                {
                                    App.Logger.ReportException(t, "GameFragment meldinTimer elapsed");

                                }
                            });
                        };
                    }
                }
                catch (System.Exception ex)
                {
                    App.Logger.ReportException(ex, "GameFragment meldinformation");
                }
            });
        }

        /// <summary>
        /// Handles the server's meld result for this room. The status label is hidden in every
        /// case. A successful meld also clears the game state, hides the action buttons and game
        /// assets, removes the seat timer, and empties the table container of all its child views.
        /// A failed meld changes nothing else.
        /// </summary>
        public void MeldResponse(OnMeldResp obj)
        {
            mActivity.RunOnUiThread(() =>
            {
                try
                {
                    App.Logger.WriteToFile(LogTags.DEBUG.ToString(), "MeldResponse " + roomName);
                    if (obj == null)
                        return;
                    if (obj.roomName == roomName)
                    {
                        view.FindViewById<TextView>(Resource.Id.txtGameStatus).Visibility = ViewStates.Invisible;
                        if (obj.meldResponseEntity.IsMeldSuccess)
                        {
                            GameFragmentViewModel.GameState = string.Empty;
                            
                            HideUserActionButton();
                            ClearGameAssets();
                            RemoveSeatTimer();

                            // The lookup is typed as RelativeLayout, so the lltableContainer id
                            // must be a RelativeLayout in the layout for RemoveAllViews to be
                            // reached.
                            RelativeLayout llprofileContainer = view.FindViewById<RelativeLayout>(Resource.Id.lltableContainer);
                            llprofileContainer.RemoveAllViews();
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    App.Logger.ReportException(ex, "GameFragmetn Meldresponse");
                }
            });
        }

    }
}
