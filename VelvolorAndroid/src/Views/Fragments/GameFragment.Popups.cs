/*
 * Builds and tears down the game room's popups, decides whether a card counts as a value card, and
 * plays the sound and vibration for game events. Each popup is a view inflated from a layout and
 * placed in a shared holder such as alertBoxPopUpHolder, rlFullPopUpHolder, NotificationHolderTop
 * or rLPlayAgainHolder. A popup is shown with RemoveAllViews, AddView and Visible, and closed with
 * RemoveAllViews and Gone. Alert buttons read an IsFor tag captured when the alert is built and
 * pass the choice to GameFragmentViewModel commands such as exit, rematch, split, discard, declare
 * or rebuy. PlayAudio keeps a single MediaPlayer in the mediaPlayer field across calls.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using common;
using mtt;
using MonoRummy;
using MonoRummy.Converter;
using MonoRummy.Global;
using MvvmCross.Droid.Support.V4;
using static MonoRummy.Converter.SFSConverter;
using static MonoRummy.Global.GlobalApp;
using static MonoRummy.App;
using Android.Graphics;
using System.Linq.Expressions;
using Android.Media;
using Android.Support.V4.View;

namespace Velvolor.Android.Views.Fragments
{
    public partial class GameFragment : MvxFragment
    {
        /// <summary>
        /// Parses the card string with SFSConverter.stringTocard and hands the Card to the other
        /// overload. A null parse result or any exception gives false.
        /// </summary>
        public bool IsValueCard(string card)
        {
            Logger.WriteToFile(LogTags.GAME.ToString(), "CheckIsValueCard "+roomName+" card "+card);
            bool result = false;
            try
            {
                Card c = SFSConverter.stringTocard(card);

                if (c == null)
                    return result;

                if (c != null)
                {
                    result = IsValueCard(c);
                }
            }
            catch (Exception e)
            {

                // Parse errors are reported and swallowed, so the caller only ever sees false for
                // a bad string.
                Logger.ReportException(e, "GameFragment IsValueCard");
            }
            return result;
        }

        /// <summary>
        /// A card is a value card only when its suit matches the joker card's suit and its face
        /// equals the face of the joker, the nichlu card or the paplu card. The nichlu and paplu
        /// tests are skipped while those cards are null. Example: with a joker of suit value 2 and
        /// face value 5, a card with suit 2 and face 5 returns true. A card with suit 3 and face 5
        /// returns false, because the suit test fails first.
        /// </summary>
        public bool IsValueCard(Card c)
        {
            bool result = false;
            // Without a joker card no card can qualify, so this returns false before any
            // comparison.
            if (c == null || GameFragmentViewModel.JokerCard == null)
                return false;
            if (c._suit._value == GameFragmentViewModel.JokerCard._suit._value)
            {
                if (c._face._value == GameFragmentViewModel.JokerCard._face._value || (GameFragmentViewModel.NichluCard != null && c._face._value == GameFragmentViewModel.NichluCard._face._value) || (GameFragmentViewModel.PapluCard != null && c._face._value == GameFragmentViewModel.PapluCard._face._value))
                {
                    result = true;
                }
            }
            // Only the suit value is logged, whether or not the card qualified.
            Logger.WriteToFile(LogTags.GAME.ToString(), "IsValuecard with card " + roomName + " card value " + c._suit._value);
            return result;
        }

        /// <summary>
        /// Replaces whatever alertBoxPopUpHolder holds with either a one-button alert
        /// (AlertType.OK) or a two-button alert. Info becomes the title and Message the body. The
        /// buttons are wired by the IsFor tag that the delegates capture. Nothing is shown when the
        /// holder is null. seatId is read only by the GAMETYPE branch.
        /// </summary>
        public void ShowAlertBox(string Info, AlertType alertType, String Message, String IsFor = "", int seatId = 0)
        {
            Logger.WriteToFile(LogTags.GAME.ToString(), "ShowAlertBox"+roomName+ " is for "+IsFor);
            if (alertBoxPopUpHolder != null)
            {
                // Clearing first leaves only one alert in the holder at a time.
                alertBoxPopUpHolder.RemoveAllViews();
                RelativeLayout.LayoutParams lp2 = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
                View alertBoxView = null;
                if (alertType == AlertType.OK)
                {
                    alertBoxView = mActivity.LayoutInflater.Inflate(Resource.Layout.FrgRoomAlertView, null);

                    var btnOk = alertBoxView.FindViewById<Button>(Resource.Id.btnOk);

                    btnOk.SetTypeface(calibari, TypefaceStyle.Bold);
                    // OK always closes the alert. For OPPONENT it also exits the room, but only
                    // when a room to leave is recorded and IsOpponent is set.
                    btnOk.Click += delegate
                    {
                        if (alertBoxPopUpHolder != null)
                        {
                            alertBoxPopUpHolder.RemoveAllViews();
                            alertBoxPopUpHolder.Visibility = ViewStates.Gone;
                        }

                        if (!string.IsNullOrEmpty(IsFor)) {
                            if (IsFor == "OPPONENT")
                            {
                                if (!string.IsNullOrEmpty(GlobalApp.Current.RoomToLeave) && GlobalApp.Current.IsOpponent)
                                {
                                    GameFragmentViewModel.ExitRoomCommand.Execute();
                                    // Both markers are cleared after the exit, so a later OPPONENT
                                    // alert does not exit again unless they are set anew.
                                    GlobalApp.Current.RoomToLeave = string.Empty;
                                    GlobalApp.Current.IsOpponent = false;
                                }
                            }
                        }
                    };

                    // For CUTJOKER, the click handlers for the top card and the deck card are
                    // attached while the alert is being built, not when OK is pressed.
                    if (!string.IsNullOrEmpty(IsFor)) {
                        if (IsFor == "CUTJOKER") {

                            txttopcard.Click += Txttopcard_Click;
                            imgdeckCard.Click += ImgdeckCard_Click;
                        }
                    }

                }
                else
                {
                    alertBoxView = mActivity.LayoutInflater.Inflate(Resource.Layout.FrgRoomDualButtonAlertView, null);

                    var btnYes = alertBoxView.FindViewById<Button>(Resource.Id.btnYes);
                    var btnNo = alertBoxView.FindViewById<Button>(Resource.Id.btnNo);
                    btnYes.SetTypeface(calibari, TypefaceStyle.Bold);
                    btnNo.SetTypeface(calibari, TypefaceStyle.Bold);

                    // Yes acts only for CONCEDE. It sets IsRematchAccept to false before
                    // SendRematchCommand executes, then exits the room. Finally it closes the
                    // alert for any tag.
                    btnYes.Click += delegate
                    {
                        if (!string.IsNullOrEmpty(IsFor))
                        {
                            if (IsFor == "CONCEDE")
                            {
                                GameFragmentViewModel.IsRematchAccept = false;
                                GameFragmentViewModel.SendRematchCommand.Execute();
                                GameFragmentViewModel.ExitRoomCommand.Execute();
                            }
                        }
                        if (alertBoxPopUpHolder != null)
                        {
                            alertBoxPopUpHolder.RemoveAllViews();
                            alertBoxPopUpHolder.Visibility = ViewStates.Gone;
                        }
                    };

                    // In these two-button alerts, the No button carries the confirming actions for
                    // DISCARD, DECLARE, ROOMEXIT, TOPUP, GAMETYPE, ADDON and CONCEDE. With an
                    // empty IsFor it does nothing at all, which includes not closing the alert.
                    btnNo.Click += delegate
                    {
                        if (!string.IsNullOrEmpty(IsFor))
                        {
                            if (IsFor != "")
                            {
                                if (IsFor == "DISCARD")
                                {
                                    // DISCARD clears the picked card, records the selected card as
                                    // the card to discard and sets MyTurnAction to 22. It then
                                    // sends the action with the selected card's string, or with
                                    // null and a log note when nothing is selected.
                                    GameFragmentViewModel.PickedCardStr = string.Empty;
                                   
                                    GameFragmentViewModel.CardToBeDiscard = GameFragmentViewModel.SelectedCard;
                                    GameFragmentViewModel.MyTurnAction = 22;
                                    if (GameFragmentViewModel.SelectedCard != null)
                                    {
                                        GameFragmentViewModel.SendAction(GameFragmentViewModel.SelectedCard.card);
                                    } else
                                    {
                                        GameFragmentViewModel.SendAction(null, "btn action click confirm yes discard");
                                    }
                                    Logger.WriteToFile(nameof(BtnCardAction_Click), "alert DISCARD send action sent ");
                                    ClearDiscardOrGroupButton(true);
                                }
                                else if (IsFor == "DECLARE")
                                {
                                    // DECLARE acts only when a card is selected and uses action
                                    // code 23.
                                    if (GameFragmentViewModel.SelectedCard != null)
                                    {
                                        GameFragmentViewModel.MyTurnAction = 23;
                                        if (GameFragmentViewModel.SelectedCard != null)
                                        {
                                            GameFragmentViewModel.SendAction(GameFragmentViewModel.SelectedCard.card);
                                        } else
                                        {
                                            GameFragmentViewModel.SendAction(null, "btn action click declare");
                                        }
                                        // Unlike the DISCARD branch, CardToBeDiscard is assigned
                                        // here only after the action has been sent.
                                        GameFragmentViewModel.CardToBeDiscard = GameFragmentViewModel.SelectedCard;
                                        ClearDiscardOrGroupButton(true);
                                        Logger.WriteToFile(nameof(BtnAction_Click), "alert DECLARE send action sent ");
                                    }
                                }
                                else if (IsFor == "ROOMEXIT")
                                {
                                    // ROOMEXIT leaves the room first and then requests the
                                    // joined-user list.
                                    GameFragmentViewModel.ExitRoomCommand.Execute();
                                    GameFragmentViewModel.SendUserJoinedListRequest.Execute();
                                }
                                else if (IsFor == "TOPUP")
                                {
                                    // TOPUP sets IsTopUpRequest, and GAMETYPE sets IsSeatClicked
                                    // and stores seatId as TakeSeatId. Both set their flags before
                                    // calling SendAccountRequest(false).
                                    GameFragmentViewModel.IsTopUpRequest = true;
                                    GameFragmentViewModel.SendAccountRequest(false);
                                }
                                else if (IsFor == "GAMETYPE")
                                {
                                    GameFragmentViewModel.IsSeatClicked = true;
                                    GameFragmentViewModel.TakeSeatId = seatId;
                                    GameFragmentViewModel.SendAccountRequest(false);
                                }
                                else if (IsFor == "ADDON")
                                {
                                    // ADDON builds a rebuy request with GetRequest(true, false,
                                    // -1) and sends it only when it is not null. The rebuy popup
                                    // is closed in either case.
                                    RebuyPreRequest request = GetRequest(true, false, -1);
                                    if(request != null)
                                    {
                                        GameFragmentViewModel.SendRebuyRequest.Execute(request);
                                    }                                   
                                    RLRebuyPopUpHolder.RemoveAllViews();
                                    RLRebuyPopUpHolder.Visibility = ViewStates.Gone;
                                }
                                else if(IsFor == "CONCEDE")
                                {
                                    // CONCEDE on this button accepts the rematch, the reverse of
                                    // the Yes button, and does not exit the room.
                                    GameFragmentViewModel.IsRematchAccept = true;
                                    GameFragmentViewModel.SendRematchCommand.Execute();
                                }
                                // The alert closes after the action for every non-empty IsFor,
                                // including tags that matched none of the branches above.
                                if (alertBoxPopUpHolder != null)
                                {
                                    alertBoxPopUpHolder.RemoveAllViews();
                                    alertBoxPopUpHolder.Visibility = ViewStates.Gone;
                                }
                            }
                        }
                    };
                }

                // Both layouts use the same title and message view ids, so this part serves either
                // branch.
                var alertBoxTitle = alertBoxView.FindViewById<TextView>(Resource.Id.txtAlertTitle);
                var alertBoxMessage = alertBoxView.FindViewById<TextView>(Resource.Id.txtAlertMessage);

                alertBoxTitle.Text = Info;
                alertBoxMessage.Text = Message;

                alertBoxTitle.SetTypeface(calibari, TypefaceStyle.Normal);
                alertBoxMessage.SetTypeface(calibari, TypefaceStyle.Normal);

                alertBoxView.LayoutParameters = lp2;

                alertBoxPopUpHolder.AddView(alertBoxView);
                alertBoxPopUpHolder.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Closes the alert holder using the same steps as the OK delegate, but without the IsFor
        /// handling.
        /// </summary>
        void btnOk_Click(object sender, EventArgs e)
        {
            if (alertBoxPopUpHolder != null)
            {
                alertBoxPopUpHolder.RemoveAllViews();
                alertBoxPopUpHolder.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Shows a full-screen Reconnecting overlay in rlFullPopUpHolder and dismisses any open
        /// alert, so the two never show together. It returns early when there is no activity,
        /// because inflation needs that activity's LayoutInflater.
        /// </summary>
        public void ShowReconnectionPopup()
        {
            Logger.WriteToFile(LogTags.GAME.ToString(), "ShowReconnectionPopUp" + roomName);
            if (mActivity == null)
                return;
            
            RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
            View reconnectionView = null;
            reconnectionView = mActivity.LayoutInflater.Inflate(Resource.Layout.FrgRoomReconnectionView, null);
            reconnectionView.FindViewById<TextView>(Resource.Id.txtAlertMessage).Text = "Reconnecting...";
            reconnectionView.FindViewById<TextView>(Resource.Id.txtAlertMessage).SetTypeface(calibari, TypefaceStyle.Bold);
            reconnectionView.LayoutParameters = lp;
            if (rlFullPopUpHolder != null)
            {
                rlFullPopUpHolder.RemoveAllViews();
                rlFullPopUpHolder.AddView(reconnectionView);
                rlFullPopUpHolder.Visibility = ViewStates.Visible;
            }
            if (alertBoxPopUpHolder != null)
            {
                alertBoxPopUpHolder.RemoveAllViews();
                alertBoxPopUpHolder.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Clears and hides rlFullPopUpHolder, undoing ShowReconnectionPopup. The alert holder is
        /// left as it is.
        /// </summary>
        public void HideReconnectionPopup()
        {
            Logger.WriteToFile(LogTags.GAME.ToString(), "HideReconnectionPopUp"+ roomName);
            rlFullPopUpHolder.RemoveAllViews();
            rlFullPopUpHolder.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Closes the buy-in popup only if it is visible. BuyInTimer is disposed and set to null
        /// either way, so the timer is dropped even when the popup was already hidden.
        /// </summary>
        private void ClearBuyinPopUp()
        {
            Logger.WriteToFile(LogTags.GAME.ToString(), "ClearBuyinPopUp"+roomName);
            if (RLBuyInPopUpHolder != null && RLBuyInPopUpHolder.Visibility == ViewStates.Visible)
            {
                RLBuyInPopUpHolder.RemoveAllViews();
                RLBuyInPopUpHolder.Visibility = ViewStates.Gone;
               
            }
            if (BuyInTimer != null)
            {
                BuyInTimer.Dispose();
                BuyInTimer = null;
            }

        }

        /// <summary>
        /// Replaces the top notification bar with a new notification that shows the given title.
        /// The work runs through RunOnUiThread, so callers on other threads may use this method.
        /// </summary>
        public void ShowNotification(string title)
        {
            mActivity.RunOnUiThread(() =>
            {
                LinearLayout.LayoutParams lp2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                View notificationView = mActivity.LayoutInflater.Inflate(Resource.Layout.FrgRoomNotification, null);
                notificationView.LayoutParameters = lp2;
                var txtNf = notificationView.FindViewById<TextView>(Resource.Id.txtNf);
                txtNf.SetTypeface(calibari, TypefaceStyle.Bold);

                // The close icon hides the bar through imgCloseNotification_Click.
                notificationView.FindViewById<ImageView>(Resource.Id.imgCloseNotification).Click += imgCloseNotification_Click;

                var txtnotification = notificationView.FindViewById<TextView>(Resource.Id.txtnotifcation);
                txtnotification.Text = title;
                txtnotification.SetTypeface(calibari, TypefaceStyle.Bold);

                NotificationHolderTop.RemoveAllViews();
                NotificationHolderTop.AddView(notificationView);
                NotificationHolderTop.Visibility = ViewStates.Visible;
            });

        }

        void imgCloseNotification_Click(object sender, EventArgs e)
        {
            if (NotificationHolderTop != null)
            {
                NotificationHolderTop.RemoveAllViews();
                NotificationHolderTop.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Checks whether the top activity of the first running task belongs to another package.
        /// The result is stored in GlobalApp.Current.IsAppInBackground as well as returned. When no
        /// task comes back, the app counts as in the foreground.
        /// </summary>
        bool IsApplicationInBackground(Context context)
        {
            var activityManager = (ActivityManager)context.GetSystemService(Context.ActivityService);
            IList<ActivityManager.RunningTaskInfo> tasks = activityManager.GetRunningTasks(1);
            if (tasks.Count > 0)
            {
                if (!tasks[0].TopActivity.PackageName.Equals(context.PackageName))
                {
                    GlobalApp.Current.IsAppInBackground = true;
                    return true;
                }
            }
            GlobalApp.Current.IsAppInBackground = false;
            return false;
        }

        /// <summary>
        /// Vibrates and plays the sound for a game event. It stays silent in the lobby view, and
        /// also while GameApplication reports the app in the background, provided an activity
        /// exists. Vibration lasts 500 ms and happens only on the user's turn with vibrate mode on.
        /// It does not depend on the mute setting.
        /// </summary>
        void PlayAudio(string action) {

            try
            {
                Logger.WriteToFile(LogTags.GAME.ToString(), "playAudio"+roomName+" action "+action);
                if (GlobalApp.Current.IsLobbyView)
                {
                    return;
                }
                if (mActivity != null)
                {
                    if (GameApplication.Current.IsAppInBackground)
                    {
                       
                        return;
                    }
                }
                if (GlobalApp.Current._userPrefrences != null)
                {
                    if (GlobalApp.Current._userPrefrences.vibrateMode)
                    {
                        if (vibrator != null) {
                            if (GameFragmentViewModel.IsMyTurn)
                            {
                                vibrator.Vibrate(500);
                            }
                           
                        }
                    }
                }
             
                // Missing preferences count as not muted.
                bool mute = GlobalApp.Current._userPrefrences != null ? GlobalApp.Current._userPrefrences.soundMute : false;

                // An empty action plays nothing, but the vibration above has already happened by
                // this point.
                if (string.IsNullOrEmpty(action)) {
                    return;
                }

                if (mute == false && mActivity != null) {

                    // The first call only creates a player and plays nothing. Sounds are chosen
                    // and started on later calls, through the else branch.
                    if (mediaPlayer == null)
                    {
                        mediaPlayer = new MediaPlayer();
                    }
                    else
                    {
                        // The old player is reset, then replaced by the one MediaPlayer.Create
                        // returns for the action and released. The error listener stays on the
                        // old player.
                        mediaPlayer.SetOnErrorListener(new MediaPlayerErrorListner());
                        mediaPlayer.Reset();
                        var oldPlayer = mediaPlayer;

                        // Each known action creates a new player loaded with its raw resource.
                        // USERACTION reuses the discard card sound.
                        switch (action)
                        {
                            case "GAMESTART": // GAME START

                                mediaPlayer = MediaPlayer.Create(mActivity, Resource.Raw.gameStart);

                                break;
                             case "STARTED":

                                mediaPlayer = MediaPlayer.Create(mActivity, Resource.Raw.startedwarning);

                                break;
                           
                            case "HANDCARD": // HAND CARD

                                mediaPlayer = MediaPlayer.Create(mActivity, Resource.Raw.handcard);

                                break;

                            case "CUTJOKER": // CUT JOKER

                                mediaPlayer = MediaPlayer.Create(mActivity, Resource.Raw.cutjoker);

                            break;

                            case "DISCARDCARD": // DISCARD CARD

                                mediaPlayer = MediaPlayer.Create(mActivity, Resource.Raw.discardcard);

                                break;

                            case "USERTURN": // USER TURN

                                mediaPlayer = MediaPlayer.Create(mActivity, Resource.Raw.userturn);

                                break;
                            case "SWITCHTURN":

                                mediaPlayer = MediaPlayer.Create(mActivity, Resource.Raw.switchTurn);

                                break;

                            case "USERACTION": // USER ACTION DRAW CARD OR DISCARD

                                mediaPlayer = MediaPlayer.Create(mActivity, Resource.Raw.discardcard);

                                break;

                            case "WINNER": // WINNER

                                mediaPlayer = MediaPlayer.Create(mActivity, Resource.Raw.winner);

                                break;

                            // An unknown action keeps the reset old player as the current one and
                            // calls Stop on it.
                            default:

                                mediaPlayer.Stop();

                                break;
                        }

                        // The old player is released only when a new one has replaced it, so the
                        // player about to start is never the one released.
                        if (!ReferenceEquals(oldPlayer, mediaPlayer)) oldPlayer.Release();

                        mediaPlayer.Start();

                    }


                }
            }
            catch (Exception ex)
            {
                // Any failure, including one in Create or Start, drops the player. Stop is tried
                // and its IllegalStateException is ignored. The player is then released and set to
                // null, so the next call builds a new one.
                Logger.ReportException(ex, nameof(GameFragment)+ " mediaPlayer");
                if (mediaPlayer != null)
                {
                    try { mediaPlayer.Stop(); } catch (Java.Lang.IllegalStateException) { }
                    mediaPlayer.Release();
                    mediaPlayer = null;
                }
            }
        }

        /// <summary>
        /// Shows the insufficient-balance dialog in alertBoxPopUpHolder on the UI thread. Practice
        /// tables offer CLAIM CHIPS, which goes to the lobby and opens the account screen. Other
        /// chip types offer BUY CHIPS, which goes to the lobby and opens the cashier. Every button
        /// closes the popup after running its commands.
        /// </summary>
        public void ShowBankingPopup(string chiptype)
        {
            mActivity.RunOnUiThread(() => 
            {
                if (alertBoxPopUpHolder != null)
                {
                    Logger.WriteToFile(LogTags.GAME.ToString(), "ShowbankingPopUp"+roomName);
                    RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
                    View inSufficientFundAlert = null;
                    inSufficientFundAlert = mActivity.LayoutInflater.Inflate(Resource.Layout.FrgRoomDualButtonAlertView, null);
                    inSufficientFundAlert.LayoutParameters = lp;
                    // The title's background resource is cleared and its text colour set to black,
                    // which styles this dialog differently from the generic two-button alert.
                    inSufficientFundAlert.FindViewById<TextView>(Resource.Id.txtAlertTitle).SetBackgroundResource(0);
                    inSufficientFundAlert.FindViewById<TextView>(Resource.Id.txtAlertTitle).Text = "SORRY!";
                    inSufficientFundAlert.FindViewById<TextView>(Resource.Id.txtAlertTitle).SetTextColor(Color.Black);
                    Button btnNoThanks = inSufficientFundAlert.FindViewById<Button>(Resource.Id.btnNo);
                    btnNoThanks.SetBackgroundResource(Resource.Drawable.ButtonBgRound);
                    Button btnBuyChips = inSufficientFundAlert.FindViewById<Button>(Resource.Id.btnYes);

                    inSufficientFundAlert.FindViewById<TextView>(Resource.Id.txtAlertTitle).SetTypeface(calibari, TypefaceStyle.Bold);
                    inSufficientFundAlert.FindViewById<TextView>(Resource.Id.txtAlertMessage).SetTypeface(calibari, TypefaceStyle.Normal);

                    if (GameFragmentViewModel.GameRoomData.ChipType.ToUpper() == "PRACTICE")
                    {
                        inSufficientFundAlert.FindViewById<TextView>(Resource.Id.txtAlertMessage).Text = "Your balance is not enough to play on this table. Claim chips to continue playing.";
                        btnNoThanks.Text = "CANCEL";
                        btnNoThanks.Click += delegate
                        {
                            ClearPopup();
                        };

                        btnBuyChips.Text = "CLAIM CHIPS";
                        btnBuyChips.Click += delegate
                        {
                            GameFragmentViewModel.GoToLobby.Execute();
                            GameFragmentViewModel.ShowAccountFromGameArea.Execute();
                            ClearPopup();
                        };
                    }
                    else
                    {
                        inSufficientFundAlert.FindViewById<TextView>(Resource.Id.txtAlertMessage).Text = "Your balance is not enough to play on this table. Buy Real Chips to continue playing.";
                        btnNoThanks.Text = "NO THANKS";
                        btnNoThanks.Click += delegate
                        {
                            ClearPopup();
                        };

                        btnBuyChips.Text = "BUY CHIPS";
                        btnBuyChips.Click += delegate
                        {
                            GameFragmentViewModel.GoToLobby.Execute();
                            GameFragmentViewModel.ShowCashierFromGameArea.Execute();
                            ClearPopup();
                        };
                    }

                    btnNoThanks.SetTypeface(calibari, TypefaceStyle.Normal);
                    btnBuyChips.SetTypeface(calibari, TypefaceStyle.Normal);

                    alertBoxPopUpHolder.RemoveAllViews();
                    alertBoxPopUpHolder.AddView(inSufficientFundAlert);
                    alertBoxPopUpHolder.Visibility = ViewStates.Visible;

                    // For deals and best-of-three games, a pending concede flag makes the rematch
                    // button visible again. The flag is then cleared, so this happens once per
                    // concede.
                    if (GameFragmentViewModel.GameType.ToUpper() == "DEALSRUMMY" || GameFragmentViewModel.GameType.ToUpper() == "BESTOFTHREE")
                    {
                        if (GameFragmentViewModel.IsForConcede)
                        {
                            rematchButton.Visibility = ViewStates.Visible;
                            GameFragmentViewModel.IsForConcede = false;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Asks the user to confirm joining the room described by GameRoomData. The view with id
        /// btnNo is labelled YES and sends SendJoinRoomRequest(false). The view with id btnYes is
        /// labelled NO and only closes the dialog.
        /// </summary>
        public void ShowRoomJoinConfirmPopup()
        {
            mActivity.RunOnUiThread(() =>
            {
                if (alertBoxPopUpHolder != null)
                {
                    Logger.WriteToFile(LogTags.GAME.ToString(), "ShowRoomJoinConfirmPopUp"+roomName);
                    RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
                    View inSufficientFundAlert = null;
                    inSufficientFundAlert = mActivity.LayoutInflater.Inflate(Resource.Layout.FrgRoomDualButtonAlertView, null);
                    inSufficientFundAlert.LayoutParameters = lp;
                    inSufficientFundAlert.FindViewById<TextView>(Resource.Id.txtAlertTitle).Text = "Confirm";
                    Button btnYes = inSufficientFundAlert.FindViewById<Button>(Resource.Id.btnNo);

                    inSufficientFundAlert.FindViewById<TextView>(Resource.Id.txtAlertTitle).SetTypeface(calibari, TypefaceStyle.Bold);
                    btnYes.Text = "YES";
                    btnYes.Click += delegate
                    {
                        GameFragmentViewModel.SendJoinRoomRequest(false);
                        ClearPopup();
                    };

                    Button btnNo = inSufficientFundAlert.FindViewById<Button>(Resource.Id.btnYes);
                    btnNo.Text = "NO";
                    btnNo.Click += delegate
                    {
                        ClearPopup();
                    };

                    // FREEROLL and DUMMY chip types, matched in any case, are shown as Practice.
                    // Other chip types are shown as stored.
                    String chipType = string.Empty;
                    if(GameFragmentViewModel.GameRoomData.ChipType.ToUpperInvariant() == "FREEROLL" || GameFragmentViewModel.GameRoomData.ChipType.ToUpperInvariant() == "DUMMY")
                    {
                        chipType = "Practice";
                    }
                    else
                    {
                        chipType = GameFragmentViewModel.GameRoomData.ChipType;
                    }
                    String betType = string.Empty;
                    String gameType = String.Empty;
                    String buyInType = string.Empty;
                    // For 101, 201, DEALSRUMMY and BESTOFTHREE, the table is described by BuyInLow
                    // as a buy-in. Any other game type is described by Multiplier as a bet. Only
                    // 101 and 201 get a Pool suffix.
                    if (GameFragmentViewModel.GameRoomData.GameType.Trim().ToUpper() == "101" || GameFragmentViewModel.GameRoomData.GameType.Trim().ToUpper() == "201"
                        || GameFragmentViewModel.GameRoomData.GameType.Trim().ToUpper() == "DEALSRUMMY" || GameFragmentViewModel.GameRoomData.GameType.ToUpper() == "BESTOFTHREE")
                    {
                        if(GameFragmentViewModel.GameRoomData.GameType.Trim().ToUpper() == "101" || GameFragmentViewModel.GameRoomData.GameType.Trim().ToUpper() == "201")
                        {
                            gameType = GameFragmentViewModel.GameRoomData.GameType +" Pool";
                        }
                        else
                        {
                            gameType = GameFragmentViewModel.GameRoomData.GameType;
                        }                           
                        buyInType = GameFragmentViewModel.GameRoomData.BuyInLow + " chips Buyin Table ?";
                    }
                    else
                    {
                        gameType = GameFragmentViewModel.GameRoomData.GameType;
                        buyInType = GameFragmentViewModel.GameRoomData.Multiplier.ToString()+" Bet Table ?";
                    }

                   
                    // Example: chip type FREEROLL, game type 101, 6 players and BuyInLow 80 give
                    // "Do you want to join PRACTICE Chip | 101 Pool | 6 Players | 80 chips Buyin
                    // Table ?".
                    inSufficientFundAlert.FindViewById<TextView>(Resource.Id.txtAlertMessage).Text = string.Format("Do you want to join {0} Chip | {1} | {2} Players | {3}",chipType.ToUpperInvariant(), gameType, GameFragmentViewModel.GameRoomData.Players, buyInType);
                    inSufficientFundAlert.FindViewById<TextView>(Resource.Id.txtAlertMessage).SetTypeface(calibari, TypefaceStyle.Normal);


                    btnNo.SetTypeface(calibari, TypefaceStyle.Normal);
                    btnYes.SetTypeface(calibari, TypefaceStyle.Normal);

                    alertBoxPopUpHolder.RemoveAllViews();
                    alertBoxPopUpHolder.AddView(inSufficientFundAlert);
                    alertBoxPopUpHolder.Visibility = ViewStates.Visible;

                }
            });
        }

        /// <summary>
        /// This is the shared close step for the banking and join dialogs. It leaves the holder
        /// empty and gone.
        /// </summary>
        private void ClearPopup()
        {
            if(alertBoxPopUpHolder != null)
            {
                alertBoxPopUpHolder.RemoveAllViews();
                alertBoxPopUpHolder.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Shows the maximum-rooms message as an OK alert. Both branches have the same effect,
        /// because IsFor defaults to an empty string. An OPPONENT tag makes OK exit the recorded
        /// room.
        /// </summary>
        public void ShowMaxRoomJoinedPopup(String isFor = "")
        {
            Logger.WriteToFile(LogTags.GAME.ToString(), "ShowMaxRoomJoinPopUp"+roomName);
            if (string.IsNullOrEmpty(isFor))
            {
                ShowAlertBox("Alert", AlertType.OK, "You have already joined maximum allowed rooms. Leave other rooms and try again.");
            }
            else
            {
                ShowAlertBox("Alert", AlertType.OK, "You have already joined maximum allowed rooms. Leave other rooms and try again.", isFor);
            }
        }

        /// <summary>
        /// Opens the split and exit panel for the rematch.
        /// </summary>
        void rematchButton_Click(object sender, EventArgs e)
        {
            Logger.WriteToFile(LogTags.GAME.ToString(), "rematchButtonClick"+roomName);
            ShowConcedeSplitPopUp();
        }

        /// <summary>
        /// Builds the rematch panel in rLPlayAgainHolder. IsRematchPopUpVisible is set to true here
        /// and back to false by close, split or exit. The split button is kept in the rematchSplit
        /// field rather than in a local variable.
        /// </summary>
        private void ShowConcedeSplitPopUp()
        {
            Logger.WriteToFile(LogTags.GAME.ToString(), "ShowConcedeSplitPopUp"+roomName);
            if (rLPlayAgainHolder != null)
            {
                rLPlayAgainHolder.RemoveAllViews();
            }

            RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
            View rematchView = null;
            rematchView = mActivity.LayoutInflater.Inflate(Resource.Layout.FrgRoomRematchView, null);
            rematchView.LayoutParameters = lp;

            rLPlayAgainHolder.RemoveAllViews();
            rLPlayAgainHolder.AddView(rematchView);
            TextView txtPlayAgain = rematchView.FindViewById<TextView>(Resource.Id.txtPlayAgain);
            ImageView imgClosePlayAgainPanel = rematchView.FindViewById<ImageView>(Resource.Id.imgClosePlayAgainPanel);
            rematchSplit =  rematchView.FindViewById<Button>(Resource.Id.btnRematchAccept);
            Button btnExit =  rematchView.FindViewById<Button>(Resource.Id.btnRematchExit);
            txtPlayAgain.SetTypeface(typefaceRobotoR, TypefaceStyle.Normal);
            rematchSplit.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            btnExit.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);

            rLPlayAgainHolder.Visibility = ViewStates.Visible;
            // Example: a splitTime of 12 shows SPLIT 12 at 0.6 alpha with the button disabled. At
            // 0 the button reads SPLIT and is enabled. The text is set only once, when the panel
            // is built.
            if (GameFragmentViewModel.splitTime > 0) {
                rematchSplit.Text = "SPLIT " + GameFragmentViewModel.splitTime;
                rematchSplit.Alpha = 0.6f;
                rematchSplit.Enabled = false;
            } else {
                rematchSplit.Text = "SPLIT";
                rematchSplit.Alpha = 1f;
                rematchSplit.Enabled = true;
            }

            // The close icon hides and empties the panel and clears the visible flag without
            // sending anything.
            imgClosePlayAgainPanel.Click += delegate
            {
                if (rLPlayAgainHolder != null)
                {
                    rLPlayAgainHolder.Visibility = ViewStates.Gone;
                    rLPlayAgainHolder.RemoveAllViews();
                }
                GameFragmentViewModel.IsRematchPopUpVisible = false;
            };

            // Split clears the visible flag, sends the split request, marks IsSplitClicked and
            // then closes the panel.
            rematchSplit.Click += delegate
            {
                GameFragmentViewModel.IsRematchPopUpVisible = false;
                GameFragmentViewModel.SendSplitRquest.Execute();
                GameFragmentViewModel.IsSplitClicked = true;
                if (rLPlayAgainHolder != null)
                {
                    rLPlayAgainHolder.Visibility = ViewStates.Gone;
                    rLPlayAgainHolder.RemoveAllViews();
                }
            };

            // Exit does not close the panel itself. It opens the concede confirmation and clears
            // the visible flag.
            btnExit.Click += delegate
            {
                ShowConcedeConfirmation();
                GameFragmentViewModel.IsRematchPopUpVisible = false;
            };
            GameFragmentViewModel.IsRematchPopUpVisible = true;
        }
    }
}
