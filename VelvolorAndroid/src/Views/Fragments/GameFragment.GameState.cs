/*
 * Drives the in-game rummy table screen for one room, identified by roomName. It tears down the
 * table's countdown timers, checks whether a card string matches the current or previous cut
 * joker, redraws the table from the view model's saved state, reacts to sit-out messages and runs
 * the side menu with its tab buttons. ShowGameState reads flags and values from
 * GameFragmentViewModel and turns them into visibility, drawables, status text and restarted
 * timers, so the view model must already hold the latest state before it runs. The three joker
 * checks share one rule that reduces a card string to a comparison key. Most methods log with the
 * GAMEFRAGMENT tag and report exceptions to App.Logger instead of throwing.
 */
#pragma warning disable 108
namespace Velvolor.Android.Views.Fragments
{
	using System;
	using global::Android.OS;
	using global::Android.Views;
	using global::Android.Widget;
	using global::Android.Graphics;
	using global::MvvmCross.Droid.Support.V4;
	using global::MonoRummy;
	using global::MonoRummy.Messenger;
	using global::MonoRummy.Messenger.Gameplay;

	public partial class GameFragment : MvxFragment
	{
        /// <summary>
        /// Stops and releases the turn, meld, start and declare timers. Each field is set to null
        /// after disposal, so a second call finds nothing to dispose, and code that tests these
        /// fields for null sees the timer as gone. SitoutTimer is not touched here.
        /// </summary>
        public void RemoveAllTimers()
        {
            App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "RemoveAllTimers " + roomName);
            if (TurnTimer != null)
            {

                TurnTimer.Enabled = false;
                TurnTimer.Dispose();
                // Clearing the field is what lets the null check above skip this block on later
                // calls.
                TurnTimer = null;
            }

            if (meldinTimer != null)
            {
                meldinTimer.Enabled = false;
                meldinTimer.Dispose();
                meldinTimer = null;
            }

            if (Starttimer != null)
            {
                Starttimer.Enabled = false;
                Starttimer.Dispose();
                Starttimer = null;
            }

            if (DeclareTimer != null)
            {
                DeclareTimer.Enabled = false;
                DeclareTimer.Dispose();
                DeclareTimer = null;
            }

