/*
 * Handles the declaration phase of a card table shown by this fragment. Server callbacks for a
 * wrong declaration, the start of a declare (meld) phase, top-up replies and player timeouts each
 * post their work to the UI thread, drop events whose roomName is not this table's, and then
 * update shared views and GameFragmentViewModel state. A wrong declaration builds a popup inside
 * RLTopPopUpHolder that lists the submitted hand, grouped by meldResult.Lengths, and
 * ImgCloseButton_Click clears that holder again. A declare start runs a one-second
 * System.Timers.Timer that counts GameFragmentViewModel.DeclareTime down and redraws per-seat
 * timer views looked up by name. The single action button's click handler branches on the button's
 * text, and its SEND CARDS path calls SendMeldCards, which packs the group sizes and the card list
 * into one SendMeldAction call.
 */
#region USING DIRECTIVES

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using common;
using MonoRummy;
using MonoRummy.Converter;
using MonoRummy.Global;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platform;
using MonoRummy.Messenger;
using MonoRummy.Messenger.Gameplay;


#endregion

namespace Velvolor.Android.Views.Fragments
{
    public partial class GameFragment : MvxFragment
    {
        #region CALLBACKS

        /// <summary>
        /// Runs when the server rejects a declaration. All view work is posted through
        /// RunOnUiThread, so this method returns before anything on screen changes. Any exception
        /// inside is reported through App.Logger.ReportException and swallowed, so a failure leaves
        /// the popup unshown.
        /// </summary>
        public void OnWrongDeclaration(OnWrongDeclare obj)
        {
            mActivity.RunOnUiThread(() =>
            {
                try
                {
                    App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "OnWrongDeclaration " + roomName);
                    // A null message is logged and then ignored.
                    if (obj == null) return;
                    // Several tables can share these callbacks, so only a message whose roomName
                    // matches this fragment's room changes the screen.
                    if (obj.roomName == roomName)
                    {
                        // The action button, the status text, the group buttons and the table
                        // popup are cleared first, so none of them stays visible under the result
                        // popup.
                        HideUserActionButton();
                        HideGameStatus();
                        ClearDiscardOrGroupButton(true);
                        view.FindViewById<TextView>(Resource.Id.txtGroupAction).Visibility = ViewStates.Invisible;
                        view.FindViewById<RelativeLayout>(Resource.Id.rltableviewpopup).RemoveAllViews();

                        // With a null holder, neither the popup nor the exit-button re-enable
                        // below happens.
                        if (RLTopPopUpHolder != null)
                        {
                            //To hide user cards when card picked up; in case of card not picked up, it's meld expired popup which should be shown
                            if (RLTopPopUpHolder.Visibility != ViewStates.Visible)
                            {
                                // This branch runs only when the holder is not already visible. An
                                // open popup is therefore kept, and the code goes straight to
                                // re-enabling the exit button.
                                RLTopPopUpHolder.RemoveAllViews();
                                // The holder is stretched to fill its parent before the popup is
                                // placed in it.
                                RelativeLayout.LayoutParams layoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                                RLTopPopUpHolder.LayoutParameters = layoutParams;


                                LinearLayout.LayoutParams linearparms = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                                View popup = null;
                                // The layout is inflated with no parent, so it gets no layout
                                // params of its own and they are set on the next line.
                                popup = mActivity.LayoutInflater.Inflate(Resource.Layout.taketimeoutrule, null);
                                popup.LayoutParameters = linearparms;

                                ImageView closeButton = popup.FindViewById<ImageView>(Resource.Id.imgclosebottom);
                                // The handler is attached to a freshly inflated view, so the close
                                // image never collects duplicate subscriptions.
                                closeButton.Click += ImgCloseButton_Click;
                                popup.FindViewById<TextView>(Resource.Id.muilttableviewpinname).SetTypeface(ubuntu, TypefaceStyle.Bold);
                                popup.FindViewById<Button>(Resource.Id.btndeclarewrong).SetTypeface(paddington, TypefaceStyle.Bold);
                                TextView txtshowjoker = popup.FindViewById<TextView>(Resource.Id.txtdeclarewrongjoker);
                                TextView txtshowwrongcard = popup.FindViewById<TextView>(Resource.Id.txtdclwdtxt);
                                txtshowwrongcard.SetAllCaps(true);
                                txtshowwrongcard.SetTypeface(calibari, TypefaceStyle.Bold);
                                txtshowjoker.Text = string.Empty;
                                string resImageName = string.Empty;
                                // The joker image name is built from the suit text plus the face
                                // text. The combined value "c0" uses "peper_joker". Any other
                                // value gets a "_joker" suffix: for example, suit "s" and face "7"
                                // give "s7_joker".
                                if ((GameFragmentViewModel.JokerCard._suit._text + GameFragmentViewModel.JokerCard._face._text) == "c0")
                                {
                                    resImageName = "peper_joker";
                                }
                                else
                                {
                                    resImageName = GameFragmentViewModel.JokerCard._suit._text + GameFragmentViewModel.JokerCard._face._text + "_joker";
                                }

                                // Reflection reads the static field with that name on
                                // Resource.Drawable. If no such drawable exists, GetField returns
                                // null and GetValue throws. The outer catch then reports the error
                                // and no popup is added.
                                int resId = (int)typeof(Resource.Drawable).GetField(resImageName).GetValue(null);
                                txtshowjoker.SetBackgroundResource(resId);


                                // Pressing this button swaps the card popup for the gamewarningmsg
                                // layout. The closure keeps a reference to obj, so the message
                                // shown is the one from this declaration.
                                popup.FindViewById<Button>(Resource.Id.btndeclarewrong).Click += delegate
                                {
                                    if (RLTopPopUpHolder != null)
                                    {
                                        // The card popup is removed first, so the holder shows
                                        // only the warning.
                                        RLTopPopUpHolder.RemoveAllViews();

                                        RelativeLayout.LayoutParams layoutParams1 = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                                        RLTopPopUpHolder.LayoutParameters = layoutParams1;

                                        LinearLayout.LayoutParams linearparms1 = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                                        View popup1 = null;
                                        popup1 = mActivity.LayoutInflater.Inflate(Resource.Layout.gamewarningmsg, null);
                                        popup1.LayoutParameters = linearparms1;

                                        TextView lblmsg = popup1.FindViewById<TextView>(Resource.Id.lblmsg);
                                        // A null, empty or all-space message shows the fixed
                                        // default text.
                                        if (string.IsNullOrWhiteSpace(obj.meldResult.Message))
                                            lblmsg.Text = "* Two sequence including one pure sequence is manadtory.";
                                        else
                                            lblmsg.Text = "*" + obj.meldResult.Message;

                                        // The Yes button reuses the close handler, which empties
                                        // the holder and sets it to Gone.
                                        popup1.FindViewById<Button>(Resource.Id.btnYes).Click += ImgCloseButton_Click;
                                        if (popup1 != null)
                                        {
                                            RLTopPopUpHolder.AddView(popup1);
                                            RLTopPopUpHolder.Visibility = ViewStates.Visible;
                                        }
                                    }

                                };
                                // GetDimension returns pixel values that are already scaled for
                                // the device, so these sizes go straight into LayoutParams and
                                // padding.
                                int smallWidth = (int)Resources.GetDimension(Resource.Dimension.width_standard_card);
                                int smallHeight = (int)Resources.GetDimension(Resource.Dimension.height_standard_card);
                                int sideMergin = (int)Resources.GetDimension(Resource.Dimension.side_mergin_standard_card);

                                // The font dimension is divided by density because SetTextSize is
                                // later called in Dip units. For example, 24 px at density 2.0
                                // gives 12, and 12 dip draws as 24 px again.
                                float textSize = (Resources.GetDimension(Resource.Dimension.waysmallestfontsize)) / (Resources.DisplayMetrics.Density);

                                int leftMergin = (int)Resources.GetDimension(Resource.Dimension.standard_card_left_margin);

                                // This layout receives either one column per group, or a single
                                // flat row when no group lengths came back.
                                LinearLayout dealLayout = popup.FindViewById<LinearLayout>(Resource.Id.llshowwrongcards);
                                dealLayout.RemoveAllViews();
                                // With Lengths present, HandCards is read as the groups laid end
                                // to end, and start is the offset of the current group. For
                                // example, Lengths {3, 0, 4} puts cards 0–2 in the first column,
                                // skips the second entry, and puts cards 3–6 in the next column.
                                if (obj.meldResult.Lengths != null)
                                {
                                    Console.WriteLine("OnWrongDeclaration() called");
                                    int start = 0;
                                    for (int i = 0; i < obj.meldResult.Lengths.Length; i++)
                                    {
                                        // A zero or negative length is only logged. It adds no
                                        // column and does not move start forward.
                                        if (obj.meldResult.Lengths[i] <= 0)
                                        {
                                            Console.WriteLine("if wrongdeclare i= " + i + " value= " + obj.meldResult.Lengths[i]);
                                        }
                                        else
                                        {
                                            Console.WriteLine("else condition wrongdeclare i= " + i + " value= " + obj.meldResult.Lengths[i]);
                                            // Each group with cards becomes a vertical column: a
                                            // flag image on top and a horizontal row of cards
                                            // below it.
                                            LinearLayout fullDealLayout = new LinearLayout(mActivity);
                                            new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent).Gravity = GravityFlags.Center;
                                            fullDealLayout.Orientation = global::Android.Widget.Orientation.Vertical;

                                            LinearLayout.LayoutParams flagparams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent)
                                            { Gravity = GravityFlags.Center };  //lp (layoutparams) Name already been used in this Screen.
                                            ImageView imgflags = new ImageView(mActivity);
                                            imgflags.LayoutParameters = flagparams;
                                            // Flags is indexed in step with Lengths. A value of 1
                                            // picks drawbtn_next4_group, and any other value picks
                                            // drawbtn_next_group. A Flags array shorter than
                                            // Lengths throws, and the outer catch reports it.
                                            if (obj.meldResult.Flags[i] == 1)
                                            {
                                                imgflags.SetBackgroundResource(Resource.Drawable.drawbtn_next4_group);
                                            }
                                            else
                                            {
                                                imgflags.SetBackgroundResource(Resource.Drawable.drawbtn_next_group);
                                            }

                                            LinearLayout group = new LinearLayout(mActivity);
                                            LinearLayout.LayoutParams groupparams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                                            // The first column sits flush left, and every later
                                            // column is pushed right by the projector margin.
                                            if (i != 0)
                                                groupparams.LeftMargin = (int)Resources.GetDimension(Resource.Dimension.top1margproj_projector);

                                            groupparams.TopMargin = (int)Resources.GetDimension(Resource.Dimension.four_margin);
                                            group.LayoutParameters = groupparams;

                                            fullDealLayout.AddView(imgflags);
                                            fullDealLayout.AddView(group);

                                            // isFirst holds the left margin back from the first
                                            // card of each group, so spacing appears only between
                                            // cards.
                                            bool isFirst = true;
                                            for (int j = start; j < start + obj.meldResult.Lengths[i]; j++)
                                            {
                                                // When HandCards is null, each column still gets its
                                                // flag but no cards.
                                                if (obj.meldResult.HandCards != null && obj.meldResult.Lengths[i] != 0)
                                                {
                                                    LinearLayout.LayoutParams cardlayoutparams = new LinearLayout.LayoutParams(smallWidth, smallHeight);
                                                    // ElementAt throws when the lengths add up to more
                                                    // than HandCards holds. The popup is then abandoned
                                                    // through the outer catch.
                                                    common.Card card = obj.meldResult.HandCards.ElementAt(j);
                                                    TextView txtCard = new TextView(mActivity);
                                                    txtCard.LayoutParameters = cardlayoutparams;
                                                    txtCard.SetPadding(sideMergin, 0, 0, 0);
                                                    if (!isFirst) //if it's not a first card, mergin left is required
                                                        cardlayoutparams.LeftMargin = leftMergin;

                                                    txtCard.SetTextSize(ComplexUnitType.Dip, textSize);
                                                    string cardImageName = string.Empty;
                                                    // Card image names follow three cases. "c0" maps to
                                                    // peper_joker. A card that IsCardCutJoker accepts
                                                    // gets the "_joker" variant. Every other card uses
                                                    // its plain suit-and-face name.
                                                    if ((card._suit._text + card._face._text) == "c0")
                                                        cardImageName = "peper_joker";
                                                    else if (IsCardCutJoker(card._suit._text + card._face._text))
                                                        cardImageName = card._suit._text + card._face._text + "_joker";
                                                    else
                                                        cardImageName = card._suit._text + card._face._text;

                                                    // This is the same reflective drawable lookup used
                                                    // for the joker. An unknown name throws, and the
                                                    // outer catch handles it.
                                                    int cardResId = (int)typeof(Resource.Drawable).GetField(cardImageName).GetValue(null);

                                                    txtCard.SetBackgroundResource(cardResId);
                                                    group.AddView(txtCard);
                                                    isFirst = false;
                                                }
                                            }
                                            // start moves past this group's cards even when
                                            // HandCards is null, so later groups keep the correct
                                            // offsets.
                                            start += obj.meldResult.Lengths[i];
                                            dealLayout.AddView(fullDealLayout);
                                        }
                                    }
                                }
                                else if (obj.meldResult.HandCards != null)
                                {
                                    // Without Lengths, the whole hand is drawn as one row in the
                                    // order received, with no flags.
                                    for (int i = 0; i < obj.meldResult.HandCards.Count; i++)
                                    {
                                        LinearLayout.LayoutParams cardlayoutparams = new LinearLayout.LayoutParams(smallWidth, smallHeight);
                                        common.Card card = obj.meldResult.HandCards[i];
                                        TextView txtCard = new TextView(mActivity);
                                        txtCard.LayoutParameters = cardlayoutparams;
                                        txtCard.SetPadding(sideMergin, 0, 0, 0);
                                        // Every card after the first is separated by the standard
                                        // card margin.
                                        if (i != 0)//if it's not a first card, mergin left is required
                                            cardlayoutparams.LeftMargin = leftMergin;
                                        string cardImageName = string.Empty;
                                        txtCard.Text = string.Empty;

                                        if ((card._suit._text + card._face._text) == "c0")
                                            cardImageName = "peper_joker";
                                        else if (IsCardCutJoker(card._suit._text + card._face._text))
                                            cardImageName = card._suit._text + card._face._text + "_joker";
                                        else
                                            cardImageName = card._suit._text + card._face._text;

                                        // Each card name is resolved to a drawable field through
                                        // reflection. A name with no matching field throws, and
                                        // the outer catch handles it.
                                        int cardResId = (int)typeof(Resource.Drawable).GetField(cardImageName).GetValue(null);
                                        txtCard.SetBackgroundResource(cardResId);
                                        dealLayout.AddView(txtCard);
                                    }
                                }

                                if (popup != null)
                                {
                                    // The finished popup is added and the holder is made visible.
                                    // It stays up until the close image or the Yes button runs
                                    // ImgCloseButton_Click.
                                    RLTopPopUpHolder.AddView(popup);
                                    RLTopPopUpHolder.Visibility = ViewStates.Visible;
                                }
                            }
                            // The exit button is re-enabled here, which reverses the disabled look
                            // Declareinitilize sets. This runs whenever the holder exists, even
                            // when the popup was skipped because one was already showing.
                            LLbtnExit.SetBackgroundResource(Resource.Drawable.drawablebtn_enableexit);
                            imgexiticon.SetBackgroundResource(Resource.Drawable.enableexiticon);
                            lblexitroom.SetTextColor(global::Android.Graphics.Color.ParseColor("#000000"));
                            LLbtnExit.Enabled = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.ReportException(ex, "Game Fragment OnWrongDeclaration");
                }
            });
        }

