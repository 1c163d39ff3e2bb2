/*
 * Applies one player action from the game server to the table view for the current room, updating
 * seat views, the discard pile's top card, the discard history and, for the local player, the hand
 * groups. UserActionExecute posts all work to the UI thread, drops messages for other rooms or
 * without a seat, then resets the acting seat and sizes the top card before switching on the
 * action code. Card state is shared through static members of GameFragmentViewModel (discard list,
 * hand groups, pick and selection flags). View fields such as txttopcard and imgtopcardglow are
 * fetched again here before use. Any exception inside the handler is caught and logged, so a
 * failing step stops the rest of that message's updates without leaving the handler.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Java.Lang;
using MonoRummy;
using MonoRummy.Global;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V4;
using Newtonsoft.Json;
using common;
using Android.Text;

using Com.Appsflyer;
using MonoRummy.Messenger.Gameplay;

namespace Velvolor.Android.Views.Fragments
{
    public partial class GameFragment : MvvmCross.Droid.Support.V4.MvxFragment
    {
        /// <summary>
        /// Entry point for one action message. It returns at once and does the work later on the UI
        /// thread, so callers must not rely on the views or view model being updated when it
        /// returns. Messages are applied in the order they are posted.
        /// </summary>
        public void UserActionExecute(OnUserAction obj)
        {
            ((Activity)mActivity).RunOnUiThread(() =>
            {
                try
                {
                    // A null message is ignored.
                    if (obj == null)
                        return;

                    // Status text shown under a seat by the drop and determine-joker case.
                    string DroppText = "Dropped";
                    // Messages for another room are ignored entirely, so nothing from a different
                    // table changes this view.
                    if (roomName == obj.roomName)
                    {
                        // Seat ids are used below to build view names. Zero or negative ids name
                        // no seat, so the action is skipped before any view is touched.
                        if (obj.userAction.ActionSeatId <= 0)
                        {
                            return;
                        }
                        // Written before any view lookup, so the entry exists even when a later
                        // step throws.
                        App.Logger.WriteToFile(GlobalApp.LogTags.MATCH.ToString(), "UserActionExecute " + roomName + " player id " + obj.userAction.PlayerId + " action " + obj.userAction.Action);

                        // Any new action from a player clears their dropped mark, and the drop
                        // cases add it back. Removing it first means the later Add never finds
                        // this player's key already in the dictionary.
                        if (GameFragmentViewModel.DroppedUsers.ContainsKey(obj.userAction.PlayerId))
                        {
                            GameFragmentViewModel.DroppedUsers.Remove(obj.userAction.PlayerId);
                        }

                        // Seat views are found by name: the prefix plus the seat number. For seat
                        // 3, "rltimerseat3" is resolved to its resource id and then to the view.
                        // The timer text, seat background, money and status views below follow the
                        // same pattern.
                        int timerseatid = mActivity.Resources.GetIdentifier("rltimerseat" + obj.userAction.ActionSeatId, "id", mActivity.PackageName);
                        RelativeLayout rltimer = (RelativeLayout)view.FindViewById(timerseatid);

                        int txttimerseatid = mActivity.Resources.GetIdentifier("txttimebankseconds" + obj.userAction.ActionSeatId, "id", mActivity.PackageName);
                        TextView txttimer = (TextView)view.FindViewById(txttimerseatid);

                        // The deck and top-card views are fetched again on every action, and the
                        // fields are overwritten so that other methods use these references.
                        imgdeckCard = (ImageView)view.FindViewById(Velvolor.Android.Resource.Id.imgdeckCard);
                        txttopcard = (TextView)view.FindViewById(Velvolor.Android.Resource.Id.txttopcard);

                        int seatid = mActivity.Resources.GetIdentifier("llseatbg" + obj.userAction.ActionSeatId, "id", mActivity.PackageName);
                        LinearLayout currentseatbg = (LinearLayout)view.FindViewById(seatid);

                        int moneyseatid = mActivity.Resources.GetIdentifier("txtplayermoney" + obj.userAction.ActionSeatId, "id", mActivity.PackageName);
                        TextView txtmoney = (TextView)view.FindViewById(moneyseatid);
                        int playerseatid = mActivity.Resources.GetIdentifier("txt_playerstatus" + obj.userAction.ActionSeatId, "id", mActivity.PackageName);
                        TextView txtplayerstatus = (TextView)view.FindViewById(playerseatid);
                        // The acting seat's status font and background are reset on every action
                        // before the switch, so each case starts from the normal seat look. The
                        // drop cases then dim it.
                        txtplayerstatus.SetTypeface(calibari, TypefaceStyle.Normal);
                        currentseatbg.SetBackgroundResource(Velvolor.Android.Resource.Drawable.seatplayer);

                        // Card size comes from element 0 of GetWindowWidthHeight: integer division
                        // by 15, then a scale of 1.5 for width and 1.9 for height. For 1080, 1080
                        // / 15 = 72, which gives 108 by 136 (136.8 truncated).
                        int height = GetWindowWidthHeight()[0];
                        int cardwidth = (int)((height / 15) * 1.5);
                        int cardheight = (int)((height / 15) * 1.9);
                        float carddiscardpadding = this.Resources.GetDimension(Velvolor.Android.Resource.Dimension.carddiscardPadding);
                        // The same layout size is applied to the top card here and reused for the
                        // deck and top-card glow views in the pick cases, so each glow matches the
                        // card it surrounds.
                        FrameLayout.LayoutParams protlp = new FrameLayout.LayoutParams(cardwidth, cardheight);
                        txttopcard.LayoutParameters = protlp;
                        // The message and cut-joker codes, and any code not listed, get only the
                        // shared steps above.
                        switch (obj.userAction.Action)
                        {
                            case ActionConstants.ACTION_MESSAGE:
                                break;

                            case ActionConstants.ACTION_CUT_JOKER:
                                break;

                            // Deck pick. The local player's pick is recorded in IsDeckPicked. For
                            // another player, a glow sized like the top card is shown on the deck.
                            case ActionConstants.ACTION_PICK_CARD_DECK:
                                if (obj.userAction.IsMyAction)
                                {
                                    GameFragmentViewModel.IsDeckPicked = true;
                                }
                                else
                                {
                                    imgdeckcardglow = (ImageView)view.FindViewById(Resource.Id.imgdeckcardglow);
                                    imgdeckcardglow.LayoutParameters = protlp;
                                    OtherPlayerGlowAnimation(true);
                                }
                                // The sound plays for every player. Glow removal after it applies
                                // only to the local player's own pick.
                                PlayAudio("USERACTION");
                                if (obj.userAction.IsMyAction)
                                {
                                    RemoveGlowAnimation(true, false);
                                }

                                break;

                            // Pile pick. The previous top card leaves the discard history. If the
                            // message carries a discarded card, the picked card from the message
                            // becomes the new visible top card; otherwise the top card is cleared.
                            case ActionConstants.ACTION_PICK_CARD_PILE:
                                if (obj.userAction.IsMyAction)
                                {
                                    GameFragmentViewModel.IsPilePicked = true;
                                }

                                // The old top card's code is read from the tag before it is
                                // overwritten below. It is the key used to remove that card from
                                // DiscardedCards.
                                string old_discardCard = txttopcard.Tag.ToString();
                               

                                // A null or empty DiscardedCard means no card remains on the pile,
                                // so the else branch blanks the top card view.
                                if (!string.IsNullOrEmpty(obj.userAction.DiscardedCard))
                                {
                                    if (!obj.userAction.IsMyAction)
                                    {
                                        imgtopcardglow = (ImageView)view.FindViewById(Resource.Id.imgtopcardglow);
                                        imgtopcardglow.LayoutParameters = protlp;
                                        OtherPlayerGlowAnimation(false);
                                    }
                                    Card discardCard = obj.userAction.CardPicked;
                                     txttopcard.Visibility = ViewStates.Visible;
                                    txttopcard.Text = string.Empty;
                                    string discardcardname = string.Empty;
                                    // The drawable name is the suit text plus the face text. The
                                    // code "c0" maps to "peper_joker". A code for which
                                    // IsCardCutJoker is true gets "_joker" appended. Any other
                                    // code is used as is, so suit "x" and face "7" would name the
                                    // drawable "x7".
                                    if (discardCard._suit._text + discardCard._face._text == "c0")
                                    {
                                        discardcardname = "peper_joker";
                                    }
                                    else
                                    {
                                        if (IsCardCutJoker(discardCard._suit._text + discardCard._face._text))
                                        {
                                            discardcardname = discardCard._suit._text + discardCard._face._text + "_joker";
                                        }
                                        else
                                        {
                                            discardcardname = discardCard._suit._text + discardCard._face._text;
                                        }

                                    }

                                    // The drawable id is looked up by field name through
                                    // reflection on Resource.Drawable. If no field has that name,
                                    // GetField returns null and the call throws. The catch below
                                    // logs it, and the remaining steps for this message are
                                    // skipped.
                                    int resID6 = (int)typeof(Resource.Drawable).GetField(discardcardname)
                                           .GetValue(null);
                                    txttopcard.SetBackgroundResource(resID6);
                                    // The tag holds the card code without the "_joker" suffix, so
                                    // the next pile pick can find this card in the discard
                                    // history.
                                    txttopcard.Tag = discardCard._suit._text + discardCard._face._text;
                                    txttopcard.Text = string.Empty;
                                    txttopcard.Visibility = ViewStates.Visible;
                                }
                                else
                                {
                                    // Clearing both the background resource and the drawable
                                    // leaves no card image on the pile.
                                    txttopcard.Text = string.Empty;
                                    txttopcard.Visibility = ViewStates.Invisible;
                                    txttopcard.SetBackgroundResource(0);
                                    txttopcard.SetBackgroundDrawable(null);
                                }
                                // Reversing the list, removing the first match and reversing back
                                // removes the last occurrence of the old top card. With history
                                // [a, b, a] and old top "a", the reversed list loses its index 0,
                                // and reversing back gives [a, b], so the earlier "a" stays.
                                // Matching lowercases the list's codes but not the tag.
                                GameFragmentViewModel.DiscardedCards.Reverse();
                                for(int i=0;i< GameFragmentViewModel.DiscardedCards.Count;i++)
                                {
                                    var card = GameFragmentViewModel.DiscardedCards[i];
                                    if (card._suit._text.ToLower() + card._face._text.ToLower() == old_discardCard)
                                    {
                                        GameFragmentViewModel.DiscardedCards.RemoveAt(i);
                                        break;
                                    }
                                }
                                GameFragmentViewModel.DiscardedCards.Reverse();
                                // The discard grid is rebound only when the side menu shows the
                                // discard tab and the grid exists.
                                if (!string.IsNullOrEmpty(currentsidemenutab) && currentsidemenutab.Equals("DISCARD_TAB"))
                                {
                                    if (gvdiscardedcards != null)
                                    {
                                        BindDiscardedCards(gvdiscardedcards);
                                    }
                                }
                                PlayAudio("USERACTION");
                                if (obj.userAction.IsMyAction)
                                {
                                    RemoveGlowAnimation(true, false);
                                }
                                break;

                            // Discard. CardPicked from the message becomes the visible top card
                            // and joins the discard history, and the acting seat's timer is
                            // hidden. For the local player, the discarded card also leaves the
                            // hand.
                            case ActionConstants.ACTION_DISCARD:
                                // DiscardCardString is stored only when the message carries a
                                // discarded card. A null DiscardedCard skips the whole discard
                                // update except the sound.
                                if (obj.userAction.DiscardedCard != null)
                                {
                                    GameFragmentViewModel.DiscardCardString = obj.userAction.DiscardedCard;
                                }
                                if (obj.userAction.DiscardedCard != null)
                                {
                                    string cardname = string.Empty;
                                    // Same naming rule as the pile pick ("c0" gives "peper_joker",
                                    // a cut-joker code gets "_joker" appended, anything else stays
                                    // plain), but here the name is built from CardPicked, not from
                                    // DiscardedCard.
                                    if (obj.userAction.CardPicked._suit._text + obj.userAction.CardPicked._face._text == "c0")
                                    {
                                        cardname = "peper_joker";
                                    }
                                    else
                                    {
                                        if (IsCardCutJoker(obj.userAction.CardPicked._suit._text + obj.userAction.CardPicked._face._text))
                                        {
                                            cardname = obj.userAction.CardPicked._suit._text + obj.userAction.CardPicked._face._text + "_joker";
                                        }
                                        else
                                        {
                                            cardname = obj.userAction.CardPicked._suit._text + obj.userAction.CardPicked._face._text;
                                        }

                                    }

                                    txttopcard.Text = string.Empty;
                                    int resID4 = (int)typeof(Resource.Drawable).GetField(cardname)
                                           .GetValue(null);
                                    txttopcard.SetBackgroundResource(resID4);
                                    txttopcard.Tag = obj.userAction.CardPicked._suit._text + obj.userAction.CardPicked._face._text;
                                    txttopcard.Visibility = ViewStates.Visible;
                                    // Removes the last occurrence of DiscardedCard, compared in
                                    // lowercase on both sides, before CardPicked is appended. One
                                    // entry for that code is replaced by the new card at the end
                                    // of the list; if nothing matches, the list grows by one.
                                    GameFragmentViewModel.DiscardedCards.Reverse();
                                    for (int i = 0; i < GameFragmentViewModel.DiscardedCards.Count; i++)
                                    {
                                        var card = GameFragmentViewModel.DiscardedCards[i];
                                        if (card._suit._text.ToLower() + card._face._text.ToLower() == obj.userAction.DiscardedCard.ToLower())
                                        {
                                            GameFragmentViewModel.DiscardedCards.RemoveAt(i);
                                            break;
                                        }
                                    }
                                    GameFragmentViewModel.DiscardedCards.Reverse();
                                    // CardPicked goes at the end, so a later pile pick that
                                    // removes this code finds this entry first after its reverse.
                                    GameFragmentViewModel.DiscardedCards.Add(obj.userAction.CardPicked);
                                    if (!string.IsNullOrEmpty(currentsidemenutab) && currentsidemenutab.Equals("DISCARD_TAB"))
                                    {
                                        if (gvdiscardedcards != null)
                                        {
                                            BindDiscardedCards(gvdiscardedcards);
                                        }
                                    }


                                    // Ends the acting seat's turn display: the game status is
                                    // hidden, the timer and countdown views are hidden, and the
                                    // seat background is reset.
                                    HideGameStatus();
                                    rltimer.Visibility = ViewStates.Invisible;
                                    txttimer.Visibility = ViewStates.Invisible;
                                    currentseatbg.SetBackgroundResource(Velvolor.Android.Resource.Drawable.seatplayer);

                                     
                                    // For the local player, the card to remove from the hand is
                                    // chosen from the selection state. First comes the card picked
                                    // from the pile (DiscardCardPicked with PickedCardStr), if its
                                    // code matches; then CardToBeDiscard. If neither matches, the
                                    // hand is left as it is.
                                    if (obj.userAction.IsMyAction)
                                    {
                                        GameFragmentViewModel.IsCardPicked = false;
                                        // This branch needs both a DiscardCardPicked entry and a
                                        // non-empty PickedCardStr. Otherwise control goes to the
                                        // CardToBeDiscard check further down.
                                        if (GameFragmentViewModel.DiscardCardPicked != null && !string.IsNullOrEmpty(GameFragmentViewModel.PickedCardStr))
                                        {
                                            Console.WriteLine(" UserAction card discard  picked card " + GameFragmentViewModel.PickedCardStr + " action discardcard " + obj.userAction.DiscardedCard + " card id " + GameFragmentViewModel.DiscardCardPicked.CardId + " group index " + GameFragmentViewModel.DiscardCardPicked.GroupIndex);
                                            Console.WriteLine(" group count before rmovel  1 count " + GameFragmentViewModel.GroupCard1.Count + " 2 count " + GameFragmentViewModel.GroupCard2.Count + " 3 count " + GameFragmentViewModel.GroupCard3.Count + " 4 count " + GameFragmentViewModel.GroupCard4.Count + " 5 count " + GameFragmentViewModel.GroupCard5.Count);
                                            // The comparison ignores case by upper-casing both
                                            // codes.
                                            if (GameFragmentViewModel.PickedCardStr.ToUpper() == obj.userAction.DiscardedCard.ToUpper())
                                            {
                                                // GroupIndex picks one of the five hand groups, and
                                                // CardId is the position inside it. A group index
                                                // outside 1 to 5 removes nothing. A CardId outside
                                                // the group's range throws, and the catch logs it.
                                                var groupId = GameFragmentViewModel.DiscardCardPicked.GroupIndex;
                                                var cardId = GameFragmentViewModel.DiscardCardPicked.CardId;
                                                switch (groupId)
                                                {
                                                    case 1:
                                                        GameFragmentViewModel.GroupCard1.RemoveAt(cardId);
                                                        break;
                                                    case 2:
                                                        GameFragmentViewModel.GroupCard2.RemoveAt(cardId);
                                                        break;
                                                    case 3:
                                                        GameFragmentViewModel.GroupCard3.RemoveAt(cardId);
                                                        break;
                                                    case 4:
                                                        GameFragmentViewModel.GroupCard4.RemoveAt(cardId);
                                                        break;
                                                    case 5:
                                                        GameFragmentViewModel.GroupCard5.RemoveAt(cardId);
                                                        break;

                                                }
                                                Console.WriteLine(" group count after rmovel  1 count " + GameFragmentViewModel.GroupCard1.Count + " 2 count " + GameFragmentViewModel.GroupCard2.Count + " 3 count " + GameFragmentViewModel.GroupCard3.Count + " 4 count " + GameFragmentViewModel.GroupCard4.Count + " 5 count " + GameFragmentViewModel.GroupCard5.Count);
                                                // CardArray is rebuilt as groups 1 to 5 joined in
                                                // order, skipping empty groups, and each
                                                // CardGroupNCount is refreshed. The flat hand and
                                                // the counts then match the groups before
                                                // CreateHandCardGroup redraws. For example, groups
                                                // of sizes 3, 0, 4, 0 and 6 give a CardArray of 13
                                                // cards, with group 1 first.
                                                GameFragmentViewModel.CardArray.Clear();
                                                GameFragmentViewModel.CardGroup1Count = GameFragmentViewModel.GroupCard1.Count;
                                                GameFragmentViewModel.CardGroup2Count = GameFragmentViewModel.GroupCard2.Count;
                                                GameFragmentViewModel.CardGroup3Count = GameFragmentViewModel.GroupCard3.Count;
                                                GameFragmentViewModel.CardGroup4Count = GameFragmentViewModel.GroupCard4.Count;
                                                GameFragmentViewModel.CardGroup5Count = GameFragmentViewModel.GroupCard5.Count;
                                                if (GameFragmentViewModel.GroupCard1.Count > 0)
                                                {
                                                    GameFragmentViewModel.CardArray.AddRange(GameFragmentViewModel.GroupCard1);
                                                }

                                                if (GameFragmentViewModel.GroupCard2.Count > 0)
                                                {
                                                    GameFragmentViewModel.CardArray.AddRange(GameFragmentViewModel.GroupCard2);
                                                }
                                                if (GameFragmentViewModel.GroupCard3.Count > 0)
                                                {
                                                    GameFragmentViewModel.CardArray.AddRange(GameFragmentViewModel.GroupCard3);
                                                }
                                                if (GameFragmentViewModel.GroupCard4.Count > 0)
                                                {
                                                    GameFragmentViewModel.CardArray.AddRange(GameFragmentViewModel.GroupCard4);
                                                }
                                                if (GameFragmentViewModel.GroupCard5.Count > 0)
                                                {
                                                    GameFragmentViewModel.CardArray.AddRange(GameFragmentViewModel.GroupCard5);
                                                }
                                                // The selection is cleared so that a later message
                                                // does not remove the same position again.
                                                GameFragmentViewModel.DiscardCardPicked = null;
                                                GameFragmentViewModel.PickedCardStr = string.Empty;
                                                CreateHandCardGroup();
                                            }
                                            else if (GameFragmentViewModel.CardToBeDiscard != null && (GameFragmentViewModel.CardToBeDiscard.card._suit._text.Trim().ToUpper() + GameFragmentViewModel.CardToBeDiscard.card._face._text.Trim().ToUpper()).ToUpper() == obj.userAction.DiscardedCard.ToUpper())
                                            {
                                                // Same removal and rebuild as the branch above, but
                                                // CardToBeDiscard is also cleared.
                                                var groupId = GameFragmentViewModel.CardToBeDiscard.GroupIndex;
                                                var cardId = GameFragmentViewModel.CardToBeDiscard.CardId;
                                                switch (groupId)
                                                {
                                                    case 1:
                                                        GameFragmentViewModel.GroupCard1.RemoveAt(cardId);
                                                        break;
                                                    case 2:
                                                        GameFragmentViewModel.GroupCard2.RemoveAt(cardId);
                                                        break;
                                                    case 3:
                                                        GameFragmentViewModel.GroupCard3.RemoveAt(cardId);
                                                        break;
                                                    case 4:
                                                        GameFragmentViewModel.GroupCard4.RemoveAt(cardId);
                                                        break;
                                                    case 5:
                                                        GameFragmentViewModel.GroupCard5.RemoveAt(cardId);
                                                        break;

                                                }
                                                GameFragmentViewModel.CardArray.Clear();
                                                GameFragmentViewModel.CardGroup1Count = GameFragmentViewModel.GroupCard1.Count;
                                                GameFragmentViewModel.CardGroup2Count = GameFragmentViewModel.GroupCard2.Count;
                                                GameFragmentViewModel.CardGroup3Count = GameFragmentViewModel.GroupCard3.Count;
                                                GameFragmentViewModel.CardGroup4Count = GameFragmentViewModel.GroupCard4.Count;
                                                GameFragmentViewModel.CardGroup5Count = GameFragmentViewModel.GroupCard5.Count;
                                                if (GameFragmentViewModel.GroupCard1.Count > 0)
                                                {
                                                    GameFragmentViewModel.CardArray.AddRange(GameFragmentViewModel.GroupCard1);
                                                }

                                                if (GameFragmentViewModel.GroupCard2.Count > 0)
                                                {
                                                    GameFragmentViewModel.CardArray.AddRange(GameFragmentViewModel.GroupCard2);
                                                }
                                                if (GameFragmentViewModel.GroupCard3.Count > 0)
                                                {
                                                    GameFragmentViewModel.CardArray.AddRange(GameFragmentViewModel.GroupCard3);
                                                }
                                                if (GameFragmentViewModel.GroupCard4.Count > 0)
                                                {
                                                    GameFragmentViewModel.CardArray.AddRange(GameFragmentViewModel.GroupCard4);
                                                }
                                                if (GameFragmentViewModel.GroupCard5.Count > 0)
                                                {
                                                    GameFragmentViewModel.CardArray.AddRange(GameFragmentViewModel.GroupCard5);
                                                }
                                                GameFragmentViewModel.CardToBeDiscard = null;
                                                GameFragmentViewModel.DiscardCardPicked = null;
                                                GameFragmentViewModel.PickedCardStr = string.Empty;
                                                CreateHandCardGroup();
                                            }
                                        }
                                        else if (GameFragmentViewModel.CardToBeDiscard != null && (GameFragmentViewModel.CardToBeDiscard.card._suit._text.Trim().ToUpper() + GameFragmentViewModel.CardToBeDiscard.card._face._text.Trim().ToUpper()).ToUpper() == obj.userAction.DiscardedCard.ToUpper())
                                        {
                                            // Removal and rebuild follow the same steps as the two
                                            // branches above.
                                            var groupId = GameFragmentViewModel.CardToBeDiscard.GroupIndex;
                                            var cardId = GameFragmentViewModel.CardToBeDiscard.CardId;
                                            switch (groupId)
                                            {
                                                case 1:
                                                    GameFragmentViewModel.GroupCard1.RemoveAt(cardId);
                                                    break;
                                                case 2:
                                                    GameFragmentViewModel.GroupCard2.RemoveAt(cardId);
                                                    break;
                                                case 3:
                                                    GameFragmentViewModel.GroupCard3.RemoveAt(cardId);
                                                    break;
                                                case 4:
                                                    GameFragmentViewModel.GroupCard4.RemoveAt(cardId);
                                                    break;
                                                case 5:
                                                    GameFragmentViewModel.GroupCard5.RemoveAt(cardId);
                                                    break;

                                            }
                                            GameFragmentViewModel.CardArray.Clear();
                                            GameFragmentViewModel.CardGroup1Count = GameFragmentViewModel.GroupCard1.Count;
                                            GameFragmentViewModel.CardGroup2Count = GameFragmentViewModel.GroupCard2.Count;
                                            GameFragmentViewModel.CardGroup3Count = GameFragmentViewModel.GroupCard3.Count;
                                            GameFragmentViewModel.CardGroup4Count = GameFragmentViewModel.GroupCard4.Count;
                                            GameFragmentViewModel.CardGroup5Count = GameFragmentViewModel.GroupCard5.Count;
                                            if (GameFragmentViewModel.GroupCard1.Count > 0)
                                            {
                                                GameFragmentViewModel.CardArray.AddRange(GameFragmentViewModel.GroupCard1);
                                            }

                                            if (GameFragmentViewModel.GroupCard2.Count > 0)
                                            {
                                                GameFragmentViewModel.CardArray.AddRange(GameFragmentViewModel.GroupCard2);
                                            }
                                            if (GameFragmentViewModel.GroupCard3.Count > 0)
                                            {
                                                GameFragmentViewModel.CardArray.AddRange(GameFragmentViewModel.GroupCard3);
                                            }
                                            if (GameFragmentViewModel.GroupCard4.Count > 0)
                                            {
                                                GameFragmentViewModel.CardArray.AddRange(GameFragmentViewModel.GroupCard4);
                                            }
                                            if (GameFragmentViewModel.GroupCard5.Count > 0)
                                            {
                                                GameFragmentViewModel.CardArray.AddRange(GameFragmentViewModel.GroupCard5);
                                            }
                                            GameFragmentViewModel.CardToBeDiscard = null;
                                            GameFragmentViewModel.DiscardCardPicked = null;
                                            GameFragmentViewModel.PickedCardStr = string.Empty;
                                            CreateHandCardGroup();
                                        }
                                       
                                        // After any of the branches, the discard, group and action
                                        // buttons are cleared and both pick flags are reset, since
                                        // the turn's pick and discard are done.
                                        ClearDiscardOrGroupButton(true);
                                        HideUserActionButton();
                                        GameFragmentViewModel.IsDeckPicked = false;
                                        GameFragmentViewModel.IsPilePicked = false;
                                        float toppaddingleft = this.Resources.GetDimension(Velvolor.Android.Resource.Dimension.populartopleft);
                                        // Any running discard animation is cancelled and disposed
                                        // before the new glow starts, so two animations are not
                                        // left on the same view.
                                        if (_DiscardAnimation != null)
                                        {
                                            _DiscardAnimation.Cancel();
                                            _DiscardAnimation.Dispose();
                                            _DiscardAnimation = null;
                                        }
                                        // The top-card glow is fetched again and given the same
                                        // size formula as the top card above, before
                                        // GlowAnimationInit starts the glow.
                                        imgtopcardglow = view.FindViewById<ImageView>(Resource.Id.imgtopcardglow);
                                        int height1 = GetWindowWidthHeight()[0];
                                        int cardwidth1 = (int)((height1 / 15) * 1.5);
                                        int cardheight1 = (int)((height1 / 15) * 1.9);
                                        float topwidht = this.Resources.GetDimension(Velvolor.Android.Resource.Dimension.populartopWidth);
                                        float topheight = this.Resources.GetDimension(Velvolor.Android.Resource.Dimension.populartopHeight);
                                        float topleft = this.Resources.GetDimension(Velvolor.Android.Resource.Dimension.populartopleft);
                                        float toptop = this.Resources.GetDimension(Velvolor.Android.Resource.Dimension.populartopTop);
                                        FrameLayout.LayoutParams prdiccardpilelp = new FrameLayout.LayoutParams(cardwidth1, cardheight1);
                                        imgtopcardglow.LayoutParameters = prdiccardpilelp;


                                        GlowAnimationInit(true);
                                    }
                                    else
                                    {
                                        // For other players, their glow animation is removed once
                                        // they discard.
                                        RemoveOtherPlayerAnimation();
                                    }
                                    // Selection state is cleared for every discard message that
                                    // carries a card. This includes other players' moves and local
                                    // discards where no branch matched.
                                    GameFragmentViewModel.CardToBeDiscard = null;
                                    GameFragmentViewModel.DiscardCardPicked = null;
                                    GameFragmentViewModel.PickedCardStr = string.Empty;
                                }
                                // The sound plays even when DiscardedCard is null.
                                PlayAudio("USERACTION");
                             
                                break;

                            // Timeout. For the local player, the timer views are hidden and
                            // TurnTimer is disposed and set to null, so later checks see no timer.
                            // For every player, the seat background is reset and a sound plays.
                            case ActionConstants.ACTION_TIMEOUT:
                                if (obj.userAction.IsMyAction)
                                {
                                    Console.WriteLine("useraction timer out sent");
                                    rltimer.Visibility = ViewStates.Invisible;
                                    txttimer.Visibility = ViewStates.Invisible;
                                    // The null check covers a timeout when no turn timer is
                                    // running.
                                    if (TurnTimer != null)
                                    {
                                        TurnTimer.Dispose();
                                        TurnTimer = null;
                                    }
                                }

                                currentseatbg.SetBackgroundResource(Velvolor.Android.Resource.Drawable.seatplayer);
                                PlayAudio("CUTJOKER");
                                break;

                            // Drop has no body, so it falls through and is handled exactly like
                            // determine-joker.
                            case ActionConstants.ACTION_DROP:

                            case ActionConstants.ACTION_DETERMINE_JOKER:
                                // For the local player, the table is cleared for a dropped hand.
                                // Flags are set, the game assets and the opened-set container's
                                // child views are cleared, and the turn and auto-drop controls are
                                // hidden, with auto-drop unchecked.
                                if (obj.userAction.IsMyAction)
                                {
                                    GameFragmentViewModel.IsCardPicked = false;
                                    GameFragmentViewModel.IsDropAndGetHandCard = true;
                                    ClearGameAssets();
                                    ((ViewGroup)view.FindViewById<RelativeLayout>(Resource.Id.llrmyopenedsetcard)).RemoveAllViews();
                                    HideGameStatus();
                                    ClearDiscardOrGroupButton(true);
                                    HideUserActionButton();
                                    chkautodrop.Visibility = ViewStates.Invisible;
                                    GameFragmentViewModel.IsMeDropped = true;
                                    GameFragmentViewModel.IsAutoDropChecked = false;

                                }
                                // For every player, the seat is shown as out: the timer is hidden,
                                // the background is set to half opacity and the "Dropped" status
                                // is shown.
                                rltimer.Visibility = ViewStates.Invisible;
                                txttimer.Visibility = ViewStates.Invisible;
                                currentseatbg.Alpha = 0.5f;
                                txtplayerstatus.Visibility = ViewStates.Visible;
                                txtplayerstatus.Text = DroppText;

                                // Dictionary Add throws on an existing key. The removal near the
                                // start of the handler keeps this player's key absent at this
                                // point.
                                GameFragmentViewModel.DroppedUsers.Add(obj.userAction.PlayerId, "DROPPED");
                                // Only other players' avatars are swapped for the disabled image.
                                // The avatar view name is built from the seat id, like the other
                                // seat views.
                                if (!obj.userAction.IsMyAction)
                                {
                                    ImageView PasstImageView = (ImageView)view.FindViewById(mActivity.Resources.GetIdentifier("imgavatar" + obj.userAction.ActionSeatId, "id", mActivity.PackageName));
                                    PasstImageView.SetImageResource(Velvolor.Android.Resource.Drawable.imgavatardisabledrailroad);

                                }

                                PlayAudio("STARTED");

                                break;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // The exception is reported and also written to the file log. The user sees no
                    // error, and the remaining steps for this message are skipped.
                    App.Logger.ReportException(ex, "GameFragment On useraction");
                    App.Logger.WriteToFile("On user action ", ex.Message);
                }
            });
        }
    }
}
