/*
 * Handles the game-start and players-info messages for one rummy table and clears card glow
 * effects. GameStartedExecute and PlayersInfoExecute both move their work onto the UI thread with
 * mActivity.RunOnUiThread. Both ignore a null message or one whose roomName differs from this
 * fragment's roomName, and both report any exception to App.Logger instead of letting it escape.
 * On game start, the view model's seat snapshot and flags are reset and popups are cleared, then
 * AnimationOfCardDistribution moves a card image toward each other occupied seat.
 * PlayersInfoExecute maps each player to a seat, sets that seat's status text and updates the
 * sit-out and dropped records, then asks the view model to redisplay seats.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using MonoRummy;
using MonoRummy.Global;
using MvvmCross.Droid.Support.V4;
using rummy;
using static MonoRummy.Global.GlobalApp;
using MonoRummy.Messenger.Gameplay;

namespace Velvolor.Android.Views.Fragments
{
    public partial class GameFragment : MvxFragment
    {
        # region B Game methods
        /// <summary>
        /// Runs only for a non-null message addressed to this fragment's room, so a message for
        /// another table changes nothing.
        /// </summary>
        public void GameStartedExecute(OnGameStarted obj)
        {
            // All of the following touches views, so it has to run on the UI thread.
            mActivity.RunOnUiThread(() =>
            {
                try
                {
                    App.Logger.WriteToFile(LogTags.MYLOG.ToString(), "GameStartedExecute " + roomName);
                    if (obj != null)
                    {
                        if (obj.roomName == roomName)
                        {
                            // For 101, 201 and deals rummy, the seat list is snapshotted into
                            // SttSeats at every start. For best-of-three it is snapshotted only on
                            // the first start, because IsSttStarted stays true after that. Any
                            // other type, such as "POINTS", is never snapshotted here. ToUpper
                            // makes "bestofthree" match as well.
                            if ((GameFragmentViewModel.GameType.ToUpper() == "101" ||
                                GameFragmentViewModel.GameType.ToUpper() == "201" ||
                                GameFragmentViewModel.GameType.ToUpper() == "DEALSRUMMY" ||
                                (GameFragmentViewModel.GameType.ToUpper() == "BESTOFTHREE" && !GameFragmentViewModel.IsSttStarted)))
                            {
                                // A new list is built, so adding or removing entries in Seats
                                // later does not change SttSeats.
                                GameFragmentViewModel.SttSeats = new List<Seat>();
                                foreach (var current in GameFragmentViewModel.Seats)
                                {
                                    GameFragmentViewModel.SttSeats.Add(current);
                                }
                                GameFragmentViewModel.IsSttStarted = true;
                            }
                            GameFragmentViewModel.IsGameStarted = true;
                            GameFragmentViewModel.IsPlayerGotHandCards = false;
                            PlayAudio("STARTED");

                            // Each popup holder that is set is emptied and hidden. A null check
                            // skips any holder that has not been bound.
                            if (rlFullPopUpHolder != null)
                            {
                                rlFullPopUpHolder.RemoveAllViews();
                                rlFullPopUpHolder.Visibility = ViewStates.Gone;
                            }
                            if (RLTopPopUpHolder != null)
                            {
                                RLTopPopUpHolder.RemoveAllViews();
                                RLTopPopUpHolder.Visibility = ViewStates.Gone;
                            }
                            if (rLPlayAgainHolder != null)
                            {
                                rLPlayAgainHolder.RemoveAllViews();
                                rLPlayAgainHolder.Visibility = ViewStates.Gone;
                            }
                            // The alert popup is cleared only when the local player has a seat and
                            // the alert is currently visible, so a spectator's alert stays up.
                            if (GameFragmentViewModel.IsMeTakeSeat)
                            {
                                if (alertBoxPopUpHolder != null)
                                {
                                    if (alertBoxPopUpHolder.Visibility == ViewStates.Visible)
                                    {
                                        alertBoxPopUpHolder.RemoveAllViews();
                                        alertBoxPopUpHolder.Visibility = ViewStates.Gone;
                                    }
                                }
                            }
                            // If this view cannot be found, the exception is caught below and the
                            // remaining steps, including the animation, are skipped.
                            view.FindViewById<LinearLayout>(Resource.Id.rlTimerOuter).Visibility =
                               ViewStates.Invisible;
                            RoundEnd("gameinfo");
                            GameFragmentViewModel.GameState = "START";
                            // A player watching without a seat is marked as not playing the new
                            // game.
                            if (!GameFragmentViewModel.IsMeTakeSeat)
                            {
                                GameFragmentViewModel.StartPlaying = false;
                            }
                            // The start timer is disposed and its field set to null, so later null
                            // checks see no pending timer.
                            if (Starttimer != null)
                            {
                                Starttimer.Dispose();
                                Starttimer = null;
                            }

                            // The distribution animation runs last, after every popup holder has
                            // been cleared.
                            AnimationOfCardDistribution();
                        }
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.ReportException(ex, "GameFragment Gamestarted execute");
                }
            });
        }

        /// <summary>
        /// Moves a card image from the game-type label toward every occupied seat that belongs to
        /// another player. It uses window coordinates read from the laid-out views.
        /// </summary>
        private void AnimationOfCardDistribution()
        {
            App.Logger.WriteToFile(LogTags.MYLOG.ToString(), "AnimationOfCardDistribution " + roomName);
            int[] locationOfGameTypeLabel = new int[2];
            var gameTypeLabel = view.FindViewById<ImageView>(Resource.Id.imgMoney);
            gameTypeLabel.GetLocationInWindow(locationOfGameTypeLabel);

            var gameTypeLabelX = locationOfGameTypeLabel[0];
            var gameTypeLabelY = locationOfGameTypeLabel[1];
            // The local player's seat and empty seats are excluded, and a seat id that is not
            // positive is skipped below.
            foreach (var seat in GameFragmentViewModel.Seats.FindAll(a => a._playerId != GameFragmentViewModel.MyPlayerId && a._occupied))
            {
                var seatId = seat._seatId;
                if (seatId > 0)
                {
                    // The 8dp padding shifts the target right and up. With a seat holder at (300,
                    // 500) and a padding of 24 px, the target becomes (324, 476).
                    var padding = (int)Resources.GetDimension(Resource.Dimension.eight_dp);
                    var strSeatHolderXml = "rlseatholder" + seatId.ToString();
                    // Seat views are resolved by name, so seat 3 uses "rlseatholder3" here and
                    // "imganimcard3" below.
                    var seatHolderID = Resources.GetIdentifier(strSeatHolderXml, "id", mActivity.PackageName);
                    var rlPlayerWidth = (View)view.FindViewById<RelativeLayout>(seatHolderID);

                    int[] locationOfPlayer = new int[2];
                    rlPlayerWidth.GetLocationInWindow(locationOfPlayer);

                    var locationOfPlayerX = locationOfPlayer[0] + padding;
                    var locationOfPlayerY = locationOfPlayer[1] - padding;

                    // The label and seat window coordinates are passed as the from and to values,
                    // and each move lasts one second.
                    var animation = new
                    TranslateAnimation(gameTypeLabelX, locationOfPlayerX, gameTypeLabelY, locationOfPlayerY);
                    animation.Duration = 1000;

                    var cardId = Resources.GetIdentifier("imganimcard"+ seatId, "id", mActivity.PackageName);
                    var card = view.FindViewById<ImageView>(cardId);
                    // A seat without a card image gets no animation. When the animation ends, the
                    // handler hides the card and clears the animation.
                    if (card != null)
                    {
                        card.Visibility = ViewStates.Visible;
                        card.StartAnimation(animation);
                        animation.AnimationEnd += (a, b) =>
                        {
                            card.Visibility = ViewStates.Gone;
                            card.ClearAnimation();
                        };
                    }
                }
            }
        }
        /// <summary>
        /// Updates each listed player's seat status, sit-out state and drop state from a
        /// players-info message. It runs only for a non-null message addressed to this room.
        /// </summary>
        public void PlayersInfoExecute(OnPlayersInfo obj)
        {
            mActivity.RunOnUiThread(() =>
            {
                try
                {
                    App.Logger.WriteToFile(LogTags.MYLOG.ToString(), "PlayersInfoExecute " + roomName);
                    if (obj != null)
                    {
                        if (obj.roomName == roomName)
                        {
                            foreach (var playersDetail in obj.playersInfo)
                            {
                                Console.WriteLine("OnPlayersINfoplayer Id" + playersDetail._playerId);
                                var seatId = -1;
                                // A player with no seat keeps seatId -1 and is skipped.
                                if (GameFragmentViewModel.Seats.Exists(a => a._playerId == playersDetail._playerId))
                                {
                                    seatId = GameFragmentViewModel.Seats.Find(a => a._playerId == playersDetail._playerId).
                                        _seatId;
                                }
                                if (seatId > 0)
                                {
                                    // Views are resolved by seat number, so seat 2 uses
                                    // "txtplayermoney2" and "txt_playerstatus2".
                                    var imgPlayerChipsResource = mActivity.Resources.GetIdentifier("txtplayermoney" + seatId, "id", mActivity.PackageName);
                                    var imgPlayerStatusResource = mActivity.Resources.GetIdentifier("txt_playerstatus" + seatId, "id", mActivity.PackageName);

                                    var imgPlayerChips = view.FindViewById<TextView>(imgPlayerChipsResource);
                                    var txtPlayerStatus = view.FindViewById<TextView>(imgPlayerStatusResource);
                                    txtPlayerStatus.SetTypeface(calibari, TypefaceStyle.Normal);

                                    // Any existing status other than "DISCONNECT" is hidden first,
                                    // so a disconnect notice stays visible. The branches below can
                                    // show the status again.
                                    if (!string.IsNullOrEmpty(txtPlayerStatus.Text) && (txtPlayerStatus.Text.ToUpper() != "DISCONNECT"))
                                        txtPlayerStatus.Visibility = ViewStates.Invisible;

                                    // Precedence is: an away player shows Disconnect; otherwise a
                                    // sitting-out player in a non-points game is handled;
                                    // otherwise the action code decides.
                                    if (playersDetail._away)
                                    {
                                        txtPlayerStatus.Visibility = ViewStates.Visible;
                                        txtPlayerStatus.Text = "Disconnect";
                                    }
                                    else if (playersDetail._sittingOut &&
                                        GameFragmentViewModel.GameType.ToUpper() != "POINTS")
                                    {
                                        // For the local player, chips come from their own occupied
                                        // seat, or 0 if there is none. The "0.##" format shows
                                        // 150.5 as "150.5" and 200 as "200".
                                        if (playersDetail._playerId == GameFragmentViewModel.MyPlayerId)
                                        {
                                            var chips = 0.0f;
                                            if (GameFragmentViewModel.Seats.Exists(a => a._playerId == GameFragmentViewModel.MyPlayerId && a._occupied))
                                            {
                                                chips = (float)GameFragmentViewModel.Seats.Find(a =>
                                                    a._playerId == GameFragmentViewModel.MyPlayerId && a._occupied)._chips;
                                            }

                                            imgPlayerChips.Text = chips.ToString("0.##");
                                            if (chknexthand != null)
                                                chknexthand.SetButtonDrawable(Resource.Drawable.checkmark);

                                            // The sit-out checkbox state and flags are set before
                                            // the sit-out timer starts.
                                            GameFragmentViewModel.IsCheckBoxChecked = true;
                                            GameFragmentViewModel.IsSitOut = true;
                                            StartSitoutTimer();
                                        }
                                        else
                                        {
                                            // Another player's sit-out is recorded by seat id, and
                                            // the dictionary is created on first use. If the seat
                                            // is already recorded, the player id stored first is
                                            // kept.
                                            if (GameFragmentViewModel.SitoutUsers != null)
                                            {
                                                if (!GameFragmentViewModel.SitoutUsers.ContainsKey(seatId))
                                                {
                                                    GameFragmentViewModel.SitoutUsers.Add(seatId, playersDetail._playerId);
                                                }
                                            }
                                            else
                                            {
                                                GameFragmentViewModel.SitoutUsers = new Dictionary<int, int>();
                                                GameFragmentViewModel.SitoutUsers.Add(seatId, playersDetail._playerId);
                                            }
                                            txtPlayerStatus.Visibility = ViewStates.Visible;
                                            txtPlayerStatus.Text = "Sitout";
                                        }
                                    }
                                    else
                                    {
                                        Console.WriteLine("players info function execute time  action " + playersDetail._action + " player id " + playersDetail._playerId + "  " + System.DateTime.Now.ToLongTimeString());
                                        // Action 10 shows Disconnect and action 24 marks a drop.
                                        // Any other code clears the text but leaves its visibility
                                        // unchanged.
                                        switch (playersDetail._action)
                                        {
                                            case 10:
                                                txtPlayerStatus.Visibility = ViewStates.Visible;
                                                txtPlayerStatus.Text = "Disconnect";
                                                break;
                                            case 24: //Drop
                                                // The entry is removed before it is added, so a
                                                // repeated drop replaces the record instead of
                                                // throwing on a duplicate key.
                                                if (GameFragmentViewModel.DroppedUsers.ContainsKey(playersDetail._playerId))
                                                {
                                                    GameFragmentViewModel.DroppedUsers.Remove(playersDetail._playerId);
                                                }
                                                GameFragmentViewModel.DroppedUsers.Add(playersDetail._playerId, "DROPPED");

                                                if (playersDetail._playerId != GameFragmentViewModel.MyPlayerId)
                                                {
                                                    // The avatar is looked up by the message's own
                                                    // _seatId rather than by the seatId found above.
                                                    var imgAvatarPlayer = mActivity.Resources.GetIdentifier("imgavatar" + playersDetail._seatId.ToString(), "id", mActivity.PackageName);
                                                    view.FindViewById<ImageView>(imgAvatarPlayer).SetImageResource(Resource.Drawable.profile_icon);
                                                }

                                                txtPlayerStatus.Visibility = ViewStates.Visible;
                                                txtPlayerStatus.Text = "Dropped";
                                                break;
                                            default:
                                                txtPlayerStatus.Text = string.Empty;
                                                break;
                                        }
                                    }
                                }
                            }
                            // Runs once after every listed player has been processed.
                            GameFragmentViewModel.DisplaySeatInfo.Execute(null);
                        }
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.ReportException(ex, "GameFragment PlayersInfo Execute");
                }
            });
        }

        /// <summary>
        /// Stops the glow animation and can also remove the card glow and the top-card glow images.
        /// With the default arguments, only the animation is stopped and the top-card glow removed.
        /// All exceptions are swallowed.
        /// </summary>
        public void RemoveGlowAnimation(bool IsStopAnimation = false, bool IsTopCard = false)
        {
            try
            {
                App.Logger.WriteToFile(LogTags.MYLOG.ToString(), "RemoveGlowAnimation " + roomName);
                if (glowanim != null)
                {
                    try
                    {
                        // If Stop or Dispose throws, glowanim stays non-null, so a later call will
                        // try again.
                        glowanim.Stop();
                        glowanim.Dispose();
                        glowanim = null;
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                    catch (Exception)
                    {
                    }
                }
                // The card glow image is removed only when IsStopAnimation is true.
                if (IsStopAnimation && imgcardglow != null)
                {
                    imgcardglow.Visibility = ViewStates.Gone;
                    imgcardglow.Dispose();
                    imgcardglow = null;
                }
                // The top-card glow is removed unless IsTopCard is true, so passing true keeps it.
                if (!IsTopCard && imgtopcardglow != null)
                {
                    imgtopcardglow.Visibility = ViewStates.Gone;
                    imgtopcardglow.Dispose();
                    imgtopcardglow = null;
                }
            }
            catch (Exception) { }
        }
        #endregion
    }
}
