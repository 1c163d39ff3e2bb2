/*
 * Drives the concede and rematch dialogs of the game screen. A player first confirms the concede
 * in a popup, which sets view-model flags and sends an account request. The conceding side then
 * gets ShowConcedeTimer's waiting countdown, and the other side gets ShowConcedeOptions with
 * rematch, new-opponent and quit choices on its own countdown. Both countdowns are
 * System.Timers.Timer ticks posted to the UI thread and kept in the shared fields concedeTimer and
 * rematchTimer. Each path that replaces or ends a dialog stops the matching timer first, so stale
 * ticks do nothing. The outcomes end in a timed winner popup, a room exit, a rejoin, or a table
 * reset through ResetTableOnRematch.
 */
using System;
using Android.OS;
using Android.Runtime;
using MvvmCross.Droid.Support.V4;
using MonoRummy;
using Android.Views;
using Android.Widget;
using MonoRummy.Model;
using System.Timers;
using MonoRummy.Global;
using Android.Content.PM;
using Square.Picasso;
using Plugin.CurrentActivity;
using Android.App;
using Android.Webkit;
using Android.Views.InputMethods;
using Android.Content.Res;
using Android.Graphics;
using static Android.Manifest;
using System.Threading;
using Android.Text;
using Velvolor.Android.Views.Fragments;
using Newtonsoft.Json;
using Com.Appsflyer;
using Android.Views.Animations;

namespace Velvolor.Android.Views.Fragments
{
    public partial class GameFragment : MvxFragment
    {
        /// <summary>
        /// Asks the player to confirm a concede in rLPlayAgainHolder. The concede countdown and the
        /// rematch choice popup use the same container, so any of them already shown there is
        /// replaced. Only the Yes button acts; the close icon and No just hide and empty the
        /// container.
        /// </summary>
        void ShowConcedeConfirmation()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.GAMEVIEW.ToString(), "ShowConcedeConfirmation" + roomName);
            if (rLPlayAgainHolder != null)
                this.rLPlayAgainHolder.RemoveAllViews();
            RelativeLayout.LayoutParams RLParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            View view = null;
           
                // Inflating with a null parent means the layout root's own layout attributes are
                // not applied, so match-parent params are set by hand before the view is added.
                view = mActivity.LayoutInflater.Inflate(Resource.Layout.view_concedeop, null);
                view.LayoutParameters = RLParams;
                this.rLPlayAgainHolder.RemoveAllViews();
                this.rLPlayAgainHolder.AddView(view);

            TextView header = view.FindViewById<TextView>(Resource.Id.txt_cn_header);
            ImageView ivClose = view.FindViewById<ImageView>(Resource.Id.iv_cn_close);
            Button yes = view.FindViewById<Button>(Resource.Id.btn_yes);
            Button no = view.FindViewById<Button>(Resource.Id.btn_no);

            header.SetTypeface(typefaceRobotoR, TypefaceStyle.Normal);

            header.Text = "Are you sure you want to concede?";


