/*
 * Handles tournament messages for one game table: rebuy and add-on offers, admin banners,
 * hand-based level display, table merge and pause notices, game end, and redrawing the discard
 * pile after a reshuffle. It also loads card bitmaps at a reduced size. Each callback moves its
 * view work onto the UI thread with mActivity.RunOnUiThread, and logs rather than rethrows any
 * exception. In the rebuy flow, the popup's countdown, the Register button, the Cancel button and
 * the no-popup path all build a RebuyPreRequest through GetRequest and send it with
 * GameFragmentViewModel.SendRebuyRequest. Between ticks, the countdown keeps its state in
 * RebuyTimer and GameFragmentViewModel.RebuySecLeft.
 */
using System;
using System.IO;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Graphics;
using Android.Widget;
using Android.Content;
using System.Collections.Generic;
using MonoRummy;
using MvvmCross.Binding.Droid.BindingContext;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Support.V7.Widget;
using mtt;
using Velvolor.Android.Views;
using MonoRummy.Global;
using System.Timers;
using common;
using System.Linq;
using MvvmCross.Binding.Droid.Views;
using Android.Text;
using Plugin.CurrentActivity;
using MvvmCross.Platform;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Binding.ExtensionMethods;
using MonoRummy.Global;
using MonoRummy.Messenger;

