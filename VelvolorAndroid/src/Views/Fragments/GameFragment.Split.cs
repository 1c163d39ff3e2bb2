/*
 * Runs the prize-split and rematch flow on the game screen and holds a few helper classes that the
 * screen uses. ShowSplitOptionsPopUp copies server values into the view model and then calls
 * ShowSplitOptionPopUp. That method shows the receiver's accept, rematch and decline panel and
 * counts SplitPopUpTime down on rematchTimer. ShowSplitMessagePopup counts the same SplitPopUpTime
 * down on concedeTimer for the requester. The button handlers stop the countdown, execute the
 * matching view-model command and zero the time, and ShowDeclinedPopUp counts splitTime down on
 * splitTimer and shows it on the split button. Every System.Timers.Timer callback here posts its
 * work through RunOnUiThread, because Elapsed fires on a pool thread and views may only be touched
 * on the UI thread.
 */
using System;
using System.Runtime;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Support.V4;
using MonoRummy;
using Android;
using Android.Content.Res;
using MvvmCross.Core.ViewModels;
using Android.Graphics;
using rummy;
using System.Linq;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using Android.Runtime;
using Android.Content;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Media;
using Java.Lang;
using PCLCrypto;
using MonoRummy.Global;
using Android.Text;
using Pushwoosh;
using Timer = System.Timers.Timer;
using Com.Appsflyer;
using System.Globalization;
using Java.Util;

namespace Velvolor.Android.Views.Fragments
{
    public partial class GameFragment : MvxFragment
    {
        /// <summary>
        /// Passed to ShowAlertBox. In this file OK goes with informational messages, and CONFIRM
        /// goes with the repeated top-up question, which also carries the "TOPUP" tag.
        /// </summary>
        public enum AlertType
        {
            OK,
            CONFIRM
        }

        #region"------------------------------------ANDROID EVENTS -----------------------"


        /// <summary>
        /// Requester-side countdown, which does nothing unless SplitPopUpTime is positive. Each
        /// tick shows the current value and then decrements it. For 3, the ticks show "00:03",
        /// "00:02" and "00:01", and the fourth tick sees 0, restores the rematch button, hides the
        /// timer panel, disposes the timer and clears IsSplitPopUpVisible.
        /// </summary>
        void ShowSplitMessagePopup()
        {
            if (GameFragmentViewModel.SplitPopUpTime > 0)
            {
                try
                {
                    App.Logger.WriteToFile(GlobalApp.LogTags.SPLIT.ToString(), "ShowSplitMessagepopUp" + roomName);
                    // Removes any earlier result popup so it cannot sit over the countdown panel.
                    if (rLPlayAgainHolder != null)
                    {
                        rLPlayAgainHolder.RemoveAllViews();
                        rLPlayAgainHolder.Visibility = ViewStates.Gone;
                    }
                    rematchButton.Visibility = ViewStates.Invisible;
                    string oppName = string.Empty;
                    // With exactly two seats, the seat whose player id is not the local one is the
                    // opponent. Any other seat count leaves the name empty, and the text then
                    // falls back to "Opponent".
                    if (GameFragmentViewModel.Seats != null && GameFragmentViewModel.Seats.Count == 2)
                    {
                        oppName = GameFragmentViewModel.Seats.Find(a => a._playerId != GameFragmentViewModel.MyPlayerId)._playerName;
                    }
                    llsplitTimerHolder.Visibility = ViewStates.Visible;
                    string playerName = string.IsNullOrEmpty(oppName) ? "Opponent" : oppName;
                    txtsplittimermsg.Text = "Requesting prize split and challenging " + playerName + " for rematch.";
                    txtsplittime.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
                    txtsplittimermsg.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);

                    // Stops the previous countdown before arming a new one. Without this, a
                    // repeated call would leave two timers, each decrementing SplitPopUpTime, so
                    // the count would fall two seconds per second.
                    if (concedeTimer != null)
                    {
                        concedeTimer.Enabled = false;
                        concedeTimer.Dispose();
                        concedeTimer = null;
                    }
                    txtsplittime.Text = "00:" + GameFragmentViewModel.SplitPopUpTime;
                    concedeTimer = new Timer(1000);
                    concedeTimer.Enabled = true;
                    // Elapsed runs on a thread-pool thread, so the handler does nothing but post
                    // to the UI thread, where both the label and the shared counter are changed.
                    concedeTimer.Elapsed += delegate
                    {
                        mActivity.RunOnUiThread(() =>
                        {
                            string CurrentTime;
                            if (GameFragmentViewModel.SplitPopUpTime > 0)
                            {
                                // A two-digit value is shown as it is, and otherwise a zero is
                                // prefixed, so 9 is shown as "00:09".
                                if (GameFragmentViewModel.SplitPopUpTime.ToString().Length == 2)
                                    CurrentTime = GameFragmentViewModel.SplitPopUpTime.ToString();
                                else
                                    CurrentTime = "0" + GameFragmentViewModel.SplitPopUpTime.ToString();
                                txtsplittime.Text = "00:" + CurrentTime;
                            }
                            else
                            {
                                rematchButton.Visibility = ViewStates.Visible;
                                llsplitTimerHolder.Visibility = ViewStates.Invisible;

                                if (concedeTimer != null)
                                {
                                    concedeTimer.Enabled = false;
                                    concedeTimer.Dispose();
                                    concedeTimer = null;
                                }
                                GameFragmentViewModel.IsSplitPopUpVisible = false;
                            }
                            // Runs after both branches, so the value drops below zero once the
                            // closing branch has run. The close happens on the first tick that
                            // sees zero or less, not on the tick that reaches zero.
                            GameFragmentViewModel.SplitPopUpTime--;
                        });

                    };
                    // Cleared after the timer is armed. If anything above throws, the catch skips
                    // this line and the flag stays set.
                    GameFragmentViewModel.IsShowSplitTimerPopUp = false;
                }
                catch (System.Exception ex)
                {
                    App.Logger.ReportException(ex, "GameFragment ShowSplitMessagePopUp");
                }
            }
        }