            yes.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            no.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);

            rLPlayAgainHolder.Visibility = ViewStates.Visible;
            yes.Text = "Yes";
            no.Text = "No";

            ivClose.Click += delegate
            {
                if (rLPlayAgainHolder != null)
                {
                    rLPlayAgainHolder.Visibility = ViewStates.Gone;
                    this.rLPlayAgainHolder.RemoveAllViews();
                }
            };
            yes.Click += delegate
            {
                // Both flags are set before SendAccountRequest(false) runs, so they are already
                // true when that request is handled.
                GameFragmentViewModel.IsConcedeClicked = true;
                GameFragmentViewModel.IsForConcede = true;
                GameFragmentViewModel.SendAccountRequest(false);
                if (rLPlayAgainHolder != null)
                {
                    rLPlayAgainHolder.Visibility = ViewStates.Gone;
                    this.rLPlayAgainHolder.RemoveAllViews();
                }
            };
            no.Click += delegate
            {
                if (rLPlayAgainHolder != null)
                {
                    rLPlayAgainHolder.Visibility = ViewStates.Gone;
                    this.rLPlayAgainHolder.RemoveAllViews();
                }
            };

        }

        /// <summary>
        /// Entry point for the side whose opponent has conceded. IsConcedeTimerRunning stays raised
        /// while the choice countdown runs, and every way out of the popup lowers it again.
        /// </summary>
        public void ShowConcedeOptions(ConcedeOptionEntity concedeOptionEntity)
        {
            // The try covers only the log call and the posting. An exception inside the posted
            // action is thrown later on the UI thread, outside this catch.
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.GAMEVIEW.ToString(), "ShowCondedeoptions" + roomName);
                mActivity.RunOnUiThread(() =>
            {
                GameFragmentViewModel.ConcedeOptionTimer = concedeOptionEntity.timer;
                GameFragmentViewModel.IsConcedeTimerRunning = true;
                // The countdown length is stored in the view model first because the popup reads
                // ConcedeOptionTimer from there, not from the entity.
                ShowConcedeOptionPopUp();
            });
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "GameFRagment ShowConcedeOptions");
            }
           
        }
        /// <summary>
        /// Builds the rematch choice popup and its one-second countdown. It first stops
        /// concedeTimer and hides the split options and split timer, so this popup takes over
        /// rLPlayAgainHolder and the countdown state.
        /// </summary>
        void ShowConcedeOptionPopUp()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.GAMEVIEW.ToString(), "ShowConcedeoptionpopUp" + roomName);
            if (rLPlayAgainHolder != null)
                this.rLPlayAgainHolder.RemoveAllViews();


            if (concedeTimer != null)
            {
                concedeTimer.Enabled = false;
                concedeTimer.Dispose();
                concedeTimer = null;
            }

            rlSplitOptions.Visibility = ViewStates.Invisible;
            llsplitTimerHolder.Visibility = ViewStates.Invisible;


            string opponentName = string.Empty;
            // With exactly two seats, the opponent is the seat whose _playerId is not MyPlayerId.
            // Otherwise the name stays empty and the header falls back to the word Opponent.
            if (GameFragmentViewModel.Seats != null && GameFragmentViewModel.Seats.Count == 2)
            {
                opponentName = GameFragmentViewModel.Seats.Find(a => a._playerId != GameFragmentViewModel.MyPlayerId)._playerName;
            }
            RelativeLayout.LayoutParams RLParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            View view = null;
                view = mActivity.LayoutInflater.Inflate(Resource.Layout.view_concedeopoptions, null);
                view.LayoutParameters = RLParams;
                this.rLPlayAgainHolder.RemoveAllViews();
                this.rLPlayAgainHolder.AddView(view);
                rLPlayAgainHolder.Visibility = ViewStates.Visible;
            TextView txttime = view.FindViewById<TextView>(Resource.Id.txt_time);
            TextView header = view.FindViewById<TextView>(Resource.Id.txt_cn_header);

            var timer = GameFragmentViewModel.ConcedeOptionTimer;
            txttime.Text = "00:" + timer;
            var opname = string.IsNullOrEmpty(opponentName) ? "Opponent " : opponentName;
            header.Text = opname + " has conceded!Accept the rematch challenge ?";

            // Any earlier rematchTimer is stopped before a new one is made, so only the newest
            // timer passes the ReferenceEquals check in the tick handler.
            if (rematchTimer != null)
            {
                rematchTimer.Enabled = false;
                rematchTimer.Dispose();
                rematchTimer = null;
            }
            rematchTimer = new System.Timers.Timer(1000);
            rematchTimer.Enabled = true;
            // Elapsed runs on a thread-pool thread, so all view and view-model work is posted to
            // the UI thread. Example with ConcedeOptionTimer at 3: the first three ticks show
            // 00:03, 00:02 and 00:01 and count down to 0. The fourth tick takes the else branch:
            // it closes the popup, sends quit and may show the winner popup. The trailing
            // decrement then leaves the counter at -1.
            rematchTimer.Elapsed += new ElapsedEventHandler((object sender, ElapsedEventArgs args) =>
            {
                mActivity.RunOnUiThread(() =>
                {
                    // sender is the timer that raised this tick. Comparing it with the current
                    // field also drops ticks from a timer that a newer popup has replaced.
                    if (!ReferenceEquals(sender, rematchTimer))
                        return;
                    if (GameFragmentViewModel.ConcedeOptionTimer > 0)
                    {
                        var sec = GameFragmentViewModel.ConcedeOptionTimer;
                        // Pads one-digit values by checking the digit count: 7 becomes 07, and 12
                        // stays 12.
                        var seconds = sec.ToString().Length.ToString() == "2" ? sec.ToString() : "0" + sec.ToString();
                        txttime.Text = "00:" + seconds;
                    }
                    else
                    {
                        if (rLPlayAgainHolder != null)
                        {
                            rLPlayAgainHolder.Visibility = ViewStates.Gone;
                            this.rLPlayAgainHolder.RemoveAllViews();
                        }
                        // A tick that was already queued on the UI thread before the timer was
                        // disposed returns early above. The null check still guards against
                        // disposing twice.
                        if (rematchTimer != null)
                        {
                            rematchTimer.Enabled = false;
                            rematchTimer.Dispose();
                            rematchTimer = null;
                        }

                        GameFragmentViewModel.IsConcedeTimerRunning = false;
                        // Running out the countdown is handled like pressing No. Quit is sent and,
                        // if the winner popup is pending, it opens with IsExit set, so the room is
                        // left when that popup closes.
                        GameFragmentViewModel.SendQuitRquest.Execute(null);
                        if (GameFragmentViewModel.IsShowConcedeWinnerPopUp)
                        {
                            ShowConcedeWinner("You have won this game.", "", true, false);
                        }
                    }

                    GameFragmentViewModel.ConcedeOptionTimer--;
                });
            });

            Button rematchButton = view.FindViewById<Button>(Resource.Id.btn_yesrematch);
            Button newOpponent = view.FindViewById<Button>(Resource.Id.btn_yesnewop);
            Button noButton = view.FindViewById<Button>(Resource.Id.btn_no);

            header.SetTypeface(typefaceRobotoR, TypefaceStyle.Normal);
            txttime.SetTypeface(typefaceRobotoR, TypefaceStyle.Normal);
            rematchButton.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            newOpponent.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            noButton.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);


            // Accepting stops the countdown first, so a later tick cannot send quit after the
            // rematch command has gone out. IsRematchAccept is true here, while the rematch button
            // in ShowDeclinedOpponent sends the same command with it false.
            rematchButton.Click += (object sender, EventArgs args) =>
               {
                   GameFragmentViewModel.IsConcedeClicked = true;
                   if (rematchTimer != null)
                   {
                       rematchTimer.Enabled = false;
                       rematchTimer.Dispose();
                       rematchTimer = null;
                   }
                   GameFragmentViewModel.IsRematchAccept = true;
                   GameFragmentViewModel.SendRematchCommand.Execute(null);
                   if (rLPlayAgainHolder != null)
                   {
                       rLPlayAgainHolder.Visibility = ViewStates.Gone;
                       this.rLPlayAgainHolder.RemoveAllViews();
                   }
                   GameFragmentViewModel.IsConcedeTimerRunning = false;
                   // The counter is set to zero. Any tick still queued on the UI thread finds
                   // the timer already stopped and does nothing.
                   GameFragmentViewModel.ConcedeOptionTimer = 0;
                   // The winner popup gets neither IsExit nor IsOpponent, so this player stays in
                   // the room after it closes.
                   if (GameFragmentViewModel.IsShowConcedeWinnerPopUp)
                   {
                       ShowConcedeWinner("You have won this game.", "New game will restart in few second...");
                   }
               };

            // SendNewOpponent is sent at once. The rejoin itself happens only when the winner
            // popup closes, because IsOpponent is passed as true; that popup opens only if
            // IsShowConcedeWinnerPopUp is set.
            newOpponent.Click += (object sender, EventArgs args) =>
                {
                    if (rematchTimer != null)
                    {
                        rematchTimer.Enabled = false;
                        rematchTimer.Dispose();
                        rematchTimer = null;
                    }
                    GameFragmentViewModel.SendNewOpponent.Execute(null);
                    if (rLPlayAgainHolder != null)
                    {
                        rLPlayAgainHolder.Visibility = ViewStates.Gone;
                        this.rLPlayAgainHolder.RemoveAllViews();
                    }
                    GameFragmentViewModel.IsConcedeTimerRunning = false;
                    GameFragmentViewModel.ConcedeOptionTimer = 0;
                    if (GameFragmentViewModel.IsShowConcedeWinnerPopUp)
                    {
                        ShowConcedeWinner("You have won this game.", "We are searching a new opponent for you...", false, true);
                    } 
                };

            // No sends quit and, through IsExit, leaves the room when the winner popup closes.
            // This matches what the countdown does when it reaches zero.
            noButton.Click += (object sender, EventArgs args) =>
                {
                    if (rematchTimer != null)
                    {
                        rematchTimer.Enabled = false;
                        rematchTimer.Dispose();
                        rematchTimer = null;
                    }
                    GameFragmentViewModel.SendQuitRquest.Execute(null);
                    if (rLPlayAgainHolder != null)
                    {
                        rLPlayAgainHolder.Visibility = ViewStates.Gone;
                        this.rLPlayAgainHolder.RemoveAllViews();
                    }
                    GameFragmentViewModel.IsConcedeTimerRunning = false;
                    GameFragmentViewModel.ConcedeOptionTimer = 0;
                    if (GameFragmentViewModel.IsShowConcedeWinnerPopUp)
                    {
                        ShowConcedeWinner("You have won this game.", "", true, false);
                    }
                };
        }

        /// <summary>
        /// Shows a result message in rlRematchWinnerHolder for five seconds or until the close icon
        /// is tapped. Both paths run the same steps: stop the timer, empty and hide the holder,
        /// exit the room if IsExit is set, and rejoin with a new opponent if IsOpponent is set.
        /// Both finally clear IsShowConcedeWinnerPopUp, so later concede outcomes skip this popup
        /// until the flag is raised again.
        /// </summary>
        public void ShowConcedeWinner(string msg1 = "", string msg2 = "", bool IsExit = false, bool IsOpponent = false)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.GAMEVIEW.ToString(), "ShowConcedeWinner" + roomName);
            if (rlRematchWinnerHolder != null)
                this.rlRematchWinnerHolder.RemoveAllViews();
            var Deimension = mActivity.Resources.GetDimension(Resource.Dimension.concedeWinner_textwidth);
            LinearLayout.LayoutParams RLParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            View view = null;

                view = mActivity.LayoutInflater.Inflate(Resource.Layout.view_concedewinner, null);
                view.LayoutParameters = RLParams;
                this.rlRematchWinnerHolder.AddView(view);
            rlRematchWinnerHolder.Visibility = ViewStates.Visible;
            ImageView ivClose = view.FindViewById<ImageView>(Resource.Id.iv_cn_close);
            // msg1 goes to the txt_rm_message view and msg2 to txt_cn_message1. The local variable
            // names are swapped relative to these ids.
            TextView txt_message2 = view.FindViewById<TextView>(Resource.Id.txt_cn_message1);
            TextView txt_message1 = view.FindViewById<TextView>(Resource.Id.txt_rm_message);
            txt_message1.SetTypeface(typefaceRobotoM, TypefaceStyle.Bold);
            txt_message2.SetTypeface(typefaceRobotoB, TypefaceStyle.Normal);
            txt_message1.Text = msg1;
            txt_message2.Text = msg2;
            // The timer is a local captured by both the tick handler and the close handler, so
            // setting it to null in one makes the other skip disposing it. AutoReset keeps its
            // default of true, so the first tick must dispose the timer to stop it firing every
            // five seconds.
            System.Timers.Timer playAgainWinnerTimer = new System.Timers.Timer(5000);
            playAgainWinnerTimer.Enabled = true;
            playAgainWinnerTimer.Elapsed += new ElapsedEventHandler((object sender, ElapsedEventArgs args) =>
            {
                mActivity.RunOnUiThread(() =>
                {
                    if (playAgainWinnerTimer != null)
                    {
                        playAgainWinnerTimer.Enabled = false;
                        playAgainWinnerTimer.Dispose();
                        playAgainWinnerTimer = null;
                    }
                    if (rlRematchWinnerHolder != null)
                    { 
                        rlRematchWinnerHolder.RemoveAllViews();
                        rlRematchWinnerHolder.Visibility = ViewStates.Gone;
                    }

                    if (IsExit)
                    {
                        GameFragmentViewModel.ExitRoomCommand.Execute(null);
                    }

                    if (IsOpponent)
                    {

                        // IsOpponent and RoomToLeave are set on the global app state before
                        // SendJoinRoomRequest(true), so both are already in place when the join
                        // request runs.
                        MonoRummy.Global.GlobalApp.Current.IsOpponent = true;
                        GlobalApp.Current.RoomToLeave = GameFragmentViewModel.RoomName;

                        GameFragmentViewModel.SendJoinRoomRequest(true);
                    }

                    GameFragmentViewModel.IsShowConcedeWinnerPopUp = false;
                });
            });

            ivClose.Click += delegate
            {
                if (playAgainWinnerTimer != null)
                {
                    playAgainWinnerTimer.Enabled = false;
                    playAgainWinnerTimer.Dispose();
                    playAgainWinnerTimer = null;
                }
                if (rlRematchWinnerHolder != null)
                {
                    rlRematchWinnerHolder.RemoveAllViews();
                    rlRematchWinnerHolder.Visibility = ViewStates.Gone;
                }

                if (IsExit)
                {
                    GameFragmentViewModel.ExitRoomCommand.Execute(null);
                }

                if (IsOpponent)
                {

                    MonoRummy.Global.GlobalApp.Current.IsOpponent = true;
                    GlobalApp.Current.RoomToLeave = GameFragmentViewModel.RoomName;

                    GameFragmentViewModel.SendJoinRoomRequest(true);
                }

                GameFragmentViewModel.IsShowConcedeWinnerPopUp = false;
            };
        }

        /// <summary>
        /// Entry point for the side that conceded. It shows a waiting message in rLPlayAgainHolder
        /// with a countdown of waitTime seconds. With IsShowPopUp false, the posted action does
        /// nothing. If no answer arrives before the count reaches zero, the room is exited.
        /// </summary>
        public void ShowConcedeTimer(bool IsShowPopUp, int waitTime)
        {
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.GAMEVIEW.ToString(), "ShowConcedeTimer" + roomName);
                mActivity.RunOnUiThread(() =>
                {
                    if (IsShowPopUp)
                    {
                        // rematchButton here is the fragment field, not the local button of the
                        // same name in ShowConcedeOptionPopUp. It stays hidden while this side
                        // waits, and ShowRematchButton may reveal it later.
                        rematchButton.Visibility = ViewStates.Invisible;
                        GameFragmentViewModel.ConcedePopUpVisibleTimer = waitTime;


                        string opponentName = string.Empty;
                        if (GameFragmentViewModel.Seats != null && GameFragmentViewModel.Seats.Count == 2)
                        {
                            opponentName = GameFragmentViewModel.Seats.Find(a => a._playerId != GameFragmentViewModel.MyPlayerId)._playerName;
                        }
                        if (rLPlayAgainHolder != null)
                            this.rLPlayAgainHolder.RemoveAllViews();
                        RelativeLayout.LayoutParams RLParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                        View view = null;

                            view = mActivity.LayoutInflater.Inflate(Resource.Layout.view_concedepopup, null);
                            view.LayoutParameters = RLParams;
                            this.rLPlayAgainHolder.RemoveAllViews();
                            this.rLPlayAgainHolder.AddView(view);
                        rLPlayAgainHolder.Visibility = ViewStates.Visible;

                        TextView txttime = view.FindViewById<TextView>(Resource.Id.txt_time);

                        TextView header = view.FindViewById<TextView>(Resource.Id.txt_cn_header);

                        var opname = string.IsNullOrEmpty(opponentName) ? "responder" : opponentName;
                        header.Text = "Conceded the current match. Waiting " +" for " + opname + "  to accept rematch challenge.";

                        txttime.SetTypeface(typefaceRobotoR, TypefaceStyle.Normal);
                        header.SetTypeface(typefaceRobotoR, TypefaceStyle.Normal);

                        // Stops a countdown left from an earlier call, so two timers never drive
                        // the same counter; only the new timer passes the ReferenceEquals check.
                        if (concedeTimer != null)
                        {
                            concedeTimer.Enabled = false;
                            concedeTimer.Dispose();
                            concedeTimer = null;
                        }
                        txttime.Text = "00:" + GameFragmentViewModel.ConcedePopUpVisibleTimer;

                        concedeTimer = new System.Timers.Timer(1000);
                        concedeTimer.Enabled = true;
                        // Works like the rematch countdown. With waitTime 2, the ticks show 00:02
                        // and 00:01, the third tick exits the room, and the counter ends at -1.
                        concedeTimer.Elapsed += new ElapsedEventHandler((object sender, ElapsedEventArgs args) =>
                        {
                            mActivity.RunOnUiThread(() =>
                            {
                                if (!ReferenceEquals(sender, concedeTimer))
                                    return;
                                if (GameFragmentViewModel.ConcedePopUpVisibleTimer > 0)
                                {
                                    var sec = GameFragmentViewModel.ConcedePopUpVisibleTimer;
                                    var seconds = sec.ToString().Length.ToString() == "2" ? sec.ToString() : "0" + sec.ToString();
                                    txttime.Text = "00:" + seconds;
                                }
                                else
                                {
                                    if (rLPlayAgainHolder != null)
                                    {
                                        rLPlayAgainHolder.Visibility = ViewStates.Gone;
                                        this.rLPlayAgainHolder.RemoveAllViews();
                                    }
                                    if (concedeTimer != null)
                                    {
                                        concedeTimer.Enabled = false;
                                        concedeTimer.Dispose();
                                        concedeTimer = null;
                                    }

                                    // The wait ran out with no answer, so the player leaves the
                                    // room. ShowDeclinedOpponent zeroes this counter and stops the
                                    // timer, and a tick already queued returns early above, so
                                    // after a refusal this exit does not fire.
                                    GameFragmentViewModel.ExitRoomCommand.Execute(null);
                                }

                                GameFragmentViewModel.ConcedePopUpVisibleTimer--;
                            });
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "GameFragment ShowConcedeTimer");
            }
        }

        /// <summary>
        /// Reveals the rematch button once, after rematchButtonEntity.timer seconds; a timer of 10
        /// gives a 10000 ms interval. The value must be positive, because System.Timers.Timer
        /// rejects an interval of zero or less. That throw would happen inside the posted action,
        /// outside this catch.
        /// </summary>
        public void ShowRematchButton(RematchButtonEntity rematchButtonEntity)
        {
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.GAMEVIEW.ToString(), "ShowRematchButton" + roomName);
                mActivity.RunOnUiThread(() =>
            {
                System.Timers.Timer rematchButtonTimer = new System.Timers.Timer(rematchButtonEntity.timer * 1000);
                rematchButtonTimer.Enabled = true;
                rematchButtonTimer.Elapsed += new ElapsedEventHandler((object sender, ElapsedEventArgs args) =>
                {
                    mActivity.RunOnUiThread(() =>
                {
                    // The captured local works as a once-only latch. AutoReset keeps the timer
                    // firing, but only the first tick to reach the UI thread finds it non-null and
                    // does the work.
                    if (rematchButtonTimer != null)
                    {
                        rematchButtonTimer.Enabled = false;
                        rematchButtonTimer.Dispose();
                        rematchButtonTimer = null;

                        // While SplitPopUpTime is above zero, the button stays hidden and
                        // IsRematchButtonAvailable is not raised. Because of the latch above, this
                        // check is not repeated later.
                        if (GameFragmentViewModel.SplitPopUpTime <= 0)
                        {
                            GameFragmentViewModel.IsRematchButtonAvailable = true;
                            rematchButton.Visibility = ViewStates.Visible;
                        }
                    }
                });
                });
            });
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "GameFragment ShowRematchButton");
            }
            
        }
        /// <summary>
        /// Cancels the waiting countdown, then replaces the waiting popup with a choice in
        /// rlFullPopUpHolder. The new-opponent button exits the room, and the rematch button sends
        /// the rematch command again and resets the table. The close icon only hides the popup.
        /// </summary>
        public void ShowDeclinedOpponent()
        {
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.GAMEVIEW.ToString(), "ShowDeclinedOpponent" + roomName);
                mActivity.RunOnUiThread(() =>
            {
                GameFragmentViewModel.ConcedePopUpVisibleTimer = 0;

                if (concedeTimer != null)
                {
                    concedeTimer.Enabled = false;
                    concedeTimer.Dispose();
                    concedeTimer = null;
                }

                // The rematch button is hidden here so that it cannot be pressed while the new
                // choice popup is open.
                rematchButton.Visibility = ViewStates.Invisible;

                if (rLPlayAgainHolder != null)
                {
                    rLPlayAgainHolder.RemoveAllViews();
                    rLPlayAgainHolder.Visibility = ViewStates.Gone;
                }

                RelativeLayout.LayoutParams RLParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                View view = null;

                    view = mActivity.LayoutInflater.Inflate(Resource.Layout.view_concedeoptions, null);
                    view.LayoutParameters = RLParams;
                    // This popup uses rlFullPopUpHolder rather than rLPlayAgainHolder, so the
                    // concede dialogs that share that other container do not replace it.
                    rlFullPopUpHolder.RemoveAllViews();
                    rlFullPopUpHolder.AddView(view);
                rlFullPopUpHolder.Visibility = ViewStates.Visible;

                TextView header = view.FindViewById<TextView>(Resource.Id.txt_cn_header);
                ImageView ivClose = view.FindViewById<ImageView>(Resource.Id.iv_cn_close);
                Button newOp = view.FindViewById<Button>(Resource.Id.btn_newOpponent);
                Button rematch = view.FindViewById<Button>(Resource.Id.btn_rematch);

                header.SetTypeface(typefaceRobotoR, TypefaceStyle.Normal);

                newOp.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
                rematch.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);

                ivClose.Click += delegate
                {
                    if (rlFullPopUpHolder != null)
                    {
                        rlFullPopUpHolder.Visibility = ViewStates.Gone;
                        rlFullPopUpHolder.RemoveAllViews();
                    }

                };
                newOp.Click += delegate
                {
                    GameFragmentViewModel.ExitRoomCommand.Execute(null);

                    if (rlFullPopUpHolder != null)
                    {
                        rlFullPopUpHolder.Visibility = ViewStates.Gone;
                        rlFullPopUpHolder.RemoveAllViews();
                    }
                };
                    rematch.Click += delegate
                    {
                        if (rlFullPopUpHolder != null)
                        {
                            rlFullPopUpHolder.Visibility = ViewStates.Gone;
                            rlFullPopUpHolder.RemoveAllViews();
                        }
                        GameFragmentViewModel.IsRematchAccept = false;
                        GameFragmentViewModel.SendRematchCommand.Execute(null);
                        // The table is reset right after the command is sent, without waiting for
                        // any reply.
                        ResetTableOnRematch();
                    };
            });
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "GameFragment ShowDeclinedOpponent");
            }
        }
        /// <summary>
        /// Stops both countdown timers, clears the concede container, hides the rematch button and
        /// zeroes the waiting counter before calling RoundEnd with an empty message. Dispose alone
        /// stops a System.Timers.Timer. With the fields set to null, any tick already queued fails
        /// its ReferenceEquals check and returns.
        /// </summary>
        public void ResetTableOnRematch(bool isFromWinner = false)
        {
            mActivity.RunOnUiThread(() =>
                {
                    App.Logger.WriteToFile(GlobalApp.LogTags.GAMEVIEW.ToString(), "ResetRematchButton" + roomName);
                    if (rematchTimer != null)
                    {
                        rematchTimer.Dispose();
                        rematchTimer = null;
                    }

                    if (concedeTimer != null)
                    {
                        concedeTimer.Dispose();
                        concedeTimer = null;
                    }

                    if (rLPlayAgainHolder != null)
                    {
                        rLPlayAgainHolder.RemoveAllViews();
                        rLPlayAgainHolder.Visibility = ViewStates.Gone;
                    }
                    rematchButton.Visibility = ViewStates.Invisible;
                    GameFragmentViewModel.ConcedePopUpVisibleTimer = 0;
                    RoundEnd("");
                });
        }

        /// <summary>
        /// Opens the split message popup only when IsShowSplitTimerPopUp is false; otherwise the
        /// call does nothing. While the stored SplitPopUpTime is above zero, ShowRematchButton
        /// keeps the rematch button hidden.
        /// </summary>
        public void ShowSplitPopUp(int popUpTimer)
        {
            mActivity.RunOnUiThread(() =>
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.GAMEVIEW.ToString(), "ShowSplitpopUp" + roomName);
                if (!GameFragmentViewModel.IsShowSplitTimerPopUp)
                {
                    GameFragmentViewModel.IsSplitPopUpVisible = true;
                    GameFragmentViewModel.SplitPopUpTime = popUpTimer;
                    ShowSplitMessagePopup();
                }
            });
        }

        /// <summary>
        /// Hides the split timer and clears both split flags. It shares concedeTimer with the
        /// concede waiting countdown, so calling it while that countdown runs also stops it.
        /// </summary>
        public void RemoveSplitTimerPopUp()
        {

            mActivity.RunOnUiThread(() =>
             {
                 App.Logger.WriteToFile(GlobalApp.LogTags.GAMEVIEW.ToString(), "RemoveSplitTimerpopUp" + roomName);
                 llsplitTimerHolder.Visibility = ViewStates.Invisible;
                 if (concedeTimer != null)
                 {
                     concedeTimer.Enabled = false;
                     concedeTimer.Dispose();
                     concedeTimer = null;
                 }
                 GameFragmentViewModel.IsSplitPopUpVisible = false;
                 GameFragmentViewModel.IsShowSplitTimerPopUp = false;
             });
        }
    }
}