namespace Velvolor.Android.Views.Fragments
{
	public partial class GameFragment : MvxFragment
	{
		/// <summary>
		/// A null obj does nothing. When IsPopUpOpen is set, the player gets a popup to pick an
		/// entry chip. Otherwise a reply is sent at once, decided by the chkrebuy checkbox.
		/// </summary>
		public void OnRebuyChipInfoResponse(RebuyChipInfoResponse obj)
		{
			// Android views may only be touched on the UI thread, so the whole handler, including
			// the try/catch, runs inside this lambda.
			mActivity.RunOnUiThread(() =>
			{
				try
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.REBUY.ToString(), "OnRebuyChipINfoResponse " + roomName);

					if (obj != null)
					{
						if (obj.rebuyAddOn.IsPopUpOpen)
						{
							RelativeLayout.LayoutParams AddParam = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
							View rebuyView = mActivity.LayoutInflater.Inflate(Resource.Layout.ReBuyPopUpLayout, null);
							rebuyView.LayoutParameters = AddParam;

							// The holder is emptied first, so a repeated response replaces the
							// earlier popup instead of stacking a second copy on top of it.
							RLRebuyPopUpHolder.RemoveAllViews();
							RLRebuyPopUpHolder.AddView(rebuyView);

							RLRebuyPopUpHolder.Visibility = ViewStates.Visible;

							var RLRebuyChipInfo = rebuyView.FindViewById<LinearLayout>(Resource.Id.RLRebuyChipInfo);
							RLRebuyChipInfo.Visibility = ViewStates.Visible;

							var btnRegister = rebuyView.FindViewById<Button>(Resource.Id.btnRegister);
							var btnCancel = rebuyView.FindViewById<Button>(Resource.Id.btnCancel);
							var txtRebuyHeader = rebuyView.FindViewById<TextView>(Resource.Id.txtRebuyHeader);
							var txtrebuytimer = rebuyView.FindViewById<TextView>(Resource.Id.txtrebuytimer);
							var txtChipsLeft = rebuyView.FindViewById<TextView>(Resource.Id.txtChipsLeft);
							var txtChipstobeAdded = rebuyView.FindViewById<TextView>(Resource.Id.txtChipstobeAdded);

							txtRebuyHeader.SetTypeface(calibari, TypefaceStyle.Bold);
							txtrebuytimer.SetTypeface(calibari, TypefaceStyle.Normal);
							txtChipsLeft.SetTypeface(calibari, TypefaceStyle.Normal);
							txtChipstobeAdded.SetTypeface(calibari, TypefaceStyle.Normal);


							btnRegister.SetTypeface(paddington, TypefaceStyle.Bold);
							btnCancel.SetTypeface(paddington, TypefaceStyle.Bold);

							// isAddon is tested before isFinalAddon, so a response with both flags
							// set is shown as a plain add-on. The final add-on always reports a
							// fixed count of 1 left.
							if (obj.rebuyAddOn.entryChipInfo.isAddon == true)
							{
								txtRebuyHeader.Text = "Add-On";
								txtChipsLeft.Text = "Add-On Left   -    " + obj.rebuyAddOn.entryChipInfo.addonLeft;
								btnRegister.Text = "Add-On";
							}
							else if (obj.rebuyAddOn.entryChipInfo.isFinalAddon == true)
							{
								txtRebuyHeader.Text = "Final Add-On";
								txtChipsLeft.Text = "Final Add-On Left   -    " + 1;
								btnRegister.Text = "Fina Add-On";
							}
							else
							{
								txtRebuyHeader.Text = "Rebuy";
								txtChipsLeft.Text = "Rebuy   -    " + obj.rebuyAddOn.entryChipInfo.rebuyLeft;
								btnRegister.Text = "Rebuy";
							}
							txtChipstobeAdded.Text = "Chips to be added   -    " + obj.rebuyAddOn.entryChipInfo.chipsToBeGranted;

							txtrebuytimer.Text = obj.rebuyAddOn.entryChipInfo.countDown.ToString();
							txtrebuytimer.Visibility = ViewStates.Visible;

							// The seconds left live in the view model so the timer callback can
							// read and decrement them. Any earlier timer is disposed first so that
							// two timers never count down the same value.
							GameFragmentViewModel.RebuySecLeft = (int)obj.rebuyAddOn.entryChipInfo.countDown;
							if (RebuyTimer != null)
							{
								RebuyTimer.Dispose();
								RebuyTimer = null;
							}

							// System.Timers.Timer raises Elapsed on a thread-pool thread, so each
							// tick hops back to the UI thread. Example with countDown 3: the label
							// starts at 3. Ticks one to three show 3, 2 and 1, and RebuySecLeft
							// drops to 0. Tick four takes the expiry branch, about four seconds
							// after the popup opened.
							RebuyTimer = new System.Timers.Timer(1000);
							RebuyTimer.Enabled = true;
							RebuyTimer.Elapsed += delegate
							{
								mActivity.RunOnUiThread(() =>
								{
									if (GameFragmentViewModel.RebuySecLeft > 0)
									{
										GameFragmentViewModel.IsRebuyRunning = true;
										txtrebuytimer.Text = GameFragmentViewModel.RebuySecLeft.ToString();
									}
									else
									{
										// On expiry the timer is disposed and a cancel request
										// (IsCancelled true, no chip) is sent. Then both the full
										// popup holder and the rebuy holder are cleared and
										// hidden.
										GameFragmentViewModel.IsRebuyRunning = false;
										if (RebuyTimer != null)
										{
											RebuyTimer.Dispose();
											RebuyTimer = null;
										}

										RebuyPreRequest preData;
										preData = GetRequest(true, false);

										if (preData != null)
										{
											GameFragmentViewModel.SendRebuyRequest.Execute(preData);
										}

										rlFullPopUpHolder.RemoveAllViews();
										rlFullPopUpHolder.Visibility = ViewStates.Gone;
										RLRebuyPopUpHolder.RemoveAllViews();
										RLRebuyPopUpHolder.Visibility = ViewStates.Gone;
									}
									// This runs on every tick, including the expiring one, so
									// RebuySecLeft ends at -1 after a timeout.
									GameFragmentViewModel.RebuySecLeft--;
								});
							};

							EntryChip entry = new EntryChip();

							int paddingMarginDp15 = (int)base.Resources.GetDimensionPixelSize(Resource.Dimension.paddingMargin15dp);
							int paddingMarginDp5 = (int)base.Resources.GetDimensionPixelSize(Resource.Dimension.paddingMargin5dp);
							int paddingPopUpText = (int)base.Resources.GetDimensionPixelSize(Resource.Dimension.paddingWidthForREbuyTextView);
							int paddingMargin4dp = (int)base.Resources.GetDimensionPixelSize(Resource.Dimension.paddingMargin4dp);
							int GameFeatureText = (int)base.Resources.GetDimensionPixelSize(Resource.Dimension.GameFeatureText);

							((GameView)mActivity).chkEntryChipCheckBoxes = new List<CheckBox>();

							LinearLayout RLEntryTypeChips = rebuyView.FindViewById<LinearLayout>(Resource.Id.RLEntryTypeChips);

							LinearLayout.LayoutParams BootLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
							BootLayoutParams.SetMargins(paddingMarginDp15, paddingMarginDp15, paddingMarginDp15, paddingMarginDp15);

							LinearLayout.LayoutParams BootLayoutChkParams = new LinearLayout.LayoutParams(paddingPopUpText, LinearLayout.LayoutParams.WrapContent);
							BootLayoutChkParams.SetMargins(paddingMargin4dp, 0, 0, 0);

							LinearLayout.LayoutParams BootLayoutChkParams2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
							BootLayoutChkParams2.SetMargins(paddingMarginDp15, 0, 0, 0);
							BootLayoutChkParams2.Gravity = GravityFlags.CenterVertical | GravityFlags.Right;

							// Each entry chip gets a horizontal row holding a checkbox and then a
							// label. A null entry is skipped, but i still advances, so each
							// checkbox Tag stays equal to its chip's position in entryChips.
							for (int i = 0; i < obj.rebuyAddOn.entryChipInfo.rebuyChipInfo.entryChips.Count(); i++)
							{
								entry = (EntryChip)obj.rebuyAddOn.entryChipInfo.rebuyChipInfo.entryChips.ElementAt(i);

								if (entry != null)
								{
									LinearLayout RL_Chk_EntryChip = new LinearLayout(mActivity)
									{
										Orientation = Orientation.Horizontal,
										LayoutParameters = BootLayoutParams
									};

									TextView txtBootAmt = new TextView(mActivity)
									{
										LayoutParameters = BootLayoutChkParams
									};

									txtBootAmt.SetPadding(paddingMargin4dp, paddingMargin4dp, paddingMargin4dp, paddingMargin4dp);
									txtBootAmt.SetBackgroundResource(Resource.Drawable.redbackground);

									txtBootAmt.SetSingleLine(true);

									string entryChipType = string.Empty;
									entryChipType = entry.type;

									// "REAL" is matched after trimming and upper-casing, so " real
									// " with amt 500 shows "500 (Real)". "dummy" is matched
									// exactly and shown as Practice. Any other type is passed
									// through Utility.FirstCharToUpper.
									if (entry.type.Trim().ToUpper() == "REAL")
									{
										txtBootAmt.Text = entry.amt.ToString() + " (Real)";
									}
									else
									{
										if (entryChipType == "dummy")
										{
											entryChipType = "Practice";
										}
										else
										{
											entryChipType = entry.type;
										}

										string entyChiptypeText = string.Empty;
										entyChiptypeText = entry.amt.ToString() + " " + MonoRummy.Helpers.Utility.FirstCharToUpper(entryChipType);
										txtBootAmt.Text = entyChiptypeText;
									}

									txtBootAmt.SetTextColor(Color.ParseColor("#000000"));
									txtBootAmt.SetTextSize(ComplexUnitType.Px, GameFeatureText);
									txtBootAmt.SetTypeface(calibari, TypefaceStyle.Normal);

									CheckBox chk = new CheckBox(mActivity);
									chk.SetButtonDrawable(Resource.Drawable.checkbox);
									chk.SetTextSize(ComplexUnitType.Px, GameFeatureText);
									chk.Gravity = GravityFlags.CenterVertical;
									// The Register handler turns this Tag back into the chip index
									// it passes to GetRequest.
									chk.Tag = i;
									chk.LayoutParameters = BootLayoutChkParams2;
									chk.SetOnCheckedChangeListener(new EntryFeeCheckedChangeListener((GameView)mActivity));

									((GameView)mActivity).chkEntryChipCheckBoxes.Add(chk);
									RL_Chk_EntryChip.AddView(chk);
									RL_Chk_EntryChip.AddView(txtBootAmt);
									RLEntryTypeChips.AddView(RL_Chk_EntryChip);

								}
							}

							// Register needs a checked box. Without one, it shows an alert and
							// returns, leaving the popup and the countdown running. With one, it
							// sends the chip's request, hides the popup, stops the timer and
							// clears IsRebuyRunning.
							btnRegister.Click += delegate
							{
								try
								{
									App.Logger.WriteToFile(GlobalApp.LogTags.REBUY.ToString(), "Onrebuychipoinforesponse btnRegisterClick " + roomName);

									EntryChip entryChip = new EntryChip();

									chkEntryChipCheckBoxes = ((GameView)mActivity).chkEntryChipCheckBoxes;

									int checkedIndex = -1;
									// If more than one box is checked, Find returns the first in
									// list order, so the earliest chip wins.
									if (chkEntryChipCheckBoxes.Where(m => m.Checked == true).Any())
									{
										checkedIndex = (int)chkEntryChipCheckBoxes.Find(o => o.Checked == true).Tag;
									}

									if (checkedIndex == -1)
									{
										ShowAlertBox("INFO", AlertType.OK, "Please select a checkbox", "", 0);
										return;
									}
									else
									{
										var EntryChip = (EntryChip)obj.rebuyAddOn.entryChipInfo.rebuyChipInfo.entryChips.ElementAt((int)checkedIndex);
										RebuyPreRequest preData;
										// IsCancelled is false here, so GetRequest uses the chip
										// at checkedIndex rather than an empty EntryChip.
										preData = GetRequest(false, true, (int)checkedIndex);

										if (preData != null)
										{
											GameFragmentViewModel.SendRebuyRequest.Execute(preData);
										}

										RLRebuyPopUpHolder.RemoveAllViews();
										RLRebuyPopUpHolder.Visibility = ViewStates.Gone;

										if (RebuyTimer != null)
										{
											RebuyTimer.Dispose();
											RebuyTimer = null;
										}

										GameFragmentViewModel.IsRebuyRunning = false;

									}
								}
								catch (Exception ex)
								{
									App.Logger.ReportException(ex, "GameFRagment onrebuychipinforesponse btnREgister CLick");
								}
							};

							btnCancel.Click += delegate
							{
								try
								{
									App.Logger.WriteToFile(GlobalApp.LogTags.REBUY.ToString(), "btnCancel click " + roomName);
									// For a final add-on, Cancel only asks for confirmation
									// through an alert tagged "ADDON" and returns. The popup and
									// the timer stay active until that alert is handled.
									if (obj.rebuyAddOn.entryChipInfo.isFinalAddon)
									{
										ShowAlertBox("INFO", AlertType.CONFIRM, "Are you sure you want to cancel this?", "ADDON", 0);
										return;
									}

									RebuyPreRequest preData;
									// A cancel carries no chip, so the request holds an empty
									// EntryChip that has only initAmt copied in.
									preData = GetRequest(true, false);

									if (preData != null)
									{
										GameFragmentViewModel.SendRebuyRequest.Execute(preData);
									}

									RLRebuyPopUpHolder.RemoveAllViews();
									RLRebuyPopUpHolder.Visibility = ViewStates.Gone;

									if (RebuyTimer != null)
									{
										RebuyTimer.Dispose();
										RebuyTimer = null;
									}

									GameFragmentViewModel.IsRebuyRunning = false;
								}
								catch (Exception ex)
								{
									App.Logger.ReportException(ex, "Gamefragment onrebuychipinforesponse btnCancel click");
								}
							};
						}
						else
						{
							RebuyPreRequest preData;

							// With no popup, the chkrebuy checkbox alone decides the reply:
							// checked sends entry chip 0, and unchecked sends a cancel.
							if (chkrebuy.Checked == true)
							{
								preData = GetRequest(false, true, 0);

								if (preData != null)
								{
									GameFragmentViewModel.SendRebuyRequest.Execute(preData);
								}
							}
							else
							{
								preData = GetRequest(true, false);

								if (preData != null)
								{
									GameFragmentViewModel.SendRebuyRequest.Execute(preData);
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					App.Logger.ReportException(ex, "Gamefragment onrebuychipinforesponse");
				}
			});
		}

		/// <summary>
		/// Shows the message in txtAdminMsg for 20 seconds and then hides it. The older timer is
		/// disposed first, so a newer message restarts the 20-second window and is not hidden early
		/// by the previous timer.
		/// </summary>
		public void ShowAdminMsg(string adminMsg)
		{
			mActivity.RunOnUiThread(() =>
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.REBUY.ToString(), "ShoAdminMessage " + roomName);
				if (AdminMsgTimer != null)
				{
					AdminMsgTimer.Dispose();
					AdminMsgTimer = null;
				}

				var llAdmingMsg = view.FindViewById<LinearLayout>(Resource.Id.LLAdminMsg);
				var txtAdminMsg = view.FindViewById<TextView>(Resource.Id.txtAdminMsg);
				txtAdminMsg.Visibility = ViewStates.Visible;
				// A TextView runs its marquee scrolling only while it is selected, so Selected is
				// turned on here and off again when the timer expires.
				txtAdminMsg.Selected = true;
				txtAdminMsg.SetText(Html.FromHtml("<marquee direction='right'>" + adminMsg + "</marquee>"), TextView.BufferType.Normal);

				// A 20000 ms interval means the first Elapsed event comes after 20 seconds. The
				// handler disposes the timer, so it fires only once.
				AdminMsgTimer = new System.Timers.Timer(20000);
				AdminMsgTimer.Enabled = true;
				AdminMsgTimer.Elapsed += delegate
				{
					mActivity.RunOnUiThread(() =>
					{
						if (AdminMsgTimer != null)
						{
							AdminMsgTimer.Dispose();
							AdminMsgTimer = null;
						}

						txtAdminMsg.Selected = false;
						// Invisible, not Gone, keeps the text's space in the layout, so the
						// surrounding views do not shift when the message disappears.
						txtAdminMsg.Visibility = ViewStates.Invisible;
					});
				};
			});
		}

