/*
 * Keeps the game screen's seat panels, table controls and open-table buttons in step with server
 * updates. OnSeatInfoResponse runs on the UI thread and ignores updates for other rooms. It sets
 * the rebuy, next-hand and auto-drop checkboxes from the game type and whether the user holds a
 * seat. It then splits the seats into occupied and empty ones, redraws each seat's views, and
 * resets the table according to how many seats are taken. RegisterOpenTables, ChangeOpentTableText
 * and openTablesLayoutClick drive the buttons for the user's other open games through
 * GlobalApp.Current.OpenGames, and RemoveGameAssetsOnReconnection clears hand state and timers
 * while keeping any card the user had picked.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Support.V4;
using System.Timers;
using rummy;
using Java.Lang;
using MonoRummy;
using MonoRummy.Global;
using Android.Graphics;
using System.Linq;
using MonoRummy.Converter;
using MonoRummy.Helpers;
using static Android.Views.View;
using Android.Content;
using MonoRummy.Messenger;

namespace Velvolor.Android.Views.Fragments
{
	public partial class GameFragment : MvxFragment
	{
		#region onseatInfoResponse
		/// <summary>
		/// Reads and writes view-model state shared with the rest of the fragment, including
		/// IsMeTakeSeat, StartPlaying, DroppedUsers (keyed by player id) and SitoutUsers (keyed by
		/// seat id), so the order of the steps below matters.
		/// </summary>
		public void OnSeatInfoResponse(OnSeatInfo obj)
		{
			// Checked before posting because mActivity is the target of the post; it is checked
			// again inside the action, which runs later on the UI thread.
			if (mActivity == null)
				return;
			mActivity.RunOnUiThread(() =>
			{
				// There are two catch levels: the inner one reports failures while drawing the
				// seats, and the outer one also writes the exception message to the log file.
				try
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "OnSeatInfoRepsonse " + roomName);
					if (obj == null || mActivity == null)
						return;
					try
					{

						// Updates for other rooms are skipped, but the wait-layout clearing after
						// this block still runs for them.
						if (obj.roomName == roomName)
						{



							// For points tables, only the next-hand checkbox depends on whether
							// the user is seated; the check here reads GameRoomData.GameType,
							// while later checks read the view model's GameType.
							if (GameFragmentViewModel.GameRoomData.GameType.ToUpper() == "POINTS")
							{
								if (GameFragmentViewModel.IsMeTakeSeat)
								{
									chknexthand.Visibility = ViewStates.Visible;
								}
								else
								{
									chknexthand.Visibility = ViewStates.Invisible;
								}
							}
							else
							{
								// For other formats, a seated user gets next-hand, gets rebuy in
								// tourneys only when the room allows it, and gets auto-drop except
								// in deal formats. An unseated user gets none of the three, and
								// IsRebuyRunning is cleared.
								if (GameFragmentViewModel.IsMeTakeSeat)
								{
									chknexthand.Visibility = ViewStates.Visible;
									if (GameFragmentViewModel.GameType.Trim().ToUpper() == "TOURNEY")
									{
										if (GameFragmentViewModel.GameRoomData.IsRebuy)
										{
											chkrebuy.Visibility = ViewStates.Visible;
										}
										else
										{
											GameFragmentViewModel.IsRebuyRunning = false;
											chkrebuy.Visibility = ViewStates.Invisible;
										}

									}

									if (GameFragmentViewModel.GameType.ToUpper() == "DEALSRUMMY" || GameFragmentViewModel.GameType.ToUpper() == "BESTOFTHREE")
										chkautodrop.Visibility = ViewStates.Invisible;
									else
										chkautodrop.Visibility = ViewStates.Visible;
								}
								else
								{
									GameFragmentViewModel.IsRebuyRunning = false;
									chkrebuy.Visibility = ViewStates.Invisible;
									chknexthand.Visibility = ViewStates.Invisible;
									chkautodrop.Visibility = ViewStates.Invisible;
								}

							}



							// Example: six seats with two occupied gives seat.Count 2 and four
							// empty seats, so takenSeatCount is 2 and only the two-or-more branch
							// near the end applies.
							List<Seat> seat = obj.seats.FindAll(a => (a._occupied == true));
							List<Seat> seats = obj.seats.FindAll(a => (a._occupied == false));
							var takenSeatCount = seat.Count;

							// An empty table drops the tourney level display and any top or
							// play-again popups.
							if (takenSeatCount == 0)
							{
								RemovePopUpandLevel();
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
							}

							Console.WriteLine($"start playing value {GameFragmentViewModel.StartPlaying} is me take seat {GameFragmentViewModel.IsMeTakeSeat} ");
							// For a seated user with a live turn (player id above 0, time left,
							// and not in MELD), the turn owner's seat id is copied into UserTurn
							// so the turn timer can be restarted on that seat.
							if (GameFragmentViewModel.IsMeTakeSeat)
							{
								GameFragmentViewModel.StartPlaying = true;

								if (GameFragmentViewModel.UserTurn != null && GameFragmentViewModel.UserTurn.PlayerId > 0 && GameFragmentViewModel.TurnTime > 0 && GameFragmentViewModel.GameState != "MELD")
								{
									if (seat.Exists(a => (a._playerId == GameFragmentViewModel.UserTurn.PlayerId)))
									{
										int userTurnSeatId = seat.Find(a => (a._playerId == GameFragmentViewModel.UserTurn.PlayerId))._seatId;
										GameFragmentViewModel.UserTurn.UserTurnSeatId = userTurnSeatId;
										RemoveSeatTimer();
										ShowTurnTimerProgress("USERTURN");
									}
								}



							}
							 // On points tables, a user who was playing (StartPlaying stays true)
							 // but no longer holds a seat triggers an account request.
							 if (GameFragmentViewModel.GameType.ToUpper() == "POINTS")
							{

                                Console.WriteLine($"start playing value {GameFragmentViewModel.StartPlaying}");
								if (GameFragmentViewModel.StartPlaying && !GameFragmentViewModel.IsMeTakeSeat)
								{
									GameFragmentViewModel.SendAccountRequest(false);
								}
							}




							if (seat != null)
							{
								if (seat.Count > 0)
								{
									// Each seat's views are found by adding the seat id to a
									// layout id name; seat 3, for example, resolves
									// "rlseatactive3", "txtSeatStatus3" and "txtplayername3", so
									// seat ids must match the layout names.
									foreach (var item in seat)
									{
										var activeSeatId = mActivity.Resources.GetIdentifier("rlseatactive" + item._seatId.ToString(), "id", mActivity.PackageName);
										RelativeLayout rlSeatActive = view.FindViewById<RelativeLayout>(activeSeatId);

										var seatStatusId = mActivity.Resources.GetIdentifier("txtSeatStatus" + item._seatId.ToString(), "id", mActivity.PackageName);
										TextView txtseatstatus = view.FindViewById<TextView>(seatStatusId);



										var playerNameId = mActivity.Resources.GetIdentifier("txtplayername" + item._seatId.ToString(), "id", mActivity.PackageName);
										var playerMoneyId = mActivity.Resources.GetIdentifier("txtplayermoney" + item._seatId.ToString(), "id", mActivity.PackageName);
										TextView txtplayername = view.FindViewById<TextView>(playerNameId);
										TextView txtplayermoney = view.FindViewById<TextView>(playerMoneyId);

										var rltimertick = mActivity.Resources.GetIdentifier("rltimerseat" + item._seatId.ToString(), "id", mActivity.PackageName);
										RelativeLayout rltimertickseat = view.FindViewById<RelativeLayout>(rltimertick);

										var txttimetick = mActivity.Resources.GetIdentifier("txttimebankseconds" + item._seatId.ToString(), "id", mActivity.PackageName);
										TextView txttimetickseat = view.FindViewById<TextView>(txttimetick);
										rlSeatActive.Visibility = ViewStates.Visible;
										txtseatstatus.Visibility = ViewStates.Invisible;
										// Names of ten or more characters become their first ten
										// plus "..": "PlayerNumberOne" becomes "PlayerNumb..", and
										// a name of exactly ten characters keeps every letter and
										// gains "..".
										txtplayername.Text = item._playerName.Length >= 10 ? item._playerName.Substring(0, 10) + ".." : item._playerName;

										var llseatlayoutId = mActivity.Resources.GetIdentifier("llseatbg" + item._seatId, "id", mActivity.PackageName);
										var avatarImgId = mActivity.Resources.GetIdentifier("imgavatar" + item._seatId.ToString(), "id", mActivity.PackageName);
										ImageView imgseatavatar = view.FindViewById<ImageView>(avatarImgId);
										LinearLayout llseatlayout1 = view.FindViewById<LinearLayout>(llseatlayoutId);

										var txtplayerstatusId = mActivity.Resources.GetIdentifier("txt_playerstatus" + item._seatId.ToString(), "id", mActivity.PackageName);

										TextView txtPlayerStatus = view.FindViewById<TextView>(txtplayerstatusId);
										txtPlayerStatus.SetTypeface(calibari, TypefaceStyle.Normal);

										// A dropped player's seat shows "Dropped" at half opacity.
										// Other players get the default avatar here, while the
										// user's own avatar is left as it is.
										if (GameFragmentViewModel.DroppedUsers.ContainsKey(item._playerId))
										{
											if (item._playerId != GameFragmentViewModel.MyPlayerId)
											{
												imgseatavatar.SetImageResource(Resource.Drawable.userdefaultavatar);
											}

											txtPlayerStatus.Visibility = ViewStates.Visible;
											txtPlayerStatus.Text = "Dropped";

											llseatlayout1.Alpha = 0.5f;
											// The "0.##" format drops trailing zeros and rounds to
											// two decimals: 200 gives "200", 150.5 gives "150.5"
											// and 12.346 gives "12.35".
											txtplayermoney.Text = item._chips.ToString("0.##");
										}
										else
										{
											// Other players who have not dropped get the player
											// avatar, plus a "Sitout" label when their seat id is
											// in SitoutUsers.
											if (item._playerId != GameFragmentViewModel.MyPlayerId)
											{
												imgseatavatar.SetImageResource(Resource.Drawable.playeravatar);
												if (GameFragmentViewModel.SitoutUsers != null)
												{
													if (GameFragmentViewModel.SitoutUsers.ContainsKey(item._seatId))
													{
														txtPlayerStatus.Visibility = ViewStates.Visible;
														txtPlayerStatus.Text = "Sitout";
														txtplayermoney.Text = item._chips.ToString("0.##");
													}
													else
													{
														txtplayermoney.Text = item._chips.ToString("0.##");
													}
												}
												else
												{
													txtplayermoney.Text = item._chips.ToString("0.##");
												}
											}
											else
											{
												// On the user's own seat, the rebuy checkbox follows
												// the seat's _isRebuyAllowed and _isRebuy flags,
												// which overrides the visibility chosen from the
												// room settings earlier.
												imgseatavatar.SetImageResource(Resource.Drawable.userdefaultavatar);
												txtplayermoney.Text = item._chips.ToString("0.##");
                                                if (item._isRebuyAllowed)
                                                {
                                                    chkrebuy.Text = "Auto Re-Buy";
                                                    chkrebuy.Visibility = ViewStates.Visible;
                                                    chkrebuy.Enabled = true;
                                                    if (item._isRebuy)
                                                    {
                                                        chkrebuy.Checked = true;
                                                        chkrebuy.SetButtonDrawable(Resource.Drawable.check_box_tick);
                                                    }
                                                    else
                                                    {
                                                        chkrebuy.SetButtonDrawable(Resource.Drawable.check_box);
                                                    }
                                                }
                                                else
                                                {
                                                    GameFragmentViewModel.IsRebuyRunning = false;
                                                    chkrebuy.Visibility = ViewStates.Invisible;
                                                    chkrebuy.Text = "Auto Re-Buy";
                                                    chkrebuy.Enabled = false;
                                                    chkrebuy.SetButtonDrawable(Resource.Drawable.buyin_white_disabled);
                                                    chkrebuy.Checked = false;
                                                }
											}
											// Restores full opacity, undoing the half-alpha
											// dimming left from an earlier drop.
											llseatlayout1.Alpha = 1f;
										}

										txtplayername.SetTypeface(calibari, TypefaceStyle.Normal);
										txtplayermoney.SetTypeface(paddington, TypefaceStyle.Normal);
									}
								}
							}

							if (seats != null)
							{
								if (seats.Count > 0)
								{
									foreach (var item in seats)
									{
										// Only seat ids above zero are drawn, so a seat numbered 0
										// gets no view update.
										if (item._seatId > 0)
										{
											var rlSeatActiveId = mActivity.Resources.GetIdentifier("rlseatactive" + item._seatId.ToString(), "id", mActivity.PackageName);
											RelativeLayout rlSeatActive = view.FindViewById<RelativeLayout>(rlSeatActiveId);

											var txtseatstatusId = mActivity.Resources.GetIdentifier("txtSeatStatus" + item._seatId.ToString(), "id", mActivity.PackageName);
											TextView txtseatstatus = view.FindViewById<TextView>(txtseatstatusId);

											var txtplayernameId = mActivity.Resources.GetIdentifier("txtplayername" + item._seatId.ToString(), "id", mActivity.PackageName);
											var txtplayermoneyId = mActivity.Resources.GetIdentifier("txtplayermoney" + item._seatId.ToString(), "id", mActivity.PackageName);
											TextView txtplayername = view.FindViewById<TextView>(txtplayernameId);
											TextView txtplayermoney = view.FindViewById<TextView>(txtplayermoneyId);

											var rltimertick = mActivity.Resources.GetIdentifier("rltimerseat" + item._seatId.ToString(), "id", mActivity.PackageName);
											RelativeLayout rltimertickseat = view.FindViewById<RelativeLayout>(rltimertick);

											var txttimetick = mActivity.Resources.GetIdentifier("txttimebankseconds" + item._seatId.ToString(), "id", mActivity.PackageName);
											TextView txttimetickseat = view.FindViewById<TextView>(txttimetick);

											var txtplayerstatusId = mActivity.Resources.GetIdentifier("txt_playerstatus" + item._seatId.ToString(), "id", mActivity.PackageName);
											TextView txtPlayerStatus = view.FindViewById<TextView>(txtplayerstatusId);

											// The active panel is filled and then hidden; the
											// visible result is an empty seat-status label with
											// the seat id in its Tag, tappable while not seated.
											rlSeatActive.Visibility = ViewStates.Visible;
											txtseatstatus.Visibility = ViewStates.Invisible;
											txtplayername.Text = item._playerName;
											txtplayermoney.Text = item._chips.ToString("0.##");
											rlSeatActive.Visibility = ViewStates.Invisible;
											txtseatstatus.Visibility = ViewStates.Visible;
											txtseatstatus.Tag = item._seatId;
											txtseatstatus.SetTypeface(calibari, TypefaceStyle.Normal);
											txtseatstatus.Text = string.Empty;
											txtseatstatus.Enabled = !GameFragmentViewModel.IsMeTakeSeat;

											// Empty seats show no turn timer or time-bank count.
											rltimertickseat.Visibility = ViewStates.Invisible;
											txttimetickseat.Visibility = ViewStates.Invisible;

											txtPlayerStatus.Visibility = ViewStates.Invisible;
											// Clearing the player's dropped mark here keeps
											// "Dropped" from showing if that player id later
											// appears on an occupied seat.
											if (GameFragmentViewModel.DroppedUsers.ContainsKey(item._playerId))
												GameFragmentViewModel.DroppedUsers.Remove(item._playerId);
										}
									}
								}
							}



							// With nobody seated, deal formats close the rebuy popup and hide
							// rematch.
							if (takenSeatCount == 0)
							{
								if (GameFragmentViewModel.GameType.ToUpper() == "DEALSRUMMY" || GameFragmentViewModel.GameType.ToUpper() == "BESTOFTHREE")
								{
									if (RLRebuyPopUpHolder != null)
									{
										RLRebuyPopUpHolder.RemoveAllViews();
										RLRebuyPopUpHolder.Visibility = ViewStates.Gone;
									}


									rematchButton.Visibility = ViewStates.Invisible;
								}
							}

							// With one player left no hand can run, so rematch is hidden and the
							// table is reset into the waiting state below.
							if (takenSeatCount == 1)
							{
								rematchButton.Visibility = ViewStates.Invisible;
								if (GameFragmentViewModel.GameType.ToUpper() == "DEALSRUMMY" || GameFragmentViewModel.GameType.ToUpper() == "BESTOFTHREE")
								{
									if (RLRebuyPopUpHolder != null)
									{
										RLRebuyPopUpHolder.RemoveAllViews();
										RLRebuyPopUpHolder.Visibility = ViewStates.Gone;
									}
								}

								// The alert appears once, because ShowMinPlayerMsg is cleared
								// afterwards. With MinPlayers 2, the text becomes "Please wait for
								// minimum  2 players to join", with two spaces after "minimum".
								if (GameFragmentViewModel.GameType.Trim().ToUpper() == "POINTS" && GameFragmentViewModel.IsMeTakeSeat && GameFragmentViewModel.ShowMinPlayerMsg)
								{
									string msg = "Please wait for minimum " + " " + "{minPlayers}" + " " + "players to join";
									ShowAlertBox("INFO", AlertType.OK, msg.Replace("{minPlayers}", GameFragmentViewModel.GameRoomData.MinPlayers.ToString()));
									GameFragmentViewModel.ShowMinPlayerMsg = false;
								}

								// The wait layout is emptied before SetActiveSeats and only made
								// visible afterwards.
								RemoveSeatTimer();
								HideCutandDiscardPile();
								HideGameStatus();
								((RelativeLayout)view.FindViewById(Resource.Id.RLWaitLayout)).RemoveAllViews();
								SetActiveSeats();
								view.FindViewById<RelativeLayout>(Resource.Id.RLWaitLayout).Visibility = ViewStates.Visible;

								imgdeckCard.Visibility = ViewStates.Visible;
								view.FindViewById<TextView>(Resource.Id.txtallcardispicked).Visibility = ViewStates.Invisible;
								// On points tables, the next-hand checkbox is disabled and shown
								// with the disabled drawable while waiting.
								if (GameFragmentViewModel.GameType.ToUpper() == "POINTS")
								{
									chknexthand.Enabled = false;
									chknexthand.SetButtonDrawable(Resource.Drawable.buyin_white_disabled);
								}
								// Re-enables the exit button with its normal exit styling.
								LLbtnExit.SetBackgroundResource(Resource.Drawable.signin_exit_button);
								imgexiticon.SetBackgroundResource(Resource.Drawable.exit_clock);
								lblexitroom.SetTextColor(Color.ParseColor("#000000"));
								LLbtnExit.Enabled = true;



                                // Clears the per-hand concede, rematch, split, turn and pick flags
                                // so the next hand does not start with values left over from the
                                // last one.
                                GameFragmentViewModel.IsForConcede = false;
								GameFragmentViewModel.IsRematchAccept = false;
								GameFragmentViewModel.IsRematchButtonAvailable = false;
								GameFragmentViewModel.IsRematchPopUpVisible = false;
								GameFragmentViewModel.ConcedeOptionTimer = 0;
								GameFragmentViewModel.IsConcedeTimerRunning = false;
								GameFragmentViewModel.IsSplitTimerRunning = false;
								GameFragmentViewModel.IsSplitClicked = false;
								GameFragmentViewModel.IsSplitPopUpVisible = false;
								GameFragmentViewModel.splitTime = 0;
								GameFragmentViewModel.SplitPopUpTime = 0;

								GameFragmentViewModel.IsConcedeClicked = false;
								GameFragmentViewModel.IsGameStartTimerComes = false;
								GameFragmentViewModel.IsMyTurn = false;
								GameFragmentViewModel.IsCardPicked = false;
							}



							if (takenSeatCount >= 2)
							{
								// With two or more players and a game in progress, the discard
								// card view loses any color filter and is shown again when
								// ShowDiscardCard is set.
								if (!string.IsNullOrEmpty(GameFragmentViewModel.GameState))
								{
									if (GameFragmentViewModel.ShowDiscardCard != null)
									{
										TextView txtDiscairdCard = view.FindViewById<TextView>(Resource.Id.discardCard);

										if (txtDiscairdCard.Background != null)
										{
											txtDiscairdCard.Background.ClearColorFilter();
											txtDiscairdCard.Invalidate();
										}

										txtDiscairdCard.Visibility = ViewStates.Visible;

									}
								}


							}

						}
						// This runs outside the room check, so an unseated user's wait layout is
						// emptied on every seat update.
						if (!GameFragmentViewModel.IsMeTakeSeat)
						{
							RelativeLayout gameLayout = view.FindViewById<RelativeLayout>(Resource.Id.RLWaitLayout);
							gameLayout.RemoveAllViews();
						}
					}
					catch (System.Exception ex)
					{
						App.Logger.ReportException(ex, "GameFragment onSeatinfoResponse innner try");
					}
				}
				catch (System.Exception ex)
				{
					App.Logger.ReportException(ex, "GameFragment onSeatinfoResponse outer try");
					App.Logger.WriteToFile("On seat info ", ex.Message);
				}
			});
		}
		#endregion



		#region handling the level hands when all users exit


		/// <summary>
		/// Acts only for hands-based tourneys. It marks the tourney ended, hides the level panel,
		/// and resets both the labels and the view model to level 1, hand 1 of 4.
		/// </summary>
		private void RemovePopUpandLevel()
		{
			App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENT.ToString(), $"RemovePopUpAndLevel {roomName}");
			if (GameFragmentViewModel.TourneyFormat == "HANDS_BASED")
			{

				GameFragmentViewModel.IsTourneyGameEnded = true;
				((LinearLayout)view.FindViewById(Resource.Id.llTourneyLevel)).Visibility = ViewStates.Invisible;

				view.FindViewById<TextView>(Resource.Id.txtTourneyLevel).SetTypeface(oswald, TypefaceStyle.Bold);
				view.FindViewById<TextView>(Resource.Id.txtHandsLevel).SetTypeface(oswald, TypefaceStyle.Bold);

				view.FindViewById<TextView>(Resource.Id.txtTourneyLevel).Text = "1";
				// "1/4" matches the CurrentHand and TotalHands values set just below, so the label
				// and the view model agree.
				view.FindViewById<TextView>(Resource.Id.txtHandsLevel).Text = "1/4";


				GameFragmentViewModel.TourneyLevel = "1";
				GameFragmentViewModel.CurrentHand = "1";
				GameFragmentViewModel.TotalHands = "4";

				view.FindViewById<TextView>(Resource.Id.txtStartsin).SetTypeface(oswald, TypefaceStyle.Bold);
				view.FindViewById<TextView>(Resource.Id.txtStartsInNumbers).SetTypeface(oswald, TypefaceStyle.Bold);

			}
		}
		#endregion

		#region OpenTable And Reconnection Requirements
		/// <summary>
		/// The first pass resets buttons 1 to 3 by hiding them, clearing their text and removing
		/// the click handler. The second pass shows button N for OpenGames[N-1].
		/// </summary>
		private void RegisterOpenTables()
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENT.ToString(), $"RegisterOpenTables {roomName}");
				for (int itemvalue = 1; itemvalue <= 3; itemvalue++)
				{
					string openRoomItem = "btn_openroom" + itemvalue;
					int openRoomItemId = mActivity.Resources.GetIdentifier(openRoomItem, "id", mActivity.PackageName);
					var openBtn = view.FindViewById<Button>(openRoomItemId);
					openBtn.SetTypeface(calibari, TypefaceStyle.Bold);
					if (openBtn != null)
					{
						openBtn.Visibility = ViewStates.Gone;
						openBtn.Text = string.Empty;
						// Removing the handler here, before it is added again in the second pass,
						// keeps repeated calls from attaching more than one click handler to a
						// button.
						openBtn.Click -= openTablesLayoutClick;
					}
				}

				if (GlobalApp.Current != null && GlobalApp.Current.OpenGames != null && GlobalApp.Current.OpenGames.Count > 0)
				{
					for (int items = 1; items <= GlobalApp.Current.OpenGames.Count; items++)
					{
						string openRoomBtn = "btn_openroom" + items;
						int openRoomrBtnId = mActivity.Resources.GetIdentifier(openRoomBtn, "id", mActivity.PackageName);
						var OpenTableBtn = view.FindViewById<Button>(openRoomrBtnId);
						OpenTableBtn.Visibility = ViewStates.Visible;
						// The room name stored in Tag is what openTablesLayoutClick reads back to
						// switch rooms.
						OpenTableBtn.Tag = GlobalApp.Current.OpenGames[items - 1].RoomName;
						// Points buttons show the multiplier. Tourney buttons show the second
						// '#'-separated part of the room name, so "abc#5" gives "TOURNEY\n5".
						// Other types show "POOL 101", "POOL 201" or "Deals" plus BuyInLow, and an
						// unmatched type leaves the first line empty.
						if (GlobalApp.Current.OpenGames[items - 1].Model.GameType.Trim().ToUpper() == "POINTS")
						{
							OpenTableBtn.Text = "Points" + "\n" + GlobalApp.Current.OpenGames[items - 1].Model.GameRoomData.Multiplier;
						}
						else if (GlobalApp.Current.OpenGames[items - 1].Model.GameType.Trim().ToUpper() == "TOURNEY")
						{
							var split = GlobalApp.Current.OpenGames[items - 1].RoomName.Split('#');
							OpenTableBtn.Text = "TOURNEY" + "\n" + split[1];
						}
						else
						{
							string gametype = string.Empty;
							if (GlobalApp.Current.OpenGames[items - 1].Model.GameRoomData.GameType.Trim() == "101")
							{
								gametype = "POOL 101";
							}
							else if (GlobalApp.Current.OpenGames[items - 1].Model.GameRoomData.GameType.Trim() == "201")
							{
								gametype = "POOL 201";
							}
							else if (GlobalApp.Current.OpenGames[items - 1].Model.GameRoomData.GameType.Trim().ToUpper() == "DEALSRUMMY" || GlobalApp.Current.OpenGames[items - 1].Model.GameRoomData.GameType.Trim().ToUpper() == "BESTOFTHREE")
							{
								gametype = "Deals";
							}
							OpenTableBtn.Text = gametype + "\n" + GlobalApp.Current.OpenGames[items - 1].Model.GameRoomData.BuyInLow;
						}
						OpenTableBtn.Click += openTablesLayoutClick;
					}
				}
			}
			catch (System.Exception ex)
			{
				App.Logger.ReportException(ex, "gameFragment Registeropentables");
			}

		}

		/// <summary>
		/// Buttons are matched to games by the same 1-based index as RegisterOpenTables; the button
		/// for this fragment's room gets white text and the rest get dark text.
		/// </summary>
		public void ChangeOpentTableText()
		{
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENT.ToString(), $"ChangeopneTableText {roomName}");
				for (int items = 1; items <= GlobalApp.Current.OpenGames.Count; items++)
				{
					string openRoomBtn = "btn_openroom" + items;
					int openRoomrBtnId = mActivity.Resources.GetIdentifier(openRoomBtn, "id", mActivity.PackageName);
					var OpenTableBtn = view.FindViewById<Button>(openRoomrBtnId);
					if (roomName == GlobalApp.Current.OpenGames[items - 1].RoomName)
					{
						OpenTableBtn.SetTextColor(Color.ParseColor("#FFFFFF"));
					}
					else
					{
						OpenTableBtn.SetTextColor(Color.ParseColor("#132128"));
					}
				}

			}
			catch (System.Exception ex)
			{
				App.Logger.ReportException(ex, "GameFragment ChangeOpenTableText");
			}
		}

		/// <summary>
		/// Casts the host activity to GameView to open the room named in the clicked button's Tag,
		/// and ignores an empty name.
		/// </summary>
		void openTablesLayoutClick(object sender, EventArgs e)
		{
			App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENT.ToString(), $"openTableLayoutClick {roomName}");
			string roomname = (sender as Button).Tag.ToString();
			if (!string.IsNullOrEmpty(roomname))
			{
				((GameView)mActivity).OpenRoomByName(roomname);
			}
		}

		/// <summary>
		/// Runs on the UI thread. It keeps a picked card across a reconnect, then clears the
		/// discard and group buttons, the action buttons, the discarded-card list, the seat timer,
		/// all other timers and the buy-in timer.
		/// </summary>
		public void RemoveGameAssetsOnReconnection()
		{
			if (mActivity != null)
			{
				mActivity.RunOnUiThread(() =>
				{
					try
					{
						App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENT.ToString(), $"RemoveGameAssetsONReconnection {roomName}");
						List<ImageView> removePickedCard = new List<ImageView>();
						if (GameFragmentViewModel.CardArray != null && GameFragmentViewModel.CardArray.Count > 0)
						{
							if (!string.IsNullOrEmpty(GameFragmentViewModel.PickedCardStr))
							{
								foreach (var item in GameFragmentViewModel.CardArray)
								{
									// The loop only confirms that PickedCardStr is still in the
									// hand, comparing without case; at the first match it collects
									// the card images whose Tag matches and stops.
									if (item.ToUpper() == GameFragmentViewModel.PickedCardStr.ToUpper())
									{
										if (CardImages != null && CardImages.Count > 0)
										{
											removePickedCard = CardImages.FindAll(d => d.Tag.ToString().ToUpper() == GameFragmentViewModel.PickedCardStr.ToUpper());
											break;
										}
									}
								}
							}
						}
						if (removePickedCard != null && removePickedCard.Count > 0)
						{
							if (removePickedCard.Exists(a => a.Tag.ToString().ToUpper() == GameFragmentViewModel.PickedCardStr.ToUpper()))
							{
								ImageView cardImg = removePickedCard.FirstOrDefault(a => a.Tag.ToString().ToUpper() == GameFragmentViewModel.PickedCardStr.ToUpper());
								// The group index comes from passing the image's view id through
								// GetReplaceGroup and then GetGroupId, and the card is parsed from
								// the Tag string, giving a CardItem that stands for the pending
								// discard.
								int groupIndex = GetGroupId(GetReplaceGroup(cardImg.Id));
								int cardId = GetCardId(cardImg.Id);
								common.Card cardData = SFSConverter.stringTocard(cardImg.Tag.ToString());
								CardItem card = new CardItem()
								{
									card = cardData,
									GroupIndex = groupIndex,
									CardId = cardId
								};

								GameFragmentViewModel.DiscardCardPicked = card;
								// PickedCardStr is rewritten with the Tag's own casing, so later
								// case-sensitive comparisons match the image.
								GameFragmentViewModel.PickedCardStr = cardImg.Tag.ToString();
							}

						}
						ClearDiscardOrGroupButton(true);
						HideUserActionButton();
						GameFragmentViewModel.DiscardedCards.Clear();
						RemoveSeatTimer();
						Console.WriteLine("timers are closed");
						RemoveAllTimers();
						// Disabled and disposed, then set to null, so later checks see no buy-in
						// timer.
						if (BuyInTimer != null)
						{
							BuyInTimer.Enabled = false;
							BuyInTimer.Dispose();
							BuyInTimer = null;
						}

					}
					catch (System.Exception ex)
					{
						App.Logger.ReportException(ex, "GameFragment RemoveGameAssetsOnReconnection");
					}
				});
			}


		}
		#endregion
	}
}
