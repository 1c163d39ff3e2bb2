using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Android.Graphics;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using common;
using MonoRummy;
using MonoRummy.Global;
using MonoRummy.Messenger.Gameplay;
using MvvmCross.Droid.Support.V4;
using rummy;

namespace Velvolor.Android.Views.Fragments
{
    public partial class GameFragment : MvxFragment
    {
        /// <summary>
        /// In points games the box asks to leave the seat once the hand is over; in the other
        /// games it sits the player out. A sit-out asked for after this turn's pick waits for the
        /// next turn (IsCardPickedSitout).
        /// </summary>
        void Chknexthand_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.USERFLOW.ToString(), "Chknexthand_Click " + roomName);
            bool isChecked;
            if (GameFragmentViewModel.GameRoomData.GameType.ToUpper() == "POINTS")
            {
                GameFragmentViewModel.IsNextHandChecked = chknexthand.Checked;
                isChecked = GameFragmentViewModel.IsNextHandChecked;
            }
            else
            {
                isChecked = !GameFragmentViewModel.IsSitOut;
                if (isChecked && GameFragmentViewModel.IsMyTurn && GameFragmentViewModel.IsCardPicked)
                {
                    GameFragmentViewModel.IsCardPickedSitout = true;
                }
                else
                {
                    GameFragmentViewModel.IsSitOut = isChecked;
                    GameFragmentViewModel.IsSitoutExpired = false;
                    GameFragmentViewModel.SendSitout.Execute(null);
                    if (isChecked)
                    {
                        StartSitoutTimer();
                    }
                    else if (SitoutTimer != null)
                    {
                        SitoutTimer.Dispose();
                        SitoutTimer = null;
                    }
                }
            }
            chknexthand.Checked = isChecked;
            chknexthand.SetButtonDrawable(isChecked ? Resource.Drawable.checkboxV : Resource.Drawable.blackuncheck_double);
        }

        void BtnJoinSimilar_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.USERFLOW.ToString(), "BtnJoinSimilar_Click " + roomName);
            GameFragmentViewModel.JoinSimilar();
        }

        /// <summary>
        /// The open-table button of every other table where it is this player's turn blinks, as
        /// the lobby's do; the others stop blinking.
        /// </summary>
        public void BlinkOpenTables()
        {
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "BlinkOpenTables " + roomName);
                if (view == null || GlobalApp.Current.OpenGames == null)
                {
                    return;
                }
                for (int items = 1; items <= GlobalApp.Current.OpenGames.Count; items++)
                {
                    int openRoomBtnId = mActivity.Resources.GetIdentifier("btn_openroom" + items, "id", mActivity.PackageName);
                    var openTableBtn = view.FindViewById<Button>(openRoomBtnId);
                    GameViews game = GlobalApp.Current.OpenGames[items - 1];
                    if (game.RoomName != roomName && game.Model.IsMyTurn)
                    {
                        Animation anim = new AlphaAnimation(0.0f, 1.0f);
                        anim.Interpolator = new DecelerateInterpolator();
                        anim.Duration = 500;
                        anim.RepeatMode = RepeatMode.Reverse;
                        anim.RepeatCount = Animation.Infinite;
                        openTableBtn.StartAnimation(anim);
                    }
                    else
                    {
                        openTableBtn.ClearAnimation();
                    }
                }
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "GameFragment BlinkOpenTables");
            }
        }

        private void Btnclosesidemenu_Click(object sender, EventArgs e, View vw)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "BtnCloseSideMenuClick" + roomName);
            currentsidemenutab = string.Empty;
            GameFragmentViewModel.IsSideMenuOpen = false;
            rlFullPopUpHolder.RemoveAllViews();
            rlFullPopUpHolder.SetBackgroundColor(Color.Transparent);
            rlFullPopUpHolder.Visibility = ViewStates.Gone;
        }

        private void Btndiscardedcard_Click(object sender, EventArgs e, View vw)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "BtnDiscardedCardClick" + roomName);
            if (SelectSideMenuTab("DISCARD_TAB", vw, Resource.Id.btndiscardedcards))
            {
                gvdiscardedcards = vw.FindViewById<GridView>(Resource.Id.gvdiscardedcards);
                gvdiscardedcards.Visibility = ViewStates.Visible;
                BindDiscardedCards(gvdiscardedcards);
            }
        }

        /// <summary>
        /// The dealer's messages of this table, latest last.
        /// </summary>
        private void Btndealerchat_Click(object sender, EventArgs e, View vw)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "BtnDealerChatClick" + roomName);
            if (SelectSideMenuTab("DEALERCHAT_TAB", vw, Resource.Id.btnDealerchat))
            {
                scrollViewDealer = vw.FindViewById<ScrollView>(Resource.Id.scrollViewDealer);
                scrollViewDealer.Visibility = ViewStates.Visible;
                txtdealerchat = (TextView)scrollViewDealer.GetChildAt(0);
                txtdealerchat.SetTypeface(calibari, TypefaceStyle.Normal);
                txtdealerchat.Text = GameFragmentViewModel.DealerChat.ToString();
                scrollViewDealer.FullScroll(FocusSearchDirection.Down);
            }
        }

        /// <summary>
        /// Makes the tab current, its button white and the others black, and hides every panel
        /// for the tab to show its own. False when the tab was current already.
        /// </summary>
        private bool SelectSideMenuTab(string tab, View vw, int buttonId)
        {
            if (tab.Equals(currentsidemenutab))
            {
                return false;
            }
            currentsidemenutab = tab;
            foreach (int id in new[] { Resource.Id.btndiscardedcards, Resource.Id.btnDealerchat, Resource.Id.btnshowpoints })
            {
                vw.FindViewById<Button>(id).SetTextColor(id == buttonId ? Color.White : Color.Black);
            }
            vw.FindViewById<GridView>(Resource.Id.gvdiscardedcards).Visibility = ViewStates.Gone;
            vw.FindViewById<ScrollView>(Resource.Id.scrollViewDealer).Visibility = ViewStates.Gone;
            vw.FindViewById<LinearLayout>(Resource.Id.llshowpoints).Visibility = ViewStates.Gone;
            return true;
        }

        /// <summary>
        /// Shows the cards discarded in this deal, as small card images.
        /// </summary>
        void BindDiscardedCards(GridView gridView)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "BindDiscardedCards " + roomName);
            gridView.Adapter = new DiscardedCardsAdapter(this, GameFragmentViewModel.DiscardedCards.ToList());
        }

        /// <summary>
        /// Fills the points list of the view with a row per player of the last deal's scores. A
        /// view other than the side menu is put in the side menu's points panel.
        /// </summary>
        void BindShowPoints(View pointsView)
        {
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "BindShowPoints " + roomName);
                LinearLayout rows = pointsView.FindViewById<LinearLayout>(Resource.Id.llshowpoints);
                rows.RemoveAllViews();
                rows.Visibility = ViewStates.Visible;
                if (GameFragmentViewModel.ScroeBoard != null)
                {
                    foreach (Points point in GameFragmentViewModel.ScroeBoard)
                    {
                        View row = mActivity.LayoutInflater.Inflate(Resource.Layout.winpopup_playerrow, null);
                        TextView txtPname = row.FindViewById<TextView>(Resource.Id.txt_pname);
                        TextView txtWinLostStatus = row.FindViewById<TextView>(Resource.Id.txt_winloststatus);
                        TextView txtPoints = row.FindViewById<TextView>(Resource.Id.txt_points);
                        TextView txtTotPoints = row.FindViewById<TextView>(Resource.Id.txt_totalpoints);
                        txtPname.Text = point.playerName;
                        txtWinLostStatus.Text = point.result;
                        txtPoints.Text = point.points + string.Empty;
                        txtTotPoints.Text = point.totPoints + string.Empty;
                        row.FindViewById<ImageView>(Resource.Id.img_namelay).Visibility = point.result.ToLower() == "winner" ? ViewStates.Visible : ViewStates.Gone;
                        foreach (TextView text in new[] { txtPname, txtWinLostStatus, txtPoints, txtTotPoints })
                        {
                            text.SetTypeface(calibari, TypefaceStyle.Normal);
                        }
                        rows.AddView(row);
                    }
                }
                if (llshowpoints != null && rows != llshowpoints)
                {
                    llshowpoints.RemoveAllViews();
                    llshowpoints.AddView(pointsView);
                }
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "GameFragment BindShowPoints");
            }
        }

        /// <summary>
        /// The cards the player melded, a small image each and a gap between sets, added under
        /// the player's name in the score row when addToLayout is set.
        /// </summary>
        View GetPointCardView(Points point, LinearLayout layout, bool addToLayout, string result)
        {
            var cards = new LinearLayout(mActivity);
            cards.Orientation = global::Android.Widget.Orientation.Horizontal;
            if (point.MeldedCards != null)
            {
                var setEnds = new HashSet<int>();
                int end = 0;
                foreach (int length in point.setLengths ?? new List<int>())
                {
                    end += length;
                    setEnds.Add(end);
                }
                for (int index = 0; index < point.MeldedCards.Count; index++)
                {
                    Card card = point.MeldedCards[index];
                    var cardImage = new ImageView(mActivity);
                    cardImage.SetImageBitmap(GetBitmap(CardResourceId(card._suit._text + card._face._text)));
                    var cardParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                    if (setEnds.Contains(index + 1))
                    {
                        cardParams.RightMargin = (int)Resources.GetDimension(Resource.Dimension.ten_dp);
                    }
                    cardImage.LayoutParameters = cardParams;
                    cards.AddView(cardImage);
                }
            }
            if (addToLayout)
            {
                layout.AddView(cards);
            }
            return cards;
        }

        /// <summary>
        /// The drawable of a card code such as "h5"; "c0" is the printed joker. 0 when there is
        /// none.
        /// </summary>
        internal int CardResourceId(string cardCode)
        {
            var field = typeof(Resource.Drawable).GetField(cardCode == "c0" ? "peper_joker" : cardCode);
            return field == null ? 0 : (int)field.GetValue(null);
        }

        /// <summary>
        /// Shows a seat's countdown at the seconds left; at 0 or less it is hidden. In time-bank
        /// mode the bank seconds count down and the bars are hidden.
        /// </summary>
        private void ShowSeatTimer(int seatId, int seconds, bool isTimeBank, bool isStart)
        {
            var resources = mActivity.Resources;
            string package = mActivity.PackageName;
            RelativeLayout rltimer = view.FindViewById<RelativeLayout>(resources.GetIdentifier("rltimerseat" + seatId, "id", package));
            TextView txttimebankseconds = view.FindViewById<TextView>(resources.GetIdentifier("txttimebankseconds" + seatId, "id", package));
            TextView txtseconds = view.FindViewById<TextView>(resources.GetIdentifier("txttimerseconds" + seatId, "id", package));
            ProgressBar pbGreen = view.FindViewById<ProgressBar>(resources.GetIdentifier("pbseattimergreen" + seatId, "id", package));
            ProgressBar pbRed = view.FindViewById<ProgressBar>(resources.GetIdentifier("pbseattimerred" + seatId, "id", package));
            if (isStart)
            {
                txtseconds.SetTypeface(oswald, TypefaceStyle.Normal);
                txttimebankseconds.SetTypeface(ubuntu, TypefaceStyle.Normal);
                pbGreen.Max = seconds;
                pbRed.Max = seconds;
            }
            if (seconds <= 0)
            {
                rltimer.Visibility = ViewStates.Invisible;
                txttimebankseconds.Visibility = ViewStates.Invisible;
                pbRed.Progress = 0;
                pbGreen.Progress = 0;
                return;
            }
            rltimer.Visibility = ViewStates.Visible;
            txttimebankseconds.Visibility = ViewStates.Visible;
            if (isTimeBank)
            {
                txttimebankseconds.Text = seconds.ToString();
                txtseconds.Text = "0";
                pbGreen.Visibility = ViewStates.Gone;
                pbRed.Visibility = ViewStates.Gone;
            }
            else
            {
                txtseconds.Text = seconds.ToString();
                pbRed.Progress = seconds;
                pbGreen.Progress = seconds;
                pbRed.Visibility = seconds <= 5 ? ViewStates.Visible : ViewStates.Gone;
                pbGreen.Visibility = seconds <= 5 ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        /// <summary>
        /// Brings back the countdown of the turn ("USERTURN") or of the meld ("MELD") from the
        /// time left in TurnTime, when the table is drawn again. At the end of a turn of this
        /// player the time-out is sent; at the end of the meld the cards are sent.
        /// </summary>
        private void ShowTurnTimerProgress(string timerFor)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "ShowTurnTimerProgress " + timerFor + " " + roomName);
            bool isMeld = timerFor == "MELD";
            int seatId = isMeld ? GameFragmentViewModel.MeldEntity.MeldSeatId : GameFragmentViewModel.UserTurn.UserTurnSeatId;
            bool isTimeBank = isMeld ? GameFragmentViewModel.MeldEntity.IsTimeBank : GameFragmentViewModel.UserTurn.IsTimeBank;
            if (TurnTimer != null)
            {
                TurnTimer.Dispose();
                TurnTimer = null;
            }
            if (seatId <= 0)
            {
                return;
            }
            ShowSeatTimer(seatId, GameFragmentViewModel.TurnTime, isTimeBank, true);
            TurnTimer = new Timer(1000);
            TurnTimer.Enabled = true;
            TurnTimer.Elapsed += delegate
            {
                GameFragmentViewModel.TurnTime--;
                mActivity.RunOnUiThread(() =>
                {
                    try
                    {
                        ShowSeatTimer(seatId, GameFragmentViewModel.TurnTime, isTimeBank, false);
                        if (GameFragmentViewModel.TurnTime > 0)
                        {
                            return;
                        }
                        if (TurnTimer != null)
                        {
                            TurnTimer.Dispose();
                            TurnTimer = null;
                        }
                        if (isMeld)
                        {
                            GameFragmentViewModel.IsMeldTimeOut = true;
                            SendMeldCards(true);
                            HideUserActionButton();
                        }
                        else if (GameFragmentViewModel.UserTurn.IsMyTurn)
                        {
                            GameFragmentViewModel.MyTurnAction = ActionConstants.ACTION_TIMEOUT;
                            GameFragmentViewModel.SendAction(null, "Timer elapsed player id " + GameFragmentViewModel.UserTurn.PlayerId);
                        }
                    }
                    catch (Exception ex)
                    {
                        App.Logger.ReportException(ex, "GameFragment ShowTurnTimerProgress timer elapsed");
                    }
                });
            };
        }

        /// <summary>
        /// Brings back the countdown of the declaring player's seat from DeclareTime.
        /// </summary>
        private void ShowDeclareInitTimer()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "ShowDeclareInitTimer " + roomName);
            int seatId = GameFragmentViewModel.DeclareInit.DeclareSeatId;
            bool isTimeBank = GameFragmentViewModel.DeclareInit.IsTimeBank;
            if (DeclareTimer != null)
            {
                DeclareTimer.Dispose();
                DeclareTimer = null;
            }
            ShowSeatTimer(seatId, GameFragmentViewModel.DeclareTime, isTimeBank, true);
            DeclareTimer = new Timer(1000);
            DeclareTimer.Enabled = true;
            DeclareTimer.Elapsed += delegate
            {
                GameFragmentViewModel.DeclareTime--;
                mActivity.RunOnUiThread(() =>
                {
                    try
                    {
                        ShowSeatTimer(seatId, GameFragmentViewModel.DeclareTime, isTimeBank, false);
                        if (GameFragmentViewModel.DeclareTime <= 0 && DeclareTimer != null)
                        {
                            DeclareTimer.Dispose();
                            DeclareTimer = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        App.Logger.ReportException(ex, "GameFragment ShowDeclareInitTimer timer elapsed");
                    }
                });
            };
        }

        /// <summary>
        /// Brings back the countdown to the start of the game from StartTime.
        /// </summary>
        private void ShowStartTimer()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "ShowStartTimer " + roomName);
            LinearLayout llGameStartContainer = view.FindViewById<LinearLayout>(Resource.Id.llGameStartContainer);
            TextView txtGameStart = view.FindViewById<TextView>(Resource.Id.txtGameStart);
            TextView txtSeconds = view.FindViewById<TextView>(Resource.Id.txtSeconds);
            txtSeconds.SetTypeface(calibari, TypefaceStyle.Normal);
            txtGameStart.SetTypeface(calibari, TypefaceStyle.Normal);
            txtSeconds.Text = GameFragmentViewModel.StartTime + " SEC";
            llGameStartContainer.Visibility = ViewStates.Visible;
            if (Starttimer != null)
            {
                Starttimer.Dispose();
                Starttimer = null;
            }
            Starttimer = new Timer(1000);
            Starttimer.Enabled = true;
            Starttimer.Elapsed += delegate
            {
                mActivity.RunOnUiThread(() =>
                {
                    try
                    {
                        GameFragmentViewModel.StartTime--;
                        if (GameFragmentViewModel.StartTime > 0)
                        {
                            txtSeconds.Text = GameFragmentViewModel.StartTime + " SEC";
                            PlayAudio("GAMESTART");
                        }
                        else
                        {
                            if (Starttimer != null)
                            {
                                Starttimer.Dispose();
                                Starttimer = null;
                            }
                            llGameStartContainer.Visibility = ViewStates.Gone;
                        }
                    }
                    catch (Exception ex)
                    {
                        App.Logger.ReportException(ex, "GameFragment ShowStartTimer timer elapsed");
                    }
                });
            };
        }

        /// <summary>
        /// A sit-out lasts SitoutDuration minutes; when they are up the server is told the sit-out
        /// has expired.
        /// </summary>
        private void StartSitoutTimer()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "StartSitoutTimer " + roomName);
            if (SitoutTimer != null)
            {
                SitoutTimer.Dispose();
            }
            SitoutTimer = new Timer(TimeSpan.FromMinutes(GameFragmentViewModel.SitoutDuration).TotalMilliseconds);
            SitoutTimer.AutoReset = false;
            SitoutTimer.Elapsed += delegate
            {
                mActivity.RunOnUiThread(() =>
                {
                    if (SitoutTimer != null)
                    {
                        SitoutTimer.Dispose();
                        SitoutTimer = null;
                    }
                    if (GameFragmentViewModel.IsSitOut)
                    {
                        GameFragmentViewModel.IsSitoutExpired = true;
                        GameFragmentViewModel.SendSitout.Execute(null);
                    }
                });
            };
            SitoutTimer.Enabled = true;
        }

        /// <summary>
        /// A dealer's message joins the table's dealer chat, and shows at once when the chat tab
        /// is open.
        /// </summary>
        public void OnDealerMessage(OnDealerMessage obj)
        {
            mActivity.RunOnUiThread(() =>
            {
                if (obj == null || obj.roomName != roomName)
                {
                    return;
                }
                App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "OnDealerMessage " + roomName);
                GameFragmentViewModel.DealerChat.AppendLine(obj.msg);
                if ("DEALERCHAT_TAB".Equals(currentsidemenutab) && txtdealerchat != null)
                {
                    txtdealerchat.Text = GameFragmentViewModel.DealerChat.ToString();
                    scrollViewDealer.FullScroll(FocusSearchDirection.Down);
                }
            });
        }

        /// <summary>
        /// After a reconnection the table is drawn again from the game state the server sent.
        /// </summary>
        public void OnRefreshAssets()
        {
            mActivity.RunOnUiThread(() =>
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.GAMEFRAGMENT.ToString(), "OnRefreshAssets " + roomName);
                if (view != null)
                {
                    ShowGameState();
                }
            });
        }
    }

    /// <summary>
    /// The discarded cards of the side menu, a small card image each.
    /// </summary>
    public class DiscardedCardsAdapter : BaseAdapter<Card>
    {
        private readonly GameFragment _fragment;
        private readonly List<Card> _cards;

        public DiscardedCardsAdapter(GameFragment fragment, List<Card> cards)
        {
            _fragment = fragment;
            _cards = cards;
        }

        public override Card this[int position]
        {
            get { return _cards[position]; }
        }

        public override int Count
        {
            get { return _cards.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var cardImage = convertView as ImageView ?? new ImageView(_fragment.mActivity);
            Card card = _cards[position];
            cardImage.SetImageBitmap(_fragment.GetBitmap(_fragment.CardResourceId(card._suit._text + card._face._text)));
            return cardImage;
        }
    }
}
