/*
 * Handles the end of a rummy hand on the game screen: the meld phase, in which a seated player
 * arranges and sends cards against a countdown, the scoreboard popup that lists each player's
 * points, and the reset of table state once the round is over. MeldExecute and ScoreBoard receive
 * messages, move their work onto the UI thread and skip any message whose roomName differs from
 * this fragment's roomName. The meld countdown runs on a System.Timers.Timer whose ticks arrive on
 * a pool thread. Each tick posts its view updates back to the UI thread, and when the count
 * reaches zero it sends the cards with SendMeldCards(true). ScoreBoard builds the popup and then
 * calls RoundEnd, which uses RemovePlayerStatus and then clears the shared view-model state.
 */
using System;
using System.Linq;
using System.Threading;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using common;
using MonoRummy;
using MonoRummy.Global;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V4;
using Newtonsoft.Json;
using rummy;
using Timer = System.Timers.Timer;
using System.Net.Http;
using Plugin.CurrentActivity;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Plugins.Messenger;
using System.Net.Http.Headers;
using HockeyApp;
using MonoRummy.Messenger.Gameplay;


namespace Velvolor.Android.Views.Fragments
{
    public partial class GameFragment : MvxFragment
    {

        /// <summary>
        /// Handles a meld message for this table. The whole body runs on the UI thread because it
        /// changes views. Any exception is logged and swallowed, so a malformed message leaves the
        /// screen as it was.
        /// </summary>
        public void MeldExecute(OnMeld obj)
        {
			mActivity.RunOnUiThread(() =>
            {
                try
                {
                    App.Logger.WriteToFile(GlobalApp.LogTags.RoomChatQueue.ToString(), "MeldExecute " + roomName);


                    // A null message is ignored, and so is a message for a different room.
                    if (obj == null)
                        return;
                    
                    if (obj.roomName == roomName)
                    {
                        PlayAudio("USERTURN");
                        // Clears the discard pick and the picked-card text so nothing picked
                        // during play carries into the meld phase.
                        GameFragmentViewModel.DiscardCardPicked = null;
                        GameFragmentViewModel.PickedCardStr = string.Empty;

                        // Stops the declare countdown and the seat timer before any meld countdown
                        // starts, so the declare timer cannot keep changing the view model during
                        // the meld.
                        GameFragmentViewModel.DeclareTime = 0;
                        if (DeclareTimer != null)
                        {
                            DeclareTimer.Dispose();
                            DeclareTimer = null;
                        }
                       
                        RemoveSeatTimer();
                      

                        // Only a seated player who holds hand cards has the exit button greyed and
                        // disabled. ScoreBoard and RoundEnd turn it back on.
                        if (GameFragmentViewModel.IsMeTakeSeat && GameFragmentViewModel.IsPlayerGotHandCards)
                        {
                            LLbtnExit.SetBackgroundResource(Resource.Drawable.orange_button);
                            imgexiticon.SetBackgroundResource(Resource.Drawable.exiticon_black);
                            lblexitroom.SetTextColor(Color.ParseColor("#70624b"));
                            LLbtnExit.Enabled = false;
                        }

                        // GameState "MELD" stays in place until ScoreBoard or RoundEnd sets it
                        // back to empty.
                        ShowGameStatus("MELDING CARDS");
                        GameFragmentViewModel.GameState = "MELD";


                        if (txt_warningmsg != null)
                            txt_warningmsg.Visibility = ViewStates.Invisible;

                        TextView txtmsginstruction = view.FindViewById<TextView>(Resource.Id.txtmsginstruction);
                        txtmsginstruction.Text="Arrange your cards into groups and click on send cards button.";
                        txtmsginstruction.Visibility = ViewStates.Visible;

                        // A meld seat id of zero or less shows only the status and the instruction
                        // set above. With a positive seat id, a positive TurnTime starts a
                        // countdown; a zero or negative TurnTime hides the button, status and
                        // instruction and empties the discard pile instead.
                        if (obj.meldEntity.MeldSeatId > 0)
                        {
							if (obj.meldEntity.TurnTime > 0)
							{
                                ShowUserActionButton("SEND CARDS");
                                RemoveSeatTimer();

                                // Disposes any earlier turn timer before creating a new one, so
                                // two timers never both decrement TurnTime.
                                if (TurnTimer != null)
                                {
                                    TurnTimer.Dispose();
                                    TurnTimer = null;
                                }
                                // Ticks once a second, and each tick removes one second from
                                // GameFragmentViewModel.TurnTime.
                                TurnTimer = new Timer(1000);
                                TurnTimer.Enabled = true;
								// In time-bank mode the countdown starts from TimeBank rather than
								// TurnTime. For example, with TurnTime 30, TimeBank 15 and
								// IsTimeBank true, the countdown starts at 15.
								if (obj.meldEntity.IsTimeBank)
								{
									GameFragmentViewModel.TurnTime = obj.meldEntity.TimeBank;
								}
								else
								{
                                    GameFragmentViewModel.TurnTime = obj.meldEntity.TurnTime;
								}
								// Per-seat views are found by building the resource name from the
								// seat id. For example, MeldSeatId 3 resolves "rltimerseat3",
								// "txttimerseconds3" and so on, so the layout needs one set of
								// these views per seat.
								int rltimerid = mActivity.Resources.GetIdentifier("rltimerseat" + obj.meldEntity.MeldSeatId, "id", mActivity.PackageName);
								int txttimebanksecondsid = mActivity.Resources.GetIdentifier("txttimebankseconds" + obj.meldEntity.MeldSeatId, "id", mActivity.PackageName);
								int txttimersecondsid = mActivity.Resources.GetIdentifier("txttimerseconds" + obj.meldEntity.MeldSeatId, "id", mActivity.PackageName);
								int pbseattimergreenid = mActivity.Resources.GetIdentifier("pbseattimergreen" + obj.meldEntity.MeldSeatId, "id", mActivity.PackageName);
								int pbseattimerredid = mActivity.Resources.GetIdentifier("pbseattimerred" + obj.meldEntity.MeldSeatId, "id", mActivity.PackageName);
                                RelativeLayout rltimer = view.FindViewById<RelativeLayout>(rltimerid);
                                TextView txttimebankseconds = view.FindViewById<TextView>(txttimebanksecondsid);
                                TextView txtseconds = view.FindViewById<TextView>(txttimersecondsid);

                                ProgressBar pbGreen = view.FindViewById<ProgressBar>(pbseattimergreenid);
                                ProgressBar pbRed = view.FindViewById<ProgressBar>(pbseattimerredid);

								rltimer.Visibility = ViewStates.Visible;
								txttimebankseconds.Visibility = ViewStates.Visible;
								// In time-bank mode the time-bank label shows the remaining bank.
								// Otherwise the seconds label shows the turn time and the
								// time-bank label shows the bank amount, which stays the same
								// while the turn time counts down.
								if (obj.meldEntity.IsTimeBank)
								{
									txttimebankseconds.Text = obj.meldEntity.TimeBank.ToString();
								}
								else
								{
									txtseconds.Text = GameFragmentViewModel.TurnTime.ToString();
								}
								if (!obj.meldEntity.IsTimeBank)
								{
									txttimebankseconds.Text = obj.meldEntity.TimeBank.ToString();
								}

								// The green bar's maximum is the starting count, so its progress,
								// set to the remaining seconds, shrinks toward empty. The red bar
								// keeps the maximum its layout gives it.
								pbGreen.Max = GameFragmentViewModel.TurnTime;
								txtseconds.SetTypeface(oswald, global::Android.Graphics.TypefaceStyle.Normal);
								txttimebankseconds.SetTypeface(ubuntu, global::Android.Graphics.TypefaceStyle.Normal);


								// The decrement runs on the timer's pool thread. All view changes
								// go through RunOnUiThread because Android views may only be
								// touched on the UI thread.
								TurnTimer.Elapsed += delegate {

									GameFragmentViewModel.TurnTime -= 1;

                                    ((Activity)mActivity).RunOnUiThread(() =>
                                    {
                                        try
                                        {
                                            // For each tick with time left: time-bank mode shows
                                            // the bank count, sets the seconds label to 0 and
                                            // hides both bars. Normal mode switches from the green
                                            // bar to the red one at 5 seconds or less. For
                                            // example, 6 remaining shows green at 6, and 5
                                            // remaining shows red at 5.
                                            if (GameFragmentViewModel.TurnTime > 0)
                                            {
												if (obj.meldEntity.IsTimeBank)
												{
													txttimebankseconds.Text = GameFragmentViewModel.TurnTime.ToString();
													txtseconds.Text = "0";

													pbGreen.Visibility = ViewStates.Gone;
													pbRed.Visibility = ViewStates.Gone;
												}
												else
												{
													txtseconds.Text = GameFragmentViewModel.TurnTime.ToString();

													if (GameFragmentViewModel.TurnTime <= 5)
													{
														pbRed.Progress = GameFragmentViewModel.TurnTime;
														pbGreen.Visibility = ViewStates.Gone;
														pbRed.Visibility = ViewStates.Visible;
													}
													else
													{
														pbGreen.Visibility = ViewStates.Visible;
														pbGreen.Progress = GameFragmentViewModel.TurnTime;
														pbRed.Visibility = ViewStates.Gone;
													}
												}
												System.Console.WriteLine(" game.meld comes timer " + GameFragmentViewModel.TurnTime);

                                            }
                                            else
                                            {
                                                // When the count reaches zero or below, the timer
                                                // views are hidden. The timer is disposed and
                                                // cleared so no further ticks run. IsMeldTimeOut is
                                                // set before SendMeldCards(true), which sends the
                                                // cards as they are arranged at that moment.
                                                rltimer.Visibility = ViewStates.Invisible;
												txttimebankseconds.Visibility = ViewStates.Invisible;

                                                if (TurnTimer != null)
                                                {
                                                    TurnTimer.Dispose();
                                                    TurnTimer = null;
                                                }

                                                GameFragmentViewModel.IsMeldTimeOut = true;
                                                SendMeldCards(true);
                                                HideUserActionButton();
                                            }
                                        }

                                        catch (Exception ex)
                                        {
											// A failing tick is only logged; the timer keeps
											// running and the next tick tries again.
											App.Logger.ReportException(ex, "GameFragment meldexexute timer");
                                        }
                                    });
                                };

							}
							else
							{

								// With no turn time this seat has no meld action, so the button,
								// status, instruction and discard pile are cleared.
								HideUserActionButton();
								HideGameStatus();

								txtmsginstruction.Visibility = ViewStates.Invisible;
								view.FindViewById<RelativeLayout>(Resource.Id.discardCardHolder).RemoveAllViews();
							}
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Logs failures in the meld setup, for example a per-seat view that could not
                    // be found.
                    App.Logger.ReportException(ex,"GameFragment meld execute");
                }
            });
              
        }


        /// <summary>
        /// Shows the points popup for a finished hand and then ends the round. It acts only when
        /// the message is for this room and its points list is not null.
        /// </summary>
        public void ScoreBoard(OnPoint obj)
        {
			mActivity.RunOnUiThread(() =>
            {
                try
                {
                    App.Logger.WriteToFile(GlobalApp.LogTags.RoomChatQueue.ToString(), "ScoreBoard " + roomName);


                    if (obj == null)
                        return;
                    if (obj.roomName == roomName && obj.points != null)
                    {
                        // Leaves the meld state as soon as scores arrive.
                        GameFragmentViewModel.GameState = string.Empty;

                        // The popup is built only when its holder exists. The round-end steps
                        // after this block run either way.
                        if (rlFullPopUpHolder != null)
                        {
                            // Turns the exit button back on, reversing what MeldExecute did for a
                            // seated player.
                            LLbtnExit.SetBackgroundResource(Resource.Drawable.grey_button);
                            imgexiticon.SetBackgroundResource(Resource.Drawable.exiticon_white);
                            lblexitroom.SetTextColor(Color.ParseColor("#000000"));
                            LLbtnExit.Enabled = true;

                            // Removes any earlier popup and stretches the holder to fill its
                            // parent, so the scoreboard covers the game area.
                            rlFullPopUpHolder.RemoveAllViews();
                            RelativeLayout.LayoutParams rlviewparams = new RelativeLayout.LayoutParams(
                                ViewGroup.LayoutParams.MatchParent,
                                ViewGroup.LayoutParams.MatchParent);
                            rlFullPopUpHolder.LayoutParameters = rlviewparams;
                            LinearLayout.LayoutParams lvparams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

                            float density = mActivity.Resources.GetDimension(Resource.Dimension.font10);

                            View scoreboradview = null;
                           

                            scoreboradview = mActivity.LayoutInflater.Inflate (Resource.Layout.scoreboardview, null);
                            scoreboradview.LayoutParameters = lvparams;
							TextView txtCloseButton = scoreboradview.FindViewById<TextView>(Resource.Id.txtCloseButton);
							ScrollView scrollViewPoints = scoreboradview.FindViewById<ScrollView>(Resource.Id.scrollViewPoints);

                            LinearLayout.LayoutParams objScoreView = null;

                            int height = mActivity.WindowManager.DefaultDisplay.Height;

							System.Console.WriteLine(" points count " + obj.points.Count + " window height " + height);
                            Int32 height1 = 0;


							// The scroll area's height comes from a dimension chosen by player
							// count, for counts 2 to 6. For example, 4 entries use
							// win_meld_view_pointheight2. Any other count leaves height1 at 0,
							// which gives the scroll view zero height.
							if (obj.points.Count == 2)
							{
								height1 = (Int32)mActivity.Resources.GetDimension(Resource.Dimension.win_meld_view_pointheight);
							}
							else if (obj.points.Count == 3)
							{
								height1 = (Int32)mActivity.Resources.GetDimension(Resource.Dimension.win_meld_view_pointheight1);
							}
							else if (obj.points.Count == 4)
							{
								height1 = (Int32)mActivity.Resources.GetDimension(Resource.Dimension.win_meld_view_pointheight2);
							}
							else if (obj.points.Count == 5)
							{
								height1 = (Int32)mActivity.Resources.GetDimension(Resource.Dimension.win_meld_view_pointheight3);
							}
							else if (obj.points.Count == 6)
							{
								height1 = (Int32)mActivity.Resources.GetDimension(Resource.Dimension.win_meld_view_pointheight4);
							}

                            objScoreView = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, height1);
                            scrollViewPoints.LayoutParameters = objScoreView;

                            TextView txtHeader = scoreboradview.FindViewById<TextView>(Resource.Id.txtheaderText);
                            // The header reads "AMOUNT" for a points game and "TOT. POINTS"
                            // otherwise. The game type is trimmed and uppercased first, so "
                            // points" also matches.
                            if (GameFragmentViewModel.GameType.Trim().ToUpper() == "POINTS")
                            {
                                txtHeader.Text = "AMOUNT";
                            }
                            else
                            {
                                txtHeader.Text = "TOT. POINTS";
                            }

                            txtHeader.SetAllCaps(true);


                            // Renders "Close" underlined through HTML, kept spannable so the
                            // underline span survives.
                            txtCloseButton.SetText(Html.FromHtml("<u>Close</u>"), TextView.BufferType.Spannable);



                            // Each inflation produces a fresh close label, so the handler is
                            // attached to the new view. Clicking it only hides the popup.
                            txtCloseButton.Click += TxtCloseButton_Click; ;

                            // Copies the joker to PreviousJokerCard before RoundEnd, called below,
                            // sets JokerCard to null.
                            GameFragmentViewModel.PreviousJokerCard = GameFragmentViewModel.JokerCard;
                            TextView txtJokerCard = scoreboradview.FindViewById<TextView>(Resource.Id.imgJoker);
                         

                            txtHeader.SetTypeface(calibari, global::Android.Graphics.TypefaceStyle.Bold);
                          

                            scoreboradview.FindViewById<TextView>(Resource.Id.txt_points_head1).
                                SetTypeface(calibari, global::Android.Graphics.TypefaceStyle.Normal);
                            scoreboradview.FindViewById<TextView>(Resource.Id.txt_points_head2).
                                SetTypeface(calibari, global::Android.Graphics.TypefaceStyle.Normal);
                            scoreboradview.FindViewById<TextView>(Resource.Id.txt_points_head3).
                                SetTypeface(calibari, global::Android.Graphics.TypefaceStyle.Normal);
                            scoreboradview.FindViewById<TextView>(Resource.Id.txt_points_head4).
                                SetTypeface(calibari, global::Android.Graphics.TypefaceStyle.Bold);
                            scoreboradview.FindViewById<TextView>(Resource.Id.txtJackPot).
                                SetTypeface(calibari, global::Android.Graphics.TypefaceStyle.Normal);
                            scoreboradview.FindViewById<TextView>(Resource.Id.txtCloseButton).
                                SetTypeface(calibari, global::Android.Graphics.TypefaceStyle.Normal);

 
                            scoreboradview.FindViewById<TextView>(Resource.Id.txt_points_head1).SetAllCaps(true);
                            scoreboradview.FindViewById<TextView>(Resource.Id.txt_points_head2).SetAllCaps(true);
                            scoreboradview.FindViewById<TextView>(Resource.Id.txt_points_head3).SetAllCaps(true);
                            scoreboradview.FindViewById<TextView>(Resource.Id.txt_points_head4).SetAllCaps(true);
                            scoreboradview.FindViewById<TextView>(Resource.Id.txtJackPot).SetAllCaps(true);
                            scoreboradview.FindViewById<TextView>(Resource.Id.txtCloseButton).SetAllCaps(true);

							// Builds the joker drawable name from suit text plus face text. The
							// combination "c0" maps to "peper_joker"; otherwise, for example, suit
							// "h" and face "5" give "h5_joker". The drawable id is then read by
							// reflection from Resource.Drawable, so a name with no matching field
							// throws and falls into the catch below.
							if (GameFragmentViewModel.JokerCard != null)
							{
								string imgname = string.Empty;
								if (GameFragmentViewModel.JokerCard._suit._text + GameFragmentViewModel.JokerCard._face._text == "c0")
								{
									imgname = "peper_joker";
								}
								else
								{
									imgname = GameFragmentViewModel.JokerCard._suit._text + GameFragmentViewModel.JokerCard._face._text + "_joker";
								}

								int cardid = (int)typeof(Resource.Drawable).GetField(imgname).GetValue(null);


								txtJokerCard.SetBackgroundResource(cardid);
								txtJokerCard.Text = string.Empty;
							}

                            // The multiplier line is visible only in points games, but its text is
                            // set in every case.
                            TextView txtmultpler = scoreboradview.FindViewById<TextView>(Resource.Id.txtmultiplier);

                            if (GameFragmentViewModel.GameType.Trim().ToUpper() == "POINTS")
                            {
                                txtmultpler.Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                txtmultpler.Visibility = ViewStates.Invisible;
                            }
							txtmultpler.Text = "Bet Multiplier: " + obj.Multiplier + "x";
                            txtmultpler.SetTypeface(calibari, global::Android.Graphics.TypefaceStyle.Normal);

                            float removeheight = mActivity.Resources.GetDimension(Resource.Dimension.removescoreboardpopup_height);
							float removewidth = mActivity.Resources.GetDimension(Resource.Dimension.removescoreboardpopup_width);
                            float gamebuttonheight = mActivity.Resources.GetDimension(Resource.Dimension.gamescreen_button_height);
							float gamebuttonwidth = mActivity.Resources.GetDimension(Resource.Dimension.gamescreen_button_width);
							float dropbuttonheight = mActivity.Resources.GetDimension(Resource.Dimension.gamescreen_dropbutton_height);
							float dropbuttonwidth = mActivity.Resources.GetDimension(Resource.Dimension.gamescreen_dropbutton_width);
							float turntimertext1 = mActivity.Resources.GetDimension(Resource.Dimension.turntimer_text1);

                            // Height of the separator line drawn between player rows.
                            int rowheight = (Int32)mActivity.Resources.GetDimension(Resource.Dimension.RowHeight2);
							                          

                            TableLayout.LayoutParams trparams1 = new TableLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

                            TableLayout tbllayout = scoreboradview.FindViewById<TableLayout>(Resource.Id.tblScoreboard);

                            // The same layout params object is reused for every separator line.
                            global::Android.Widget.TableRow.LayoutParams tableRowLayoutParams1 = new TableRow.LayoutParams(ViewGroup.LayoutParams.MatchParent, rowheight);

                            LinearLayout tableRowLayout = new LinearLayout(mActivity);
                            int i = 0;

                            // Adds one row per Points entry, in the order received, each inflated
                            // from winpopup_playerrow. The counter i is used only to decide where
                            // separators go.
                            foreach (Points point in obj.points)
                            {
                                i++;
                                tableRowLayout = (LinearLayout)mActivity.LayoutInflater.Inflate(Resource.Layout.winpopup_playerrow, null);
                                LinearLayout namelayout = tableRowLayout.FindViewById<LinearLayout>(Resource.Id.llname_layout);
                                int namelayoutwidth = 0;
                                // A tablet whose DeviceInfo is "MI" uses its own name-column width
                                // dimension; every other device uses win_meld_row_namewidth.
                                if (MonoRummy.AppManager.DeviceType == "TABLET" && MonoRummy.AppManager.DeviceInfo.ToUpper() == "MI")
                                {
                                    namelayoutwidth = (Int32)mActivity.Resources.GetDimension(Resource.Dimension.win_meld_row_xiaomi_namewidth);
                                }
                                else
                                {
                                    namelayoutwidth = (Int32)mActivity.Resources.GetDimension(Resource.Dimension.win_meld_row_namewidth);
                                }

                                LinearLayout.LayoutParams namelayoutparam = new LinearLayout.LayoutParams(namelayoutwidth, ViewGroup.LayoutParams.MatchParent);
                                namelayout.LayoutParameters = namelayoutparam;
                                TextView txtPname = tableRowLayout.FindViewById<TextView>(Resource.Id.txt_pname);

                                ImageView namelayimg = tableRowLayout.FindViewById<ImageView>(Resource.Id.img_namelay);

                                txtPname.Text = point.playerName;
                                TextView txtWinLostStatus = tableRowLayout.FindViewById<TextView>(Resource.Id.txt_winloststatus);
                                txtWinLostStatus.Text = point.result;
                                TextView txtPoints = tableRowLayout.FindViewById<TextView>(Resource.Id.txt_points);
                                TextView txtTotPoints = tableRowLayout.FindViewById<TextView>(Resource.Id.txt_totalpoints);
                                // Adding an empty string turns the numeric points and total into
                                // their text form.
                                txtPoints.Text = point.points + string.Empty;
                                txtTotPoints.Text = point.totPoints + string.Empty;
                                 
                                txtPname.SetTypeface(calibari, global::Android.Graphics.TypefaceStyle.Normal);
                                txtWinLostStatus.SetTypeface(calibari, global::Android.Graphics.TypefaceStyle.Normal);
                                txtPoints.SetTypeface(calibari, global::Android.Graphics.TypefaceStyle.Bold);
                                txtTotPoints.SetTypeface(calibari, global::Android.Graphics.TypefaceStyle.Bold);

                                // The result is compared to "winner" in lower case. A winner row
                                // hides the status text and shows the name-layout image. Every
                                // other row shows the status text instead. The two kinds of row
                                // also use different point colours.
                                if (point.result.ToLower() == "winner")
                                {
                                    txtWinLostStatus.Visibility = ViewStates.Gone;
                                    namelayimg.Visibility = ViewStates.Visible;
                                    txtPoints.SetTextColor(Color.ParseColor("#296706"));
                                    txtTotPoints.SetTextColor(Color.ParseColor("#296706"));
                                }
                                else
                                {
                                    txtWinLostStatus.Visibility = ViewStates.Visible;
                                    namelayimg.Visibility = ViewStates.Gone;
                                    txtPoints.SetTextColor(Color.ParseColor("#d80100"));
                                    txtTotPoints.SetTextColor(Color.ParseColor("#d80100"));

                                }

                                // GetPointCardView fills the name layout with this player's cards,
                                // passing the player's result along with them.
                                GetPointCardView(point, namelayout, true,point.result);

                                // A separator is created for every row but added only from the
                                // second row on, after that row. For three players the order is
                                // row 1, row 2, line, row 3, line.
                                View rowline = new View(mActivity);
                                rowline.LayoutParameters = tableRowLayoutParams1;
                                rowline.SetBackgroundColor(Color.ParseColor("#162E38"));
                                tbllayout.AddView(tableRowLayout);

                                if (i > 1)
                                    tbllayout.AddView(rowline);
                            }


                            // The popup is attached and shown only after all rows are filled, so
                            // it never appears half built.
                            if (scoreboradview != null)
                            {
                                rlFullPopUpHolder.AddView(scoreboradview);
                                rlFullPopUpHolder.Visibility = ViewStates.Visible;
                            }
                        }


                        // The round is closed after the popup is shown. Because "scoreboard" is
                        // not "gameinfo", RoundEnd does its full reset, including timers, cards
                        // and the discard pile.
                        GameFragmentViewModel.IsMyTurn = false;
                        RoundEnd("scoreboard");
                        view.FindViewById<TextView>(Resource.Id.txt_start).Visibility = ViewStates.Invisible;

                        //if drop clicked and finished the hand then when the gametype is points default clear table request will fire and deactivates he checkbox #CABTASK28
                        if (GameFragmentViewModel.GameType.ToUpper() == "POINTS")
                        {
                            // In a points game, a ticked next-hand box with the matching
                            // view-model flag sends a leave-seat request. The box and flag are
                            // then cleared so the choice does not carry into the next hand.
                            if (chknexthand != null && chknexthand.Checked && GameFragmentViewModel.IsNextHandChecked == true)
                            {
                                GameFragmentViewModel.SendLeaveSeat();
                                chknexthand.SetButtonDrawable(Resource.Drawable.blackuncheck_double);
                                chknexthand.Checked = false;
                                GameFragmentViewModel.IsNextHandChecked = false;
                            }
                        }

                        GameFragmentViewModel.MeldTime=0;

                        GameFragmentViewModel.IsGameStarted = false;

						// If the side menu is on the show-points tab, it is rebuilt from a fresh
						// player_points layout so the panel shows the new totals.
						if (!String.IsNullOrEmpty(currentsidemenutab) && currentsidemenutab.Equals("SHOWPOINTS_TAB") && llshowpoints != null)
						{
                            View showpointsview = mActivity.LayoutInflater.Inflate(Resource.Layout.player_points, null);

                            llshowpoints.Visibility = ViewStates.Visible;
                            BindShowPoints(showpointsview);
						}
                    }
                }

                catch (Exception e)
                {
					// Logs the failure and then repeats the end-of-round steps, so a popup that
					// fails to build still ends the round. RoundEnd catches its own exceptions, so
					// calling it here cannot throw out of this handler.
					App.Logger.ReportException(e, "GameFragment Scoreboard");

					GameFragmentViewModel.IsMyTurn = false;
					RoundEnd("scoreboard");
					view.FindViewById<TextView>(Resource.Id.txt_start).Visibility = ViewStates.Invisible;

					//if drop clicked and finished the hand then when the gametype is points default clear table request will fire and deactivates he checkbox #CABTASK28
					if (GameFragmentViewModel.GameType.ToUpper() == "POINTS")
					{
						if (chknexthand != null && chknexthand.Checked && GameFragmentViewModel.IsNextHandChecked == true)
						{
							GameFragmentViewModel.SendLeaveSeat();
							chknexthand.SetButtonDrawable(Resource.Drawable.blackuncheck_double);
							chknexthand.Checked = false;
							GameFragmentViewModel.IsNextHandChecked = false;
						}
					}

					GameFragmentViewModel.MeldTime = 0;

					GameFragmentViewModel.IsGameStarted = false;
                }
            });
        }

        /// <summary>
        /// With a positive playerId, clears the status label of that player's occupied seat. With
        /// the default -1, or any value of zero or less, it clears the labels of every seat whose
        /// player is a key in DroppedUsers. Each label is found by the name "txt_playerstatus" plus
        /// the seat id.
        /// </summary>
        public void RemovePlayerStatus(int playerId = -1)
        {
            try
            {
				App.Logger.WriteToFile(GlobalApp.LogTags.RoomChatQueue.ToString(), "RemoveplayerStatus " + roomName);

				if (playerId > 0)
				{

					// Exists and Find use the same predicate, so Find always returns a seat here.
					if (GameFragmentViewModel.Seats.Exists(a => a._playerId == playerId && a._occupied))
					{
						int seatid = GameFragmentViewModel.Seats.Find(a => a._playerId == playerId && a._occupied)._seatId;
						int resid = mActivity.Resources.GetIdentifier("txt_playerstatus" + seatid, "id", mActivity.PackageName);
						TextView txtstatus = view.FindViewById<TextView>(resid);
						// A seat id with no matching label view is skipped.
						if (txtstatus != null)
						{
							txtstatus.Visibility = ViewStates.Invisible;
							txtstatus.Text = string.Empty;
						}
					}

				}
				else
				{
					foreach (Seat _item in GameFragmentViewModel.Seats)
					{
						// With DroppedUsers null, nothing is cleared in this branch.
						if (GameFragmentViewModel.DroppedUsers != null)
						{
							if (GameFragmentViewModel.DroppedUsers.ContainsKey(_item._playerId))
							{

								int resid = mActivity.Resources.GetIdentifier("txt_playerstatus" + _item._seatId, "id", mActivity.PackageName);
								TextView txtstatus = view.FindViewById<TextView>(resid);
								if (txtstatus != null)
								{
									txtstatus.Visibility = ViewStates.Invisible;
									txtstatus.Text = string.Empty;
								}
							}
						}
					}
				}
            }
            catch (Exception ex)
            {
				// Failures are logged and swallowed so that RoundEnd, which calls this method, can
				// go on with its reset.
				App.Logger.ReportException(ex, "GameFragment RemovePlayerStatus");
            }
        }
        /// <summary>
        /// calledFrom is used only for logging and for one check: when it is "gameinfo", the timers,
        /// cards, turn state and discard pile are kept and only the shared flags and labels are
        /// reset.
        /// </summary>
        public void RoundEnd( string calledFrom = "")
        {
            try
            {
				// The calledFrom value goes into both log outputs, so each reset can be traced to
				// the path that triggered it.
				App.Logger.WriteToFile(GlobalApp.LogTags.RoomChatQueue.ToString(), "roundEnd  " + roomName + " from " + calledFrom);


                System.Console.WriteLine("round end called" + calledFrom);

                // Concede, rematch, split and start-timer flags are reset on every path, including
                // "gameinfo".
                GameFragmentViewModel.IsForConcede = false;

                GameFragmentViewModel.IsRematchAccept = false;


                GameFragmentViewModel.IsRematchButtonAvailable = false;
                GameFragmentViewModel.IsRematchPopUpVisible = false;
                GameFragmentViewModel.IsConcedeTimerRunning = false;

                GameFragmentViewModel.IsSplitTimerRunning = false;
                GameFragmentViewModel.IsSplitClicked = false;
                GameFragmentViewModel.IsSplitPopUpVisible = false;
                GameFragmentViewModel.splitTime = 0;
                GameFragmentViewModel.SplitPopUpTime = 0;

                GameFragmentViewModel.IsConcedeClicked = false;

                GameFragmentViewModel.IsGameStartTimerComes = false;

                view.FindViewById<LinearLayout>(Resource.Id.rematchlayout).Visibility= ViewStates.Invisible;

                // Must run before DroppedUsers is cleared below, because with no playerId it uses
                // that dictionary to decide which status labels to clear.
                RemovePlayerStatus();

                if (GameFragmentViewModel.DroppedUsers != null)
                    GameFragmentViewModel.DroppedUsers.Clear();
                if (GameFragmentViewModel.SitoutUsers != null)
                    GameFragmentViewModel.SitoutUsers.Clear();
                // Drops the card history, joker, shown discard card and meld entity. ScoreBoard
                // has already copied the joker to PreviousJokerCard before calling this.
                GameFragmentViewModel.Cardhistory.Clear();
                GameFragmentViewModel.JokerCard = null;
                GameFragmentViewModel.ShowDiscardCard = null;
                GameFragmentViewModel.MeldEntity = null;

                RemoveGlowAnimation();

                // Turns the exit button back on in every case, matching what ScoreBoard does.
                LLbtnExit.SetBackgroundResource(Resource.Drawable.grey_button);
                imgexiticon.SetBackgroundResource(Resource.Drawable.exiticon_white);
                lblexitroom.SetTextColor(Color.ParseColor("#000000"));
                LLbtnExit.Enabled = true;

				// The full reset runs only when the caller is not "gameinfo". It zeroes the turn,
				// meld, declare and start times, clears the game assets, discard pile and group
				// buttons, stops all timers, clears the current turn and hides the status and
				// action button.
				if (calledFrom != "gameinfo")
				{
                    GameFragmentViewModel.TurnTime = 0;
                    
                    GameFragmentViewModel.MeldTime = 0;
                    GameFragmentViewModel.DeclareTime = 0;
                    GameFragmentViewModel.StartTime = 0;
                    ClearGameAssets();
                    GameFragmentViewModel.IsMyTurn = false;
                    view.FindViewById<RelativeLayout>(Resource.Id.discardCardHolder).RemoveAllViews();
                    ClearDiscardOrGroupButton(true);
                    RemoveAllTimers();
                    RemoveSeatTimer();

                    GameFragmentViewModel.UserTurn = null;
                    HideGameStatus();
                    HideUserActionButton();

                    ((GameView)mActivity).BlinkOpenTablesOnGameArea();
				}

                // Refreshes the seats on both paths, after the dropped and sit-out lists are
                // cleared, so the seats reflect the emptied lists.
                SetActiveSeats();

                TextView txtmsginstruction = view.FindViewById<TextView>(Resource.Id.txtmsginstruction);
                txtmsginstruction.Visibility = ViewStates.Invisible;
                System.Console.WriteLine("txtjoker invisible round end");
                view.FindViewById<TextView>(Resource.Id.txt_Joker).Visibility = ViewStates.Invisible;

                view.FindViewById<TextView>(Resource.Id.txt_start).Visibility = ViewStates.Invisible;
                // Looks the deck image up again from the view, stores it in the field and makes it
                // visible for the next hand.
                imgdeckCard = view.FindViewById<ImageView>(Resource.Id.imgdeckCard);
                imgdeckCard.Visibility = ViewStates.Visible;
                view.FindViewById<TextView>(Resource.Id.txt_jokername).Visibility = ViewStates.Gone;
                view.FindViewById<ImageView>(Resource.Id.img_jokerimg).Visibility = ViewStates.Invisible;
                txt_warningmsg.Visibility = ViewStates.Invisible;
                rematchButton.Visibility = ViewStates.Invisible;
                // Clears the game state last, after every view change above has succeeded. An
                // exception earlier leaves the previous state in place.
                GameFragmentViewModel.GameState = string.Empty;
            }
			catch (Exception e)
			{
				App.Logger.ReportException(e, "GameFragment RoundEnd  Called from " + calledFrom);
			}
        }

        /// <summary>
        /// Only removes and hides the popup. Round state was already reset when the scoreboard was
        /// shown.
        /// </summary>
        void TxtCloseButton_Click(object sender, EventArgs e)
        {
            if (rlFullPopUpHolder != null)
            {
                rlFullPopUpHolder.RemoveAllViews();
                rlFullPopUpHolder.Visibility = ViewStates.Gone;
            }
        }

    }
}
