/*
 * Lays out the player's hand as a row of overlapping card images in LLBottom and resets the
 * round's UI when a game-start timer message arrives. Card size comes from the screen's longer
 * side, and the view model's five group counts split the row into up to six visually separate
 * groups. ClearPopUps and ShowGameStartTimer act only on messages whose room name matches this
 * fragment's roomName, and they post their view work to the UI thread. ClearGameAssets empties the
 * view model's card collections and CardImages but leaves the views in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using MonoRummy;
using MvvmCross.Droid.Support.V4;
using Newtonsoft.Json;
using Android.Gms.Gcm;
using Android.Gms.Common;
using Android.Content;
using MonoRummy.Global;
using Android.Net;
using Android.Media;
using MvvmCross.Platform;
using System.Timers;
using MonoRummy.Services;
using Android.Graphics;
using Android.Text;
using Android.Runtime;
using System.Net.WebSockets;
using System.Threading;
using Android.Text.Method;
using Android.Gms.Common.Apis;
using MvvmCross.Platform.IoC;
using Java.Util;
using Plugin.CurrentActivity;
using Xamarin;
using Android.Support.V4.Content;
using static Android.Webkit.WebView;
using Android.Graphics.Drawables;

namespace Velvolor.Android.Views.Fragments
{
    public partial class GameFragment : MvvmCross.Droid.Support.V4.MvxFragment
    {
        /// <summary>
        /// Rebuilds the hand from scratch. It clears the picked card, the history and the
        /// selection, removes every view from LLBottom, then adds one ImageView per CardArray entry
        /// in order, with each view's Id equal to its index. If any card fails, for example a code
        /// with no matching drawable, the whole layout is emptied and the method returns with no
        /// hand shown.
        /// </summary>
        public void CreateHandCardGroup()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.GameDetails.ToString(), "CreateHandCArdGroup " + roomName);

            GameFragmentViewModel.PickedCard.Clear();
            GameFragmentViewModel.Cardhistory.Clear();
            GameFragmentViewModel.SelectedCard = null;
            ClearDiscardOrGroupButton(true);
            LLBottom.RemoveAllViews();

            // Cards are sized from the longer screen side. Example: 1920 gives 1920/15 = 128 by
            // integer division, so the width is 192 and the height is 243.2, truncated to 243.
            int[] windowSize = GetWindowWidthHeight();
            int cardwidth = windowSize[0];
            int width = (int)((cardwidth / 15) * 1.5);
            int hieght = (int)((cardwidth / 15) * 1.9);

            // With a width of 192, cards inside a group are 76 px apart (76.8 truncated), so they
            // overlap. Group starts are 213 px apart (213.33 truncated), which is more than a card
            // width and leaves a visible gap.
            int spaceBetweenCards = (int)((width / 2.5));
            int spaceBetweenGroups = (int)(width / 0.9);

            var assets = this.mActivity.Assets;
            if (CardImages != null)
            {
                this.CardImages.Clear();
            }
            // A fresh list is built on each pass, and every new card's touch listener is given
            // this list.
            CardImages = new List<ImageView>();
            for (int index = 0; index < GameFragmentViewModel.CardArray.Count; index++)
            {
                ImageView imgView = new ImageView(mActivity);
                imgView.Id = index;
                try
                {
                    string drawableName = string.Empty;
                    // The code "c0" always uses the fixed joker image. A cut joker uses its own
                    // code plus "_joker". Every other card uses its code directly as the drawable
                    // name.
                    if (GameFragmentViewModel.CardArray[index] == "c0")
                    {
                        drawableName = "peper_joker";
                    }
                    else if (IsCardCutJoker(GameFragmentViewModel.CardArray[index]))
                    {
                        drawableName = GameFragmentViewModel.CardArray[index] + "_joker";
                    }
                    else
                    {
                        drawableName = GameFragmentViewModel.CardArray[index];
                    }
                    // Reflection finds the static Resource.Drawable field with that name. GetField
                    // returns null for an unknown name, so the GetValue call throws, and the catch
                    // below handles it.
                    int resourceID = (int)typeof(Resource.Drawable).GetField(drawableName).GetValue(null);
                    imgView.SetImageResource(resourceID);

                    // The Tag keeps the card code, so a view can be mapped back to its card
                    // independently of its Id.
                    imgView.Tag = GameFragmentViewModel.CardArray[index].ToString();
                    RelativeLayout.LayoutParams lparams = new RelativeLayout.LayoutParams(width, hieght);
                    lparams.AddRule(LayoutRules.AlignParentBottom, 1);

                    // Each later card is anchored to the left edge of the view whose Id is
                    // index-1, which is the previous card, and then shifted right by its margin.
                    // The row therefore depends on Ids matching indices.
                    if (index != 0)
                    {
                        lparams.LeftMargin = spaceBetweenCards;
                        lparams.AddRule(LayoutRules.AlignLeft, index - 1);
                        // An index equal to a running total of group sizes is the first card of
                        // the next group and gets the wider margin. Example: with group sizes 3
                        // and 4, index 3 starts group 2 and index 7 starts group 3. When a group
                        // count is zero, two totals coincide and the same index simply gets the
                        // same margin.
                        if (index == GameFragmentViewModel.CardGroup1Count)
                        {
                            lparams.LeftMargin = spaceBetweenGroups;
                        }
                        if (index == GameFragmentViewModel.CardGroup1Count + GameFragmentViewModel.CardGroup2Count)
                        {
                            lparams.LeftMargin = spaceBetweenGroups;
                        }
                        if (index == GameFragmentViewModel.CardGroup1Count + GameFragmentViewModel.CardGroup2Count + GameFragmentViewModel.CardGroup3Count)
                        {
                            lparams.LeftMargin = spaceBetweenGroups;
                        }
                        if (index == GameFragmentViewModel.CardGroup1Count + GameFragmentViewModel.CardGroup2Count + GameFragmentViewModel.CardGroup3Count + GameFragmentViewModel.CardGroup4Count)
                        {
                            lparams.LeftMargin = spaceBetweenGroups;
                        }
                        if (index == GameFragmentViewModel.CardGroup1Count + GameFragmentViewModel.CardGroup2Count + GameFragmentViewModel.CardGroup3Count + GameFragmentViewModel.CardGroup4Count + GameFragmentViewModel.CardGroup5Count)
                        {
                            lparams.LeftMargin = spaceBetweenGroups;
                        }
                    }
                    else
                    {
                        // The first card gets no left margin, so it sits at the start of the
                        // layout.
                        lparams.AddRule(LayoutRules.AlignLeft, index);
                    }
                    imgView.LayoutParameters = lparams;

                    CardImages.Add(imgView);
                    imgView.SetOnTouchListener(new TouchCardListener(GameFragmentViewModel.CardArray, GameFragmentViewModel, this, CardImages, imgView, LLBottom));
                    LLBottom.AddView(imgView);

                    // A glow is requested through IsCardGlow and is built only once the last card
                    // has been added. The overlay has the same size as the last card, is aligned
                    // to it and is drawn above it. Both flags are reset here, so one request
                    // produces one glow. Any earlier overlay is disposed before the new one
                    // replaces it.
                    if (IsCardGlow && index == GameFragmentViewModel.CardArray.Count - 1)
                    {
                        IsCardGlow = false;
                        IsLastCard = false;
                        if (imgcardglow != null)
                        {
                            imgcardglow.Dispose();
                            imgcardglow = null;
                        }
                        imgcardglow = new ImageView(this.mActivity);
                        RelativeLayout.LayoutParams lparamsimgcardglow = new RelativeLayout.LayoutParams(width, hieght);
                        lparamsimgcardglow.AddRule(LayoutRules.AlignParentBottom, 1);
                        lparamsimgcardglow.AddRule(LayoutRules.AlignLeft, index);
                        imgcardglow.LayoutParameters = lparamsimgcardglow;
                        LLBottom.AddView(imgcardglow);
                        GlowAnimationInit(false);
                    }
                    System.Console.WriteLine("createhandcards  img id " + imgView.Id + " img tag " + imgView.Tag);
                }
                catch (Exception ex)
                {
                    // Any failure, including a missing drawable, drops the partly built hand
                    // instead of showing a broken row.
                    App.Logger.ReportException(ex, "GameFragment CreateHandCardGroup");
                    LLBottom.RemoveAllViews();
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the display size as [longer side, shorter side] in either orientation. Example:
        /// a portrait display of 1080 by 1920 yields [1920, 1080], so the card sizing does not
        /// change with rotation.
        /// </summary>
        public int[] GetWindowWidthHeight()
        {
            int[] valuedetails = new int[2];
            int width = this.mActivity.WindowManager.DefaultDisplay.Width;
            int height = this.mActivity.WindowManager.DefaultDisplay.Height;

            int heightVal = height;
            int widthVal = width;

            if (width < height)
            {
                widthVal = height;
                heightVal = width;
            }
            valuedetails[0] = widthVal;
            valuedetails[1] = heightVal;
            return valuedetails;
        }

        /// <summary>
        /// Logs every message, but the room check runs inside the posted UI action, so only
        /// messages for this fragment's room close anything. Each of the three popup holders is
        /// emptied and hidden only if it currently exists and is visible.
        /// </summary>
        public void ClearPopUps(MonoRummy.Messenger.ClearPopUps obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.GameDetails.ToString(), "ClearPopUps " + roomName);
            if (mActivity != null)
            {
                mActivity.RunOnUiThread(() =>
                {
                    if (obj.RoomName != roomName)
                    {
                        return;
                    }
                    if (rlFullPopUpHolder != null && rlFullPopUpHolder.Visibility == ViewStates.Visible)
                    {
                        rlFullPopUpHolder.RemoveAllViews();
                        rlFullPopUpHolder.Visibility = ViewStates.Gone;
                    }
                    if (RLBuyInPopUpHolder != null && RLBuyInPopUpHolder.Visibility == ViewStates.Visible)
                    {
                        RLBuyInPopUpHolder.RemoveAllViews();
                        RLBuyInPopUpHolder.Visibility = ViewStates.Gone;
                    }
                    if (rlMenuPopUpHolder != null && rlMenuPopUpHolder.Visibility == ViewStates.Visible)
                    {
                        rlMenuPopUpHolder.RemoveAllViews();
                        rlMenuPopUpHolder.Visibility = ViewStates.Gone;
                    }
                });

            }

        }
        /// <summary>
        /// All work runs in one UI-thread action, and any exception inside it is reported rather
        /// than thrown. A null message is ignored, and so is a message for another room.
        /// </summary>
        public void ShowGameStartTimer(MonoRummy.Messenger.Gameplay.OnGameStartTimer obj)
        {
            this.mActivity.RunOnUiThread(() =>
            {
                try
                {
                    App.Logger.WriteToFile(GlobalApp.LogTags.GameDetails.ToString(), "ShowGameStartTimer " + roomName);
                    if (obj == null)
                    {
                        return;
                    }
                    if (obj.roomName == roomName)
                    {
                        // These per-round resets run before the seat check, so they apply even
                        // when the method stops early below.
                        GameFragmentViewModel.GameState = string.Empty;
                        GameFragmentViewModel.IsGameStartTimerComes = true;
                        GameFragmentViewModel.SplitPopUpTime = 0;
                        GameFragmentViewModel.IsCardPicked = false;
                        if (GameFragmentViewModel.GameType.ToUpper() == "DEALSRUMMY" || GameFragmentViewModel.GameType.ToUpper() == "BESTOFTHREE")
                        {
                            if (RLRebuyPopUpHolder != null)
                            {
                                RLRebuyPopUpHolder.RemoveAllViews();
                                RLRebuyPopUpHolder.Visibility = ViewStates.Gone;
                            }
                        }
                        if (GameFragmentViewModel.Seats != null)
                        {
                            // With fewer than two occupied seats, the play-again holder is cleared
                            // and the method returns. The concede and rematch timers are left
                            // running, the state never becomes "STARTTIMER" and no countdown
                            // starts.
                            if (GameFragmentViewModel.Seats.Count(a => a._occupied) < 2)
                            {
                                if (rLPlayAgainHolder != null)
                                {
                                    rLPlayAgainHolder.RemoveAllViews();
                                    rLPlayAgainHolder.Visibility = ViewStates.Gone;
                                }
                                return;
                            }
                        }
                        // Stops and discards the concede and rematch timers from the previous
                        // round so they cannot fire during the new one.
                        if (concedeTimer != null)
                        {
                            concedeTimer.Enabled = false;
                            concedeTimer.Dispose();
                            concedeTimer = null;
                        }
                        if (rematchTimer != null)
                        {
                            rematchTimer.Enabled = false;
                            rematchTimer.Dispose();
                            rematchTimer = null;
                        }
                        llsplitTimerHolder.Visibility = ViewStates.Invisible;
                        rlSplitOptions.Visibility = ViewStates.Invisible;
                        GameFragmentViewModel.IsRematchButtonAvailable = false;
                        GameFragmentViewModel.IsMeDropped = false;
                        txt_arrangecardmsg.Visibility = ViewStates.Invisible;
                        txt_warningmsg.Visibility = ViewStates.Invisible;
                        GameFragmentViewModel.GameState = "STARTTIMER";
                        GameFragmentViewModel.IsAutoDropChecked = false;
                        llPleaseWaitRematch.Visibility = ViewStates.Gone;
                        // The auto-drop checkbox is reset to unchecked and shown for every game
                        // type except deals and best-of-three. In points games the next-hand
                        // checkbox is also shown as closed and disabled.
                        if (GameFragmentViewModel.GameType.ToUpper() != "DEALSRUMMY" && GameFragmentViewModel.GameType.ToUpper() != "BESTOFTHREE")
                        {
                            chkautodrop.SetButtonDrawable(Resource.Drawable.uncheck);
                            chkautodrop.Visibility = ViewStates.Visible;
                        }
                        if (GameFragmentViewModel.GameType.ToUpper() == "POINTS")
                        {
                            chknexthand.SetButtonDrawable(Resource.Drawable.myclose_icon);
                            chknexthand.Enabled = false;
                        }
                        GameFragmentViewModel.GroupCardItem.Clear();
                        GameFragmentViewModel.StartTime = obj.StartTimer.StartTime;
                        // Disposes any earlier countdown, so two timers never decrement StartTime
                        // at the same time.
                        if (Starttimer != null)
                        {
                            Starttimer.Dispose();
                            Starttimer = null;
                        }
                        // A countdown runs only for a positive StartTime. The views are looked up
                        // once, and the tick handler captures them.
                        if (GameFragmentViewModel.StartTime > 0)
                        {
                            LinearLayout llGameStartContainer = view.FindViewById<LinearLayout>(Resource.Id.llGameStartContainer);
                            TextView txtGameStart = view.FindViewById<TextView>(Resource.Id.txtGameStart);
                            TextView txtSeconds = view.FindViewById<TextView>(Resource.Id.txtSeconds);
                            txtSeconds.Text = string.Empty;
                            txtSeconds.SetTypeface(calibari, TypefaceStyle.Normal);
                            txtGameStart.SetTypeface(calibari, TypefaceStyle.Normal);
                            Starttimer = new System.Timers.Timer(1000);
                            Starttimer.Enabled = true;
                            // System.Timers.Timer raises Elapsed on a pool thread, so each tick is
                            // posted to the UI thread before it touches views or StartTime. Every
                            // tick first decrements the value and then shows it. Example: a
                            // StartTime of 3 shows "2 SEC" and then "1 SEC", each with the start
                            // sound, and the third tick stops the timer and hides the container.
                            // The starting value itself is never displayed, and the container only
                            // appears on the first tick.
                            Starttimer.Elapsed += delegate (object a, ElapsedEventArgs b)
                            {
                                mActivity.RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        llGameStartContainer.Visibility = ViewStates.Visible;
                                        GameFragmentViewModel.StartTime--;
                                        if (GameFragmentViewModel.StartTime > 0)
                                        {
                                            txtSeconds.Text = GameFragmentViewModel.StartTime + " SEC";
                                            this.PlayAudio("GAMESTART");
                                        }
                                        else
                                        {
                                            // Setting the field to null lets the next
                                            // ShowGameStartTimer call create a new timer without
                                            // disposing this one again.
                                            if (Starttimer != null)
                                            {
                                                Starttimer.Dispose();
                                                Starttimer = null;
                                            }
                                            llGameStartContainer.Visibility = ViewStates.Gone;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        App.Logger.ReportException(ex, "GameFrament showGamestartTimer timer elapsed");
                                    }
                                });
                            };
                        }
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.ReportException(ex, "GameFragment ShowGameStartTimer response");
                }
            });
        }
        /// <summary>
        /// Resets the round's card data in the view model: groups, picked and discarded cards, the
        /// hand array and the selection. CardImages is cleared directly, so CreateHandCardGroup
        /// must have run at least once before this is called. The image views themselves stay in
        /// LLBottom until the next rebuild removes them.
        /// </summary>
        public void ClearGameAssets()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.GameDetails.ToString(), "ClearGameAssets " + roomName);
            GameFragmentViewModel.GroupCardItem.Clear();
            GameFragmentViewModel.DiscardCardPicked = null;
            GameFragmentViewModel.PickedCard.Clear();
            GameFragmentViewModel.CardArray.Clear();
            GameFragmentViewModel.GroupCard1.Clear();
            GameFragmentViewModel.GroupCard2.Clear();
            GameFragmentViewModel.GroupCard3.Clear();
            GameFragmentViewModel.GroupCard4.Clear();
            GameFragmentViewModel.GroupCard5.Clear();
            CardImages.Clear();
            GameFragmentViewModel.SelectedCard = null;
            GameFragmentViewModel.DiscardedCards.Clear();
        }
    }
}
