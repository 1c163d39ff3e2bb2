/*
 * Turns game-room events into changes on the game screen. OnMessageInfo dispatches server messages
 * by type, WinnerExecute shows the round results, and ShowRematchConfirmationPopUp and
 * SendAcceptSplitRequest drive the play-again flow. Each public entry point runs its work through
 * mActivity.RunOnUiThread, and the two larger handlers drop events whose roomName differs from
 * this fragment's roomName. The methods share the fragment's popup holders (rlFullPopUpHolder,
 * rLPlayAgainHolder, RLRebuyPopUpHolder, RLTopPopUpHolder) and usually empty a holder with
 * RemoveAllViews before adding a newly inflated layout. Timers from System.Timers fire on
 * background threads, so every tick handler hops back to the UI thread before it touches views or
 * the view model.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Support.V4;
using MonoRummy;
using Android.Graphics;
using Android.Content;
using Timer = System.Timers.Timer;
using Plugin.CurrentActivity;
using MvvmCross.Binding.BindingContext;
using Android.Media;
using MonoRummy.Global;
using MvvmCross.Platform;
using Android.Graphics.Drawables;
using MonoRummy.Messenger.Gameplay;

namespace Velvolor.Android.Views.Fragments
{
    public partial class GameFragment : MvxFragment
    {
        #region Functions
        /// <summary>
        /// Called when [message information].
        /// </summary>
        /// <param name="obj">The object.</param>
        public void OnMessageInfo(OnGameMessage obj)
        {
            // The whole handler runs inside RunOnUiThread, and the try sits inside that callback,
            // so exceptions thrown while updating views are caught and reported there rather than
            // on the calling thread.
            mActivity.RunOnUiThread(() =>
            {
                try
                {
                    App.Logger.WriteToFile(GlobalApp.LogTags.REMATCH.ToString(), "OnMessageInfo " + roomName);
                    // A null event is ignored after logging, and the roomName check below drops
                    // messages meant for another table, so one fragment only reacts to its own
                    // room.
                    if (obj == null) return;

                    if (obj.roomName == roomName)
                    {
                        // MessageType is trimmed and upper-cased before every comparison, so "
                        // bet_level " still matches BET_LEVEL. Any type not matched by these
                        // branches falls through to the final else.
                        if (obj.gameMessage.MessageType.Trim().ToUpper() == "CUR_MULTIPLIER")
                        {
                            // Only the first comma-separated field is used. For example, a message
                            // "2,anything" sets the multiplier label to "2X".
                            string[] ar = obj.gameMessage.Message.Split(',');
                            GameFragmentViewModel.CurrenMultiPlier = ar[0] + "X";

                        }
                        else if (obj.gameMessage.MessageType.Trim().ToUpper() == "BET_LEVEL")
                        {
                            // The first comma field is split on '#': ar[0] is the level, ar[1] the
                            // current threshold, ar[2] the next threshold, ar[3] a count of
                            // seconds or hands, and ar[4] the current hand. Fewer parts than an
                            // index needs throw IndexOutOfRangeException, which the outer catch
                            // reports, and the remaining steps of this branch are skipped.
                            string[] ar = obj.gameMessage.Message.Split(',')[0].Split('#');
                            GameFragmentViewModel.CurrenThreshhold = ar[1];
                            GameFragmentViewModel.NextThreshhold = ar[2];
                            // Convert.ToInt32 throws FormatException on non-numeric text, and that
                            // also ends up in the outer catch.
                            var secondsOrHands = Convert.ToInt32(ar[3]);

                            // For time-based tourneys ar[3] is read as a countdown in seconds that
                            // drives PointTimer. Every other format treats it as the total number
                            // of hands and updates the level and hand labels instead.
                            if (GameFragmentViewModel.TourneyFormat == "TIME_BASED")
                            {
                                var currentDate = new DateTime();
                                var multiplierDate = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, currentDate.Hour, currentDate.Minute, currentDate.Second, currentDate.Millisecond);
                                // seconds_left is captured by the tick closure below and
                                // decremented there, so it carries the remaining seconds from one
                                // tick to the next.
                                int seconds_left = secondsOrHands;
                                multiplierDate.AddSeconds(multiplierDate.Second + secondsOrHands);

                                // The digit variables are also captured by the closure and keep
                                // their last values between ticks. A tick where seconds_left is
                                // zero skips every recalculation and renders the previous digits
                                // again.
                                int day_1 = 0;
                                int day_2 = 0;
                                int hours_1 = 0;
                                int hours_2 = 0;
                                int minutes_1 = 0;
                                int minutes_2 = 0;
                                int seconds_1 = 0;
                                int seconds_2 = 0;
                                // The previous countdown is disposed first, so when a new bet
                                // level arrives only one timer is left writing PointTimer.
                                if (pointTimer != null)
                                {
                                    pointTimer.Dispose();
                                    pointTimer = null;
                                }
                                // The timer ticks every 1000 ms on a thread-pool thread, which is
                                // why the Elapsed handler posts its work back through
                                // RunOnUiThread.
                                pointTimer = new Timer(1000);
                                pointTimer.Enabled = true;
                                // Each one-second tick reduces seconds_left by one and renders it
                                // as mm:ss, where the minutes count includes any whole hours.
                                // For example 125 seconds gives 02:05, then 02:04 on the
                                // next tick.
                                pointTimer.Elapsed += delegate
                                {
                                    mActivity.RunOnUiThread(() =>
                                    {

                                        if (seconds_left != 0)
                                        {
                                            // Whole days as two decimal digits. For example, 90000
                                            // seconds gives value 1, so day_1 is 0 and day_2 is 1.
                                            int value = seconds_left / (24 * 3600);
                                            day_1 = value / 10;
                                            day_2 = value % 10;
                                        }
                                        if (seconds_left != 0)
                                        {
                                            // Hours left over within the current day. For example,
                                            // 90000 % 86400 is 3600, and 3600 / 3600 gives 1, so
                                            // hours_2 is 1.
                                            int value = (seconds_left % (24 * 3600)) / 3600;
                                            hours_1 = value / 10;
                                            hours_2 = value % 10;
                                        }
                                        if (seconds_left != 0)
                                        {
                                            // Minutes come from the full seconds_left, not from
                                            // what is left after removing hours. For example, 3725
                                            // seconds gives 62 minutes and 5 seconds.
                                            int value = seconds_left / 60;
                                            minutes_1 = value / 10;
                                            minutes_2 = value % 10;
                                        }
                                        if (seconds_left != 0)
                                        {
                                            int value = seconds_left % 60;
                                            seconds_1 = value / 10;
                                            seconds_2 = value % 10;
                                        }

                                        // Once all four minute and second digits are zero or
                                        // below, the label is set to 00:00 and the timer disposes
                                        // itself, which ends this countdown. A later BET_LEVEL
                                        // message starts a fresh one.
                                        if (minutes_1 <= 0 && minutes_2 <= 0 && seconds_1 <= 0 && seconds_2 <= 0)
                                        {
                                            GameFragmentViewModel.PointTimer = 0 + "" + 0 + ":" + 0 + 0;
                                            pointTimer.Dispose();
                                            pointTimer = null;
                                        }
                                        else
                                        {
                                            // The label is the two minute digits, a colon and the
                                            // two second digits, built by string concatenation of
                                            // the integers.
                                            GameFragmentViewModel.PointTimer = minutes_1 + "" + minutes_2 + ":" + seconds_1 + "" + seconds_2;
                                        }
                                        // The decrement happens after rendering, so the first tick
                                        // shows the full value. For example, with secondsOrHands
                                        // 10 the first tick shows 00:10 and the second shows
                                        // 00:09.
                                        seconds_left--;
                                    });
                                };
                            }
                            else
                            {
                                // Hands-based path. A first field "3#40#50#10#2" stores level 3,
                                // current hand 2 and total hands 10, so the labels read "3" and
                                // "2/10".
                                GameFragmentViewModel.CurrentHand = ar[4];
                                GameFragmentViewModel.TotalHands = secondsOrHands.ToString();
                                GameFragmentViewModel.TourneyLevel = ar[0];

                                // The bold typeface is applied to both labels on every BET_LEVEL
                                // message before their text is set.
                                view.FindViewById<TextView>(Resource.Id.txtLvl).SetTypeface(calibari, TypefaceStyle.Bold);
                                view.FindViewById<TextView>(Resource.Id.hand).SetTypeface(calibari, TypefaceStyle.Bold);

                                view.FindViewById<TextView>(Resource.Id.txtLvl).Text = GameFragmentViewModel.TourneyLevel;
                                view.FindViewById<TextView>(Resource.Id.hand).Text = GameFragmentViewModel.CurrentHand + "/" + GameFragmentViewModel.TotalHands;
                            }
                        }
                        else if (obj.gameMessage.MessageType.Trim().ToUpper() == "INFO")
                        {
                            // This condition holds only for real-chip points games or for VIP
                            // chips, whatever the game type.
                            if ((GameFragmentViewModel.GameType.ToUpper() == "POINTS" && GameFragmentViewModel.ChipType.ToUpper() == "REAL") || GameFragmentViewModel.ChipType.ToUpper() == "VIP")
                            {
                                // For those chip types, ShowBuyChips picks the alert title: BUY
                                // CHIPS when it is set, otherwise INFO.
                                if (obj.gameMessage.ShowBuyChips)
                                {
                                    ShowAlertBox("BUY CHIPS", GameFragment.AlertType.OK, obj.gameMessage.Message, "");
                                }
                                else
                                {
                                    ShowAlertBox("INFO", GameFragment.AlertType.OK, obj.gameMessage.Message, "");
                                }
                            }

                            ShowAlertBox("INFO", GameFragment.AlertType.OK, obj.gameMessage.Message, "");
                        }
                        else if (obj.gameMessage.MessageType.Trim().ToUpper() == "WARNING")
                        {
                            // The arrange-cards notice is hidden first, so the visibility check
                            // that follows passes and the warning text takes its place on screen.
                            txt_arrangecardmsg.Visibility = ViewStates.Invisible;
                            if (txt_arrangecardmsg.Visibility != ViewStates.Visible)
                            {
                                txt_warningmsg.Text = obj.gameMessage.Message;
                                txt_warningmsg.Visibility = ViewStates.Visible;
                                // An older warning timer is disposed before the new one starts, so
                                // a newer warning gets its full display time instead of being
                                // hidden early by the earlier timer.
                                if (warningTimer != null)
                                {
                                    warningTimer.Dispose();
                                    warningTimer = null;
                                }
                                // The warning is hidden 30000 ms, that is 30 seconds, after it
                                // appears. The tick disposes its own timer, so it fires only once.
                                warningTimer = new Timer(30000);
                                warningTimer.Enabled = true;
                                warningTimer.Elapsed += (sender, e) =>
                                {
                                    mActivity.RunOnUiThread(() =>
                                    {
                                        txt_warningmsg.Visibility = ViewStates.Invisible;
                                        warningTimer.Dispose();
                                        warningTimer = null;
                                    });
                                };
                                // The search is case-insensitive on the message text, so any
                                // warning that contains "new game" anywhere also ends the round
                                // through RoundEnd.
                                if (obj.gameMessage.Message.ToUpper().IndexOf("NEW GAME") != -1)
                                {
                                    RoundEnd("");
                                }

                            }
                        }
                        else if (obj.gameMessage.MessageType.Trim().ToUpper() == "HAND_NO")
                        {
                            // HAND_NO carries the bare hand number as its whole message. With
                            // TotalHands "10" and message "4", the hand label reads "4/10".
                            GameFragmentViewModel.CurrentHand = obj.gameMessage.Message;
                            view.FindViewById<TextView>(Resource.Id.hand).Text = obj.gameMessage.Message + "/" + GameFragmentViewModel.TotalHands;
                        }
                        else if (obj.gameMessage.MessageType.Trim().ToUpper() == "TABLE_PAUSE")
                        {
                            // Table pauses are acted on only in hands-based tourneys. For any
                            // other format this message changes nothing.
                            if (GameFragmentViewModel.TourneyFormat == "HANDS_BASED")
                            {
                                if (txt_warningmsg != null) txt_warningmsg.Visibility = ViewStates.Invisible;
                                // The lookup result is stored in the txt_arrangecardmsg field, so
                                // later WARNING handling hides this same view.
                                txt_arrangecardmsg = view.FindViewById<TextView>(Resource.Id.txt_arrangecardmsg);
                                txt_arrangecardmsg.Visibility = ViewStates.Visible;
                                // The next level is derived from the level label, which the
                                // hands-based BET_LEVEL branch fills with ar[0]. A label of "3"
                                // gives 4. Non-numeric label text throws, and the outer catch
                                // reports it.
                                var nextLvl = Convert.ToInt32(view.FindViewById<TextView>(Resource.Id.txtLvl).Text);
                                ++nextLvl;
                                // A null or empty message falls back to a default notice that
                                // includes the computed level, for example "Level changes to 4!
                                // ...".
                                if (string.IsNullOrEmpty(obj.gameMessage.Message) || obj.gameMessage.Message == "")
                                {
                                    txt_arrangecardmsg.Text = "Level changes to " + nextLvl + "! Please wait for the other tables to complete this level";
                                }
                                else
                                {
                                    txt_arrangecardmsg.Text = obj.gameMessage.Message;
                                }
                                // The termination wording replaces the notice only when the
                                // warning view has text, is still visible at this point, and does
                                // not contain "Hurry".
                                if (!string.IsNullOrEmpty(txt_warningmsg.Text) && txt_warningmsg.Visibility == ViewStates.Visible && !(txt_warningmsg.Text.IndexOf("Hurry") > -1))
                                {
                                    txt_warningmsg.Visibility = ViewStates.Invisible;
                                    txt_arrangecardmsg.Text = "Game Termination. Level changes to " + nextLvl + "!Please wait for the other tables to complete this level";
                                }
                                // LLBottom is emptied of its child views while the table is
                                // paused.
                                if (LLBottom != null)
                                {
                                    LLBottom.RemoveAllViews();
                                }
                            }
                        }
                        else if (obj.gameMessage.MessageType.Trim().ToUpper() == "TABLE_MERGE")
                        {
                            if (txt_warningmsg != null) txt_warningmsg.Visibility = ViewStates.Invisible;
                            // Here the notice view is kept in a local variable, so unlike
                            // TABLE_PAUSE this branch does not reassign the txt_arrangecardmsg
                            // field.
                            var txt_arrangecardmsg = view.FindViewById<TextView>(Resource.Id.txt_arrangecardmsg);
                            txt_arrangecardmsg.Visibility = ViewStates.Visible;
                            // As with pauses, a null or empty message shows a default merge notice
                            // instead of blank text.
                            if (string.IsNullOrEmpty(obj.gameMessage.Message) || obj.gameMessage.Message == "")
                            {
                                txt_arrangecardmsg.Text = "Tables are going to Merge.Please wait for sometime.";
                            }
                            else
                            {
                                txt_arrangecardmsg.Text = obj.gameMessage.Message;
                            }
                        }
                        else
                        {
                            // Any other message type shows its raw text in an INFO alert with a
                            // single OK button.
                            ShowAlertBox("INFO", GameFragment.AlertType.OK, obj.gameMessage.Message, "");
                        }
                    }

                }
                catch (Exception ex)
                {
                    // The exception is reported with a tag naming this handler. Views already
                    // changed before the failing step stay as they are.
                    App.Logger.ReportException(ex, "Game Fragment OnMessageInfo");
                }

            });
        }

        /// <summary>
        /// Shows a lobby message as an INFO alert on the UI thread. Unlike the room handlers, it
        /// does no roomName filtering, because no room comes with the message.
        /// </summary>
        public void ShowMessageFromLobby(string msg)
        {
           
            mActivity.RunOnUiThread(() =>
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.REMATCH.ToString(), "ShoMessageFromLobby " + roomName);
                ShowAlertBox("INFO", GameFragment.AlertType.OK, msg, "");
            });
        }

        /// <summary>
        /// Winners the execute.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void WinnerExecute(OnWinner obj)
        {
            // Results are handled on the UI thread and only for this fragment's room. Any
            // exception is reported through App.Logger and not rethrown.
            mActivity.RunOnUiThread(() =>
            {
                try
                {
                    App.Logger.WriteToFile(GlobalApp.LogTags.REMATCH.ToString(), "WinnerExecute " + roomName);
                    if (obj == null) return;
                    if (obj.roomName == roomName)
                    {
                        // The rematch button is hidden for every winner event in this room,
                        // whether the round was conceded or not.
                        rematchButton.Visibility = ViewStates.Invisible;

                        // Conceded rounds build no results table. They only clear IsConcedeClicked
                        // and, when the local player's id is among the winners, set
                        // IsShowConcedeWinnerPopUp.
                        if (obj.IsConceded)
                        {
                            GameFragmentViewModel.IsConcedeClicked = false;

                            if (obj.winners.Exists(a => a.PlayerId == GameFragmentViewModel.MyPlayerId))
                            {
                                //show congratulations
                                GameFragmentViewModel.IsShowConcedeWinnerPopUp = true;
                            }

                        }
                        else
                        {
                            // Regular results inflate WinnerPopUp to fill its parent, add a row
                            // for every seat, and then place the popup in rlFullPopUpHolder.
                            LinearLayout.LayoutParams lpp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,
                              LinearLayout.LayoutParams.MatchParent);
                            global::Android.Views.View winnerpopupLayout = null;
                            winnerpopupLayout = mActivity.LayoutInflater.Inflate(Resource.Layout.WinnerPopUp, null);
                            winnerpopupLayout.LayoutParameters = lpp;

                            // The cancel_ok view is fetched as a Button and used through its
                            // TextView base for the click handler and the typeface.
                            TextView cancel_winner = (TextView)winnerpopupLayout.FindViewById<Button>(Resource.Id.cancel_ok);

                            // Deals and best-of-three games also schedule the rematch popup, which
                            // appears two seconds later, when the event asks for a popup and no
                            // game-start timer is running.
                            if (GameFragmentViewModel.GameType.ToUpper() == "DEALSRUMMY" || GameFragmentViewModel.GameType.ToUpper() == "BESTOFTHREE")
                            {
                                if (!obj.IsConceded && obj.IsShowPopUp && !GameFragmentViewModel.IsGameStartTimerComes)
                                {
                                    ShowRematchConfirmationPopUp();
                                }
                            }

                            // Closing the results popup empties and hides rlFullPopUpHolder. It
                            // runs ExitRoomCommand only when the event did not ask for a popup and
                            // no game-start timer is running. If the holder is null, the click
                            // does nothing.
                            cancel_winner.Click += (sender, evt) =>
                            {
                                if (rlFullPopUpHolder != null)
                                {
                                    rlFullPopUpHolder.RemoveAllViews();
                                    rlFullPopUpHolder.Visibility = ViewStates.Gone;
                                    if (!obj.IsShowPopUp && !GameFragmentViewModel.IsGameStartTimerComes)
                                    {
                                        GameFragmentViewModel.ExitRoomCommand.Execute(null);
                                    }
                                }
                            };
                            cancel_winner.SetTypeface(paddington, TypefaceStyle.Bold);
                            winnerpopupLayout.FindViewById<TextView>(Resource.Id.alertmsg).SetTypeface(calibari, TypefaceStyle.Bold);

                            // Dimension resources are converted to pixels and truncated to int for
                            // margins and cell sizes.
                            int dpAsPixels = (int)Context.Resources.GetDimension(Resource.Dimension.ten_dp);

                            var margin = (int)Context.Resources.GetDimension(Resource.Dimension.five_dp);
                            // Dividing a pixel size by the display density gives a dp value, which
                            // SetTextSize then applies as sp. For example, 30 px at density 3.0
                            // gives a text size of 10.
                            float textSize = Context.Resources.GetDimensionPixelSize(Resource.Dimension.ten_text_size) /
                                Resources.DisplayMetrics.Density;
                            TableLayout tl = winnerpopupLayout.FindViewById<TableLayout>(Resource.Id.winners);
                            TableLayout.LayoutParams trParams = new TableLayout.LayoutParams(TableLayout.LayoutParams.MatchParent,
                                            TableLayout.LayoutParams.WrapContent);

                            int scoreWidth = (int)base.Resources.GetDimension(Resource.Dimension.forty_dp);
                            int imgheight = (int)base.Resources.GetDimension(Resource.Dimension.twenty_dp);

                            // These LayoutParams objects are created once and shared by every row,
                            // so a change to one of them later would affect all rows.
                            TableRow.LayoutParams tblRowlpTextSno = new TableRow.LayoutParams(scoreWidth, imgheight);
                            tblRowlpTextSno.Gravity = GravityFlags.Top;
                            tblRowlpTextSno.LeftMargin = margin;

                            int titleWidth1 = (int)base.Resources.GetDimension(Resource.Dimension.one_hundred_twentyfive_dp);
                            TableRow.LayoutParams tblRowlpTextStr1 = new TableRow.LayoutParams(titleWidth1, TableRow.LayoutParams.WrapContent);
                            tblRowlpTextStr1.Gravity = GravityFlags.Center;
                            tblRowlpTextStr1.LeftMargin = dpAsPixels;

                            TableRow.LayoutParams tblRowlpAmount = new TableRow.LayoutParams(TableRow.LayoutParams.MatchParent, TableRow.LayoutParams.WrapContent);
                            tblRowlpAmount.Gravity = GravityFlags.Center;
                            tblRowlpAmount.LeftMargin = margin;

                            int heightViewBelow = (int)Context.Resources.GetDimension(Resource.Dimension.one_dp);

                            // Rows are built for every seat in SttSeats, not only for the winners.
                            // When SttSeats is null, the table stays empty but the popup is still
                            // shown.
                            if (GameFragmentViewModel.SttSeats != null)
                            {
                                foreach (var winnerst in GameFragmentViewModel.SttSeats)
                                {
                                    // A one-dp-high, full-width parameter set is made for each
                                    // row's separator line.
                                    TableRow.LayoutParams viewgParams = new TableRow.LayoutParams(TableRow.LayoutParams.MatchParent,
                                              heightViewBelow);

                                    TableRow tbrow = new TableRow(mActivity);
                                    tbrow.LayoutParameters = trParams;

                                    ImageView winnerIcon = new ImageView(mActivity);
                                    winnerIcon.SetImageResource(Resource.Mipmap.winner);
                                    winnerIcon.LayoutParameters = tblRowlpTextSno;

                                    TextView usernameTv = new TextView(mActivity);
                                    usernameTv.LayoutParameters = tblRowlpTextStr1;
                                    usernameTv.Gravity = GravityFlags.Left;
                                    usernameTv.SetTextSize(global::Android.Util.ComplexUnitType.Sp, textSize);

                                    TextView winningAmountTv = new TextView(mActivity);
                                    winningAmountTv.LayoutParameters = tblRowlpAmount;
                                    winningAmountTv.Gravity = GravityFlags.Left;
                                    winningAmountTv.SetTextSize(global::Android.Util.ComplexUnitType.Sp, textSize);

                                    usernameTv.Text = winnerst._playerName;

                                    usernameTv.SetTypeface(calibari, TypefaceStyle.Bold);

                                    // Seats are matched to winners by player id. A winner shows
                                    // the icon and the amount, so Amount 500 reads "500 Chips".
                                    // Other seats keep their name but set the icon and amount to
                                    // Invisible, which still reserves their space, so the columns
                                    // stay aligned.
                                    if (obj.winners.Exists(a => a.PlayerId == winnerst._playerId))
                                    {
                                        int amount = obj.winners.Find(a => a.PlayerId == winnerst._playerId).Amount;
                                        winnerIcon.Visibility = ViewStates.Visible;
                                        winningAmountTv.Text = amount + " Chips";
                                    }
                                    else
                                    {
                                        winnerIcon.Visibility = ViewStates.Invisible;
                                        winningAmountTv.Visibility = ViewStates.Invisible;
                                    }


                                    winningAmountTv.SetTypeface(paddington, TypefaceStyle.Normal);


                                    usernameTv.SetTextColor(Color.ParseColor("#000000"));
                                    winningAmountTv.SetTextColor(Color.ParseColor("#000000"));

                                    Console.WriteLine("Left margin for amount i s " + winningAmountTv.Left + " username left margin " + usernameTv.Left);
                                    tbrow.AddView(winnerIcon);
                                    tbrow.AddView(usernameTv);
                                    tbrow.AddView(winningAmountTv);
                                    // Each row is followed by a one-dp coloured line that acts as
                                    // a separator in the table.
                                    View underlineView = new View(mActivity);
                                    underlineView.LayoutParameters = viewgParams;
                                    underlineView.SetBackgroundColor(Color.ParseColor("#162E38"));

                                    tl.AddView(tbrow);
                                    tl.AddView(underlineView);
                                }
                            }
                            // The win sound plays and IsSttStarted is reset before the popup
                            // replaces whatever rlFullPopUpHolder held.
                            PlayAudio("WINNER");
                            GameFragmentViewModel.IsSttStarted = false;
                            if (rlFullPopUpHolder != null)
                            {
                                rlFullPopUpHolder.RemoveAllViews();
                            }
                            rlFullPopUpHolder.AddView(winnerpopupLayout);
                            rlFullPopUpHolder.Visibility = ViewStates.Visible;
                        }
                        // RoundEnd runs for both conceded and regular results, after any popup
                        // work for this room.
                        RoundEnd("");
                    }
                }
                catch (Exception ce)
                {
                    App.Logger.ReportException(ce, "Game Fragment WinnerExecute");
                }
            });

        }

        /// <summary>
        /// Shows the rematch confirmation pop up.
        /// </summary>
        private void ShowRematchConfirmationPopUp()
        {

            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.REMATCH.ToString(), "ShowRematchConfirmationPopUp " + roomName);
                // A 2000 ms timer delays the popup by two seconds. Only this setup is inside the
                // try, so anything thrown later in the tick callback is not caught by this block.
                Timer winnerTimer = new Timer(2000);
                winnerTimer.Enabled = true;
                winnerTimer.Elapsed += delegate
                {
                    mActivity.RunOnUiThread(() =>
                    {
                        RelativeLayout.LayoutParams WMParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent,
                                         RelativeLayout.LayoutParams.MatchParent);
                        global::Android.Views.View newGamePopUpLayout = null;
                        newGamePopUpLayout = mActivity.LayoutInflater.Inflate(Resource.Layout.NewGameConfirmationPopUp, null);
                        // The background colour #80000000 is black with about half alpha, dimming
                        // the screen behind the question.
                        newGamePopUpLayout.FindViewById<LinearLayout>(Resource.Id.llayout_fullpopup).SetBackgroundColor(Color.ParseColor("#80000000"));

                        Button btnyes = newGamePopUpLayout.FindViewById<Button>(Resource.Id.notificationbtnyes);
                        Button btnno = newGamePopUpLayout.FindViewById<Button>(Resource.Id.notificationbtnno);
                        btnyes.SetTypeface(calibari, TypefaceStyle.Bold);
                        btnno.SetTypeface(calibari, TypefaceStyle.Bold);
                        btnyes.Text = "Yes";
                        btnno.Text = "No";
                        btnyes.Click += (sends, events) =>
                        {
                            // Yes does not send the rematch directly. It sends an account request
                            // with false and sets AccountRequestForWinner.
                            GameFragmentViewModel.SendAccountRequest(false);

                            GameFragmentViewModel.AccountRequestForWinner = true;

                        };

                        btnno.Click += (sends, events) =>
                        {
                            // No declines: IsRematchAccept is set to false before
                            // SendRematchCommand runs, the room is exited, and both popup holders
                            // are emptied and hidden.
                            GameFragmentViewModel.IsRematchAccept = false;
                            GameFragmentViewModel.SendRematchCommand.Execute(null);
                            GameFragmentViewModel.ExitRoomCommand.Execute(null);
                            if (rLPlayAgainHolder != null)
                            {
                                rLPlayAgainHolder.RemoveAllViews();
                                rLPlayAgainHolder.Visibility = ViewStates.Gone;
                            }
                            if (rlFullPopUpHolder != null)
                            {
                                rlFullPopUpHolder.RemoveAllViews();
                                rlFullPopUpHolder.Visibility = ViewStates.Gone;
                            }

                        };

                        var alerttitletv = newGamePopUpLayout.FindViewById<TextView>(Resource.Id.alerttitle);
                        var alertmsg1 = newGamePopUpLayout.FindViewById<TextView>(Resource.Id.alertmsg1);
                        alerttitletv.Text = "INFO";
                        alertmsg1.Text = "Do You want to play with each other again?";

                        alerttitletv.SetTypeface(calibari, TypefaceStyle.Normal);
                        alertmsg1.SetTypeface(calibari, TypefaceStyle.Normal);
                        newGamePopUpLayout.LayoutParameters = WMParams;
                        rLPlayAgainHolder.AddView(newGamePopUpLayout);
                        rLPlayAgainHolder.Visibility = ViewStates.Visible;
                        // IsConcedeClicked is cleared when the question appears, matching the
                        // reset in the conceded winner path.
                        GameFragmentViewModel.IsConcedeClicked = false;
                        // The timer is disabled and disposed inside its first tick, so the popup
                        // is added only once.
                        if (winnerTimer != null) { winnerTimer.Enabled = false; winnerTimer.Dispose(); winnerTimer = null; }
                    });
                };
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "Game Fragment ShowRematchConfirmationPopUp");
            }
        }

        /// <summary>
        /// Acts on a balance result. With enough balance it accepts the rematch and shows a waiting
        /// notice. Otherwise it closes the rematch popups and shows an insufficient-balance alert.
        /// </summary>
        public void SendAcceptSplitRequest(bool isAccountSufficient)
        {
            mActivity.RunOnUiThread(() =>
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.REMATCH.ToString(), "SendAcceptSplitRequest " + roomName);
                if (isAccountSufficient)
                {
                    // IsRematchAccept is set before SendRematchCommand runs, the same order the
                    // decline path uses with false.
                    GameFragmentViewModel.IsRematchAccept = true;
                    GameFragmentViewModel.SendRematchCommand.Execute(null);
                    if (rLPlayAgainHolder != null)
                    {
                        rLPlayAgainHolder.RemoveAllViews();
                        rLPlayAgainHolder.Visibility = ViewStates.Gone;
                    }
                    if (rlFullPopUpHolder != null)
                    {
                        rlFullPopUpHolder.RemoveAllViews();
                        rlFullPopUpHolder.Visibility = ViewStates.Gone;
                    }
                    // The rebuy holder is emptied before the waiting layout is added, so repeated
                    // calls show a single notice. The add below assumes the holder exists.
                    if (RLRebuyPopUpHolder != null) RLRebuyPopUpHolder.RemoveAllViews();

                    LinearLayout.LayoutParams lpp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,
                       LinearLayout.LayoutParams.MatchParent);
                    global::Android.Views.View rebuychipPopupLayout = null;
                    rebuychipPopupLayout = mActivity.LayoutInflater.Inflate(Resource.Layout.RebuyChipPopUp, null);
                    rebuychipPopupLayout.LayoutParameters = lpp;
                    RLRebuyPopUpHolder.AddView(rebuychipPopupLayout);
                    RLRebuyPopUpHolder.Visibility = ViewStates.Visible;

                    // The waiting text is written into the layout's chips label rather than into a
                    // dedicated message view.
                    rebuychipPopupLayout.FindViewById<TextView>(Resource.Id.chips).Text = "We are checking other player response.";


                }
                else
                {
                    // The top, full-screen and play-again holders are all cleared, so the balance
                    // alert is the only popup left.
                    if (RLTopPopUpHolder != null)
                    {
                        RLTopPopUpHolder.RemoveAllViews();
                        RLTopPopUpHolder.Visibility = ViewStates.Gone;
                    }
                    if (rlFullPopUpHolder != null)
                    {
                        rlFullPopUpHolder.RemoveAllViews();
                        rlFullPopUpHolder.Visibility = ViewStates.Gone;
                    }
                    if (rLPlayAgainHolder != null)
                    {
                        rLPlayAgainHolder.RemoveAllViews();
                        rLPlayAgainHolder.Visibility = ViewStates.Gone;
                    }




                    RelativeLayout.LayoutParams WMParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
                    global::Android.Views.View popUpLayout = mActivity.LayoutInflater.Inflate(Resource.Layout.AlertBox, null);

                    Button alertok = popUpLayout.FindViewById<Button>(Resource.Id.alertok);
                    alertok.SetTypeface(calibari, TypefaceStyle.Bold);

                    // OK only empties and hides the top holder. It sends no rematch reply and does
                    // not exit the room.
                    alertok.Click += (sender, e) => {
                        if (RLTopPopUpHolder != null)
                        {
                            RLTopPopUpHolder.RemoveAllViews();
                            RLTopPopUpHolder.Visibility = ViewStates.Gone;
                        }
                    };

                    var alertmsg = popUpLayout.FindViewById<TextView>(Resource.Id.alertmsg1);
                    var alerttitletv = popUpLayout.FindViewById<TextView>(Resource.Id.alerttitle);
                    alertmsg.Text = "You have insufficient balance for play again.";
                    alerttitletv.Text = "INFO";
                    alertmsg.SetTypeface(calibari, TypefaceStyle.Normal);
                    alerttitletv.SetTypeface(calibari, TypefaceStyle.Normal);
                    popUpLayout.LayoutParameters = WMParams;
                    RLTopPopUpHolder.AddView(popUpLayout);
                    RLTopPopUpHolder.Visibility = ViewStates.Visible;

                }

            });
        }
        #endregion
    }
}
