/*
 * Builds and handles two overlay popups for the game screen: the in-game menu and the
 * buy-in/top-up form. OnMenuPopUp toggles the menu, whose top-up button can set IsTopUpRequest and
 * send an account request. ShowBuyInPopUp reads that same flag to decide whether to lay out a
 * top-up form or a 30-second buy-in form. The shared txtChips field carries the chosen amount as
 * "₹ <number>". AmountSlider_ProgressChanged writes that text, and the Done handler parses it
 * back, so the label format and the parsing must stay in step.
 */
using System;
using System.Timers;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using MonoRummy;
using MonoRummy.Global;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using Newtonsoft.Json;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using Console = System.Console;
using Fragment = Android.Support.V4.App.Fragment;
using HockeyApp;
using Type = System.Type;
using System.Linq.Expressions;
using MonoRummy.Messenger;

namespace Velvolor.Android.Views.Fragments
{
    public partial class GameFragment : MvxFragment
    {
        /// <summary>
        /// Works as a toggle: when the holder is hidden it inflates a fresh menu and shows it,
        /// otherwise it empties and hides the holder. Nothing happens if rlMenuPopUpHolder is null.
        /// </summary>
        public void OnMenuPopUp(ShowMenuPopUp obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "NMenuPopUp" + roomName);
            if (rlMenuPopUpHolder != null)
            {
                if (rlMenuPopUpHolder.Visibility != ViewStates.Visible)
                {
                    LinearLayout.LayoutParams layout = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                    View popupSource = mActivity.LayoutInflater.Inflate(Resource.Layout.menu_pop_up, null);
                    // Clears any views left in the holder so the new menu is its only child.
                    rlMenuPopUpHolder.RemoveAllViews();

                    Button btnShowGame = (Button)popupSource.FindViewById(Resource.Id.btnshowgame);
                    Button btnGetTopUp = (Button)popupSource.FindViewById(Resource.Id.btnGetTopUp);

                    Button btnPointsInfo = (Button)popupSource.FindViewById(Resource.Id.btnpointsinfo);
                    Button btnLevelInfo = (Button)popupSource.FindViewById(Resource.Id.btnlevelinfo);

                    // Removing each handler before adding it keeps one subscription per button.
                    // The info buttons only log and forward to ShowPointsInfo or ShowLevelInfo.
                    btnPointsInfo.Click -= BtnPointInfo_Click;
                    btnLevelInfo.Click -= BtnLevelInfo_Click;
                    btnPointsInfo.Click += BtnPointInfo_Click;
                    btnLevelInfo.Click += BtnLevelInfo_Click;

                    btnShowGame.SetTypeface(calibari, TypefaceStyle.Bold);
                    btnGetTopUp.SetTypeface(calibari, TypefaceStyle.Bold);
                    btnPointsInfo.SetTypeface(calibari, TypefaceStyle.Bold);
                    btnLevelInfo.SetTypeface(calibari, TypefaceStyle.Bold);

                    // In tourneys top-up is hidden and the info buttons follow the format:
                    // TIME_BASED shows points info, HANDS_BASED shows level info. With any other
                    // format, both buttons keep their layout defaults.
                    if (GameFragmentViewModel.GameType.Trim().ToUpper() == "TOURNEY")
                    {
                        btnGetTopUp.Visibility = ViewStates.Gone;
                        if (GameFragmentViewModel.TourneyFormat == "TIME_BASED")
                        {
                            btnPointsInfo.Visibility = ViewStates.Visible;
                            btnLevelInfo.Visibility = ViewStates.Gone;
                        }
                        else if (GameFragmentViewModel.TourneyFormat == "HANDS_BASED")
                        {
                            btnPointsInfo.Visibility = ViewStates.Gone;
                            btnLevelInfo.Visibility = ViewStates.Visible;
                        }
                    }

                    //Bind For ShowGame Button

                    var set = this.CreateBindingSet<GameFragment, GameFragmentViewModel>();
                    // The Show Game button goes through an MvvmCross binding to the ShowGameInfo
                    // command. The binding takes effect only when set.Apply() runs further down.
                    set.Bind(btnShowGame).For("Click").To(vm => vm.ShowGameInfo);

                    // Only POINTS games get a working top-up button; every other game type gets
                    // the disabled background and Enabled false. Unlike the tourney check above,
                    // this comparison does not trim GameType.
                    if (GameFragmentViewModel.GameType.ToUpper() == "POINTS")
                    {
                        btnGetTopUp.SetBackgroundResource(Resource.Drawable.popup_item);
                        btnGetTopUp.Enabled = true;
                        // The handler is attached to a newly inflated button, so each menu
                        // instance has one top-up handler. Every branch ends by closing the menu.
                        btnGetTopUp.Click += (a, b) =>
                            {
                                if (GameFragmentViewModel.IsMeTakeSeat)
                                {
                                    int mySeatAmount = 0;
                                    // A seat counts as mine only if its _playerId matches
                                    // MyPlayerId and is above zero, so an id of 0 or less never
                                    // matches an empty seat. With no match the seat amount stays
                                    // 0.
                                    if (GameFragmentViewModel.Seats.Exists(d => d._playerId == GameFragmentViewModel.MyPlayerId && d._playerId > 0))
                                    {
                                        mySeatAmount = (int)GameFragmentViewModel.Seats.Find(e => e._playerId == GameFragmentViewModel.MyPlayerId && e._playerId > 0)._chips;
                                    }
                                    else
                                    { mySeatAmount = 0; }
                                    // An earlier pending top-up gets a confirmation tagged "TOPUP"
                                    // instead of a new request.
                                    if (GameFragmentViewModel.TopUpRequested)
                                    {
                                        ShowAlertBox("TOP UP", AlertType.CONFIRM, "Requesting again for topup will cancel your previous request. Do you want to topup again?", "TOPUP", 0);
                                    }
                                    else
                                    {
                                        // When the chips on the seat already reach BuyInHigh there
                                        // is no room left to top up. For example, 1000 on a seat
                                        // with BuyInHigh 1000 gets the info alert.
                                        if (mySeatAmount >= GameFragmentViewModel.GameRoomData.BuyInHigh)
                                        {
                                            ShowAlertBox("INFO", AlertType.OK, "This feature cannot be used since your chips on table exceed the requested amount.", "", 0);
                                        }
                                        else
                                        {
                                            // The flag must be set before the request, because
                                            // ShowBuyInPopUp reads IsTopUpRequest to build the
                                            // top-up version of the form.
                                            GameFragmentViewModel.IsTopUpRequest = true;
                                            GameFragmentViewModel.SendAccountRequest(false);
                                        }
                                    }
                                }
                                else
                                {
                                    // A player who has not taken a seat gets this alert, and no
                                    // request is sent.
                                    ShowAlertBox("TOP UP", AlertType.OK, "This feature will be available to you only after you take seat.", "", 0);
                                }
                                rlMenuPopUpHolder.RemoveAllViews();
                                rlMenuPopUpHolder.Visibility = ViewStates.Gone;
                            };
                    }
                    else
                    {
                        btnGetTopUp.SetBackgroundResource(Resource.Drawable.popup_disabled);
                        btnGetTopUp.Enabled = false;
                    }

                    // Applies the ShowGameInfo binding after the top-up branch so the binding set
                    // is committed once, with the menu fully configured.
                    set.Apply();
                    if (popupSource != null)
                    {
                        popupSource.LayoutParameters = layout;
                        rlMenuPopUpHolder.AddView(popupSource);
                        //Make layout visible
                        rlMenuPopUpHolder.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    //Remove Lauout
                    rlMenuPopUpHolder.RemoveAllViews();
                    // Second call while the menu is showing: close it.
                    rlMenuPopUpHolder.Visibility = ViewStates.Gone;
                }
            }
        }
        private void BtnLevelInfo_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "BtnLevelINfo" + roomName);
            ShowLevelInfo();
        }

        private void BtnPointInfo_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "BtnPointsInfo" + roomName);
            ShowPointsInfo();
        }

        /// <summary>
        /// The whole body is posted to the UI thread because it creates and attaches views. Any
        /// exception is reported and the popup simply does not appear.
        /// </summary>
        public void ShowBuyInPopUp(ShowBuyInPopUp obj)
        {
            mActivity.RunOnUiThread(() =>
            {
                try
                {
                    App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ShowBuyInpopUp" + roomName);
                    // Finds the chips on my seat by the same player-id rule as the menu. The value
                    // feeds the top-up slider range, the first label and the Done validation.
                    int mySeatAmount = 0;
                    if (GameFragmentViewModel.Seats.Exists(a => a._playerId == GameFragmentViewModel.MyPlayerId && a._playerId > 0))
                    {
                        mySeatAmount = (int)GameFragmentViewModel.Seats.Find(a => a._playerId == GameFragmentViewModel.MyPlayerId && a._playerId > 0)._chips;
                    }
                    else
                    { mySeatAmount = 0; }
                    LinearLayout.LayoutParams layout = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                    View popupSource = mActivity.LayoutInflater.Inflate(Resource.Layout.buyinpopup, null);
                    Button txtDone = popupSource.FindViewById<Button>(Resource.Id.btnbuyinok);
                    Button txtCancel = popupSource.FindViewById<Button>(Resource.Id.btnbuyincancel);
                    txtCancel.Text = "CANCEL";
                    // txtChips is a field, not a local, because the slider handler and the Done
                    // handler both read it after this method returns.
                    txtChips = popupSource.FindViewById<TextView>(Resource.Id.txtBuyInChipsAfterSliderMove);
                    SeekBar buyinSlider = popupSource.FindViewById<SeekBar>(Resource.Id.seekBarForBuyinOptions);
                    // The slider handler is attached before Max is set, so it may also fire while
                    // the range is being set up.
                    buyinSlider.ProgressChanged += AmountSlider_ProgressChanged;
                    TextView txtPopUpTitle = popupSource.FindViewById<TextView>(Resource.Id.txtPopUpTitle);
                    TextView txttimerbuyin = popupSource.FindViewById<TextView>(Resource.Id.txttimerbuyin);
                    TextView txtMinBuyInSelection = popupSource.FindViewById<TextView>(Resource.Id.txtBuyInMinSelected);
                    TextView txtMaxBuyInSelection = popupSource.FindViewById<TextView>(Resource.Id.txtBuyInMaxSelected);
                    TextView txtMinBuyInAvailable = popupSource.FindViewById<TextView>(Resource.Id.txtBuyInMinAvailable);
                    TextView txtMaxBuyInAvailable = popupSource.FindViewById<TextView>(Resource.Id.txtBuyInMaxAvailable);
                    TextView txtCurrentChipsInAccount = popupSource.FindViewById<TextView>(Resource.Id.txtBuyInCurrentChipsValue);
                    txtMinBuyInSelection.Text = GameFragmentViewModel.GameRoomData.BuyInLow.ToString();
                    txtMaxBuyInSelection.Text = GameFragmentViewModel.GameRoomData.BuyInHigh.ToString();
                    txtMinBuyInAvailable.Text = GameFragmentViewModel.GameRoomData.BuyInLow.ToString();
                    txtMaxBuyInAvailable.Text = GameFragmentViewModel.GameRoomData.BuyInHigh.ToString();
                    txtCurrentChipsInAccount.Text = GameFragmentViewModel.ChipsInAccount.ToString();
                    // The first label shows BuyInLow to match slider progress 0 in buy-in mode.
                    // Top-up mode replaces it below.
                    txtChips.Text = "₹ " + GameFragmentViewModel.GameRoomData.BuyInLow.ToString();
                    txtPopUpTitle.SetTypeface(calibari, TypefaceStyle.Bold);
                    txtMinBuyInSelection.SetTypeface(calibari, TypefaceStyle.Normal);
                    txtMaxBuyInSelection.SetTypeface(calibari, TypefaceStyle.Normal);
                    txtMinBuyInAvailable.SetTypeface(calibari, TypefaceStyle.Normal);
                    txtMaxBuyInAvailable.SetTypeface(calibari, TypefaceStyle.Normal);
                    txtCurrentChipsInAccount.SetTypeface(calibari, TypefaceStyle.Normal);
                    txtChips.SetTypeface(calibari, TypefaceStyle.Normal);
                    txttimerbuyin.SetTypeface(calibari, TypefaceStyle.Normal);
                    popupSource.FindViewById<TextView>(Resource.Id.txtAccountBalance).SetTypeface(calibari, TypefaceStyle.Normal);
                    popupSource.FindViewById<TextView>(Resource.Id.txtBuyInMaxAvailable).SetTypeface(calibari, TypefaceStyle.Normal);
                    popupSource.FindViewById<TextView>(Resource.Id.txtBuyInMinAvailable).SetTypeface(calibari, TypefaceStyle.Normal);
                    popupSource.FindViewById<TextView>(Resource.Id.txtBuyInMaxSelected).SetTypeface(calibari, TypefaceStyle.Normal);
                    popupSource.FindViewById<TextView>(Resource.Id.txtBuyInMinSelected).SetTypeface(calibari, TypefaceStyle.Normal);
                    popupSource.FindViewById<TextView>(Resource.Id.txtBuyInCurrentChipsValue).SetTypeface(calibari, TypefaceStyle.Normal);
                    popupSource.FindViewById<TextView>(Resource.Id.txtBuyInSelectedChipsText).SetTypeface(calibari, TypefaceStyle.Normal);
                    txtDone.SetTypeface(calibari, TypefaceStyle.Normal);
                    txtCancel.SetTypeface(calibari, TypefaceStyle.Normal);

                    if (GameFragmentViewModel.IsTopUpRequest)
                    {
                        txtPopUpTitle.Text = "TOP UP";
                        // The top-up slider covers the room between the current seat chips and the
                        // table maximum. For example, with BuyInHigh 1000 and 400 on the seat, Max
                        // is 599. The slider handler adds 401, so the label runs from 401 to 1000.
                        // Before the slider moves, the label shows seat+1, or BuyInLow when the
                        // seat holds less.
                        buyinSlider.Max = GameFragmentViewModel.GameRoomData.BuyInHigh - (mySeatAmount + 1);
                        txtChips.Text = "₹ " + Math.Max(GameFragmentViewModel.GameRoomData.BuyInLow, mySeatAmount + 1);
                    }
                    else
                    {
                        // For a buy-in, the slider adds progress to BuyInLow. For example, with
                        // BuyInLow 100, BuyInHigh 1000 and 5000 in the account, Max is 900, so the
                        // label runs from 100 to 1000. With only 500 in the account, Max is 400
                        // and the label runs from 100 to 500.
                        if (GameFragmentViewModel.ChipsInAccount < GameFragmentViewModel.GameRoomData.BuyInHigh)
                        {
                            buyinSlider.Max = GameFragmentViewModel.ChipsInAccount - GameFragmentViewModel.GameRoomData.BuyInLow;
                        }
                        else
                        {
                            buyinSlider.Max = GameFragmentViewModel.GameRoomData.BuyInHigh - GameFragmentViewModel.GameRoomData.BuyInLow;
                        }
                        // A buy-in clears StartPlaying here, and Cancel clears it again before
                        // leaving the room.
                        txtPopUpTitle.Text = "buy -in form";
                        GameFragmentViewModel.StartPlaying = false;
                    }
                    // Only the buy-in form shows the countdown; a top-up has no time limit.
                    if (GameFragmentViewModel.IsTopUpRequest)
                    {
                        txttimerbuyin.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        txttimerbuyin.Visibility = ViewStates.Visible;
                    }
                    if (!GameFragmentViewModel.IsTopUpRequest)
                    {
                        // Any earlier countdown is disposed so that only one timer drives the
                        // buy-in form.
                        if (BuyInTimer != null)
                        {
                            BuyInTimer.Dispose();
                            BuyInTimer = null;
                        }
                        // The timer ticks every 1000 ms on a background thread, so each tick is
                        // posted to the UI thread. The countdown is captured by the lambda, and
                        // each tick decrements it.
                        BuyInTimer = new System.Timers.Timer(1000);
                        BuyInTimer.Enabled = true;
                        int timerCount = 30;
                        BuyInTimer.Elapsed += new ElapsedEventHandler((a, b) =>
                        {
                            mActivity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    // Trace: the first tick shows 30, and the thirtieth shows 1.
                                    // On the thirty-first tick, about 31 seconds in, the count is
                                    // 0. The popups are then cleared, the timer is disposed and
                                    // the player leaves the room.
                                    if (timerCount > 0)
                                    {
                                        txttimerbuyin.Text = timerCount.ToString();
                                    }
                                    else
                                    {
                                        // Popups are cleared and the timer disposed before
                                        // ExitRoomCommand runs, so no later tick can act on the
                                        // removed form.
                                        GameFragmentViewModel.ClearPopUps.Execute(null);
                                        if (BuyInTimer != null)
                                        {
                                            BuyInTimer.Dispose();
                                            BuyInTimer = null;
                                        }
                                        GameFragmentViewModel.ExitRoomCommand.Execute(null);
                                    }
                                    timerCount--;
                                }
                                catch (Exception ex)
                                {
                                    App.Logger.ReportException(ex, "GameFragment BuyinTimer Elapsed");
                                }
                            });
                        });
                    }
                    // Reads the amount back from the label by splitting on the space after "₹". If
                    // the label format changes, this parse breaks.
                    txtDone.Click += (a, b) =>
                    {
                        if (GameFragmentViewModel.IsTopUpRequest)
                        {
                            int SelectedTopUpAmount = Convert.ToInt32(txtChips.Text.Split(' ')[1]);
                            // A top-up must lie between seat+1 and BuyInHigh. For example, with
                            // 400 on the seat and BuyInHigh 1000, 700 goes to TopUpRequest. 400 or
                            // 1200 closes the form, resets the flag and shows a failure alert.
                            if (SelectedTopUpAmount < (mySeatAmount + 1))
                            {
                                ClearBuyinPopUp();
                                GameFragmentViewModel.IsTopUpRequest = false;
                                ShowAlertBox("TOP UP Failed", AlertType.OK, "amount requested should be greater than your table money", "", 0);
                            }
                            else if (SelectedTopUpAmount > GameFragmentViewModel.GameRoomData.BuyInHigh)
                            {
                                ClearBuyinPopUp();
                                GameFragmentViewModel.IsTopUpRequest = false;
                                ShowAlertBox("TOP UP Failed", AlertType.OK, "amount requested should  not be greater than maximum  buying of table", "", 0);
                            }
                            else
                            {
                                GameFragmentViewModel.TopUpRequest.Execute(Convert.ToInt32(SelectedTopUpAmount));
                                ClearBuyinPopUp();
                            }

                        }
                        else
                        {
                            // A buy-in sends whatever the label shows. TakeSeatAmount is assigned
                            // before SendTakeSeat is called.
                            int seatAmount = Convert.ToInt32(txtChips.Text.Split(' ')[1]);
                            GameFragmentViewModel.TakeSeatAmount = seatAmount;
                            GameFragmentViewModel.SendTakeSeat();
                            ClearBuyinPopUp();
                        }
                    };
                    // Cancelling a buy-in leaves the room, while cancelling a top-up only closes
                    // the form. Both reset IsTopUpRequest.
                    txtCancel.Click += (a, b) =>
                    {
                        if (!GameFragmentViewModel.IsTopUpRequest)
                        {
                            GameFragmentViewModel.StartPlaying = false;
                            GameFragmentViewModel.ExitRoomCommand.Execute(null);
                        }
                        GameFragmentViewModel.IsTopUpRequest = false;
                        ClearBuyinPopUp();
                    };
                    // Hides the menu if it is open, so the menu and the buy-in form are never on
                    // screen together.
                    if (rlMenuPopUpHolder.Visibility == ViewStates.Visible)
                    {
                        rlMenuPopUpHolder.RemoveAllViews();
                        rlMenuPopUpHolder.Visibility = ViewStates.Gone;
                    }
                    if (popupSource != null)
                    {
                        popupSource.LayoutParameters = layout;
                        // The holder is emptied first so it holds only this newly built form.
                        RLBuyInPopUpHolder.RemoveAllViews();
                        RLBuyInPopUpHolder.AddView(popupSource);
                        //Make layout visible
                        RLBuyInPopUpHolder.Visibility = ViewStates.Visible;
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.ReportException(ex, "GameFragment BuyInPopUp");
                }
            });
        }
        /// <summary>
        /// Turns slider progress into the label value by adding an offset that depends on the mode.
        /// Only the label changes here; nothing is sent until Done is pressed.
        /// </summary>
        private void AmountSlider_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "Buy in Amount slider " + roomName + " progress " + e.Progress);
            if (GameFragmentViewModel.IsTopUpRequest)
            {
                var selectedChipsAmount = Convert.ToInt32(txtChips.Text.Split(' ')[1]);
                // The seat chips come from the seat whose _seatId is 1, not from the player-id
                // lookup used in ShowBuyInPopUp.
                var seatAmount = (int)GameFragmentViewModel.Seats.Find(a => a._seatId == 1)._chips;
                int seatAmount_add_amount = 0;
                // The offset is seat+1 while the seat chips are below BuyInHigh.
                // Otherwise it is BuyInLow+1. For example, with BuyInLow 100, BuyInHigh 1000 and
                // 400 on the seat, progress 0 shows 401. With 50 on the seat, progress 0 shows
                // 51.
                if (seatAmount < GameFragmentViewModel.GameRoomData.BuyInHigh)
                {
                    seatAmount_add_amount = seatAmount + 1;
                }
                else { seatAmount_add_amount = GameFragmentViewModel.GameRoomData.BuyInLow + 1; }
                txtChips.Text = "₹ " + Convert.ToString(e.Progress + seatAmount_add_amount);
            }
            else
            {
                // Buy-in mode: the label is BuyInLow plus progress. For example, with BuyInLow
                // 100, progress 250 shows "₹ 350".
                var startingAmount = 0;
                startingAmount = GameFragmentViewModel.GameRoomData.BuyInLow;
                txtChips.Text = "₹ " + Convert.ToString(e.Progress + startingAmount);
            }
        }
    }
}