		/// <summary>
		/// Returns null unless RebuyAddOnChipInfo is set and at least one flag is true. It also
		/// returns null when any step throws, for example on an empty entryChips list or a
		/// chipindex out of range. Callers check for null before sending.
		/// </summary>
		public RebuyPreRequest GetRequest(Boolean IsCancelled = false, Boolean IsChipSelected = false, Int32 chipindex = -1)
		{
			RebuyPreRequest rebuy = null;

			if (GameFragmentViewModel.RebuyAddOnChipInfo != null && (IsChipSelected || IsCancelled))
			{
				try
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.REBUY.ToString(), "GetRequest " + roomName);
					EntryChip entryJoinType = new EntryChip();

					EntryChip entryOrgChipData = new EntryChip();

					// initAmt always comes from the first entry chip, whichever chip is chosen, so
					// entryChips must hold at least one element.
					entryOrgChipData = (EntryChip)GameFragmentViewModel.RebuyAddOnChipInfo.rebuyChipInfo.entryChips.ElementAt(0);

					if (IsChipSelected && chipindex >= 0)
					{
						// The chosen chip is taken from the list itself, so the initAmt write
						// below changes that stored EntryChip, not a copy. Without a selection,
						// entryJoinType stays a fresh EntryChip.
						entryJoinType = (EntryChip)GameFragmentViewModel.RebuyAddOnChipInfo.rebuyChipInfo.entryChips.ElementAt(chipindex);
					}

					entryJoinType.initAmt = entryOrgChipData.initAmt;

					// The add-on and final add-on flags come from
					// GameFragmentViewModel.RebuyAddOnChipInfo, not from the response being
					// handled. The last two arguments are always true.
					rebuy = new RebuyPreRequest(GameFragmentViewModel.MyPlayerId,
												GameFragmentViewModel.RebuyAddOnChipInfo.isAddon,
												entryJoinType,
												GameFragmentViewModel.RebuyAddOnChipInfo.isFinalAddon,
												IsCancelled, true, true);

				}
				catch (Exception ex)
				{
					App.Logger.ReportException(ex, "Game Fragment RebuyPreRequest GetRequest");
					return rebuy;
				}

			}
			return rebuy;
		}

		/// <summary>
		/// Ignores null messages and messages for other rooms. TIME_BASED hides the level panel.
		/// HANDS_BASED stores the level and hand counts in the view model and shows them. Any other
		/// format leaves the panel as it was.
		/// </summary>
		public void OnTourneyLevel(OnTourneyFormat obj)
		{
			mActivity.RunOnUiThread(() =>
			{
				try
				{
					if (obj == null)
					{
						return;
					}

					if (obj.RoomName == roomName)
					{
						App.Logger.WriteToFile(GlobalApp.LogTags.REBUY.ToString(), "OnTourneyLevel " + roomName);

						LinearLayout llTourneyFormat = (LinearLayout)view.FindViewById(Resource.Id.LLtourneyformat);

						if (obj.TourneyHandLevel.TourneyFormat == "TIME_BASED")
						{
							llTourneyFormat.Visibility = ViewStates.Gone;
							return;
						}
						else if (obj.TourneyHandLevel.TourneyFormat == "HANDS_BASED")
						{
							GameFragmentViewModel.TourneyLevel = obj.TourneyHandLevel.TourneyLevel;
							GameFragmentViewModel.CurrentHand = obj.TourneyHandLevel.CurrentHand;
							GameFragmentViewModel.TotalHands = obj.TourneyHandLevel.NumberOfHand;

							llTourneyFormat.Visibility = ViewStates.Visible;
							view.FindViewById<TextView>(Resource.Id.txthandlevel).SetTypeface(oswald, TypefaceStyle.Normal);
							view.FindViewById<TextView>(Resource.Id.txtCurrenthand).SetTypeface(oswald, TypefaceStyle.Normal);
							view.FindViewById<TextView>(Resource.Id.txthandlevel).Text = obj.TourneyHandLevel.TourneyLevel;
							// Shown as current over total, so CurrentHand 3 with NumberOfHand 10
							// displays "3/10".
							view.FindViewById<TextView>(Resource.Id.txtCurrenthand).Text = (obj.TourneyHandLevel.CurrentHand + "/" + obj.TourneyHandLevel.NumberOfHand);

							view.FindViewById<TextView>(Resource.Id.txthandlevelheader).SetTypeface(oswald, TypefaceStyle.Bold);
							view.FindViewById<TextView>(Resource.Id.txtCurrenthandheader).SetTypeface(oswald, TypefaceStyle.Bold);
						}
					}
				}
				catch (Exception ex)
				{
					App.Logger.ReportException(ex, "Game Fragment OnTourneyLevel");
				}
			});
		}

		/// <summary>
		/// MERGE and PAUSE are tested in two separate ifs against the same message. For this room,
		/// MERGE shows a wait notice. A paused hands-based table shows the coming level and clears
		/// LLBottom, and an unpause hides the notice.
		/// </summary>
		public void OnTableMergePause(OnTableMergePause obj)
		{
			mActivity.RunOnUiThread(() =>
			{
				try
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.REBUY.ToString(), "ONTableMerge " + roomName);

					if (obj == null)
					{
						return;
					}

					if (obj.RoomName == roomName)
					{
						TextView txtIsTableMerge = view.FindViewById<TextView>(Resource.Id.txtIsTableMerge);

						if (obj.MessageFor == "MERGE")
						{
							if (txt_warningmsg != null)
							{
								txt_warningmsg.Visibility = ViewStates.Invisible;
							}
							txtIsTableMerge.Visibility = ViewStates.Visible;
							txtIsTableMerge.Text = "Tables are going to Merge. Please wait for sometime.";
						}

						if (obj.MessageFor == "PAUSE")
						{
							if (obj.IstablePaused == true)
							{

								// TourneyFormat is read from the view model, not from this
								// message.
								if (GameFragmentViewModel.TourneyFormat == "HANDS_BASED")
								{
									// The next level is parsed back from the txthandlevel text
									// that OnTourneyLevel wrote. Non-numeric text makes
									// Convert.ToInt32 throw, and the outer catch logs it. Example:
									// a shown level of "2" gives a notice saying level 3.
									int level = Convert.ToInt32(view.FindViewById<TextView>(Resource.Id.txthandlevel).Text);
									level = level + 1;
									if (!GameFragmentViewModel.IsTourneyGameEnded)
									{
										if (txt_warningmsg != null)
										{
											txt_warningmsg.Visibility = ViewStates.Invisible;
										}
										txtIsTableMerge.Visibility = ViewStates.Visible;
										if (!String.IsNullOrEmpty(txt_warningmsg.Text) && txt_warningmsg.Visibility == ViewStates.Visible &&
											   txt_warningmsg.Text.IndexOf("Hurry") == -1)
											txtIsTableMerge.Text = "Game Termination. Level changes to " + level + "!Please wait for the other tables to complete this level";
										else
											txtIsTableMerge.Text = "Level changes to " + level + " ! Please wait for the other tables to complete this level";
									}
									// LLBottom is cleared on a hands-based pause even when
									// IsTourneyGameEnded is true and no notice was shown.
									if (LLBottom != null)
									{
										LLBottom.RemoveAllViews();
									}
								}
							}
							else
							{
								txtIsTableMerge.Visibility = ViewStates.Invisible;
							}
						}
					}
				}
				catch (Exception ex)
				{
					App.Logger.ReportException(ex, "Game Fragment OnTableMergePause");
				}
			});
		}

		/// <summary>
		/// Hides the level panel and calls RoundEnd with an empty string. It then resets the
		/// concede, rematch, split and game-start flags and timers in the view model, so the next
		/// game begins from cleared values.
		/// </summary>
		public void OnGameEnd()
		{
			mActivity.RunOnUiThread(() =>
			{
				try
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.REBUY.ToString(), "OnGameEnd " + roomName);

					LinearLayout llTourneyFormat = (LinearLayout)view.FindViewById(Resource.Id.LLtourneyformat);
					llTourneyFormat.Visibility = ViewStates.Invisible;

					RoundEnd("");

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
				}
				catch (Exception ex)
				{
					App.Logger.ReportException(ex, "Game Fragment OnGameEnd");
				}
			});
		}

		public void OnReShuffleDeck(MonoRummy.Messenger.Gameplay.OnShuffleDeck obj)
		{
			mActivity.RunOnUiThread(() =>
			{
				try
				{
					App.Logger.WriteToFile(GlobalApp.LogTags.REBUY.ToString(), "OnReshuffledeck " + roomName);

					if (obj == null)
					{
						return;
					}

					// Only a reshuffle for this room redraws the top discard. It uses the last
					// card in DiscardedCards, and an empty or null list leaves the view unchanged.
					if (obj.roomName == roomName)
					{
						if (GameFragmentViewModel.DiscardedCards != null && GameFragmentViewModel.DiscardedCards.Count > 0)
						{
							var count = GameFragmentViewModel.DiscardedCards.Count - 1;
							Card card = GameFragmentViewModel.DiscardedCards[count];
							GameFragmentViewModel.ShowDiscardCard = card;
							if (txttopcard != null)
							{
								txttopcard.Visibility = ViewStates.Visible;
								string image = string.Empty;
								// The drawable name is the suit text followed by the face text.
								// "c0" maps to a fixed joker image, and cut jokers get a "_joker"
								// suffix.
								if ((card._suit._text + card._face._text) == "c0")
								{
									image = "peper_joker";
								}
								else if (IsCardCutJoker(card._suit._text + card._face._text))
								{
									image = card._suit._text + card._face._text + "_joker";

								}
								else
								{
									image = card._suit._text + card._face._text;
								}

								// The resource ID is found by reflection on Resource.Drawable. A
								// name with no matching field makes GetField return null, so
								// GetValue throws, and the catch logs it.
								int resID = (int)typeof(Resource.Drawable).GetField(image).GetValue(null);

								txttopcard.SetBackgroundResource(resID);
								txttopcard.Text = string.Empty;
								// The Tag keeps the plain suit-and-face code, without the "_joker"
								// suffix used for the image.
								txttopcard.Tag = card._suit._text + card._face._text;
							}
						}
					}

				}
				catch (Exception ex)
				{
					App.Logger.ReportException(ex, "Game Fragment OnReShuffleDeck");
				}
			});
		}

		/// <summary>
		/// Decodes in two passes. With InJustDecodeBounds set, the first pass only fills OutWidth
		/// and OutHeight. BitmapSampleSize then picks a downsampling factor, and the second pass
		/// decodes the pixels. A density of 160 uses a 144x180 target, and other densities use
		/// 72x90.
		/// </summary>
		public Bitmap GetBitmap(int cardId)
		{
			Bitmap src = null;
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.REBUY.ToString(), "GetBimap pass card id " + cardId + "roomname" + roomName);
				BitmapFactory.Options options = new BitmapFactory.Options();
				options.InJustDecodeBounds = true;
				BitmapFactory.DecodeResource(mActivity.Resources, cardId, options);

				if (AppManager.DeviceDensityDpi == 160)
				{
					options.InSampleSize = BitmapSampleSize(options, 144, 180);
				}
				else
				{
					options.InSampleSize = BitmapSampleSize(options, 72, 90);
				}
				options.InJustDecodeBounds = false;
				src = BitmapFactory.DecodeResource(mActivity.Resources, cardId, options);

				// If the sampled decode yields nothing, the resource is decoded again at full size
				// with default options.
				if (src == null)
				{
					src = BitmapFactory.DecodeResource(mActivity.Resources, cardId);
				}
			}
			catch (Exception ex)
			{
				App.Logger.ReportException(ex, "Game Fragment GetBitmap");
			}

			return src;
		}

		/// <summary>
		/// Opens assets/cards/&lt;card&gt;.png and decodes it with a sample size chosen by density.
		/// A missing asset throws inside the try, so the method logs it and returns null.
		/// </summary>
		public Bitmap GetBitmap(string card)
		{
			Bitmap src = null;
			try
			{
				App.Logger.WriteToFile(GlobalApp.LogTags.REBUY.ToString(), "GetBitmap pass card string card " + card + " roomname " + roomName);
				// The using block closes the asset stream after decoding, including when an
				// exception is thrown.
				using (Stream fileStream = mActivity.Assets.Open("cards/" + card + ".png"))
				{
					BitmapFactory.Options options = new BitmapFactory.Options();
					options.InJustDecodeBounds = true;

					if (AppManager.DeviceDensityDpi == 160)
					{
						options.InSampleSize = BitmapSampleSize(options, 144, 180);
					}
					else
					{
						options.InSampleSize = BitmapSampleSize(options, 72, 90);
					}

					options.InJustDecodeBounds = false;
					src = BitmapFactory.DecodeStream(fileStream, null, options);
					if (src == null)
					{
						src = BitmapFactory.DecodeStream(fileStream);
					}
				}
			}
			catch (Exception ex)
			{
				App.Logger.ReportException(ex, "Game Fragment GetBitmap(string card)");
			}
			return src;
		}



		/// <summary>
		/// reqWidth and reqHeight are the target width and height, in pixels.
		/// </summary>
		static int BitmapSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
		{
			App.Logger.WriteToFile(GlobalApp.LogTags.REBUY.ToString(), "Bitmap samplesize ");
			int height = options.OutHeight;
			int width = options.OutWidth;
			int sampleSize = 1;
			// Images already within the target size keep a sample size of 1 and decode at full
			// size.
			if ((height > reqHeight) || (width > reqWidth))
			{
				int halfHeight = height / 2;
				int halfWidth = width / 2;
				// The sample size doubles while both halved dimensions still reach the target, so
				// it is always a power of two and the decoded image stays at least the target
				// size. Example: a 576x720 (w x h) image with a 72x90 target gives halfHeight=360
				// and halfWidth=288, then a sample size of 2, 4, 8; at 8 the image decodes to 72x90.
				while ((halfHeight / sampleSize >= reqHeight) && (halfWidth / sampleSize >= reqWidth))
				{
					sampleSize *= 2;
				}
			}
			// The caller assigns this value to InSampleSize, and the decoder divides each
			// dimension by it, so 1 keeps the full size.
			return sampleSize;
		}


	}
}
