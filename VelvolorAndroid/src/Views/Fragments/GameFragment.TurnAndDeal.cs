/*
 * Handles the game events for this fragment's room: the start of a turn, a discarded card, the
 * revealed cut joker and a dealt hand. Every handler posts its work to the UI thread, ignores null
 * messages and messages for other rooms, and logs exceptions instead of throwing.
 * OnUserTurnResponse resets every seat's countdown and then starts a one-second timer for the seat
 * whose turn it is. When that timer runs out on the local player's turn, it sends an expiry
 * action; while sitting out, a two-second timer picks a card automatically. On the local turn, the
 * deck and top-card tap handlers are attached, and the first tap removes both so only one pick is
 * sent. OnHandCards regroups the hand by suit into at most five groups and then calls
 * CreateHandCardGroup, which OnCutJoker also calls after storing the new joker.
 */
using System;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Media;
using System.Drawing;
using LayoutParams = Android.Views.ViewGroup.LayoutParams;
using MvvmCross.Droid.Support.V4;
using static global::Android.Views.View;
using System.Collections.Generic;
using System.Timers;
using MonoRummy;
using common;
using EventArgs = System.EventArgs;
using Timer = System.Timers.Timer;
using MonoRummy.Global;
using Plugin.CurrentActivity;
using static MonoRummy.Global.GlobalApp;
using static Velvolor.Android.Views.Fragments.GameFragment;
using System.Threading;
using static Android.Provider.Settings;
using Square.Picasso;
using MonoRummy.Messenger.Gameplay;