        private void Btnvalidationrules_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Empties the shared popup holder and sets it to Gone, so it takes no layout space. The
        /// close image and the warning's Yes button both use this handler. A null holder makes it
        /// do nothing.
        /// </summary>
        void ImgCloseButton_Click(object sender, EventArgs e)
        {
            if (RLTopPopUpHolder != null)
            {
                RLTopPopUpHolder.RemoveAllViews();
                RLTopPopUpHolder.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Runs when a declare (meld) phase starts. It plays the turn sound and clears seat timers.
        /// It disables exit for a seated player who holds cards, and marks the game state as MELD.
        /// It stops any running turn or declare timer. Only when another player is declaring does
        /// it start a per-second countdown on that player's seat.
        /// </summary>
        public void Declareinitilize(OnDeclareInit obj)
        {
            mActivity.RunOnUiThread(() =>
             {
                 try
                 {
                     App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "DeclareIntilize " + roomName);
                     if (obj == null) return;
                     if (obj.roomName == roomName)
                     {
                         PlayAudio("USERTURN");
                         RemoveSeatTimer();
                         System.Console.WriteLine("Declare timer runs for " + obj.declareInit.DeclareSeatId + " player id " + obj.declareInit.PlayerId);
                         // Exit is disabled only for a player who is seated and has been dealt
                         // cards. OnWrongDeclaration turns it back on.
                         if (GameFragmentViewModel.IsMeTakeSeat && GameFragmentViewModel.IsPlayerGotHandCards)
                         {
                             LLbtnExit.SetBackgroundResource(Resource.Drawable.drawablebtn_exit);
                             imgexiticon.SetBackgroundResource(Resource.Drawable.exiticon);

                             lblexitroom.SetTextColor(global::Android.Graphics.Color.ParseColor("#70624b"));
                             LLbtnExit.Enabled = false;
                         }

                         GameFragmentViewModel.GameState = "MELD";

                         // Disposing the timer stops its Elapsed ticks. Setting the field to null
                         // lets other null checks see that no timer is running.
                         if (TurnTimer != null)
                         {
                             TurnTimer.Dispose();
                             TurnTimer = null;
                         }

                         if (DeclareTimer != null)
                         {
                             DeclareTimer.Dispose();
                             DeclareTimer = null;
                         }

                         // The seat countdown is drawn only for a positive seat id that belongs to
                         // another player, so this user's own declare gets no seat timer here. The
                         // seat id also builds the view names below.
                         if (obj.declareInit.DeclareSeatId > 0 && obj.declareInit.PlayerId != GameFragmentViewModel.MyPlayerId)
                         {
                             ShowGameStatus("MELDING CARDS");
                             view.FindViewById<TextView>(Resource.Id.txtGroupAction).Visibility = ViewStates.Invisible;
                             if (DeclareTimer != null)
                             {
                                 DeclareTimer.Dispose();
                                 DeclareTimer = null;
                             }

                             // The timer raises Elapsed once a second on a thread-pool thread. The
                             // handler is attached further down within this same UI callback,
                             // before the first tick is due about one second later.
                             DeclareTimer = new Timer(1000);
                             DeclareTimer.Enabled = true;

                             // In time-bank mode the countdown starts from TimeBankLeft. Otherwise
                             // it starts from the normal MeldTime.
                             if (obj.declareInit.IsTimeBank)
                                 GameFragmentViewModel.DeclareTime = obj.declareInit.TimeBankLeft;
                             else
                                 GameFragmentViewModel.DeclareTime = obj.declareInit.MeldTime;


                             // View ids are looked up by name with the seat number appended; seat
                             // 3 gives "rltimerseat3", for example. A missing name yields id 0,
                             // the view lookup then comes back null, and the resulting exception
                             // goes to the outer catch.
                             int seatId = mActivity.Resources.GetIdentifier("rltimerseat" + obj.declareInit.DeclareSeatId, "id", mActivity.PackageName);
                             int timebankId = mActivity.Resources.GetIdentifier("txttimebankseconds" + obj.declareInit.DeclareSeatId, "id", mActivity.PackageName);
                             int declareId = mActivity.Resources.GetIdentifier("txttimerseconds" + obj.declareInit.DeclareSeatId, "id", mActivity.PackageName);
                             int greenID = mActivity.Resources.GetIdentifier("pbseattimergreen" + obj.declareInit.DeclareSeatId, "id", mActivity.PackageName);
                             int redID = mActivity.Resources.GetIdentifier("pbseattimerred" + obj.declareInit.DeclareSeatId, "id", mActivity.PackageName);

                             RelativeLayout rltimer = view.FindViewById<RelativeLayout>(seatId);
                             TextView txttimebankseconds = view.FindViewById<TextView>(timebankId);
                             TextView txtseconds = view.FindViewById<TextView>(declareId);
                             ProgressBar pbGreen = view.FindViewById<ProgressBar>(greenID);
                             ProgressBar pbRed = view.FindViewById<ProgressBar>(redID);

                             // Outside time-bank mode, the bank label still shows how many bank
                             // seconds the player has left.
                             if (!obj.declareInit.IsTimeBank)
                                 txttimebankseconds.Text = obj.declareInit.TimeBankLeft.ToString();

                             // The green bar's maximum is the starting time, so its fill shows the
                             // fraction of time remaining.
                             pbGreen.Max = GameFragmentViewModel.DeclareTime;

                             //To Show Timer on Screen
                             if (GameFragmentViewModel.DeclareTime > 0)
                             {
                                 rltimer.Visibility = ViewStates.Visible;
                                 txttimebankseconds.Visibility = ViewStates.Visible;

                                 // In time-bank mode only the bank seconds count down. The main
                                 // label reads "0" and both progress bars are hidden.
                                 if (obj.declareInit.IsTimeBank)
                                 {
                                     txttimebankseconds.Text = GameFragmentViewModel.DeclareTime.ToString();
                                     txtseconds.Text = "0";

                                     pbGreen.Visibility = ViewStates.Gone;
                                     pbRed.Visibility = ViewStates.Gone;
                                 }
                                 else
                                 {
                                     txtseconds.Text = GameFragmentViewModel.DeclareTime.ToString();

                                     // At five seconds or fewer the display switches to the red
                                     // bar. For example, with a 30-second MeldTime the green bar
                                     // drains from 30 to 6, and the red bar then shows 5 down to
                                     // 1.
                                     if (GameFragmentViewModel.DeclareTime <= 5)
                                     {
                                         pbRed.Progress = GameFragmentViewModel.DeclareTime;
                                         pbGreen.Visibility = ViewStates.Gone;
                                         pbRed.Visibility = ViewStates.Visible;
                                     }
                                     else
                                     {
                                         pbGreen.Visibility = ViewStates.Visible;
                                         pbGreen.Progress = GameFragmentViewModel.DeclareTime;
                                         pbRed.Visibility = ViewStates.Gone;
                                     }
                                 }
                             }

                             // The tick handler captures the seat views found above, so it keeps
                             // updating the same seat. The counter is changed on the timer thread,
                             // and all view changes are sent back through RunOnUiThread.
                             DeclareTimer.Elapsed += delegate (object sender, ElapsedEventArgs e)
                             {
                                 // The value is decremented before it is displayed, so the first
                                 // tick shows one less than the starting value. For example, 30
                                 // shows as 30 at once, then 29 after one second.
                                 GameFragmentViewModel.DeclareTime -= 1;
                                 mActivity.RunOnUiThread(() =>
                                 {
                                     try
                                     {
                                         //To Show Timer on Screen
                                         if (GameFragmentViewModel.DeclareTime > 0)
                                         {
                                             rltimer.Visibility = ViewStates.Visible;
                                             txttimebankseconds.Visibility = ViewStates.Visible;

                                             if (obj.declareInit.IsTimeBank)
                                             {
                                                 txttimebankseconds.Text = GameFragmentViewModel.DeclareTime.ToString();
                                                 txtseconds.Text = "0";

                                                 pbGreen.Visibility = ViewStates.Gone;
                                                 pbRed.Visibility = ViewStates.Gone;
                                             }
                                             else
                                             {
                                                 txtseconds.Text = GameFragmentViewModel.DeclareTime.ToString();

                                                 if (GameFragmentViewModel.DeclareTime <= 5)
                                                 {
                                                     pbRed.Progress = GameFragmentViewModel.DeclareTime;
                                                     pbGreen.Visibility = ViewStates.Gone;
                                                     pbRed.Visibility = ViewStates.Visible;
                                                 }
                                                 else
                                                 {
                                                     pbGreen.Visibility = ViewStates.Visible;
                                                     pbGreen.Progress = GameFragmentViewModel.DeclareTime;
                                                     pbRed.Visibility = ViewStates.Gone;
                                                 }
                                             }
                                         }
                                         else
                                         {
                                             // Once the count reaches zero or below, the seat
                                             // timer views are hidden and the shared DeclareTimer
                                             // is disposed, which ends the countdown.
                                             rltimer.Visibility = ViewStates.Invisible;
                                             txttimebankseconds.Visibility = ViewStates.Invisible;
                                             if (DeclareTimer != null)
                                             {
                                                 DeclareTimer.Dispose();
                                                 DeclareTimer = null;
                                             }
                                         }
                                     }
                                     catch (Exception ex)
                                     {
                                         App.Logger.ReportException(ex, "Game Fragment Declareinitilize timer");
                                     }
                                 });
                             };
                         }
                     }
                 }
                 catch (Exception ex)
                 {
                     App.Logger.ReportException(ex, "Game Fragment Declareinitilize");
                 }
             });
        }

        #endregion CALLBACKS

        #region UI METHODS

        /// <summary>
        /// Shows the shared action button with the given text. That text later decides what
        /// BtnAction_Click does. In DEALSRUMMY and BESTOFTHREE games, where the type is compared
        /// case-insensitively, a DROP button is never shown.
        /// </summary>
        public void ShowUserActionButton(string btnText)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "ShowUserActionButton " + roomName);
            if ((GameFragmentViewModel.GameType.ToUpper() == "DEALSRUMMY"
                || GameFragmentViewModel.GameType.ToUpper() == "BESTOFTHREE")
                && btnText == "DROP")
                return;
            btnAction = view.FindViewById<Button>(Resource.Id.btnAction);
            btnAction.SetTypeface(calibari, TypefaceStyle.Bold);
            btnAction.Visibility = ViewStates.Visible;
            btnAction.Text = btnText;