        /// <summary>
        /// Entry point that may be called off the UI thread, so everything is posted to it. The
        /// view-model fields must be set before ShowSplitOptionPopUp runs, because that method
        /// reads SplitPopUpTime to decide whether to show anything and where to start the count.
        /// </summary>
        public void ShowSplitOptionsPopUp(int popUpTimer, int splitAmout, bool requesterRematchAllowed)
        {
            mActivity.RunOnUiThread(() =>
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.SPLIT.ToString(), "ShowSplitoptionsPopUp" + roomName);

                GameFragmentViewModel.SplitAmount = splitAmout;
                GameFragmentViewModel.IsSplitTimerRunning = true;
                GameFragmentViewModel.SplitPopUpTime = popUpTimer;
                GameFragmentViewModel.RequesterRematchAllowed = requesterRematchAllowed;
                ShowSplitOptionPopUp();
            });
        }

        /// <summary>
        /// Receiver-side panel with a countdown on rematchTimer. It first stops concedeTimer, since
        /// both countdowns decrement the same SplitPopUpTime. If the time is zero or less, it only
        /// clears the holder and that timer and shows no panel.
        /// </summary>
        void ShowSplitOptionPopUp()
        {
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.SPLIT.ToString(), "ShowSplitOptionpopUp" + roomName);

                if (rLPlayAgainHolder != null)
                {
                    rLPlayAgainHolder.RemoveAllViews();
                    rLPlayAgainHolder.Visibility = ViewStates.Gone;
                }

                if (concedeTimer != null)
                {
                    concedeTimer.Enabled = false;
                    concedeTimer.Dispose();
                    concedeTimer = null;
                }
                if (GameFragmentViewModel.SplitPopUpTime > 0)
                {
                    // Marks that the split panel is being shown. Btnacceptsplit_Click clears this
                    // flag again.
                    GameFragmentViewModel.IsSplitClicked = true;
                    llsplitTimerHolder.Visibility = ViewStates.Invisible;
                    rlSplitOptions.Visibility = ViewStates.Visible;
                    rematchButton.Visibility = ViewStates.Invisible;

                    string oppName = string.Empty;
                    if (GameFragmentViewModel.Seats != null && GameFragmentViewModel.Seats.Count == 2)
                    {
                        oppName = GameFragmentViewModel.Seats.Find(a => a._playerId != GameFragmentViewModel.MyPlayerId)._playerName;
                    }

                    txtsplitopponenttime.Text = "00:" + GameFragmentViewModel.SplitPopUpTime;


                    // Disposes any running option countdown so a second request does not double
                    // the decrement rate.
                    if (rematchTimer != null)
                    {
                        rematchTimer.Enabled = false;
                        rematchTimer.Dispose();
                        rematchTimer = null;
                    }
                    if (GameFragmentViewModel.SplitPopUpTime <= 0)
                    {
                        return;
                    }
                    rematchTimer = new Timer(1000);
                    rematchTimer.Enabled = true;
                    rematchTimer.Elapsed += delegate
                    {
                        mActivity.RunOnUiThread(() =>
                        {
                            if (GameFragmentViewModel.SplitPopUpTime > 0)
                            {
                                // Same padding rule as the requester countdown, except that it
                                // compares the length as the string "2". For 12 the text is
                                // "00:12", and for 4 it is "00:04".
                                var rTime = (GameFragmentViewModel.SplitPopUpTime.ToString().Length.ToString() == "2") ? GameFragmentViewModel.SplitPopUpTime.ToString() : "0" + GameFragmentViewModel.SplitPopUpTime.ToString();

                                txtsplitopponenttime.Text = "00:" + rTime;
                            }
                            else
                            {
                                // On timeout only the local panel closes and the rematch button
                                // comes back. Unlike the decline button, this branch executes no
                                // decline command.
                                rlSplitOptions.Visibility = ViewStates.Invisible;
                                GameFragmentViewModel.IsSplitTimerRunning = false;
                                if (rematchTimer != null)
                                {
                                    rematchTimer.Enabled = false;
                                    rematchTimer.Dispose();
                                    rematchTimer = null;
                                }

                                rematchButton.Visibility = ViewStates.Visible;
                                App.Logger.WriteToFile("Decline Request", "from splitoption timer elapsed");
                            }
                            GameFragmentViewModel.SplitPopUpTime--;
                        });
                    };
                    // The rematch label comes from the string resource, while the accept and
                    // decline labels are literal text.
                    btnacceptsplit.Text = "ACCEPT";
                    btnnewoppsplit.Text = ((Context)mActivity).GetString(Resource.String.strREMATCH);
                    btnnewoppsplit.SetAllCaps(true);
                    btngotolobbysplit.Text = "DECLINE";
                    txtsplitopponentname.Text = (string.IsNullOrEmpty(oppName) ? "Opponent" : oppName) + " is requesting to split the prize.";
                }
            }
            catch (System.Exception ex)
            {
                App.Logger.ReportException(ex, "ShowSplitOptionPopUp");
            }
        }

        /// <summary>
        /// Decline handler. It stops the countdown before executing the decline command.
        /// </summary>
        void Btngotolobbysplit_Click(object sender, EventArgs e)
        {

            App.Logger.WriteToFile(GlobalApp.LogTags.SPLIT.ToString(), "BtnGoToLobbySplitClick" + roomName);

            if (rematchTimer != null)
            {
                rematchTimer.Enabled = false;
                rematchTimer.Dispose();
                rematchTimer = null;
            }
            App.Logger.WriteToFile("Decline Request", "from decline button click");

            rlSplitOptions.Visibility = ViewStates.Invisible;
            GameFragmentViewModel.SendSplitDeclineRquest.Execute(null);
            GameFragmentViewModel.IsSplitTimerRunning = false;
            // Zeroing the time means that a tick already posted to the UI thread takes the closing
            // branch instead of redrawing the countdown.
            GameFragmentViewModel.SplitPopUpTime = 0;
            rematchButton.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Rematch handler. When RequesterRematchAllowed is false it only shows an info alert, and
        /// the panel and its countdown keep running. Otherwise it executes the rematch command,
        /// closes the panel and clears the flag. Unlike decline, it leaves the rematch button's
        /// visibility as it is.
        /// </summary>
        void Btnnewoppsplit_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.SPLIT.ToString(), "BtnNeeOppsplitCLikc" + roomName);
            if (!GameFragmentViewModel.RequesterRematchAllowed)
            {
                ShowAlertBox("INFO", GameFragment.AlertType.OK, "Your opponent don't have chips balance for rematch", "", 0);
                return;
            }

            GameFragmentViewModel.SendSplitRematchRquest.Execute(null);
            if (rematchTimer != null)
            {
                rematchTimer.Enabled = false;
                rematchTimer.Dispose();
                rematchTimer = null;
            }
            rlSplitOptions.Visibility = ViewStates.Invisible;
            GameFragmentViewModel.SplitPopUpTime = 0;
            GameFragmentViewModel.RequesterRematchAllowed = false;
        }

        /// <summary>
        /// Accept handler. It stops the countdown, executes the accept command, resets the split
        /// flags and the time, and then shows the result popup.
        /// </summary>
        void Btnacceptsplit_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.SPLIT.ToString(), "BtnAcceptSplitClick" + roomName);

            if (rematchTimer != null)
            {
                rematchTimer.Enabled = false;
                rematchTimer.Dispose();
                rematchTimer = null;
            }
            GameFragmentViewModel.SendSplitAcceptRquest.Execute(null);

            rlSplitOptions.Visibility = ViewStates.Invisible;
            GameFragmentViewModel.IsSplitTimerRunning = false;

            // An empty message makes ShowSplitWinnerPopUp hide its message text, so only the
            // layout's fixed content is shown.
            string amount = string.Empty;

            GameFragmentViewModel.SplitPopUpTime = 0;
            GameFragmentViewModel.IsSplitClicked = false;
            GameFragmentViewModel.IsGameStartTimerComes = false;
            ShowSplitWinnerPopUp(amount);
            GameFragmentViewModel.RequesterRematchAllowed = false;
            App.Logger.WriteToFile("Decline Request", "from btnacceptsplit");
        }

        /// <summary>
        /// Posted to the UI thread. It shows the chip-balance alert and makes the rematch button
        /// visible again, so the player can try another action.
        /// </summary>
        public void ShowConcedeInSufficientMessage()
        {
            mActivity.RunOnUiThread(() =>
            {
                try
                {
                    App.Logger.WriteToFile(GlobalApp.LogTags.SPLIT.ToString(), "ShowConcedeInsufficientMessage" + roomName);
                    ShowAlertBox("INFO", GameFragment.AlertType.OK, "You do not have sufficient chips to concede.", "", 0);
                    rematchButton.Visibility = ViewStates.Visible;
                }
                catch (System.Exception ex)
                {
                    App.Logger.ReportException(ex, "GameFragment ShowConcedeInsufficientMessage");
                }
            });
        }

        /// <summary>
        /// Sends nothing itself; it only updates the screen. False restores the rematch button.
        /// True clears IsSplitTimerRunning and shows the result popup with the challenge-start
        /// message.
        /// </summary>
        public void SendRematchAcceptRequest(bool IsShowMsg)
        {
            mActivity.RunOnUiThread(() =>
            {
                try
                {
                    App.Logger.WriteToFile(GlobalApp.LogTags.SPLIT.ToString(), "SendRematchAcceptRequest" + roomName);

                    if (!IsShowMsg)
                    {
                        Console.WriteLine("SendRematchAcceptRequest game fragment calles " + IsShowMsg.ToString());
                        rematchButton.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        GameFragmentViewModel.IsSplitTimerRunning = false;
                        string strSplitMessage = "The challenge game will start soon...";
                        ShowSplitWinnerPopUp(strSplitMessage);
                    }
                }
                catch (System.Exception ex)
                {
                    App.Logger.ReportException(ex, "GameFragment SendRemtachAcceptRequest");
                }
            });
        }

        /// <summary>
        /// Must run on the UI thread. The callers here call it either from a click handler or
        /// inside RunOnUiThread. It clears the shared holder and inflates a fresh popup into it.
        /// The message text is hidden when msg1 is null or empty.
        /// </summary>
        void ShowSplitWinnerPopUp(string msg1, string msg2 = "")
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.SPLIT.ToString(), "ShowSplitWinnerPopUp" + roomName);
            if (rLPlayAgainHolder != null)
            {
                rLPlayAgainHolder.RemoveAllViews();
            }
            // Match-parent parameters make the popup fill the holder.
            LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            View rootView = null;
            rootView = (mActivity).LayoutInflater.Inflate(Resource.Layout.split_winner_popup_fragment, null);
            rootView.LayoutParameters = lp;

            rLPlayAgainHolder.AddView(rootView);
            rLPlayAgainHolder.Visibility = ViewStates.Visible;

            var btnClose = rootView.FindViewById<ImageView>(Resource.Id.close);

            var txtMsg2 = rootView.FindViewById<TextView>(Resource.Id.txtMsg2);
            var txtMsg1 = rootView.FindViewById<TextView>(Resource.Id.txtMsg1);

            var txtSplitMsg = rootView.FindViewById<TextView>(Resource.Id.txtSplitMesage);


            txtMsg1.SetTypeface(typefaceRobotoM, TypefaceStyle.Bold);
            txtMsg2.SetTypeface(typefaceRobotoB, TypefaceStyle.Normal);
            txtSplitMsg.SetTypeface(typefaceRobotoB, TypefaceStyle.Normal);

            if (string.IsNullOrEmpty(msg1))
                txtSplitMsg.Visibility = ViewStates.Invisible;
            else
            {
                txtSplitMsg.Visibility = ViewStates.Visible;
                txtSplitMsg.Text = msg1;
            }

            // The handler is attached to the newly inflated close view, so handlers do not pile up
            // across calls. Closing empties and collapses the holder.
            btnClose.Click += delegate
            {
                if (rLPlayAgainHolder != null)
                {
                    rLPlayAgainHolder.RemoveAllViews();
                    rLPlayAgainHolder.Visibility = ViewStates.Gone;
                }
            };
        }

        /// <summary>
        /// Handles the opponent's decline. It stops both split countdowns, zeroes SplitPopUpTime so
        /// any tick already queued closes, shows the declined notice, and starts splitTimer on
        /// splitTime. For RunningTimer 2, the ticks show "SPLIT 2" and "SPLIT 1", and the third
        /// tick disposes the timer and restores the button to "SPLIT" at full opacity and enabled.
        /// </summary>
        public void ShowDeclinedPopUp(int RunningTimer)
        {
            mActivity.RunOnUiThread(() =>
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.SPLIT.ToString(), "ShowDeclinedPopUp" + roomName);
                rematchButton.Visibility = ViewStates.Visible;
                llsplitTimerHolder.Visibility = ViewStates.Invisible;
                rlSplitOptions.Visibility = ViewStates.Invisible;
                if (rematchTimer != null)
                {
                    rematchTimer.Enabled = false;
                    rematchTimer.Dispose();
                    rematchTimer = null;
                }

                if (concedeTimer != null)
                {
                    concedeTimer.Enabled = false;
                    concedeTimer.Dispose();
                    concedeTimer = null;
                }

                // splitTime is a separate counter from SplitPopUpTime, so this cool-down and the
                // popup countdowns do not decrement each other.
                GameFragmentViewModel.splitTime = RunningTimer;
                GameFragmentViewModel.SplitPopUpTime = 0;
                string oppName = string.Empty;
                if (GameFragmentViewModel.Seats != null && GameFragmentViewModel.Seats.Count == 2)
                {
                    oppName = GameFragmentViewModel.Seats.Find(a => a._playerId != GameFragmentViewModel.MyPlayerId)._playerName;
                }

                LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                View rootView = null;
                rootView = (mActivity).LayoutInflater.Inflate(Resource.Layout.decline_rematch_fragment, null);
                rootView.LayoutParameters = lp;

                rLPlayAgainHolder.AddView(rootView);
                rLPlayAgainHolder.Visibility = ViewStates.Visible;

                // The layout holds both a success section and a decline section. This popup shows
                // only the decline one.
                var llRematchSucces = rootView.FindViewById<LinearLayout>(Resource.Id.llRematchSucces);
                var llDeclineHolder = rootView.FindViewById<LinearLayout>(Resource.Id.llDeclineHolder);
                var txtDecline = rootView.FindViewById<TextView>(Resource.Id.txtDetails);
                var btnGotit = rootView.FindViewById<Button>(Resource.Id.btngotit);

                llRematchSucces.Visibility = ViewStates.Gone;
                llDeclineHolder.Visibility = ViewStates.Visible;

                txtDecline.Text = (string.IsNullOrEmpty(oppName) ? "Opponent" : oppName) + " has declined the Split request. Game will continue.";
                btnGotit.Click += delegate
                {
                    if (rLPlayAgainHolder != null)
                    {
                        rLPlayAgainHolder.RemoveAllViews();
                        rLPlayAgainHolder.Visibility = ViewStates.Gone;
                    }
                };
                // Replaces any earlier cool-down timer so only one timer updates the button label.
                if (splitTimer != null)
                {
                    splitTimer.Enabled = false;
                    splitTimer.Dispose();
                    splitTimer = null;
                }
                splitTimer = new Timer(1000);
                splitTimer.Enabled = true;
                splitTimer.Elapsed += delegate
                {
                    mActivity.RunOnUiThread(() =>
                    {
                        if (GameFragmentViewModel.splitTime > 0)
                        {

                            // Each update of the split button is guarded with a null check on that
                            // button.
                            if (rematchSplit != null)
                            {
                                rematchSplit.Text = "SPLIT " + GameFragmentViewModel.splitTime;
                            }


                        }
                        else
                        {
                            if (splitTimer != null)
                            {
                                splitTimer.Enabled = false;
                                splitTimer.Dispose();
                                splitTimer = null;
                            }
                            if (rematchSplit != null)
                            {
                                rematchSplit.Text = "SPLIT";
                                rematchSplit.Alpha = 1.0f;
                                rematchSplit.Enabled = true;
                            }

                        }
                        // Decrements after both branches, matching the other countdowns, so the
                        // value ends at -1 after the reset tick.
                        GameFragmentViewModel.splitTime--;
                    });
                };
            });
        }
        #endregion

        #region"----------------------------------- LIFE CYCLE EVENTS ---------------------"
        /// <summary>
        /// Top-up menu action, open only to a seated player. It reads the player's chips from their
        /// seat, or uses 0 when no seat with a positive id matches. A pending top-up asks for
        /// confirmation. Chips at or above BuyInHigh block the request: with a limit of 500, 500
        /// chips are refused and 499 are sent. The menu popup is closed in every case.
        /// </summary>
        void BtnTopUp_Click(object sender, EventArgs e)
        {
			if (GameFragmentViewModel.IsMeTakeSeat)
			{
				int mychpiesonseats = 0;
				if (GameFragmentViewModel.Seats.Exists(seat => seat._playerId == GameFragmentViewModel.MyPlayerId && seat._playerId > 0))
				{
					// The cast to int drops any fractional part, so 499.9 chips compare as 499.
					mychpiesonseats = (int)GameFragmentViewModel.Seats.Find(seat => seat._playerId == GameFragmentViewModel.MyPlayerId && seat._playerId > 0)._chips;
				}
				else {
					mychpiesonseats = 0;
				}

				if (GameFragmentViewModel.TopUpRequested)
				{
					ShowAlertBox("TOP UP", AlertType.CONFIRM,
						"Requesting again for topup will cancel your previous request. Do you want to topup again?",
						"TOPUP", 0);
				}
				else if (mychpiesonseats >= GameFragmentViewModel.GameRoomData.BuyInHigh)
				{
					ShowAlertBox("INFO", AlertType.OK, "This feature cannot be used since your chips on table exceed the requested amount.", "", 0);
				}
				else
				{
					// Sets IsTopUpRequest before SendAccountRequest is called with false.
					GameFragmentViewModel.IsTopUpRequest = true;
					GameFragmentViewModel.SendAccountRequest(false);
				}
			}
			else
			{
				ShowAlertBox("TOP UP", AlertType.OK, "This feature will be available to you only after you take seat.", "", 0);
			}
            rlMenuPopUpHolder.RemoveAllViews();
            rlMenuPopUpHolder.Visibility = ViewStates.Gone;
        }
        #endregion
    }
    #region"---------------------CUSTOM CLASS -----------------"
    /// <summary>
    /// Binding converter that turns a drawable resource name into a Drawable. It looks up the id by
    /// name in the app package and then loads that resource. The try block covers only the name
    /// lookup.
    /// </summary>
    public class CustomConverter : MvvmCross.Platform.Converters.MvxValueConverter<string, global::Android.Graphics.Drawables.Drawable>
    {
        /// <summary>
        /// A static field shared by every instance. It must be assigned before any binding calls
        /// Convert, because both the lookup and the load use it.
        /// </summary>
        public static global::Android.Content.Context _context;
        protected override global::Android.Graphics.Drawables.Drawable Convert
                        (string value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int imgPlyrAvatar = 0;
            try
            {
                // GetIdentifier returns 0 when no drawable has that name.
                imgPlyrAvatar = _context.Resources.GetIdentifier(value, "drawable", _context.PackageName);
            }
            catch (System.Exception exp)
            {
                App.Logger.ReportException(exp, "GameFragment Custom Converter");
            }

            return _context.Resources.GetDrawable(imgPlyrAvatar);
        }
    }
    /// <summary>
    /// Makes the entry-fee checkboxes act as a single-choice group. On any change it unchecks every
    /// box in the activity's list, then restores the changed box to its new state and sets the
    /// matching checked or unchecked image.
    /// </summary>
    public class EntryFeeCheckedChangeListener : Java.Lang.Object, CompoundButton.IOnCheckedChangeListener
    {
        /// <summary>
        /// Held so the handler can reach the activity's checkbox list and its UI thread.
        /// </summary>
        public GameView activity;

        public EntryFeeCheckedChangeListener(GameView activity)
        {
            this.activity = activity;
        }

        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            try
            {
                activity.RunOnUiThread(() =>
                {
                    for (int i = 0; (i < activity.chkEntryChipCheckBoxes.Count); i++)
                    {
                        activity.chkEntryChipCheckBoxes[i].Checked = false;
                        buttonView.SetButtonDrawable(Resource.Drawable.rch_chk_uncheck);
                    }
                    // The loop may have just cleared this box if it is in the list, so its
                    // reported state is put back here.
                    buttonView.Checked = isChecked;
                    if (isChecked)
                    {
                        buttonView.SetButtonDrawable(Resource.Drawable.rch_chk_checked);
                    }
                    else
                    {
                        buttonView.SetButtonDrawable(Resource.Drawable.rch_chk_uncheck);
                    }
                });
            }
            catch (System.Exception ex)
            {
                App.Logger.ReportException(ex, "GameFragment EntryFeeCheckedChangeListener");
            }
        }
    }

    /// <summary>
    /// Logs media playback errors. Returning false tells MediaPlayer that the error was not
    /// handled, so the player goes on to call its completion listener if one is set.
    /// </summary>
    public class MediaPlayerErrorListner : Java.Lang.Object, MediaPlayer.IOnErrorListener
    {
        public bool OnError(MediaPlayer mp, MediaError what, int extra)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.SPLIT.ToString(), "MediaplayerError");
            return false;
        }
    }
    #endregion
}