            if (meldinTimer != null)
            {
                meldinTimer.Dispose();
                meldinTimer = null;
            }


        }
        /// <summary>
        /// Reports whether faceText matches the previous cut joker held in
        /// GameFragmentViewModel.PreviousJokerCard. The card's suit text and face text are trimmed,
        /// lower-cased and joined. The result is then reduced to a key by the same rule as
        /// IsCutJoker: three characters keep the last two, one character gives an empty key, and
        /// any other length keeps only the second character. The match ignores case. Null or empty
        /// faceText or a missing previous joker returns false, and exceptions are reported rather
        /// than thrown.
        /// </summary>
        public bool IsPreviousCutJoker(string faceText)
        {
            bool isValueCard = false;
            try
            {
                App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "IsPreviousCutJoker " + roomName);
                if (string.IsNullOrEmpty(faceText))
                {
                    return isValueCard;
                }
                string faceCard = string.Empty;
                if(GameFragmentViewModel.PreviousJokerCard==null)
                {
                    return false;
                }
                // Example: suit text "a" with face text "bc" gives "abc", which has three
                // characters, so the key is "bc". Suit "a" with face "b" gives "ab", whose key is
                // "b".
                string mycard = GameFragmentViewModel.PreviousJokerCard._suit._text.Trim().ToLower() + GameFragmentViewModel.PreviousJokerCard._face._text.Trim().ToLower();
                // mycard is only empty when both texts are empty. faceCard then stays empty, and
                // the comparison below fails because faceText was already checked to be non-empty.
                if (!string.IsNullOrEmpty(mycard))
                {
                    char[] charList = mycard.ToCharArray();
                    // Strings of four or more characters fall into the final else and keep only
                    // their second character. For example, suit "ab" with face "cd" gives "abcd",
                    // whose key is just "b".
                    if (charList.Length == 3)
                    {
                        string suit = charList[1].ToString();
                        string face = charList[2].ToString();
                        faceCard = suit + face;
                    }
                    else if (charList.Length == 1)
                    {
                        faceCard = string.Empty;

                    }
                    else
                    {
                        faceCard = charList[1].ToString();
                    }
                }
                // Both sides are upper-cased, so the lower-casing above does not stop a match
                // against upper-case faceText.
                if (faceCard.ToUpper() == faceText.ToUpper())
                {

                    isValueCard = true;
                }
                Console.WriteLine(" is value card " + isValueCard.ToString());
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "GameFragment isPrevuosCutJoker");
            }
            return isValueCard;
        }

        /// <summary>
        /// Reports whether a full card string has the same key as the current cut joker in
        /// GameFragmentViewModel.JokerStr. IsCutJoker receives an already reduced face text, but
        /// here both card and JokerStr go through the same reduction. For example, card "abc" and
        /// JokerStr "xbc" both reduce to "bc" and match. When JokerStr is empty or one character
        /// long its key is empty, so a one-character card, whose key is also empty, counts as a
        /// match.
        /// </summary>
        public bool IsCardCutJoker(string card)
        {
            bool isValueCard = false;

            try
            {
                if (string.IsNullOrEmpty(card))
                {
                    return isValueCard;
                }
                string faceCard = string.Empty;

                if (!string.IsNullOrEmpty(card))
                {
                    char[] charList = card.ToCharArray();
                    if (charList.Length == 3)
                    {
                        string suit = charList[1].ToString();
                        string face = charList[2].ToString();
                        faceCard = suit + face;
                    }
                    else if (charList.Length == 1)
                    {
                        faceCard = string.Empty;

                    }
                    else
                    {
                        faceCard = charList[1].ToString();
                    }
                }
                string jokerCard = string.Empty;
                // jokerCard stays empty when JokerStr is null or empty.
                if (!string.IsNullOrEmpty(GameFragmentViewModel.JokerStr))
                {
                    
                    char[] cutjokerList = GameFragmentViewModel.JokerStr.ToCharArray();
                    if (cutjokerList.Length == 3)
                    {
                        string jsuit = cutjokerList[1].ToString();

                        string jface = cutjokerList[2].ToString();
                        jokerCard = jsuit + jface;

                    }
                    else if (cutjokerList.Length == 1)
                    {
                        jokerCard = string.Empty;

                    }
                    else
                    {
                        jokerCard = cutjokerList[1].ToString();
                    }
                }
                // Only a match writes a log line, naming the room and the card.
                if (jokerCard.ToUpper() == faceCard.ToUpper())
                {
                    App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "IsCardCutJoker " + roomName + " card " + card + " cutjoker true ");
                    isValueCard = true;
                }



            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "GameFragment iscardcutjooker");
            }
            return isValueCard;
        }

        /// <summary>
        /// Compares faceText, already in reduced form, with the key derived from
        /// GameFragmentViewModel.JokerStr by the shared reduction rule. If JokerStr is empty its
        /// key is empty, and the result is false because empty faceText has already returned. A
        /// JokerStr of "xbc" matches faceText "BC" or "bc".
        /// </summary>
        public bool IsCutJoker(string faceText)
        {
            bool isValueCard = false;
            try
            {
                App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "IsCutJoker " + roomName + " facetext " + faceText);
                if (string.IsNullOrEmpty(faceText))
                {
                    return isValueCard;
                }
                string faceCard = string.Empty;

                if (!string.IsNullOrEmpty(GameFragmentViewModel.JokerStr))
                {
                    char[] charList = GameFragmentViewModel.JokerStr.ToCharArray();
                    if (charList.Length == 3)
                    {
                        string suit = charList[1].ToString();
                        string face = charList[2].ToString();
                        faceCard = suit + face;
                    }
                    else if (charList.Length == 1)
                    {
                        faceCard = string.Empty;

                    }
                    else
                    {
                        faceCard = charList[1].ToString();
                    }
                }
                if (faceCard.ToUpper() == faceText.ToUpper())
                {

                    isValueCard = true;
                }
                Console.WriteLine(" is value card " + isValueCard.ToString());
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "GameFragment OnCutJoker");
            }
            return isValueCard;
        }

        /// <summary>
        /// Handles a tap on the overlay. It clears and hides the holder only while the side menu is
        /// flagged open, then resets the flag. Taps while the flag is false leave the holder as it
        /// is.
        /// </summary>
        private void RlFullPopUpHolder_Click(object sender, EventArgs e)
        {
            if (GameFragmentViewModel.IsSideMenuOpen && rlFullPopUpHolder != null)
            {

                rlFullPopUpHolder.RemoveAllViews();
                rlFullPopUpHolder.Visibility = ViewStates.Gone;
                GameFragmentViewModel.IsSideMenuOpen = false;
            }

        }

        /// <summary>
        /// Redraws the whole table from the state kept in GameFragmentViewModel rather than from a
        /// single message. This covers the deck image, check boxes, seats, joker and discard cards,
        /// this player's status and exit button, hand groups, running timers, tourney level and
        /// pending concede or split pop-ups. Each timer or pop-up is restarted only when its stored
        /// time or flag shows it is still active. An exception is reported, and every step after it
        /// is skipped.
        /// </summary>
        private void ShowGameState()
        {
            try
            {

                App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "ShowGameState" + roomName + " gameType"+ GameFragmentViewModel.GameType.ToUpper()+ " roomname " + roomName + " viewmodelromane " + GameFragmentViewModel.RoomName+" roomdata gametype "+GameFragmentViewModel.GameRoomData.GameType);
                int deviceWdith = GetWindowWidthHeight()[0];
                // Card size follows screen width. deviceWdith / 15 is integer division, then the
                // result is multiplied by 1.5 and 1.9 and truncated. For 1080 pixels, 1080 / 15 =
                // 72, giving 108 wide by 136 high (136.8 truncated).
                int newWidth = (int)((deviceWdith / 15) * 1.5);
                int newHieght = (int)((deviceWdith / 15) * 1.9);
                int textviewheight = (int)Resources.GetDimension(Resource.Dimension.lbldimesions_Hieght);
                var layoutparams = new FrameLayout.LayoutParams(newWidth, newHieght);
                // The deck pile is reset to the single-card image and made visible at the computed
                // size.
                this.imgdeckCard.SetImageResource(Resource.Drawable.usercards_Single);
                this.imgdeckCard.Visibility = ViewStates.Visible;
                this.imgdeckCard.LayoutParameters = layoutparams;
                // In deals and best-of-three games the auto-drop box is hidden. IsMeDropped
                // further down can also hide it, and nothing in this method shows it again.
                if (GameFragmentViewModel.GameType.ToUpper() == "DEALSRUMMY" || GameFragmentViewModel.GameType.ToUpper() =="BESTOFTHREE")
                {
                    this.chkautodrop.Visibility = ViewStates.Invisible;
                }

                var layoutparams1 = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                // This test reads GameRoomData.GameType, not the GameType used just above. Points
                // games label the box "Leave Next Hand" and follow IsNextHandChecked, while every
                // other type labels it "SitOut" and follows IsSitOut. The checked drawable is set
                // only when the flag is true; otherwise the box keeps whatever drawable it already
                // has.
                if (GameFragmentViewModel.GameRoomData.GameType.ToUpper() != "POINTS")
                {
                    if (GameFragmentViewModel.IsSitOut)
                    {
                        this.chknexthand.SetButtonDrawable(Resource.Drawable.check_icon1);
                    }
                    
                    this.chknexthand.Text = "SitOut";
                    int sitoutsize = (int)this.mActivity.Resources.GetDimensionPixelSize(Resource.Dimension.txt_sitoutsize);
                }
                else
                {
                    if (GameFragmentViewModel.IsNextHandChecked)
                    {
                        this.chknexthand.SetButtonDrawable(Resource.Drawable.check_icon1);
                    }
                    this.chknexthand.Text = "Leave Next Hand";
                   
                    int sitoutsize = (int)this.mActivity.Resources.GetDimensionPixelSize(Resource.Dimension.txt_nexthandsize);
                }

                this.chknexthand.SetTypeface(calibari, global::Android.Graphics.TypefaceStyle.Normal);
                if (GameFragmentViewModel.Seats != null)
                {
                    
                    // Seat info is redrawn only when the seat list exists.
                    GameFragmentViewModel.DisplaySeatInfo.Execute();
                }

                // The turn timer is restored only for a known player with turn time left and
                // outside the meld phase. The meld phase gets its own timer further down.
                if (GameFragmentViewModel.UserTurn != null && GameFragmentViewModel.UserTurn.PlayerId > 0 && GameFragmentViewModel.TurnTime > 0 && GameFragmentViewModel.GameState!="MELD")
                {
                    ShowTurnTimerProgress("USERTURN");
                }

                if (GameFragmentViewModel.JokerCard != null)
                {
                    // The joker card is shown only when one is stored.
                    GameFragmentViewModel.ShowJokerCard.Execute();
                }
                if (GameFragmentViewModel.ShowDiscardCard != null)
                {
                    GameFragmentViewModel.ShowDisCardCard.Execute();
                }

                // The rest of the player-specific state applies only when this user holds a seat.
                // On the user's own turn, a picked card means discarding, the MELD state means
                // melding, and anything else means picking. When it is not the user's turn, the
                // code splits into MELD and all other states.
                if (GameFragmentViewModel.IsMeTakeSeat)
                {
                    if (GameFragmentViewModel.IsMyTurn)
                    {
                        if (GameFragmentViewModel.IsCardPicked)
                        {
                            ShowGameStatus("DISCARD CARD");
                            // While discarding, the exit button stays enabled and shows its active
                            // look.
                            LLbtnExit.SetBackgroundResource(Resource.Drawable.roundedgreylayout);
                            imgexiticon.SetBackgroundResource(Resource.Drawable.rummy_exitroom_active);

                            lblexitroom.SetTextColor(global::Android.Graphics.Color.ParseColor("#000000"));
                            LLbtnExit.Enabled = true;
                        }
                        else if (GameFragmentViewModel.GameState == "MELD")
                        {
                            ShowGameStatus("MELDING CARDS");
                            // During the meld phase on the player's own turn, the exit button is
                            // greyed and disabled, the warning text is hidden, the meld
                            // instructions are shown and the send-cards button is offered.
                            LLbtnExit.SetBackgroundResource(Resource.Drawable.roundedgreylayoutdisbale);
                            imgexiticon.SetBackgroundResource(Resource.Drawable.icon_grey);

                            lblexitroom.SetTextColor(global::Android.Graphics.Color.ParseColor("#70624b"));
                            LLbtnExit.Enabled = false;
                            if (txt_warningmsg != null)
                            {
                                txt_warningmsg.Visibility = ViewStates.Invisible;
                            }
                            TextView lblmsg = view.FindViewById<TextView>(Resource.Id.lblmeldmessage);
                            lblmsg.Text = "Arrange your cards into groups and click on send cards button.";

                            lblmsg.Visibility = ViewStates.Visible;

                            ShowUserActionButton("SEND CARDS");
                        }
                        else
                        {
                            ShowGameStatus("PICK CARD");
                            // DROP is offered only to a player who is not sitting out.
                            if (!GameFragmentViewModel.IsSitOut)
                                ShowUserActionButton("DROP");
                            LLbtnExit.Enabled = true;
                            // Removing both handlers before adding them keeps exactly one
                            // subscription each, even when ShowGameState runs many times on the
                            // same views. Without this, each call would add another handler and a
                            // single tap would act several times.
                            imgdeckCard.Click -= ImgdeckCard_Click;
                            txttopcard.Click -= Txttopcard_Click;
                            imgdeckCard.Click += ImgdeckCard_Click;
                            txttopcard.Click += Txttopcard_Click;
                            
                        }
                    }
                    else if (GameFragmentViewModel.GameState == "MELD")
                    {
                        // While another player's meld phase runs, the exit button is locked only
                        // if this player has hand cards. Otherwise the button's state is left as
                        // it was.
                        if (GameFragmentViewModel.IsPlayerGotHandCards)
                        {
                            LLbtnExit.SetBackgroundResource(Resource.Drawable.roundedgreylayoutdisbale);
                            imgexiticon.SetBackgroundResource(Resource.Drawable.icon_grey);

                            lblexitroom.SetTextColor(global::Android.Graphics.Color.ParseColor("#70624b"));
                            LLbtnExit.Enabled = false;
                        }
                        ShowGameStatus("MELDING CARDS");
                        HideUserActionButton();
                    }
                    else
                    {
                        // Off turn and outside the meld phase, the status banner is hidden and the
                        // exit button is active.
                        LLbtnExit.SetBackgroundResource(Resource.Drawable.roundedgreylayout);
                        imgexiticon.SetBackgroundResource(Resource.Drawable.rummy_exitroom_active);

                        lblexitroom.SetTextColor(global::Android.Graphics.Color.ParseColor("#000000"));
                        HideGameStatus();
                        
                       
                        LLbtnExit.Enabled = true;
                    }
                    if (GameFragmentViewModel.MeldEntity != null)
                    {
                        Console.WriteLine("Show game state romname "+ roomName+ " GameFragmentViewModel.GameState "+ GameFragmentViewModel.GameState +" my turn time "+ GameFragmentViewModel.TurnTime+" GameFragmentViewModel.MeldEntity.TurnTime "+ GameFragmentViewModel.MeldEntity.TurnTime);
                    }
                    

                    // Hand groups and the discard or group buttons are rebuilt after the status is
                    // set, for every seated player whatever the turn.
                    CreateHandCardGroup();
                    ClearDiscardOrGroupButton(true);

                    // A rebuy still in progress is replayed through the same handler that takes a
                    // live RebuyChipInfoResponse, using the stored rebuyAddOnEntity.
                    if (GameFragmentViewModel.IsRebuyRunning)
                    {
                        OnRebuyChipInfoResponse(new RebuyChipInfoResponse(this, GameFragmentViewModel.rebuyAddOnEntity, roomName));
                    }
                }

                // The meld timer needs time left in both MeldEntity and the view model and runs
                // only in the MELD state. It is the counterpart to the turn-timer check above.
                if (GameFragmentViewModel.MeldEntity != null && GameFragmentViewModel.MeldEntity.TurnTime > 0 && GameFragmentViewModel.TurnTime > 0 && GameFragmentViewModel.GameState == "MELD")
                {
                    ShowTurnTimerProgress("MELD");
                }

                // The declare countdown is restored when a declaring player is known and
                // DeclareTime is positive.
                if (GameFragmentViewModel.DeclareInit != null && GameFragmentViewModel.DeclareInit.PlayerId > 0 && GameFragmentViewModel.DeclareTime > 0)
                {
                    ShowDeclareInitTimer();
                }

                // The meld and start countdowns depend only on their own stored times, whether or
                // not this user is seated.
                if (GameFragmentViewModel.MeldTime > 0)
                {
                    ShowMeldTimer();
                }

                if (GameFragmentViewModel.StartTime > 0)
                {
                    ShowStartTimer();
                }
                // Hands-based tourneys show the level and a hand counter in the form
                // current/total, for example 3/10.
                if(GameFragmentViewModel.GameType.Trim().ToUpper()=="TOURNEY" && !string.IsNullOrEmpty(GameFragmentViewModel.TourneyFormat) && GameFragmentViewModel.TourneyFormat=="HANDS_BASED")
                {
                    (view.FindViewById<LinearLayout>(Resource.Id.lltourneylevelmsg)).Visibility = ViewStates.Visible;
                    (view.FindViewById<TextView>(Resource.Id.lbltourneylevel)).SetTypeface(oswald,global::Android.Graphics.TypefaceStyle.Bold);
                    (view.FindViewById<TextView>(Resource.Id.lblnumberofhands)).SetTypeface(oswald, global::Android.Graphics.TypefaceStyle.Bold);
                    (view.FindViewById<TextView>(Resource.Id.lbltourneylevel)).Text = GameFragmentViewModel.TourneyLevel;
                    (view.FindViewById<TextView>(Resource.Id.lblnumberofhands)).Text = GameFragmentViewModel.CurrentHand+"/"+GameFragmentViewModel.TotalHands;
                    (view.FindViewById<TextView>(Resource.Id.lbltourneynumber)).SetTypeface(oswald, global::Android.Graphics.TypefaceStyle.Bold);
                    (view.FindViewById<TextView>(Resource.Id.lblnumberOfhandstxt)).SetTypeface(oswald, global::Android.Graphics.TypefaceStyle.Bold);

                }
                // A dropped player never sees the auto-drop box. Otherwise its drawable follows
                // IsAutoDropChecked.
                if (GameFragmentViewModel.IsMeDropped)
                {
                    this.chkautodrop.Visibility = ViewStates.Invisible;
                }
                else if (GameFragmentViewModel.IsAutoDropChecked)
                {
                    this.chkautodrop.SetButtonDrawable(Resource.Drawable.check_icon1);
                }
                else
                {
                    this.chkautodrop.SetButtonDrawable(Resource.Drawable.check_icon);
                }
                // The rematch button appears only once SplitPopUpTime is zero or below. Each
                // pop-up flag after this one is checked on its own, so one call can reopen several
                // pop-ups.
                if (GameFragmentViewModel.IsRematchButtonAvailable && GameFragmentViewModel.SplitPopUpTime <= 0)
                {
                    this.rematchButton.Visibility = ViewStates.Visible;
                }
                 if (GameFragmentViewModel.IsRematchPopUpVisible)
                {
                    ShowConcedeSplitPopUp();
                }
                 if(GameFragmentViewModel.IsConcedeTimerRunning)
                {
                    ShowConcedeOptionPopUp();
                }
                if (GameFragmentViewModel.IsSplitTimerRunning)
                {
                    ShowSplitOptionPopUp();
                }
                 if(GameFragmentViewModel.IsSplitPopUpVisible)
                {
                    ShowSplitMessagePopup();
                }
                // A positive remaining concede time restarts the concede countdown from that
                // value.
                if (GameFragmentViewModel.ConcedePopUpVisibleTimer >0)
                {
                    ShowConcedeTimer(true, GameFragmentViewModel.ConcedePopUpVisibleTimer);
                }
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "GameFragment ShowGameState ");
            }
        }

        /// <summary>
        /// Handles a sit-out message. The work runs on the UI thread because it changes views, and
        /// messages for another room are ignored. Seat views are found by name: with SitoutSeatId
        /// 2, the money view is "txtplayermoney2" and the status view is "txt_playerstatus2",
        /// looked up in the app's package. A seat id of 0 or less skips the seat views but still
        /// reaches the SitoutTimer check.
        /// </summary>
        public void OnSittingOut(OnSittingOut obj)
        {
            this.mActivity.RunOnUiThread(() =>
            {
                if (obj == null)
                    return;

                if (obj.RoomName == roomName)
                {
                    App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "OnSittingOut" + roomName+" sittout playerid "+ obj.sitout.PlayerId);
                    if (obj.sitout.SitoutSeatId > 0)
                    {
                        int playermoneyId = this.mActivity.Resources.GetIdentifier("txtplayermoney" + obj.sitout.SitoutSeatId, "id", this.mActivity.PackageName);

                        TextView lblplayermoney = view.FindViewById<TextView>(playermoneyId);

                        int statusone = this.mActivity.Resources.GetIdentifier("txt_playerstatus" + obj.sitout.SitoutSeatId, "id", this.mActivity.PackageName);

                        TextView txtstatusone = this.view.FindViewById<TextView>(statusone);
                        // The status text is hidden first, so each message starts from a blank
                        // status and only the branches below make it visible again.
                        txtstatusone.Visibility = ViewStates.Invisible;
                        txtstatusone.SetTypeface(calibari, global::Android.Graphics.TypefaceStyle.Normal);
                        if (obj.sitout.IsSitout)
                        {
                            // Another player who sits out is marked "SitOut". This user's own seat
                            // instead shows its chip count, with a dropped marker if the user is
                            // in DroppedUsers.
                            if (obj.sitout.PlayerId != GameFragmentViewModel.MyPlayerId)
                            {
                                txtstatusone.Visibility = ViewStates.Visible;
                                txtstatusone.Text = "SitOut";
                            }
                            else
                            {
                                lblplayermoney.Text = obj.sitout.SeatChips.ToString();
                                if (GameFragmentViewModel.DroppedUsers != null && GameFragmentViewModel.DroppedUsers.ContainsKey(obj.sitout.PlayerId))
                                {
                                    txtstatusone.Visibility = ViewStates.Visible;
                                    txtstatusone.Text = "Droppped";
                                }
                            }
                        }
                        else
                        {
                            // A player returning from sit-out gets the seat's chip count shown and
                            // keeps the dropped marker if listed in DroppedUsers.
                            lblplayermoney.Text = obj.sitout.SeatChips.ToString();
                            if (GameFragmentViewModel.DroppedUsers != null && GameFragmentViewModel.DroppedUsers.ContainsKey(obj.sitout.PlayerId))
                            {
                                txtstatusone.Visibility = ViewStates.Visible;
                                txtstatusone.Text = "Droppped";
                            }
                        }
                    }
                    // When this user's sit-out has ended, the sit-out countdown is disposed and
                    // its field cleared.
                    if (obj.sitout.IsMesitOut && !obj.sitout.IsSitout && SitoutTimer != null)
                    {
                        SitoutTimer.Dispose();
                        SitoutTimer = null;
                    }
                }

            });
        }
        /// <summary>
        /// Toggles the side menu overlay. Opening clears the holder, sets IsSideMenuOpen and
        /// inflates the side-menu layout on the discarded-cards tab. It then wires the close button
        /// and three tab buttons, dims the background and slides the menu in. Pressing the same
        /// button again clears and hides the holder and makes its background transparent.
        /// </summary>
        private void BtnLeftmenu_Click(object sender, EventArgs e)
        {
            try
            {
                App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "BtnLeftMenuClick" + roomName);
                if (this.rlFullPopUpHolder.Visibility != ViewStates.Visible)
                {
                    // Clearing first keeps only one menu inside the holder.
                    this.rlFullPopUpHolder.RemoveAllViews();
                    this.rlFullPopUpHolder.Visibility = ViewStates.Visible;
                    GameFragmentViewModel.IsSideMenuOpen = true;
                    View vw = mActivity.LayoutInflater.Inflate(Resource.Layout.sidemenu, null);

                    if (vw != null)
                    {
                        // currentsidemenutab records the open tab, so tab handlers such as
                        // Btnshowpoints_Click can ignore taps on the tab already shown.
                        currentsidemenutab = "DISCARD_TAB";
                        gvdiscardedcards = vw.FindViewById<GridView>(Resource.Id.gvdiscardedcards);
                        BindDiscardedCards(gvdiscardedcards);
                        LinearLayout.LayoutParams layoutparams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                       
                        vw.LayoutParameters = layoutparams;
                        Button btnclose = vw.FindViewById<Button>(Resource.Id.btnclosepopup);
                        // Each handler is a lambda that captures vw, so tab handlers work on this
                        // inflated menu. A new menu with new handlers is created every time the
                        // menu opens.
                        btnclose.Click += (object o, EventArgs ev) => { Btnclosesidemenu_Click(o, ev, vw); };

                        Button btndiscardedcard = vw.FindViewById<Button>(Resource.Id.btndiscardedcards);
                     
                        btndiscardedcard.SetTypeface(calibari, TypefaceStyle.Bold);
                        ((TextView)btndiscardedcard).SetTextColor(global::Android.Graphics.Color.White);
                        btndiscardedcard.Click += (object o, EventArgs es) => { Btndiscardedcard_Click(o, es, vw); };

                        Button btnDealerchat = vw.FindViewById<Button>(Resource.Id.btnDealerchat);

                        btnDealerchat.Click += (object o, System.EventArgs es) => { Btndealerchat_Click(o, es, vw); };
                        btnDealerchat.SetTypeface(calibari, TypefaceStyle.Bold);

                        Button btnshowPoints = vw.FindViewById<Button>(Resource.Id.btnshowpoints);
                        btnshowPoints.Click += (object o, System.EventArgs es) => { Btnshowpoints_Click(o, es, vw); };

                        btnshowPoints.SetTypeface(calibari, TypefaceStyle.Bold); 

                        btndiscardedcard.SetAllCaps(true);
                        btnDealerchat.SetAllCaps(true);
                        btnshowPoints.SetAllCaps(true);

                        RelativeLayout.LayoutParams layoutparams1 = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
                        rlFullPopUpHolder.LayoutParameters = layoutparams1;
                        // The colour is ARGB: alpha AA, which is 170 of 255 or about two-thirds
                        // opaque, over black.
                        rlFullPopUpHolder.SetBackgroundColor(global::Android.Graphics.Color.ParseColor("#AA000000"));
                        rlFullPopUpHolder.AddView(vw);
                        global::Android.Views.Animations.Animation slideOut = global::Android.Views.Animations.AnimationUtils.LoadAnimation(this.mActivity, Resource.Animation.ItemSlideUp);
                        vw.StartAnimation(slideOut);
                    }
                }
                else
                {
                    this.rlFullPopUpHolder.RemoveAllViews();
                    this.rlFullPopUpHolder.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
                    this.rlFullPopUpHolder.Visibility = ViewStates.Gone;

                }
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "Gamefragment btnleftmenuclcik");
            }
        }

        /// <summary>
        /// Switches the side menu to the points tab. A tap on the tab already shown returns at
        /// once, which avoids rebinding. Otherwise this button turns white and the other two tabs
        /// black. The dealer chat and discarded-card grid are hidden, the points panel is shown,
        /// and BindShowPoints fills it from vw.
        /// </summary>
        private void Btnshowpoints_Click(object sender, EventArgs e,View vw)
        {
            try
            {
                App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "BtnShowPointsClikc" + roomName);
                if (!string.IsNullOrEmpty(currentsidemenutab) && currentsidemenutab.Equals("SHOWPOINTS_TAB"))
                {
                    return;
                }
                currentsidemenutab = "SHOWPOINTS_TAB";
                ((Button)sender).Click -= (object s, EventArgs es) => { Btnshowpoints_Click(s, es, vw); }; ;
                ((TextView)(sender as Button)).SetTextColor(global::Android.Graphics.Color.White);
                ((TextView)vw.FindViewById<Button>(Resource.Id.btndiscardedcards)).SetTextColor(global::Android.Graphics.Color.Black);
                ((TextView)vw.FindViewById<Button>(Resource.Id.btnDealerchat)).SetTextColor(global::Android.Graphics.Color.Black);
                // scrollViewDealer and llshowpoints are kept in fields, while this grid lookup
                // stays local.
                scrollViewDealer = vw.FindViewById<ScrollView>(Resource.Id.scrollViewDealer);
                scrollViewDealer.Visibility = ViewStates.Gone;
                GridView gvdiscardedcards = vw.FindViewById<GridView>(Resource.Id.gvdiscardedcards);
                gvdiscardedcards.Visibility = ViewStates.Gone;
                llshowpoints = vw.FindViewById<LinearLayout>(Resource.Id.llshowpoints);
                llshowpoints.Visibility = ViewStates.Visible;
                BindShowPoints(vw);
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "GameFragment BtnShowPointsClick");
            }
        }
    }
}
    #pragma warning restore 108