namespace Velvolor.Android.Views.Fragments
{
	public partial class GameFragment : MvxFragment
	{
		/// <summary>
		/// Applies a new turn: it updates the exit button, the status text, the action button, the
		/// pick handlers and the seat countdown, and it may queue an automatic action. A turn that
		/// is auto-dropped returns before any countdown is created.
		/// </summary>
		public void OnUserTurnResponse(OnUserTurn obj)
		{
			this.mActivity.RunOnUiThread(() =>
			{
				try
				{
					// RemoveSeatTimer posts through RunOnUiThread, which runs inline when already
					// on the UI thread. So every seat's countdown is reset here, before this
					// turn's seat timer is shown.
					RemoveAllTimers();
					RemoveSeatTimer();

					if (obj == null)
					{
						return;
					}
					// A message for another room changes nothing beyond the two resets above.
					if (obj.roomName == roomName)
					{
						App.Logger.WriteToFile(LogTags.GAMEFRAGMENT.ToString(), "UserTurnResponse " + roomName + " player id " + obj.userTurnEntity.PlayerId + " turn timer " + obj.userTurnEntity.TurnTime);


						LLbtnExit.SetBackgroundResource(Resource.Drawable.button_green);
						imgexiticon.SetBackgroundResource(Resource.Drawable.close);
						lblexitroom.SetTextColor(global::Android.Graphics.Color.ParseColor("#000000"));
						LLbtnExit.Enabled = true;

						RemoveSeatTimer();

						txttopcard = view.FindViewById<TextView>(Resource.Id.txttopcard);
						// Kept in a field so that Txttopcard_Click, which runs later from a tap,
						// can decide whether the discarded joker may be taken.
						IsCutJokerPickable = obj.userTurnEntity.IsCutJokerPickable;
						imgdeckCard = view.FindViewById<ImageView>(Resource.Id.imgdeckCard);

						if (GameFragmentViewModel.DroppedUsers != null)
						{
							// Only the local player's own entry is cleared from the dropped list,
							// since receiving a turn means that player is back in play.
							if (obj.userTurnEntity.IsMyPlayerId)
							{
								if (GameFragmentViewModel.DroppedUsers.ContainsKey(obj.userTurnEntity.PlayerId))
								{
									GameFragmentViewModel.DroppedUsers.Remove(obj.userTurnEntity.PlayerId);
								}
								RemovePlayerStatus(obj.userTurnEntity.PlayerId);
							}
						}

						if (obj.userTurnEntity.IsMyPlayerId)
						{
							// With auto-drop on, the drop (action 24) is sent as soon as the turn
							// arrives. The button is hidden and the handler detached, and the
							// method returns before the seat countdown is created.
							if (GameFragmentViewModel.IsAutoDropChecked)
							{
								GameFragmentViewModel.MyTurnAction = 24;
								GameFragmentViewModel.SendAction(null, "btn action auto DROP");
								btnAction.Visibility = ViewStates.Gone;
								btnAction.Click -= BtnAction_Click;
								return;
							}
							else
							{
								if (GameFragmentViewModel.IsCardPickedSitout)
								{
									// A sit-out queued while picking takes effect here only if no
									// card was picked. The queued flag is cleared so the sit-out
									// is sent just once.
									if (!GameFragmentViewModel.IsCardPicked)
									{
										GameFragmentViewModel.IsSitOut = true;
										GameFragmentViewModel.IsSitoutExpired = false;
										GameFragmentViewModel.SendSitout.Execute(null);
										StartSitoutTimer();
										GameFragmentViewModel.IsCardPickedSitout = false;
									}
								}

								// The pick handlers are attached only when not sitting out. Each
								// tap handler removes both of them, and another player's turn
								// removes them too, so a pick cannot be sent twice.
								if (!GameFragmentViewModel.IsSitOut)
								{
									imgdeckCard.Click += ImgdeckCard_Click;
									txttopcard.Click += Txttopcard_Click;

									ShowUserActionButton("DROP");
								}
								if (!GameFragmentViewModel.IsCardPicked)
								{
									ShowGameStatus("PICK CARD");
								}
								else
								{
									ShowGameStatus("DISCARD CARD");
								}
								PlayAudio("USERTURN");
							}
						}
						else
						{
							// On another player's turn, IsCardPicked is reset, so the local
							// player's next turn starts in the "PICK CARD" state.
							GameFragmentViewModel.IsCardPicked = false;
							PlayAudio("SWITCHTURN");
							HideUserActionButton();

							imgdeckCard.Click -= ImgdeckCard_Click;
							txttopcard.Click -= Txttopcard_Click;

							HideGameStatus();
						}
						// A negative seat id skips the countdown entirely. The timer is enabled
						// before its Elapsed handler is attached further down, and it ticks every
						// 1000 ms.
						if (obj.userTurnEntity.UserTurnSeatId >= 0)
						{
							TurnTimer = new System.Timers.Timer()
							{
								Interval = 1000,
								Enabled = true
							};
							// Never changed after this line; it only appears in the log text sent
							// with the expiry action, where it is always 0.
							int turnTime = 0;



							// In time-bank mode the bank seconds drive the countdown, falling back
							// to the normal turn time when the bank is 0. For example, TimeBank 0
							// and TurnTime 30 gives 30, while TimeBank 15 gives 15.
							if (obj.userTurnEntity.IsTimeBank)
							{
								GameFragmentViewModel.TurnTime = obj.userTurnEntity.TimeBank == 0 ? obj.userTurnEntity.TurnTime : obj.userTurnEntity.TimeBank;
							}
							else
							{
								GameFragmentViewModel.TurnTime = obj.userTurnEntity.TurnTime;
							}

							// The seat's views are found by resource name with the seat id
							// appended, so seat 3 uses "rltimerseat3", "txttimerseconds3" and so
							// on. A name with no matching id makes FindViewById return null, and
							// the first use below throws into the catch.
							int id_rltimer = this.mActivity.Resources.GetIdentifier("rltimerseat" + obj.userTurnEntity.UserTurnSeatId, "id", this.mActivity.PackageName);
							int id_txttimebanktimer = this.mActivity.Resources.GetIdentifier("txttimebankseconds" + obj.userTurnEntity.UserTurnSeatId, "id", this.mActivity.PackageName);
							int id_txttimerseconds = this.mActivity.Resources.GetIdentifier("txttimerseconds" + obj.userTurnEntity.UserTurnSeatId, "id", this.mActivity.PackageName);
							int id_pbgreen = this.mActivity.Resources.GetIdentifier("pbseattimergreen" + obj.userTurnEntity.UserTurnSeatId, "id", this.mActivity.PackageName);
							int id_pbred = this.mActivity.Resources.GetIdentifier("pbseattimerred" + obj.userTurnEntity.UserTurnSeatId, "id", this.mActivity.PackageName);
							int id_llseatbg = this.mActivity.Resources.GetIdentifier("llseatbg" + obj.userTurnEntity.UserTurnSeatId, "id", this.mActivity.PackageName);

							LinearLayout llseatbg = view.FindViewById<LinearLayout>(id_llseatbg);
							RelativeLayout rltimer = view.FindViewById<RelativeLayout>(id_rltimer);
							TextView txttimebankseconds = view.FindViewById<TextView>(id_txttimebanktimer);
							TextView txtseconds = view.FindViewById<TextView>(id_txttimerseconds);
							ProgressBar pbGreen = view.FindViewById<ProgressBar>(id_pbgreen);
							ProgressBar pbRed = view.FindViewById<ProgressBar>(id_pbred);
							txtseconds.SetTypeface(oswald, TypefaceStyle.Normal);
							txttimebankseconds.SetTypeface(ubuntu, TypefaceStyle.Normal);
							rltimer.Visibility = ViewStates.Visible;
							txttimebankseconds.Visibility = ViewStates.Visible;
							// In a normal countdown the bank label shows the untouched bank. In
							// bank mode it is filled from TurnTime just below.
							if (!obj.userTurnEntity.IsTimeBank)
							{
								txttimebankseconds.Text = (obj.userTurnEntity.TimeBank).ToString();
							}

							// Both bars share the same maximum, so the remaining seconds map
							// directly onto progress.
							pbGreen.Max = GameFragmentViewModel.TurnTime;
							pbRed.Max = GameFragmentViewModel.TurnTime;

							// The first frame is drawn now, and each tick repeats the same logic.
							// In bank mode the main counter stays at "0" and both bars are hidden.
							// Otherwise, 5 seconds or fewer switches from the green bar to the red
							// one, so 6 shows green and 5 shows red.
							if (GameFragmentViewModel.TurnTime > 0)
							{
								if (obj.userTurnEntity.IsTimeBank)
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
										pbGreen.Progress = GameFragmentViewModel.TurnTime;
										pbGreen.Visibility = ViewStates.Visible;
										pbRed.Visibility = ViewStates.Gone;
									}
								}


							}

							// While sitting out, the local player's turn is played automatically.
							// Any earlier pending auto action is disposed first so that only one
							// can fire.
							if (obj.userTurnEntity.IsMyTurn && GameFragmentViewModel.IsSitOut)
							{
								//Sitout auto Action
								if (AutoActionDelayTimer != null)
								{
									this.AutoActionDelayTimer.Dispose();
									this.AutoActionDelayTimer = null;
								}

								if (!string.IsNullOrEmpty(GameFragmentViewModel.DiscardCardString))
								{

									// Everything after the first character is taken as the card
									// value: three characters keep the last two ("x10" gives
									// "10"), one character gives an empty value, and any other
									// length keeps only the second character.
									char[] arrcardval = GameFragmentViewModel.DiscardCardString.ToCharArray();
									string conVal = string.Empty;
									if (arrcardval.Length == 3)
									{
										string strcard1 = arrcardval[1].ToString();
										string strcard2 = arrcardval[2].ToString();
										conVal = strcard1 + strcard2;
									}
									else if (arrcardval.Length == 1)
									{
										conVal = string.Empty;
									}
									else
									{
										conVal = arrcardval[1].ToString();
									}

									bool isCutjoker = false;
									int action = -1;
									// In a point-value game a value card counts the same as a cut
									// joker. If such a card may not be picked up, the deck is
									// picked (action 20); otherwise the discard is taken (action
									// 21). These are the same actions the two tap handlers send.
									if (IsCutJoker(conVal) || (GameFragmentViewModel.IsPointValueGame && IsValueCard(conVal)))
									{
										isCutjoker = true;
									}
									if (isCutjoker && !obj.userTurnEntity.IsCutJokerPickable)
									{
										action = 20;
									}
									else
									{
										action = 21;
									}

									// The action is sent two seconds later on the UI thread. The
									// timer is disposed on its first elapse, so it fires once. An
									// empty DiscardCardString schedules nothing.
									AutoActionDelayTimer = new System.Timers.Timer()
									{
										Interval = 2000,
										Enabled = true
									};
									AutoActionDelayTimer.Elapsed += delegate
									{
										this.mActivity.RunOnUiThread(() =>
										{
											try
											{
												if (action > 0)
												{
													GameFragmentViewModel.MyTurnAction = action;
													GameFragmentViewModel.SendAction(null, "");
												}
												if (AutoActionDelayTimer != null)
												{
													this.AutoActionDelayTimer.Dispose();
													this.AutoActionDelayTimer = null;
												}
											}
											catch (Exception ex)
											{
												App.Logger.ReportException(ex, "GameFragment AutoActionDelayTimer elapsed");
											}


										});
									};
								}
							}


							// Each tick decrements TurnTime on the timer thread and then redraws
							// on the UI thread. The closure keeps this turn's message and seat
							// views.
							TurnTimer.Elapsed += delegate
							{
								GameFragmentViewModel.TurnTime--;
								this.mActivity.RunOnUiThread(() =>
								{
									try
									{
										if (GameFragmentViewModel.TurnTime > 0)
										{
											if (obj.userTurnEntity.IsTimeBank)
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
													pbGreen.Progress = GameFragmentViewModel.TurnTime;
													pbGreen.Visibility = ViewStates.Visible;
													pbRed.Visibility = ViewStates.Gone;
												}
											}


										}
										else
										{
											// At zero the current TurnTimer is stopped and
											// released, and the seat's countdown views are hidden
											// and cleared.
											if (TurnTimer != null)
											{
												TurnTimer.Enabled = false;
												TurnTimer.Dispose();
												TurnTimer = null;
											}

											rltimer.Visibility = ViewStates.Invisible;
											txttimebankseconds.Visibility = ViewStates.Invisible;
											pbRed.Progress = 0;
											pbGreen.Progress = 0;
											// The default expiry action is 9, sent without a card.
											// The checks below decide whether the picked card is a
											// joker that must be sent back instead.
											if (obj.userTurnEntity.IsMyTurn)
											{
												bool isCutjoker = false;

												GameFragmentViewModel.MyTurnAction = 9;
												// The picked card string is split the same way as
												// the discard above. In a point-value game a value
												// card also counts, and here it is tested on the
												// whole lowercased string rather than the split
												// value.
												if (GameFragmentViewModel.DiscardCardPicked != null && GameFragmentViewModel.IsPointValueGame)
												{
													if (!string.IsNullOrEmpty(GameFragmentViewModel.PickedCardStr))
													{
														char[] arrPickValue = GameFragmentViewModel.PickedCardStr.ToCharArray();
														string strPickValue = string.Empty;
														if (arrPickValue.Length == 3)
														{
															string strcard1 = arrPickValue[1].ToString();
															string strcard2 = arrPickValue[2].ToString();
															strPickValue = strcard1 + strcard2;
														}
														else if (arrPickValue.Length == 1)
														{
															strPickValue = string.Empty;
														}
														else
														{
															strPickValue = arrPickValue[1].ToString();
														}
														if (IsValueCard(GameFragmentViewModel.PickedCardStr.ToLower()) || IsCutJoker(strPickValue))
														{
															isCutjoker = true;
														}
													}
												}
												else
												{
													if (!string.IsNullOrEmpty(GameFragmentViewModel.PickedCardStr))
													{
														char[] arrPickValue = GameFragmentViewModel.PickedCardStr.ToCharArray();
														string strPickValue = string.Empty;
														if (arrPickValue.Length == 3)
														{
															string strcard1 = arrPickValue[1].ToString();
															string strcard2 = arrPickValue[2].ToString();
															strPickValue = strcard1 + strcard2;
														}
														else if (arrPickValue.Length == 1)
														{
															strPickValue = string.Empty;
														}
														else
														{
															strPickValue = arrPickValue[1].ToString();
														}
														if (GameFragmentViewModel.DiscardCardPicked != null && IsCutJoker(strPickValue))
														{
															isCutjoker = true;
														}
													}
												}
												// Only in time-bank mode, after picking a discarded
												// joker, does expiry send action 22 with that card.
												// This path returns without clearing the alert
												// holder.
												if (obj.userTurnEntity.IsTimeBank && GameFragmentViewModel.DiscardCardPicked != null && isCutjoker)
												{
													GameFragmentViewModel.MyTurnAction = 22;
													GameFragmentViewModel.SendAction(GameFragmentViewModel.DiscardCardPicked.card, "Timer elapsed" +
													turnTime + "player id " + obj.userTurnEntity.PlayerId + " discarded card facetext "
													 + GameFragmentViewModel.DiscardCardPicked.card._face._text + " card suit text " + GameFragmentViewModel.DiscardCardPicked.card._suit._text + "");
													return;
												}
												else
												{
													GameFragmentViewModel.SendAction(null, "Timer elapsed" + turnTime + "player id " + obj.userTurnEntity.PlayerId);
												}
											}
											// Any open alert is removed once the turn has run out.
											if (alertBoxPopUpHolder != null)
											{
												alertBoxPopUpHolder.RemoveAllViews();
												alertBoxPopUpHolder.Visibility = ViewStates.Gone;
											}
										}
									}
									catch (Exception ex)
									{

										App.Logger.ReportException(ex, "GameFragment TurnTimer elapsed");
									}
								});
							};
						}

					}
				}
				catch (Exception ex)
				{
					App.Logger.ReportException(ex, "GameFragment Onuserturn response");
					App.Logger.WriteToFile("On user turn response ", ex.Message);
				}
			});
		}
		/// <summary>
		/// Hides and zeroes the countdown views of every seat whose id is above 0, so a seat with
		/// id 0 is left as it is. Each view is null-checked because a seat may have no matching
		/// layout id.
		/// </summary>
		void RemoveSeatTimer()
		{
			this.mActivity.RunOnUiThread(() =>
			{
				try
				{
					App.Logger.WriteToFile(LogTags.GAMEFRAGMENT.ToString(), "RemoveSeatTimer " + roomName);
					foreach (var item in GameFragmentViewModel.Seats)
					{
						if (item._seatId > 0)
						{
							int id_rltimer = this.mActivity.Resources.GetIdentifier("rltimerseat" + item._seatId, "id", this.mActivity.PackageName);
							int id_txttimebanktimer = this.mActivity.Resources.GetIdentifier("txttimebankseconds" + item._seatId, "id", this.mActivity.PackageName);
							int id_txttimerseconds = this.mActivity.Resources.GetIdentifier("txttimerseconds" + item._seatId, "id", this.mActivity.PackageName);
							int id_pbgreen = this.mActivity.Resources.GetIdentifier("pbseattimergreen" + item._seatId, "id", this.mActivity.PackageName);
							int id_pbred = this.mActivity.Resources.GetIdentifier("pbseattimerred" + item._seatId, "id", this.mActivity.PackageName);

							RelativeLayout rltimer = view.FindViewById<RelativeLayout>(id_rltimer);
							TextView txttimebankseconds = view.FindViewById<TextView>(id_txttimebanktimer);
							TextView txtseconds = view.FindViewById<TextView>(id_txttimerseconds);
							ProgressBar pbGreen = view.FindViewById<ProgressBar>(id_pbgreen);
							ProgressBar pbRed = view.FindViewById<ProgressBar>(id_pbred);

							if (rltimer != null)
							{
								rltimer.Visibility = ViewStates.Invisible;
							}
							if (txttimebankseconds != null)
							{
								txttimebankseconds.Visibility = ViewStates.Invisible;
								txttimebankseconds.Text = "0";
							}
							if (txtseconds != null)
							{
								txtseconds.Text = "0";
							}
							if (pbGreen != null)
							{
								pbGreen.Progress = 0;
							}
							if (pbRed != null)
							{
								pbRed.Progress = 0;
							}
						}
					}
				}
				catch (Exception ex)
				{
					App.Logger.ReportException(ex, "GameFragment RemoveSeatTimer");
				}
			});
		}
		/// <summary>
		/// Picks from the deck (action 20). Both pick handlers are detached first, so a second tap
		/// on either card sends nothing more this turn.
		/// </summary>
		private void ImgdeckCard_Click(object sender, EventArgs e)
		{
			App.Logger.WriteToFile(LogTags.GAMEFRAGMENT.ToString(), "ImgDeckCardClick " + roomName);
			imgdeckCard.Click -= ImgdeckCard_Click;
			txttopcard.Click -= Txttopcard_Click;
			App.Logger.WriteToFile("ImgdeckCard_Click", " Click done");
			GameFragmentViewModel.MyTurnAction = 20;
			GameFragmentViewModel.SendAction(null, "btn action click ImgdeckCard_Click");
			App.Logger.WriteToFile("ImgdeckCard_Click", " action send from client");
		}
		/// <summary>
		/// Takes the top discarded card (action 21), unless it is a joker that IsCutJokerPickable
		/// forbids. DiscardCardString must be set, since it is split with the same rule as the
		/// sit-out auto action.
		/// </summary>
		public void Txttopcard_Click(object sender, EventArgs e)
		{
			App.Logger.WriteToFile(LogTags.GAMEFRAGMENT.ToString(), "TxtTopCardClick " + roomName);
			App.Logger.WriteToFile("Txttopcard_Click", " CLick done");
			imgdeckCard.Click -= ImgdeckCard_Click;
			txttopcard.Click -= Txttopcard_Click;
			char[] arrcardval = GameFragmentViewModel.DiscardCardString.ToCharArray();
			string conVal = string.Empty;
			if (arrcardval.Length == 3)
			{
				string strcard1 = arrcardval[1].ToString();
				string strcard2 = arrcardval[2].ToString();
				conVal = strcard1 + strcard2;
			}
			else if (arrcardval.Length == 1)
			{
				conVal = string.Empty;
			}
			else
			{
				conVal = arrcardval[1].ToString();
			}
			if (!IsCutJokerPickable)
			{
				// A blocked joker shows a warning and sends nothing. The warning's alert adds both
				// handlers back, so the deck can still be tapped this turn.
				if ((GameFragmentViewModel.IsPointValueGame && IsValueCard(GameFragmentViewModel.DiscardCardString)) || IsCutJoker(conVal))
				{
					ShowAlertBox("INFO", AlertType.OK, "You are not allowed to pick a discarded joker. Please pick card from the deck", "CUTJOKER", 0);
					return;
				}
			}

			GameFragmentViewModel.MyTurnAction = 21;
			GameFragmentViewModel.SendAction(null, "btn action click Txttopcard_Click");
			App.Logger.WriteToFile("Txttopcard_Click", " action sent to server");
		}

		/// <summary>
		/// Shows the newly discarded card on the top-card view, sized from the window width, and
		/// stores its suit-plus-face string in the view's Tag.
		/// </summary>
		public void OnDiscardCard(OnDiscard obj)
		{
			this.mActivity.RunOnUiThread(() =>
			{
				try
				{
					App.Logger.WriteToFile(LogTags.GAMEFRAGMENT.ToString(), "OnDiscardCard " + roomName);
					if (obj == null)
					{
						return;
					}
					if (obj.roomName == roomName)
					{
						// A card with no face text leaves the current top card unchanged.
						if (obj.discardedCard != null && !string.IsNullOrEmpty(obj.discardedCard._face._text))
						{
							{
								PlayAudio("DISCARDCARD");
								txttopcard = view.FindViewById<TextView>(Resource.Id.txttopcard);
								var scrDim = GetWindowWidthHeight();
								int total = scrDim[0];
								// The division is integer division, done before the scaling. For a
								// 1920-pixel width, 1920 / 15 = 128, which gives a 192 x 243 card.
								int w = (int)(total / 15 * 1.5);
								int h = (int)(total / 15 * 1.9);
								var padding = base.Resources.GetDimension(Resource.Dimension.padding_10);
								FrameLayout.LayoutParams lp = new FrameLayout.LayoutParams(w, h);
								txttopcard.LayoutParameters = lp;

								txttopcard.Visibility = ViewStates.Visible;
								string strcardname = string.Empty;
								// The drawable name is "peper_joker" for "c0", the card string
								// plus "_joker" when IsCardCutJoker matches it, and the plain card
								// string otherwise.
								if ((obj.discardedCard._suit._text + obj.discardedCard._face._text) == "c0")
								{
									strcardname = "peper_joker";
								}
								else if (IsCardCutJoker(obj.discardedCard._suit._text + obj.discardedCard._face._text))
								{
									strcardname = obj.discardedCard._suit._text + obj.discardedCard._face._text + "_joker";
								}
								else
								{
									strcardname = obj.discardedCard._suit._text + obj.discardedCard._face._text;
								}
								// The drawable is looked up by field name through reflection. A
								// name with no drawable makes GetField return null, and the
								// resulting exception is logged by the catch.
								int cardid = (int)typeof(Resource.Drawable).GetField(strcardname).GetValue(null);
								txttopcard.SetBackgroundResource(cardid);
								txttopcard.Tag = obj.discardedCard._suit._text + obj.discardedCard._face._text;
								txttopcard.Text = string.Empty;
							}

						}
					}
				}
				catch (Exception ex)
				{
					App.Logger.ReportException(ex, "GameFragmetn OnDiscardCard");
				}

			});
		}
		/// <summary>
		/// Reveals the cut joker: it shows the label and the rotated card image, then rebuilds the
		/// hand groups.
		/// </summary>
		public void OnCutJoker(OnCutjoker obj)
		{
			this.mActivity.RunOnUiThread(() =>
			{
				try
				{
					App.Logger.WriteToFile(LogTags.GAMEFRAGMENT.ToString(), "OnCutJpoker " + roomName);
					if (obj == null)
					{
						return;
					}
					if (obj.roomName == roomName)
					{
						PlayAudio("CUTJOKER");
						TextView txtCutjokerlabel = view.FindViewById<TextView>(Resource.Id.txtCutjokerlabel);
						txtCutjokerlabel.Visibility = ViewStates.Visible;
						txtCutjokerlabel.SetTypeface(calibari, TypefaceStyle.Normal);
						RelativeLayout rlcard = view.FindViewById<RelativeLayout>(Resource.Id.rlcutjokercard);
						rlcard.Visibility = ViewStates.Visible;
						TextView txtcutjoker = view.FindViewById<TextView>(Resource.Id.txtcutjoker);
						txtcutjoker.Visibility = ViewStates.Gone;
						string strcardname = string.Empty;
						if ((obj.cutJokerCard._suit._text + obj.cutJokerCard._face._text) == "c0")
						{
							strcardname = "peper_joker";
						}
						else if (IsCardCutJoker(obj.cutJokerCard._suit._text + obj.cutJokerCard._face._text))
						{
							strcardname = obj.cutJokerCard._suit._text + obj.cutJokerCard._face._text + "_joker";
						}
						else
						{
							strcardname = obj.cutJokerCard._suit._text + obj.cutJokerCard._face._text;
						}
						txtcutjoker.Text = string.Empty;

						ImageView imgCutJoker = view.FindViewById<ImageView>(Resource.Id.imgCutJoker);

						int cutJokerId = (int)typeof(Resource.Drawable).GetField(strcardname).GetValue(null);
						imgCutJoker.SetImageResource(cutJokerId);
						imgCutJoker.Visibility = ViewStates.Visible;
						var scrDim = GetWindowWidthHeight();
						int total = scrDim[0];
						int w = (int)(total / 15 * 1.5);
						int h = (int)(total / 15 * 1.9);

						int topmargin = (int)base.

						Resources.GetDimension(Resource.Dimension.margintopcutjoker);
						int leftmargin = (int)base.

						Resources.GetDimension(Resource.Dimension.paddingTopMi);

						RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams(w, h);

						// Only an "MI" tablet uses the paddingTopMi dimension. All other devices
						// use margintopcutjoker, and in both cases the value is applied as the
						// left margin.
						if (AppManager.DeviceType == "TABLET" && AppManager.DeviceInfo.ToUpper() == "MI")
						{
							lp.LeftMargin = leftmargin;
						}
						else
						{
							lp.LeftMargin = topmargin;
						}

						imgCutJoker.LayoutParameters = lp;
						// Turned 270 degrees so the card lies sideways on the table.
						imgCutJoker.Rotation = 270;

						// Set before CreateHandCardGroup, so anything that method reads from
						// JokerCard already sees this card.
						GameFragmentViewModel.JokerCard = obj.cutJokerCard;

						CreateHandCardGroup();

					}
				}
				catch (Exception ex)
				{
					App.Logger.ReportException(ex, "Logger Exception");
				}

			});


		}
		/// <summary>
		/// Replaces the hand with the dealt cards, rebuilds the five suit groups and their counts,
		/// and redraws the hand.
		/// </summary>
		public void OnHandCards(OnHandcard obj)
		{
			this.mActivity.RunOnUiThread(() =>
			{
				try
				{
					App.Logger.WriteToFile(LogTags.GAMEFRAGMENT.ToString(), "OnHandCards " + roomName);
					if (obj == null)
					{
						return;
					}
					if (obj.roomName == roomName)
					{
						Console.WriteLine("OnHandCards Called from " + obj.isFrom);
						LinearLayout llshuffle = (LinearLayout)view.FindViewById(Resource.Id.llshuffle);
						llshuffle.Visibility = ViewStates.Invisible;

						// In a points game the next-hand checkbox is enabled only while the player
						// holds cards.
						if (GameFragmentViewModel.GameType.ToUpper() == "POINTS")
						{
							if (obj.handCards != null && obj.handCards.Count > 0)
							{
								chknexthand.Enabled = true;
								chknexthand.SetButtonDrawable(Resource.Drawable.checked_box1);
							}
							else
							{
								chknexthand.Enabled = false;
								chknexthand.SetButtonDrawable(Resource.Drawable.unchecked_box1);
							}
						}
						GameFragmentViewModel.IsDropAndGetHandCard = false;
						GameFragmentViewModel.HandCards = new List<Card>();
						// The list created on the line above is replaced at once. If handCards is
						// null, HandCards becomes null and the GroupBy below throws into the
						// catch, after the groups have already been cleared.
						GameFragmentViewModel.HandCards = obj.handCards;
						GameFragmentViewModel.GroupCardItem.Clear();
						GameFragmentViewModel.GroupCard1.Clear();
						GameFragmentViewModel.GroupCard2.Clear();
						GameFragmentViewModel.GroupCard3.Clear();
						GameFragmentViewModel.GroupCard4.Clear();
						GameFragmentViewModel.GroupCard5.Clear();
						// Groups come out in the order each suit first appears. For example, suits
						// A, B, A give GroupCard1 with the two A cards (CardIds 0 and 1) and
						// GroupCard2 with the B card.
						List<List<Card>> cardsBySuit = GameFragmentViewModel.HandCards
							   .GroupBy(a => a._suit._text)
							   .Select(grp => grp.ToList())
							   .ToList();
						int i = 0;
						foreach (List<Card> crd in cardsBySuit)
						{
							int cardId = 0;
							List<CardItem> items = new List<CardItem>();
							List<string> carditems = new List<string>();
							foreach (var k in crd)
							{
								CardItem r = new CardItem();
								r.card = k;
								r.CardId = cardId;
								r.GroupIndex = i;
								items.Add(r);
								carditems.Add(k._suit._text + k._face._text);
								// When the card picked this turn is found (compared
								// case-insensitively), its position is recorded. GroupIndex here
								// is 1-based (i + 1), unlike the 0-based GroupIndex on each
								// CardItem.
								if (!string.IsNullOrEmpty(GameFragmentViewModel.PickedCardStr))
								{
									if (GameFragmentViewModel.PickedCardStr.ToUpper() == (k._suit._text + k._face._text).ToUpper())
									{
										GameFragmentViewModel.DiscardCardPicked.GroupIndex = i + 1;
										GameFragmentViewModel.DiscardCardPicked.CardId = cardId;
										Console.WriteLine("OnHandCards Called from " + obj.isFrom + " group index " + i + " cardid " + cardId);
									}
								}

								cardId++;
							}
							i++;
							// Only the first five suit groups are stored, so a sixth group would
							// be dropped. The CardItem list is used only for its count.
							switch (i)
							{
								case 1:
									GameFragmentViewModel.GroupCard1 = carditems;
									GameFragmentViewModel.CardGroup1Count = items.Count;
									break;
								case 2:
									GameFragmentViewModel.GroupCard2 = carditems;
									GameFragmentViewModel.CardGroup2Count = items.Count;
									break;
								case 3:
									GameFragmentViewModel.GroupCard3 = carditems;
									GameFragmentViewModel.CardGroup3Count = items.Count;
									break;
								case 4:
									GameFragmentViewModel.GroupCard4 = carditems;
									GameFragmentViewModel.CardGroup4Count = items.Count;
									break;
								case 5:
									GameFragmentViewModel.GroupCard5 = carditems;
									GameFragmentViewModel.CardGroup5Count = items.Count;
									break;
							}
							GameFragmentViewModel.GroupCardItem.Clear();
						}

						// The flag is set before the redraw, so CreateHandCardGroup runs with the
						// hand marked as received.
						GameFragmentViewModel.IsPlayerGotHandCards = true;
						CreateHandCardGroup();
						PlayAudio("HANDCARD");
					}
				}
				catch (Exception ex)
				{
					App.Logger.ReportException(ex, "GameFragment OnHandCards");
				}

			});
		}
	}
}