            // The handler is removed before it is added, so repeated calls leave exactly one
            // subscription. Removing a handler that is not attached does nothing.
            btnAction.Click -= BtnAction_Click;
            btnAction.Click += BtnAction_Click;
        }

        public void HideUserActionButton()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "HideUserActionButton " + roomName);
            // Invisible hides the button but keeps its space in the layout.
            view.FindViewById<Button>(Resource.Id.btnAction).Visibility = ViewStates.Invisible;

        }

        //Where we are adding click event for user action button.
        private void BtnAction_Click(object sender, EventArgs e)
        {
            // The local btnAction hides the field of the same name and refers to the button that
            // was clicked.
            Button btnAction = (Button)sender;
            App.Logger.WriteToFile("BtnAction_Click", btnAction.Text + " Clicked ");

            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "BtnActionClick " + btnAction.Text
                   + " roomname" + roomName);

            // These parameters go into the Firebase event logged at the end of every click.
            // Click_Action is added only for the texts recognised below.
            Dictionary<string, string> source = new Dictionary<string, string>();
            source.Add("Room_Data", roomName);
            source.Add("Game_type", GameFragmentViewModel.GameType);

            if (btnAction.Text == "DECLARE")
            {
                source.Add("Click_Action", "DECLARE");
                // DECLARE never sends anything directly. It only opens a confirmation alert.
                ShowAlertBox("DECLARE CARDS", AlertType.CONFIRM, "Are you sure all sets are made and you want to declare?", "DECLARE", 0);
            }
            else if (btnAction.Text == "DROP" && !GameFragmentViewModel.IsCardPicked)
            {
                // The bool is appended through ToString, so this branch records "DROPFalse".
                source.Add("Click_Action", "DROP" + GameFragmentViewModel.IsCardPicked.ToString());
                // A drop before any card is picked sends the DROP_CARD action with a null card.
                // The button is then hidden and unsubscribed, so a second tap cannot send again
                // until ShowUserActionButton re-attaches it.
                GameFragmentViewModel.MyTurnAction = (int)GameFragmentViewModel.UserActions.DROP_CARD;
                Card card = null;
                GameFragmentViewModel.SendAction(card, "btn action click DROP");
                btnAction.Visibility = ViewStates.Invisible;
                btnAction.Click -= BtnAction_Click;
            }

            // This is a separate if, not part of the chain above. A DROP after a card has been
            // picked opens the same declare confirmation, while the earlier DROP branch has
            // already run only when no card was picked.
            if (btnAction.Text == "DROP" && GameFragmentViewModel.IsCardPicked)
            {
                source.Add("Click_Action", "DROP" + GameFragmentViewModel.IsCardPicked.ToString());
                ShowAlertBox("DECLARE CARDS", AlertType.CONFIRM, "Are you sure all sets are made and you want to declare?", "DECLARE", 0);
            }
            else if (btnAction.Text == "SEND CARDS")
            {
                source.Add("Click_Action", "SEND_CARDS");
                // The meld is sent before the turn timers are stopped and the turn flags are
                // cleared.
                SendMeldCards();

                if (TurnTimer != null)
                {
                    TurnTimer.Dispose();
                    TurnTimer = null;
                }

                RemoveSeatTimer();

                if (GameFragmentViewModel.IsMyTurn)
                {
                    // Clearing IsMyTurn and TurnTime marks this player's turn as finished once the
                    // meld cards have been sent.
                    GameFragmentViewModel.IsMyTurn = false;
                    GameFragmentViewModel.TurnTime = 0;

                    if (TurnTimer != null)
                    {
                        TurnTimer.Dispose();
                        TurnTimer = null;
                    }
                }

                // The button is hidden and unsubscribed so the same meld cannot be sent twice.
                btnAction.Visibility = ViewStates.Invisible;
                btnAction.Click -= BtnAction_Click;
            }
            // The analytics event is logged for every click. For a text not recognised above, it
            // carries only the room and the game type.
            App.Logger.RegisterFirebaseEvent("BtnAction_Click", source);
        }

        /// <summary>
        /// Builds a comma-separated list of the sizes of the non-empty groups among GroupCard1 to
        /// GroupCard5, and converts each string in CardArray to a card in order. For example, sizes
        /// 3, 0, 4, 0, 3 give "3,4,3". If only GroupCard2 holds 4 cards, the string is ",4", which
        /// the trims reduce to "4". No groups at all gives "".
        /// </summary>
        private void SendMeldCards(bool IsTimeOut = false)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "SendMeldCards " + roomName);
            List<Card> meldCards = new List<Card>();
            string grps = string.Empty;

            if (GameFragmentViewModel.GroupCard1.Count > 0)
                grps = GameFragmentViewModel.GroupCard1.Count.ToString();
            if (GameFragmentViewModel.GroupCard2.Count > 0)
                grps = grps + "," + GameFragmentViewModel.GroupCard2.Count.ToString();
            if (GameFragmentViewModel.GroupCard3.Count > 0)
                grps = grps + "," + GameFragmentViewModel.GroupCard3.Count.ToString();
            if (GameFragmentViewModel.GroupCard4.Count > 0)
                grps = grps + "," + GameFragmentViewModel.GroupCard4.Count.ToString();
            if (GameFragmentViewModel.GroupCard5.Count > 0)
                grps = grps + "," + GameFragmentViewModel.GroupCard5.Count.ToString();

            foreach (string item in GameFragmentViewModel.CardArray)
            {
                // Each card is logged together with the trimmed group-size string before it is
                // converted.
                App.Logger.WriteToFile("SENDMELDCARDS", item + " group Count " + grps.TrimStart(',').TrimEnd(','));
                common.Card card = SFSConverter.stringTocard(item);
                meldCards.Add(card);
            }

            // The timeout flag is stored on the view model before SendMeldAction runs. A click
            // from the action button passes the default false.
            GameFragmentViewModel.IsMeldTimeOut = IsTimeOut;
            GameFragmentViewModel.SendMeldAction(grps.TrimStart(',').TrimEnd(','), meldCards);
        }

        /// <summary>
        /// Handles the server's reply to a top-up request. Status is trimmed and lower-cased before
        /// comparison. success shows the chips added and the new total, and clears TopUpRequested.
        /// pending only shows an alert and leaves TopUpRequested set. failed clears it and shows
        /// the server message. Any other status does nothing, and a null Status throws into the
        /// catch.
        /// </summary>
        public void TopUpResponse(OnTopupResponse obj)
        {
            mActivity.RunOnUiThread(() =>
              {
                  try
                  {
                      App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "TopUpResponse " + roomName);
                      if (obj == null) return;
                      if (obj.roomName == roomName)
                      {
                          System.Console.WriteLine("top up response comes " + obj.topUpEntity.Message + " status is " + obj.topUpEntity.Status);
                          if (obj.topUpEntity.Status.Trim().ToLower() == "success")
                          {
                              // AppendLine puts the chips added and the total chips on separate
                              // lines of the alert text.
                              StringBuilder mystr = new StringBuilder();
                              mystr.AppendLine("Chips Added :" + obj.topUpEntity.ChipsAdded);
                              mystr.AppendLine("Total Chips :" + obj.topUpEntity.TotalChips);

                              ShowAlertBox("Top Up", AlertType.OK, mystr.ToString());

                              GameFragmentViewModel.TopUpRequested = false;
                          }
                          else if (obj.topUpEntity.Status.Trim().ToLower() == "pending")
                          {
                              ShowAlertBox("Top Up", AlertType.OK, "Top Up is pending");
                          }
                          else if (obj.topUpEntity.Status.Trim().ToLower() == "failed")
                          {
                              GameFragmentViewModel.TopUpRequested = false;
                              ShowAlertBox("Top Up", AlertType.OK, obj.topUpEntity.Message);
                          }
                      }
                  }
                  catch (Exception ex)
                  {
                      App.Logger.ReportException(ex, "Game Fragment TopUpResponse");
                  }
              });
        }

        /// <summary>
        /// When this room reports two or more timed-out turns for the player, the user is told that
        /// auto sit-out is on. The next-hand checkbox is given the checked drawable and
        /// IsCheckBoxChecked is set. Lower counts change nothing.
        /// </summary>
        public void PlayerTimedOut(OnPlayerTimedOut obj)
        {
            mActivity.RunOnUiThread(() =>
            {
                try
                {
                    App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "PlayerTimedOut " + roomName);
                    if (obj == null) return;

                    if (obj.roomName == roomName && obj.TimeOutCount >= 2)
                    {
                        ShowAlertBox("INFO", AlertType.OK, "Your auto sitout feature has been enabled, since there was no action in the last two turns.");
                        if (chknexthand != null)
                        {
                            // Only the checkbox's drawable is swapped. The checked state itself is
                            // kept in GameFragmentViewModel.IsCheckBoxChecked.
                            chknexthand.SetButtonDrawable(Resource.Drawable.myCustomCheckbox);
                        }
                        GameFragmentViewModel.IsCheckBoxChecked = true;
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.ReportException(ex, "GameFragment PlayerTimedOut");
                }
            });
        }

        #endregion UI METHODS
    }
}
