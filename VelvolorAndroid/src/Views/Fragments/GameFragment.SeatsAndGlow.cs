/*
 * Runs several table-screen chores of the game fragment. These are a one-second countdown for the
 * melding phase, resetting seat backgrounds, clearing the top-card and discard display, wiring
 * seat taps to seat requests, glow animations on the deck and discard cards, and placing a
 * card-action button above a chosen card in the hand. The methods share the fragment's root view,
 * its activity, the view model and fields for timers, glow drawables and glow image views.
 * GlowAnimationInit clears earlier glows before starting one. RemoveOtherPlayerAnimation disposes
 * and nulls the deck and top-card glow views, so the glow methods return early for those views
 * until the fields are set again.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Support.V4;
using Android.Support.V4.App;
using MonoRummy;
using rummy;
using MonoRummy.Global;
using Android.Graphics.Drawables;
using Android.Graphics;
using Square.Picasso;
using Android.Content;
using Android.Gms.Iid;
using Android.Util;
using Newtonsoft.Json;
using System.Threading;
using System.Linq.Expressions;
using Android.Text;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using System.ComponentModel.Design;
using Android.Telephony;
using System.Runtime.CompilerServices;
using System.Timers;
using Xamarin;


namespace Velvolor.Android.Views.Fragments
{
    public partial class GameFragment : MvxFragment
    {
        /// <summary>
        /// Switches the table into the melding phase and starts a per-second countdown driven by
        /// GameFragmentViewModel.MeldTime. For example, MeldTime 3 first shows "3 SEC". Each tick
        /// then shows "2 SEC" and "1 SEC". The tick that reaches 0 hides the container and disposes
        /// the timer. If MeldTime is already 0 or less, the container is hidden at once. The timer
        /// is still started, and its first tick drops MeldTime below zero and tears the timer down.
        /// </summary>
        private void ShowMeldTimer()
        {
            MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.Error.ToString(), "ShowMeldTimer" + roomName);
            var llmeldingContainer = view.FindViewById<LinearLayout>(Resource.Id.llmeldingContainer);
            var txtmeldingStatus = view.FindViewById<TextView>(Resource.Id.txtmeldingStatus);
            var txtMeldingtimer = view.FindViewById<TextView>(Resource.Id.txtMeldingtimer);
            txtMeldingtimer.SetTypeface(calibari, TypefaceStyle.Bold);
            txtmeldingStatus.SetTypeface(calibari, TypefaceStyle.Normal);
            llmeldingContainer.Visibility = ViewStates.Visible;
            HideUserActionButton();
            ShowGameStatus("MELDING CARDS");
            // Any previous meld timer is stopped and disposed before a new one is made. With two
            // timers alive, MeldTime would be decremented twice per second.
            if (meldinTimer != null)
            {
                meldinTimer.Enabled = false;
                meldinTimer.Dispose();
                meldinTimer = null;
            }
            if (TurnTimer != null)
            {
                TurnTimer.Dispose();
                TurnTimer = null;
            }
            // DeclareTime is zeroed only when a declare timer was actually running; otherwise it
            // is left as it is.
            if (DeclareTimer != null)
            {
                GameFragmentViewModel.DeclareTime = 0;
                DeclareTimer.Dispose();
                DeclareTimer = null;
            }
            RemoveSeatTimer();

            // System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread. This
            // is why the handler below marshals every view change through RunOnUiThread.
            meldinTimer = new System.Timers.Timer();
            meldinTimer.Interval = 1000;
            meldinTimer.Enabled = true;
            if (GameFragmentViewModel.MeldTime > 0)
            {
                txtMeldingtimer.Text = GameFragmentViewModel.MeldTime.ToString() + " SEC";
            }
            else
            {
                llmeldingContainer.Visibility = ViewStates.Invisible;
            }
            meldinTimer.Elapsed += delegate (object sender, ElapsedEventArgs e)
            {
                mActivity.RunOnUiThread(() =>
                {
                    try
                    {
                        // MeldTime is the shared countdown value. It is decremented here rather
                        // than held locally, so other code reading the view model sees the
                        // remaining seconds.
                        GameFragmentViewModel.MeldTime--;
                        if (GameFragmentViewModel.MeldTime > 0)
                        {
                            txtMeldingtimer.Text = GameFragmentViewModel.MeldTime.ToString() + " SEC";
                        }
                        else
                        {
                            llmeldingContainer.Visibility = ViewStates.Invisible;
                            // Disposing inside the tick stops further Elapsed events. Nulling the
                            // field lets the next ShowMeldTimer skip its cleanup branch.
                            meldinTimer.Dispose();
                            meldinTimer = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing tick is reported and the timer keeps running, so the next
                        // second tries again.
                        MonoRummy.App.Logger.ReportException(ex, "GameFragment ShowMeldTimer TimerElpased");
                    }
                });
            };
        }

        /// <summary>
        /// Gives every seat in the view model the standard border background at full opacity. It
        /// finds each seat's layout by building a resource name from the seat id. For example, seat
        /// id 3 looks up "llseatbg3" in the package's "id" resources.
        /// </summary>
        private void SetActiveSeats()
        {
            foreach (var seat in GameFragmentViewModel.Seats)
            {
                var viewgroup = mActivity.Resources.GetIdentifier("llseatbg" + seat._seatId, "id"
                      , mActivity.PackageName);
                // GetIdentifier returns 0 when no resource has that name, so a seat id without a
                // matching layout makes this lookup return no view.
                var llseatbg = (View)view.FindViewById<LinearLayout>(viewgroup);
                llseatbg.SetBackgroundResource(Resource.Drawable.document_border);
                llseatbg.Alpha = 1;
            }
        }

        /// <summary>
        /// Empties the top-card display of the cut and discard pile. It removes the card background
        /// both by resource and by drawable, and blanks its text. It then hides the suit image and
        /// the discard glow.
        /// </summary>
        private void HideCutandDiscardPile()
        {
            MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.Error.ToString(), "HideCutAndDiscardpile" + roomName);
            // txttopcard is a field. Re-reading it from the view here keeps it pointing at the
            // current layout's view, which later code in the class uses.
            txttopcard = view.FindViewById<TextView>(Resource.Id.txttopcard);
            txttopcard.SetBackgroundResource(0);
            txttopcard.SetBackgroundDrawable(null);
            txttopcard.Text = string.Empty;

            // Clears the colour filter on any background the view still reports after the two
            // resets, then redraws it.
            if (txttopcard.Background != null)
            {
                txttopcard.Background.ClearColorFilter();
                txttopcard.Invalidate();
            }

            var txtTopCardSuitImg = view.FindViewById<TextView>(Resource.Id.txtTopCardSuitImg);
            // The suit image is set to Gone, so it gives up its layout space. The glow below is
            // only Invisible and keeps its space.
            txtTopCardSuitImg.Visibility = ViewStates.Gone;
            txtTopCardSuitImg.Text = string.Empty;
            txtTopCardSuitImg.SetBackgroundResource(0);

            var imgDiscardCardGlow = view.FindViewById<ImageView>(Resource.Id.imgDiscardCardGlow);
            imgDiscardCardGlow.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// Attaches a click handler to the seat-status text views named "txtSeatStatus1" through
        /// "txtSeatStatus{playerCount}". For example, playerCount 4 wires four views. Each call
        /// adds further handlers, so calling it twice for the same views makes one tap run
        /// SitHereLayoutClick twice.
        /// </summary>
        private void RegisterSeatEvents(int playerCount)
        {
            var resourcePostfix = 1;
            while (resourcePostfix <= playerCount)
            {
                var seatLayoutName = "txtSeatStatus" + resourcePostfix;
                int sitHereLayout = mActivity.Resources.GetIdentifier(seatLayoutName, "id", mActivity.PackageName);
                var sitHereLayoutClick = view.FindViewById<TextView>(sitHereLayout);

                // The lambda captures the single loop variable declared before the loop, not a
                // per-iteration copy. SitHereLayoutClick takes the seat id from the view's Tag
                // instead of this argument.
                sitHereLayoutClick.Click += (sender, e) => SitHereLayoutClick(sender, e, resourcePostfix);

                resourcePostfix++;
            }
        }

        /// <summary>
        /// Handles a tap on an empty seat. The seat id is the tapped TextView's Tag converted to an
        /// int, so a non-numeric tag throws in Convert.ToInt32. The game-type check is
        /// case-insensitive through ToUpper.
        /// </summary>
        protected void SitHereLayoutClick(object sender, EventArgs e, int seatPostfix)
        {
            var seatId = (sender as TextView).Tag.ToString();
            if (GameFragmentViewModel.GameType.ToUpper() == "POINTS")
            {
                // In points games IsSeatClicked guards against repeated taps. Only the first tap
                // sends an account request for the seat, until the flag is cleared again.
                if (!(GameFragmentViewModel.IsSeatClicked))
                {
                    GameFragmentViewModel.IsSeatClicked = true;
                    GameFragmentViewModel.TakeSeatId = Convert.ToInt32(seatId);
                    GameFragmentViewModel.SendAccountRequest();
                }
            }
            else
            {
                // Other game types first ask for confirmation, with the room's BuyInLow put in
                // place of the placeholder. For example, BuyInLow 500 gives "Your 500 chips will
                // be deducted…". The "GAMETYPE" key and seat id go along with the alert.
                var InfoTxt = "Your {buyInLow} chips will be deducted. Please click Yes button to continue?";
                ShowAlertBox("INFO", GameFragment.AlertType.CONFIRM, InfoTxt.Replace("{buyInLow}", GameFragmentViewModel.GameRoomData.BuyInLow.ToString()), "GAMETYPE", Convert.ToInt32(seatId));
            }
        }

        /// <summary>
        /// Plays the one-shot glow on either the player's card glow view or, with IsDiscard, the
        /// top discard card glow view. It first calls RemoveGlowAnimation so the old glow is
        /// cleared. It returns without drawing if the chosen image view is null.
        /// </summary>
        private void GlowAnimationInit(bool IsDiscard = false)
        {
            MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.Error.ToString(), "GlowAnimationInit" + roomName);
            RemoveGlowAnimation(false, true);
            if (!IsDiscard)
            {
                if (imgcardglow == null)
                    return;

                imgcardglow.Visibility = ViewStates.Visible;
                imgcardglow.SetBackgroundResource(Resource.Animation.roundanim);
                glowanim = new AnimationDrawable();
                // The cast needs roundanim to load as an AnimationDrawable; any other drawable
                // throws InvalidCastException. OneShot makes the frames play once and stop on the
                // last frame.
                glowanim = (AnimationDrawable)imgcardglow.Background;
                glowanim.OneShot = true;
                glowanim.Start();
            }
            else
            {
                if (imgtopcardglow == null)
                    return;

                imgtopcardglow.Visibility = ViewStates.Visible;
                imgtopcardglow.SetBackgroundResource(Resource.Animation.roundanim);
                glowanim = new AnimationDrawable();
                glowanim = (AnimationDrawable)imgtopcardglow.Background;
                glowanim.OneShot = true;
                glowanim.Start();
            }
        }

        /// <summary>
        /// Shows the glow used for another player's turn, on the deck or on the top discard card.
        /// It first stops and disposes the local glow, glowanim, and hides the top-card glow, so
        /// only one glow remains. All exceptions are swallowed without logging.
        /// </summary>
        private void OtherPlayerGlowAnimation(bool IsDeck = false)
        {
            try
            {
                MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.Error.ToString(), "otherPlayerGlowAnimation" + roomName);
                if (glowanim != null)
                {
                    glowanim.Stop();
                    glowanim.Dispose();
                    glowanim = null;
                }

                if (imgtopcardglow != null)
                {
                    imgtopcardglow.Visibility = ViewStates.Gone;
                }

                if (IsDeck)
                {
                    if (imgdeckcardglow == null)
                        return;
                    imgdeckcardglow.Visibility = ViewStates.Visible;
                    imgdeckcardglow.SetBackgroundResource(Resource.Animation.roundanimfordeck);
                    OtherPlayerGlowAnim = new AnimationDrawable();
                    // As in GlowAnimationInit, the background from roundanimfordeck is cast to
                    // AnimationDrawable. It is kept in OtherPlayerGlowAnim so
                    // RemoveOtherPlayerAnimation can stop it later.
                    OtherPlayerGlowAnim = (AnimationDrawable)imgdeckcardglow.Background;
                    OtherPlayerGlowAnim.OneShot = true;
                    OtherPlayerGlowAnim.Start();
                }
                else
                {
                    if (imgtopcardglow == null)
                        return;

                    // In the discard case the top-card glow hidden just above is shown again, now
                    // with the deck-style animation.
                    imgtopcardglow.Visibility = ViewStates.Visible;
                    imgtopcardglow.SetBackgroundResource(Resource.Animation.roundanimfordeck);
                    OtherPlayerGlowAnim = new AnimationDrawable();
                    OtherPlayerGlowAnim = (AnimationDrawable)imgtopcardglow.Background;
                    OtherPlayerGlowAnim.OneShot = true;
                    OtherPlayerGlowAnim.Start();
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Tears down the other-player glow. It stops and disposes its drawable, then hides,
        /// disposes and nulls both glow image views. Afterwards GlowAnimationInit(true) and
        /// OtherPlayerGlowAnimation return early until those fields hold views again.
        /// </summary>
        private void RemoveOtherPlayerAnimation()
        {
            try
            {
                MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.Error.ToString(), "RemoveOtherPlayerAnimation" + roomName);
                if (OtherPlayerGlowAnim != null)
                {
                    OtherPlayerGlowAnim.Stop();
                    OtherPlayerGlowAnim.Dispose();
                    OtherPlayerGlowAnim = null;
                }
                if (imgdeckcardglow != null)
                {
                    imgdeckcardglow.Visibility = ViewStates.Gone;
                    imgdeckcardglow.Dispose();
                    imgdeckcardglow = null;
                }
                if (imgtopcardglow != null)
                {
                    imgtopcardglow.Visibility = ViewStates.Gone;
                    imgtopcardglow.Dispose();
                    imgtopcardglow = null;
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Replaces any earlier card-action button with a new one labelled btnText. The label also
        /// serves as the Tag that the click handler can read. The button is positioned above the
        /// card view v in LLBottom. Its offset depends on how many of the five card groups are
        /// non-empty, whether v is the first, last or a middle card, and whether the device reports
        /// "MI" as a tablet.
        /// </summary>
        internal void AddDiscardOrGroupButton(string btnText, ImageView v)
        {
            try
            {
                MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.Error.ToString(), "AddDiscardGroupButton" + roomName);
                // The old button is removed from LLBottom first, so at most one action button sits
                // in the layout.
                if (btnCardAction != null)
                {
                    btnCardAction.Visibility = ViewStates.Gone;
                    LLBottom.RemoveView(btnCardAction);
                }
                btnCardAction = new Button(this.Context);
                btnCardAction.Text = btnText;
                // The fixed id 90 is the same for every button this method creates.
                btnCardAction.Id = 90;
                btnCardAction.Tag = btnText;
                btnCardAction.SetTypeface(this.typefaceRobotoB, TypefaceStyle.Bold);
                btnCardAction.SetTextColor(global::Android.Graphics.Color.ParseColor("#000000"));
                btnCardAction.Click -= BtnCardAction_Click;
                btnCardAction.Click += BtnCardAction_Click;
                // The pixel size is divided by the display density to get a value used as sp. For
                // example, 42 px at density 3.0 gives 14 sp.
                float sizess = Resources.GetDimensionPixelSize(Resource.Dimension.discardbuttontext_textsize) / Resources.DisplayMetrics.Density;
                btnCardAction.SetTextSize(global::Android.Util.ComplexUnitType.Sp, sizess);
                btnCardAction.TextAlignment = TextAlignment.Center;
                btnCardAction.SetBackgroundResource(Resource.Drawable.declaregameresult_roundcorner);
                btnCardAction.TextAlignment = TextAlignment.Center;

                var discardBtnWidth = (int)this.Resources.GetDimension(Resource.Dimension.CardCount13th);
                var discardBtnHeight = (int)this.Resources.GetDimension(Resource.Dimension.CardCount4th);

                // cardWidth divides the first element of screenSize by 15 in integer arithmetic
                // and then multiplies by 1.5. For example, 1080 / 15 = 72, times 1.5 is 108. That
                // gives GroupMargin = (int)(108 / 2.5) = 43 and DeadwoodMargin = (int)(108 / 0.9)
                // = 120.
                int[] screenSize = GetWindowWidthHeight();
                int cardWidth = (int)(screenSize[0] / 15 * 1.5);
                int GroupMargin = (int)(cardWidth / 2.5);
                int DeadwoodMargin = (int)(cardWidth / 0.9);

                RelativeLayout.LayoutParams lpView = new RelativeLayout.LayoutParams(
                   discardBtnWidth,discardBtnHeight);

                // These dimension resources are pixel offsets read once and used in the margin
                // branches below. GetDimension returns a float, which is truncated to int.
                int cardDeadWoodNew = (int)mActivity.Resources.GetDimension(Resource.Dimension.CardDeadWoodNew);
                int cardGroupheight = (int)mActivity.Resources.GetDimension(Resource.Dimension.CardGroupheightNew);
                int CardCount1 = (int)mActivity.Resources.GetDimension(Resource.Dimension.CardCount1);
                int CardCount4 = (int)mActivity.Resources.GetDimension(Resource.Dimension.CardCount4);
                int CardCount2 = (int)mActivity.Resources.GetDimension(Resource.Dimension.CardCount2);
                int CardCount4th = (int)mActivity.Resources.GetDimension(Resource.Dimension.CardCount4th);
                int cardDefaultheight = (int)mActivity.Resources.GetDimension(Resource.Dimension.cardDefaultheight);
                int CardCount7th = (int)mActivity.Resources.GetDimension(Resource.Dimension.CardCount7th);
                int CardCount16th = (int)mActivity.Resources.GetDimension(Resource.Dimension.CardCount16th);
                int CardCount3 = (int)mActivity.Resources.GetDimension(Resource.Dimension.CardCount3);
                int CardCount10th = (int)mActivity.Resources.GetDimension(Resource.Dimension.CardCount10th);
                int CardCount19th = (int)mActivity.Resources.GetDimension(Resource.Dimension.CardCount19th);
                int CardCount13th = (int)mActivity.Resources.GetDimension(Resource.Dimension.CardCount13th);

                // margintop starts at GroupMargin and becomes DeadwoodMargin when v's Id equals a
                // running total of group sizes, the first index of the next group. For example,
                // group counts 3, 4, 3, 0 and 0 give boundaries 3, 7 and 10. It is read only in
                // the five-group branch for the card with Id 0.
                int margintop = 0;
                margintop = GroupMargin;
                if (v.Id == GameFragmentViewModel.CardGroup1Count)
                {
                    margintop = DeadwoodMargin;
                }
                if (v.Id == GameFragmentViewModel.CardGroup1Count + GameFragmentViewModel.CardGroup2Count)
                {
                    margintop = DeadwoodMargin;
                }
                if (v.Id == GameFragmentViewModel.CardGroup1Count + GameFragmentViewModel.CardGroup2Count + GameFragmentViewModel.CardGroup3Count)
                {
                    margintop = DeadwoodMargin;
                }
                if (v.Id == GameFragmentViewModel.CardGroup1Count + GameFragmentViewModel.CardGroup2Count + GameFragmentViewModel.CardGroup3Count + GameFragmentViewModel.CardGroup4Count)
                {
                    margintop = DeadwoodMargin;
                }
                if (v.Id == GameFragmentViewModel.CardGroup1Count + GameFragmentViewModel.CardGroup2Count + GameFragmentViewModel.CardGroup3Count + GameFragmentViewModel.CardGroup4Count + GameFragmentViewModel.CardGroup5Count)
                {
                    margintop = DeadwoodMargin;
                }

                // Counts how many of the five card groups hold cards, from 0 to 5. Counts of 0 and
                // 1 both fall into the final else branch.
                int cardgroupCount = 0;
                if (GameFragmentViewModel.GroupCard1.Count > 0)
                {
                    cardgroupCount++;
                }
                if (GameFragmentViewModel.GroupCard2.Count > 0)
                {
                    cardgroupCount++;
                }
                if (GameFragmentViewModel.GroupCard3.Count > 0)
                {
                    cardgroupCount++;
                }
                if (GameFragmentViewModel.GroupCard4.Count > 0)
                {
                    cardgroupCount++;
                }
                if (GameFragmentViewModel.GroupCard5.Count > 0)
                {
                    cardgroupCount++;
                }
                // Throughout these branches a card view's Id is its index in the hand, so 0 is the
                // first card and CardArray.Count - 1 the last. The first card gets left and top
                // margins relative to its own position. The other cards get a left margin and
                // cardDeadWoodNew as their bottom margin.
                if (cardgroupCount == 5)
                {
                    if (AppManager.DeviceInfo.ToUpper() == "MI" && AppManager.DeviceType == "TABLET")
                    {
                        if (v.Id == 0)
                        {
                            lpView.SetMargins(v.Left + margintop + CardCount1 - (v.Width), v.Top - (v.Height), 0, 0);
                        }
                        else if (v.Id == (GameFragmentViewModel.CardArray.Count - 1))
                        {
                            lpView.SetMargins(v.Left - (v.Width + cardDeadWoodNew), 0, 0, cardDeadWoodNew);
                        }
                        else
                        {
                            lpView.SetMargins((v.Left + cardDefaultheight - v.Width), 0, 0, cardDeadWoodNew);
                        }
                    }
                    else {
                        if (v.Id == 0)
                        {
                            lpView.SetMargins(v.Left + margintop + CardCount1 - (v.Width), v.Top + cardDefaultheight - (v.Height), 0, 0);
                        }
                        else if (v.Id == (GameFragmentViewModel.CardArray.Count - 1))
                        {
                            lpView.SetMargins(v.Left + CardCount4th - (v.Width), 0, 0, cardDeadWoodNew);
                        }
                        else
                        {
                            lpView.SetMargins(v.Left + CardCount4th - (v.Width), 0, 0, cardDeadWoodNew);
                        }
                    }
                }
                else if (cardgroupCount == 4)
                {
                    if (AppManager.DeviceInfo.ToUpper() == "MI" && AppManager.DeviceType == "TABLET")
                    {
                        if (v.Id == 0)
                        {
                            lpView.SetMargins(v.Left + CardCount1 - (v.Width), v.Top - (v.Height), 0, 0);
                        }
                        else if (v.Id == (GameFragmentViewModel.CardArray.Count - 1))
                        {
                            lpView.SetMargins(v.Left - (v.Width + cardDeadWoodNew), 0, 0, cardDeadWoodNew);
                        }
                        else
                        {
                            lpView.SetMargins(v.Left - (v.Width), 0, 0, cardDeadWoodNew);
                        }
                    }
                    else {
                        if (v.Id == 0)
                        {
                            lpView.SetMargins(v.Left + CardCount4 - (v.Width), v.Top + cardDefaultheight - (v.Height), 0, 0);
                        }
                        else if (v.Id == (GameFragmentViewModel.CardArray.Count - 1))
                        {
                            lpView.SetMargins(v.Left + cardDeadWoodNew - v.Width, 0, 0, cardDeadWoodNew);
                        }
                        else
                        {
                            lpView.SetMargins(v.Left + CardCount1 - (v.Width), 0, 0, cardDeadWoodNew);
                        }
                    }
                }
                else if (cardgroupCount == 3)
                {
                    if (AppManager.DeviceInfo.ToUpper() == "MI" && AppManager.DeviceType == "TABLET")
                    {
                        if (v.Id == 0)
                        {
                            lpView.SetMargins(v.Left - (v.Width + CardCount1), v.Top - (v.Height), 0, 0);
                        }
                        else if (v.Id == (GameFragmentViewModel.CardArray.Count - 1))
                        {
                            lpView.SetMargins(v.Left - (v.Width + CardCount4), 0, 0, cardDeadWoodNew);
                        }
                        else
                        {
                            lpView.SetMargins(v.Left - (v.Width + CardCount1), 0, 0, cardDeadWoodNew);
                        }
                    }
                    else {
                        if (v.Id == 0)
                        {
                            lpView.SetMargins(v.Left - (v.Width + CardCount1), v.Top + cardDefaultheight - (v.Height), 0, 0);
                        }
                        else if (v.Id == (GameFragmentViewModel.CardArray.Count - 1))
                        {
                            lpView.SetMargins(v.Left - (v.Width + CardCount4), 0, 0, cardDeadWoodNew);
                        }
                        else
                        {
                            lpView.SetMargins(v.Left - (v.Width + CardCount4), 0, 0, cardDeadWoodNew);
                        }
                    }
                }
                else if (cardgroupCount == 2)
                {
                    if (AppManager.DeviceInfo.ToUpper() == "MI" && AppManager.DeviceType == "TABLET")
                    {
                        if (v.Id == 0)
                        {
                            lpView.SetMargins(v.Left - (v.Width + CardCount2), v.Top - (v.Height), 0, 0);
                        }
                        else if (v.Id == (GameFragmentViewModel.CardArray.Count - 1))
                        {
                            lpView.SetMargins(v.Left - (v.Width + CardCount4th), 0, 0, cardDeadWoodNew);
                        }
                        else
                        {
                            lpView.SetMargins(v.Left - (v.Width + CardCount2), 0, 0, cardDeadWoodNew);
                        }
                    }
                    else {
                        if (v.Id == 0)
                        {
                            lpView.SetMargins(v.Left - (v.Width + CardCount4th), v.Top + cardDefaultheight - (v.Height), 0, 0);
                        }
                        else if (v.Id == (GameFragmentViewModel.CardArray.Count - 1))
                        {
                            lpView.SetMargins(v.Left - (v.Width + CardCount16th), 0, 0, cardDeadWoodNew);
                        }
                        else
                        {
                            lpView.SetMargins(v.Left - (v.Width + CardCount7th), 0, 0, cardDeadWoodNew);
                        }
                    }
                }
                else
                {
                    if (AppManager.DeviceInfo.ToUpper() == "MI" && AppManager.DeviceType == "TABLET")
                    {
                        if (v.Id == 0)
                        {
                            lpView.SetMargins(v.Left - (v.Width + CardCount3), v.Top - (v.Height), 0, 0);
                        }
                        else if (v.Id == (GameFragmentViewModel.CardArray.Count - 1))
                        {
                            lpView.SetMargins(v.Left - (v.Width + CardCount10th), 0, 0, cardDeadWoodNew);
                        }
                        else
                        {
                            lpView.SetMargins(v.Left - (v.Width + CardCount3), 0, 0, cardDeadWoodNew);
                        }
                    }
                    else {
                        if (v.Id == 0)
                        {
                            lpView.SetMargins(v.Left - (v.Width + CardCount10th), v.Top + cardDefaultheight - (v.Height), 0, 0);
                        }
                        else if (v.Id == (GameFragmentViewModel.CardArray.Count - 1))
                        {
                            lpView.SetMargins(v.Left - (v.Width + CardCount13th), 0, 0, cardDeadWoodNew);
                        }
                        else
                        {
                            lpView.SetMargins(v.Left - (v.Width + CardCount10th), 0, 0, cardDeadWoodNew);
                        }
                    }
                }

                // The Above rule puts the button above the view whose id is v.Id. This
                // RelativeLayout rule has effect only when LLBottom lays out children as a
                // RelativeLayout and v is a child there.
                lpView.AddRule(LayoutRules.Above, v.Id);
                btnCardAction.LayoutParameters = lpView;
                btnCardAction.Gravity = GravityFlags.Center;
                LLBottom.AddView(btnCardAction);
            }
            catch (Exception ex)
            {
                Console.WriteLine(" remove error " + ex.StackTrace);
                MonoRummy.App.Logger.ReportException(ex, "GameFragment AddDiscardGroupButton");
            }
        }
    }
}
