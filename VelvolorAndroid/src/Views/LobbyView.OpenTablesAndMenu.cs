/*
 * Drives the lobby screen's open-table shortcuts, its reconnection and logout pop-ups, its
 * overflow menu, its header (chips, loyalty badge, username) and its loading overlay. Most
 * decisions read shared state on GlobalApp.Current, such as OpenGames, IsLobbyView, IsFreeRoll,
 * ChipType and the disconnect flags. BlinkOpenTables fills the txtopenroomN views from OpenGames
 * and tags each one with its room name. A tap then reaches txtopenroom_Click, which hides the
 * panel through HideOpenTables and launches GameView. InitGameArea opens GameView the same way
 * with different bundle keys. Handlers that take message objects use RunOnUiThread so their view
 * changes happen on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using Firebase.Analytics;
using MonoRummy;
using MonoRummy.Global;
using MonoRummy.Helpers;
using MonoRummy.Messenger;
using MvvmCross.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Plugins.Messenger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velvolor.Android.Views.Fragments.LobbyFragments;
using Plugin.CurrentActivity;
using Action = System.Action;
using Object = Java.Lang.Object;
using StringBuilder = System.Text.StringBuilder;
using HockeyApp;
using Velvolor.Android.Views.Fragments;
using Velvolor.Android.Views.Fragments.LobbyFragments.MTT;

namespace Velvolor.Android.Views
{
	public partial class LobbyView : MvvmCross.Droid.Support.V7.AppCompat.MvxAppCompatActivity, FragmentManager.IOnBackStackChangedListener, global::Android.Locations.ILocationListener
    {
        /// <summary>
        /// Refreshes the open-table panel and blinks the tables where it is the user's turn. The
        /// entries are only rebuilt while the panel is visible and OpenGames has items; the
        /// active-tables strip is blinked in either case.
        /// </summary>
        public void BlinkOpenTables(BlinkOpenTablesOnUserTurn obj)
        {
            try
            {

                App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "BlinkOpenTables");
                // The panel is looked up on every call rather than cached, so its current
                // visibility decides whether the loop runs at all.
                var rlopentables = FindViewById<RelativeLayout>(Resource.Id.rlopentables);

                // Runs first so the summary strip blinks even when the panel is hidden and the
                // loop below is skipped.
                BlinkActiveTable();
                if (rlopentables.Visibility == ViewStates.Visible && GlobalApp.Current.OpenGames != null && GlobalApp.Current.OpenGames.Count > 0)
                {
                    for (int i = 0; i < GlobalApp.Current.OpenGames.Count; i++)
                    {
                        // Game i maps to the view named txtopenroom(i+1), looked up by resource
                        // name. Game 0 fills txtopenroom1, game 1 fills txtopenroom2, and so on,
                        // so the layout needs one such view per open game.
                        var id = Resources.GetIdentifier("txtopenroom" + (i + 1), "id", PackageName);
                        var openroom = FindViewById<TextView>(id);

                        // The label depends on the game type, compared after trimming and
                        // upper-casing. Points games show their multiplier, tournaments show part
                        // of the room name, and every other type shows a pool or deals name with
                        // its low buy-in.
                        if (GlobalApp.Current.OpenGames[i].Model.GameType.Trim().ToUpper() == "POINTS")
                        {
                            openroom.Text = "Points" + "\n" + GlobalApp.Current.OpenGames[i].Model.GameRoomData.Multiplier.ToString();
                        }
                        else if (GlobalApp.Current.OpenGames[i].Model.GameType.Trim().ToUpper() == "TOURNEY")
                        {
                            // The room name is split on '#' and the second piece is shown. A room
                            // named "abc#42" displays "TOURNEY" and "42" on two lines.
                            string[] val = GlobalApp.Current.OpenGames[i].RoomName.Split('#');
                            openroom.Text = "TOURNEY" + "\n" + val[1].ToString();
                        }
                        else
                        {
                            // A game type that is neither 101, 201, DEALSRUMMY nor BESTOFTHREE
                            // leaves gameName empty, so only the buy-in appears on the second
                            // line.
                            string gameName = string.Empty;
                            if (GlobalApp.Current.OpenGames[i].Model.GameRoomData.GameType.Trim() == "101")
                            {
                                gameName = "POOL 101";
                            }
                            else if (GlobalApp.Current.OpenGames[i].Model.GameRoomData.GameType.Trim() == "201")
                            {
                                gameName = "POOL 201";
                            }
                            else if (GlobalApp.Current.OpenGames[i].Model.GameRoomData.GameType.Trim().ToUpper() == "DEALSRUMMY" || GlobalApp.Current.OpenGames[i].Model.GameRoomData.GameType.Trim().ToUpper() == "BESTOFTHREE")
                            {
                                gameName = "Deals";
                            }

                            openroom.Text = gameName + "\n" + GlobalApp.Current.OpenGames[i].Model.GameRoomData.BuyInLow;
                        }

                        // The tag carries the room name that txtopenroom_Click reads to pick the
                        // table to open.
                        openroom.Tag = GlobalApp.Current.OpenGames[i].RoomName;

                        // Removing the handler before adding it keeps one subscription per view,
                        // even though this method runs again on every refresh.
                        openroom.Click -= txtopenroom_Click;
                        openroom.Click += txtopenroom_Click;

                        openroom.Enabled = true;

                        // Only the user's own turn gets the blinking animation. Every other entry
                        // has its animation cleared, so a table stops blinking once the turn moves
                        // on.
                        if (GlobalApp.Current.OpenGames.Count >= (i + 1)
                            && GlobalApp.Current.OpenGames.ElementAt(i) != null
                            && GlobalApp.Current.OpenGames[i].Model.IsMyTurn)
                        {
                            // Alpha goes from 0 to 1 over 500 ms, then reverses forever, so the
                            // text fades in and out in a one-second cycle until ClearAnimation is
                            // called.
                            Animation anim = new AlphaAnimation(0.0f, 1.0f);
                            anim.Interpolator = new DecelerateInterpolator(); //add this
                            anim.Duration = 500; //You can manage the blinking time with this parameter
                            anim.RepeatMode = RepeatMode.Reverse;
                            anim.RepeatCount = Animation.Infinite;
                            openroom.StartAnimation(anim);
                            anim.AnimationEnd += (a, b) => { openroom.ClearAnimation(); };
                        }
                        else
                        {
                            openroom.ClearAnimation();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from an entry that cannot be formatted, ends the
                // loop early and is only reported; the tables already updated keep their new
                // state.
                App.Logger.ReportException(ex, "LobbyView BlinkOpenTables");
            }
        }

        /// <summary>
        /// Opens the game screen for the tapped table, using the room name stored in the view's tag
        /// by BlinkOpenTables.
        /// </summary>
        private void txtopenroom_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "txtopenroomClick");
            var roomName = (sender as TextView).Tag.ToString();

            // The room must still be in OpenGames when tapped. A table that has closed since the
            // panel was filled does nothing.
            if (GlobalApp.Current.OpenGames != null && GlobalApp.Current.OpenGames.Count > 0 && GlobalApp.Current.OpenGames.Exists(a => a.RoomName == roomName))
            {
                // Leaves the tournament lobby and closes the panel before switching screens, so
                // neither stays active behind the game view.
                _LobbyViewModel.SendLeaveTourneyLobbyRequest.Execute(null);
                HideOpenTables();
                var GameActivity = new Intent(this, typeof(GameView));
                var bundle = new Bundle();
                // GameView reads these keys from the GAME_BUNDLE extra. IS_FROM_NOTIFICATION is
                // false because the launch came from the lobby.
                bundle.PutString("LANDING_GAME_ROOM", roomName);
                bundle.PutBoolean("IS_FROM_NOTIFICATION", false);
                GameActivity.PutExtra("GAME_BUNDLE", bundle);
                StartActivity(GameActivity); 
            }
        }



        /// <summary>
        /// Hides the open-table panel and stops the blinking on txtopenroom1 to txtopenroom3.
        /// INVISIBLE keeps the panel's space in the layout, while GONE would remove it.
        /// </summary>
        private void HideOpenTables()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "HideOpenTables");
            var rlopentables = FindViewById<RelativeLayout>(Resource.Id.rlopentables);
            rlopentables.Visibility = ViewStates.Invisible;

            for (int i = 0; i < 3; i++)
            {
                var id = Resources.GetIdentifier("txtopenroom" + (i + 1), "id", PackageName);
                var openroom = FindViewById<TextView>(id);
                openroom.ClearAnimation();
            }
        }

        /// <summary>
        /// Removes the "Reconnecting" pop-up when the connection comes back, but only while the
        /// lobby is the active screen.
        /// </summary>
        private void HideReconnectionPopup(OnConnectionResume obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "HideReconnectionPopUp");
            if (GlobalApp.Current.IsLobbyView)
            {
                RunOnUiThread(() =>
                {
                    // The holder is checked for null, so a resume message that arrives before the
                    // layout is set up causes no exception.
                    if (ReconnectionHolderTop != null)
                    {
                        ReconnectionHolderTop.RemoveAllViews();
                        ReconnectionHolderTop.Visibility = ViewStates.Gone;
                    }
                });
            }
        }


        /// <summary>
        /// Shows a full-size "Reconnecting..." overlay while the connection is retried, but only
        /// while the lobby is the active screen.
        /// </summary>
        private void ShowReconnectionPopup(OnConnectionRetry obj)
        {
            if (GlobalApp.Current.IsLobbyView)
            {
                RunOnUiThread(() =>
                {
                    App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "ShowReconnectionPopUp");
                    // The loading overlay is hidden first so it does not sit on top of the
                    // reconnect pop-up.
                    OnShowLoader(new LobbyLoaderMessage(this, false, string.Empty));

                    var rlpotParam = new RelativeLayout.LayoutParams(
                        RelativeLayout.LayoutParams.MatchParent,
                        RelativeLayout.LayoutParams.MatchParent);


                    View item = null;
                    item = LayoutInflater.Inflate(Resource.Layout.RetryConnectionLobby, null);
                    item.FindViewById<TextView>(Resource.Id.reconnecting).SetTypeface(calibariRegular, TypefaceStyle.Bold);
                    item.FindViewById<TextView>(Resource.Id.reconnecting).Text = "Reconnecting...";
                    item.LayoutParameters = rlpotParam;
                    // to make sure there are no previously added pop ups
                    ReconnectionHolderTop.RemoveAllViews();
                    ReconnectionHolderTop.AddView(item);
                    ReconnectionHolderTop.Visibility = ViewStates.Visible;

                    // Open-table shortcuts are closed so no table can be opened while the
                    // connection is down.
                    HideOpenTables();

                    // On the Cashier screen, pending requests are cancelled and any full-screen
                    // pop-up is cleared as well. This compare depends on currentFragment holding
                    // exactly "Cashier".
                    if (currentFragment.Equals("Cashier"))
                    {
                        CancelPendingRequests();
                        OnShowLoader(new LobbyLoaderMessage(this, false, ""));
                        FullPopUpHolder.RemoveAllViews();
                    }
                });
            }
        }

        /// <summary>
        /// Asks for confirmation before logging out while game rooms are joined. The pop-up goes
        /// into FullPopUpHolder, replacing whatever pop-up was there.
        /// </summary>
        void ShowLogoutPopup()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "ShowLogoutPopUp");
            var rlpotParam = new RelativeLayout.LayoutParams(
             RelativeLayout.LayoutParams.MatchParent,
             RelativeLayout.LayoutParams.MatchParent);


            View item = null;
            item = LayoutInflater.Inflate(Resource.Layout.Logoutpopup, null);
            var message = item.FindViewById<TextView>(Resource.Id.msg);
            message.Text = "GAME RUNNING";
            message.SetTypeface(calibariRegular, TypefaceStyle.Normal);

            var message2 = item.FindViewById<TextView>(Resource.Id.reconnecting);
            message2.Text = "You have currently joined game rooms, are you sure you want to logout?";
            message2.SetTypeface(calibariRegular, TypefaceStyle.Normal);

            item.LayoutParameters = rlpotParam;

            // to make sure there are no previously added pop ups
            FullPopUpHolder.RemoveAllViews();
            // Sets the flag and asks the framework to rebuild the options menu while the pop-up is
            // open. OnCreateOptionsMenu sets the flag back to false.
            toHideOverflowMenu = true;
            InvalidateOptionsMenu();
            FullPopUpHolder.AddView(item);
            FullPopUpHolder.Visibility = ViewStates.Visible;

            var cancelbut = item.FindViewById<Button>(Resource.Id.cancel);

            // Cancel only removes the pop-up; the menu flag set above is not changed here.
            cancelbut.Click += (a, b) =>
            {
                FullPopUpHolder.RemoveAllViews();
                FullPopUpHolder.Visibility = ViewStates.Gone;
            };

            var confirmbut = item.FindViewById<Button>(Resource.Id.confirm);
            // Confirm cancels outstanding requests before the logout command, so no earlier
            // request is left pending across the logout.
            confirmbut.Click += (a, b) =>
            {
                CancelPendingRequests();
                _LobbyViewModel.LogoutCommand.Execute(null);
            };

            cancelbut.SetTypeface(calibariRegular, TypefaceStyle.Normal);
            confirmbut.SetTypeface(calibariRegular, TypefaceStyle.Normal);

        }


        /// <summary>
        /// Keeps the existing SystemUiVisibility bits and ORs six more flags onto them, then writes
        /// the result back to the decor view. Other methods call it again because these bits can be
        /// dropped, for example after the keyboard is used.
        /// </summary>
        private void ImmersiveMode()
        {
            View decorView = Window.DecorView;

            int uiOptions = (int)decorView.SystemUiVisibility;

            uiOptions = uiOptions | 4
             | 4096
              | 512
               | 2
           | 256
                | 1024;

            decorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
        }
        /// <summary>
        /// Fills the menu by position, so the order of lobby_view_menu must be Account, Cashier, My
        /// Profile, Settings, Promotions, Contact Us, Logout. A resource with fewer than seven
        /// items would make GetItem throw.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            
            App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "OnCreateOptionMenu");
            this.MenuInflater.Inflate(Resource.Menu.lobby_view_menu, menu);
            var i = 0;

            IMenuItem Account = menu.GetItem(i++);
            var Account_font = new SpannableString("Account");
            // Every title gets two spans over its whole length: centred alignment, and the app's
            // regular typeface through CustomTypefaceSpan.
            Account_font.SetSpan(new global::Android.Text.Style.AlignmentSpanStandard(global::Android.Text.Layout.Alignment.AlignCenter), 0, Account_font.Length(), SpanTypes.Composing);
            Account_font.SetSpan(new CustomTypefaceSpan("", calibariRegular), 0, Account_font.Length(), SpanTypes.InclusiveInclusive);
            Account.SetTitle(Account_font);


            IMenuItem Cashier = menu.GetItem(i++);
            // In free-roll mode Cashier is hidden, and Promotions is hidden the same way further
            // down; in any other mode both are shown.
            if (!MonoRummy.Global.GlobalApp.Current.IsFreeRoll)
            {
                Cashier.SetVisible(true);
            }
            else
            {
                Cashier.SetVisible(false);
            }
            var Cashier_font = new SpannableString("Cashier");
            Cashier_font.SetSpan(new global::Android.Text.Style.AlignmentSpanStandard(global::Android.Text.Layout.Alignment.AlignCenter), 0, Cashier_font.Length(), SpanTypes.Composing);
            Cashier_font.SetSpan(new CustomTypefaceSpan("", calibariRegular), 0, Cashier_font.Length(), SpanTypes.InclusiveInclusive);
            Cashier.SetTitle(Cashier_font);




            // The third item gets the title "My Profile".
            IMenuItem Cashierv1 = menu.GetItem(i++);
            var Cashierv1_font = new SpannableString("My Profile");
            Cashierv1_font.SetSpan(new global::Android.Text.Style.AlignmentSpanStandard(global::Android.Text.Layout.Alignment.AlignCenter), 0, Cashierv1_font.Length(), SpanTypes.Composing);
            Cashierv1_font.SetSpan(new CustomTypefaceSpan("", calibariRegular), 0, Cashierv1_font.Length(), SpanTypes.InclusiveInclusive);
            Cashierv1.SetTitle(Cashierv1_font);



            IMenuItem settings = menu.GetItem(i++);
            var settings_font = new SpannableString("Settings");
            settings_font.SetSpan(new global::Android.Text.Style.AlignmentSpanStandard(global::Android.Text.Layout.Alignment.AlignCenter), 0, settings_font.Length(), SpanTypes.Composing);
            settings_font.SetSpan(new CustomTypefaceSpan("", calibariRegular), 0, settings_font.Length(), SpanTypes.InclusiveInclusive);
            settings.SetTitle(settings_font);



            IMenuItem promotions = menu.GetItem(i++);
            var promotions_font = new SpannableString("Promotions");
            promotions_font.SetSpan(new global::Android.Text.Style.AlignmentSpanStandard(global::Android.Text.Layout.Alignment.AlignCenter), 0, promotions_font.Length(), SpanTypes.Composing);
            promotions_font.SetSpan(new CustomTypefaceSpan("", calibariRegular), 0, promotions_font.Length(), SpanTypes.InclusiveInclusive);
            promotions.SetTitle(promotions_font);
            if (!MonoRummy.Global.GlobalApp.Current.IsFreeRoll)
            {
                promotions.SetVisible(true);
            }
            else
            {
                promotions.SetVisible(false);
            }

            IMenuItem contactus = menu.GetItem(i++);
            var contactus_font = new SpannableString("Contact Us");
            contactus_font.SetSpan(new global::Android.Text.Style.AlignmentSpanStandard(global::Android.Text.Layout.Alignment.AlignCenter), 0, contactus_font.Length(), SpanTypes.Composing);
            contactus_font.SetSpan(new CustomTypefaceSpan("", calibariRegular), 0, contactus_font.Length(), SpanTypes.InclusiveInclusive);
            contactus.SetTitle(contactus_font);

            IMenuItem logout = menu.GetItem(i++);
            var logout_font = new SpannableString("Logout");
            logout_font.SetSpan(new global::Android.Text.Style.AlignmentSpanStandard(global::Android.Text.Layout.Alignment.AlignCenter), 0, logout_font.Length(), SpanTypes.Composing);
            logout_font.SetSpan(new CustomTypefaceSpan("", calibariRegular), 0, logout_font.Length(), SpanTypes.InclusiveInclusive);
            logout.SetTitle(logout_font);

            // Clears the flag that ShowLogoutPopup set before it invalidated the menu.
            toHideOverflowMenu = false;
            return base.OnCreateOptionsMenu(menu);
        }

        /// <summary>
        /// Shows or hides every item in the given menu, looping over Size() so it works for any
        /// item count.
        /// </summary>
        void HideMenuItems(IMenu menu, bool visibility)
        {
            for (int i = 0; i < menu.Size(); i++)
            {
                menu.GetItem(i).SetVisible(visibility);
            }
        }

        /// <summary>
        /// Prepares the lobby each time it is started. It marks the lobby as the current screen,
        /// fills the header from the account entity, shows any pending disconnection message, and
        /// may move to the MTT tournament view.
        /// </summary>
        void OnstartBinding()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "OnStartBinding");
            MonoRummy.Helpers.Utility.GetServerTime();

            // Other handlers check IsLobbyView, for example the reconnection pop-ups, so it is set
            // before anything else can react.
            GlobalApp.Current.IsLobbyView = true;
            ImmersiveMode();

            System.Console.WriteLine("lobbyview on start working");
            var username = FindViewById<TextView>(Resource.Id.userName);

       
            if (_LobbyViewModel.accountEntity != null)
            {
                TextView ChipType = FindViewById<TextView>(Resource.Id.tvchips);
                TextView ChipValue = FindViewById<TextView>(Resource.Id.tvchipsvalue);
                var imgLoyalty = FindViewById<ImageView>(Resource.Id.imgLoyalty);


                // The loyalty level is compared after trimming and upper-casing, so "gold " still
                // selects the gold icon. An empty or unknown level falls back to the bronze icon.
                if (!string.IsNullOrEmpty(_LobbyViewModel.accountEntity.LoyaltyLevel))
                {
                    if (_LobbyViewModel.accountEntity.LoyaltyLevel.Trim().ToUpper() == "BRONZE")
                    {
                        imgLoyalty.SetImageResource(Resource.Drawable.IconBronzeLevel);
                    }
                    else if (_LobbyViewModel.accountEntity.LoyaltyLevel.Trim().ToUpper() == "SILVER")
                    {
                        imgLoyalty.SetImageResource(Resource.Drawable.IconSilverLevel);
                    }
                    else if (_LobbyViewModel.accountEntity.LoyaltyLevel.Trim().ToUpper() == "GOLD")
                    {
                        imgLoyalty.SetImageResource(Resource.Drawable.IconGoldLevel);
                    }
                    else if (_LobbyViewModel.accountEntity.LoyaltyLevel.Trim().ToUpper() == "PLATINUM")
                    {
                        imgLoyalty.SetImageResource(Resource.Drawable.IconPlatinumLevel);
                    }
                    else if (_LobbyViewModel.accountEntity.LoyaltyLevel.Trim().ToUpper() == "DIAMOND")
                    {
                        imgLoyalty.SetImageResource(Resource.Drawable.IconDiamondLevels);
                    }
                    else if (_LobbyViewModel.accountEntity.LoyaltyLevel.Trim().ToUpper() == "ROYALE")
                    {
                        imgLoyalty.SetImageResource(Resource.Drawable.IconRoyaltyLevel);
                    }
                    else
                    {
                        imgLoyalty.SetImageResource(Resource.Drawable.IconBronzeLevel);
                    }
                }
                else
                {
                    imgLoyalty.SetImageResource(Resource.Drawable.IconBronzeLevel);
                }




                // Free-roll mode, or a chip type of "PRACTICE", shows the practice balance from
                // DummyChips; every other chip type shows RealChips.
                if (GlobalApp.Current.IsFreeRoll)
                {
                    ChipType.Text = "PRACTICE CHIPS";
                    ChipValue.Text = _LobbyViewModel.accountEntity.DummyChips.ToString();
                }
                else if (GlobalApp.Current.ChipType == "PRACTICE")
                {
                    ChipType.Text = "PRACTICE CHIPS";
                    ChipValue.Text = _LobbyViewModel.accountEntity.DummyChips.ToString();
                }
                else
                {
                    ChipType.Text = "REAL CHIPS";
                    ChipValue.Text = _LobbyViewModel.accountEntity.RealChips.ToString();
                }
            }

            username.Text = GlobalApp.Current.Username;
            var l1 = FindViewById<LinearLayout>(Resource.Id.ll1);

            if (l1 != null)
            {
                var param = (LinearLayout.LayoutParams)l1.LayoutParameters;

               
                // The margin is a dimension in pixels divided by the screen density, and the
                // result is used as a pixel margin. A 20dp dimension on a 3.0 density screen gives
                // 60 px, divided by 3, which is a 20 px margin.
                if (GlobalApp.Current.Username.Length > 10)
                {
                    int leftmargin = (int)(Resources.GetDimension(Resource.Dimension.space_20dp) / Resources.DisplayMetrics.Density);
                    param.LeftMargin = leftmargin;
                }
                else
                {
                    int leftmargin = 0;

                    // Names of ten characters or fewer use a 15dp-based margin on devices reported
                    // as MI tablets and a 6dp-based margin everywhere else.
                    if (AppManager.DeviceInfo == "MI" && AppManager.DeviceType == "TABLET")
                    {
                        leftmargin = (int)(Resources.GetDimension(Resource.Dimension.space_15dp) / Resources.DisplayMetrics.Density);
                    }
                    else
                    {
                        leftmargin = (int)(Resources.GetDimension(Resource.Dimension.space_6dp) / Resources.DisplayMetrics.Density);
                    }
                    param.LeftMargin = leftmargin;
                }
            }

            App.Logger.WriteToFile("lobbyview onstart IsUserDisconnectFromGame", "flag" + GlobalApp.Current.IsUserDisconnectFromGame.ToString());

            // Each disconnect flag is reset right after its message is shown, so the message
            // appears once. If both flags are set, the message is shown twice.
            if (GlobalApp.Current.IsUserDisconnectFromGame)
            {
                App.Logger.WriteToFile(" lobbyview onstart IsUserDisconnectFromGame", "flag" + GlobalApp.Current.IsUserDisconnectFromGame.ToString() + " entered");
                ShowUserDisconnectionMessage(new ShowDisconnectionMessage(this));
                //after showing the above message the flag should be turned off here
                GlobalApp.Current.IsUserDisconnectFromGame = false;
            }

            if (GlobalApp.Current.IsUserDisconnectComes)
            {
                App.Logger.WriteToFile("lobbyview onstart IsUserDisconnectComes", "flag" + GlobalApp.Current.IsUserDisconnectComes.ToString() + " entered");
                ShowUserDisconnectionMessage(new ShowDisconnectionMessage(this));
                //after showing the above message the flag should be turned off here
                GlobalApp.Current.IsUserDisconnectComes = false;
            }

            // Calls ProcessMTT when the chip type is TOURNEY and the presenter's current fragment
            // is something other than the MTT lobby fragment.
            if (presenter != null && presenter.GetCurrentFragment() != null && !string.IsNullOrEmpty(presenter.GetCurrentFragment().GetType().Name)
                     && (!presenter.GetCurrentFragment().GetType().Name.Equals(typeof(MttLobbyFragmentView).Name)) && GlobalApp.Current.ChipType == "TOURNEY")
            {
                ProcessMTT();
            }

        }
        /// <summary>
        /// Blinks the active-tables strip while any open game is waiting on the user's turn, and
        /// stops it otherwise. RunOnUiThread runs the work right away when already on the UI thread
        /// and queues it otherwise.
        /// </summary>
        void BlinkActiveTable()
        {
            RunOnUiThread(() =>
            {
                try
                {

                    App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "BlinkOpenTables");
                    // Any() is checked on every refresh. The blinking stops as soon as no open
                    // game has IsMyTurn set.
                    if (GlobalApp.Current.OpenGames != null && GlobalApp.Current.OpenGames.Count > 0 && GlobalApp.Current.OpenGames.Any(a => a.Model.IsMyTurn))
                    {
                        Animation anim = new AlphaAnimation(0.0f, 1.0f);
                        anim.Interpolator = new DecelerateInterpolator(); //add this
                        anim.Duration = 500; //You can manage the blinking time with this parameter
                        anim.RepeatMode = RepeatMode.Reverse;
                        anim.RepeatCount = Animation.Infinite;
                        llactivetables.StartAnimation(anim);
                        anim.AnimationEnd += (a, b) => { llactivetables.ClearAnimation(); };
                    }
                    else
                    {
                        llactivetables.ClearAnimation();
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.ReportException(ex, "LobbyView BlinkopenTables");
                }
            });
        }

        /// <summary>
        /// Hides the soft keyboard and then applies immersive mode again.
        /// </summary>
        public void CloseKeyBoard()
        {
            InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
            View view = this.CurrentFocus;
            // With no focused view, a new View is created so the call still has a view to take a
            // window token from.
            if (view == null)
            {
                view = new View(this);
            }
            imm.HideSoftInputFromWindow(view.WindowToken, 0);
            ImmersiveMode();
        }

        /// <summary>
        /// Opens the change-password fragment when the message asks for it to be visible. A null
        /// message or a hidden request does nothing.
        /// </summary>
        public void ShowChangePassword(ShowChangePassword obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj != null)
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "ShowChangePassword");
                if (obj.IsVisible)
                {
                    var pageTitle = FindViewById<TextView>(Resource.Id.tvpagetitle);
                    // currentFragment is compared with literal strings elsewhere in this class, so
                    // this exact value is what identifies the screen.
                    currentFragment = "CHANGEPASSOWRD";
                    pageTitle.Text = "CHANGEPASSOWRD";
                    // The fragment shares the activity's view model, so its commands act on the
                    // same lobby state.
                    var fragment = new ChangePasswordFragmentView() { ViewModel = _LobbyViewModel };
                    presenter.ShowFragment(fragment, true);
                }
            }
        }

        /// <summary>
        /// Runs when MvvmCross attaches the view model. It picks the free-roll or common layout,
        /// tags analytics with the username, rebuilds bindings, and sets the window flags.
        /// </summary>
        protected override void OnViewModelSet()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "OnViewModelSet");
            if (GlobalApp.Current.IsFreeRoll)
            {
                this.SetContentView(Resource.Layout.Lobby_Free);
            }
            else
            {
                this.SetContentView(Resource.Layout.Lobby_Common);
            }
            if (GameApplication.Current.analytics != null)
            {
                GameApplication.Current.analytics.SetUserId(GlobalApp.Current.Username);

                // Obtain the FirebaseAnalytics instance.
                FirebaseAnalytics.GetInstance(this);
            }
            this.Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            // Existing bindings are cleared before SetBindings, so running this again does not
            // leave duplicate bindings on the new layout.
            this.ClearAllBindings();
            SetBindings();

            this.Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            // KeepScreenOn stops the screen from sleeping in the lobby. AdjustResize makes the
            // window shrink when the keyboard opens instead of being covered by it.
            this.Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);
            this.Window.SetSoftInputMode(SoftInput.AdjustResize);
        }
        /// <summary>
        /// Shows the number of open games on the badge, or removes the badge from the layout when
        /// there are none.
        /// </summary>
        void UpdateOpenRoomsCount()
        {
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "UpdateOpenRoomsCount");
                var count = FindViewById<TextView>(Resource.Id.txtotCount);
                if (GlobalApp.Current.OpenGames != null && GlobalApp.Current.OpenGames.Count > 0)
                {
                    count.Text = GlobalApp.Current.OpenGames.Count.ToString();
                    count.Visibility = ViewStates.Visible;
                }
                else
                {
                    count.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "LobbyView Update OpenRoom Count");
            }
        }

        /// <summary>
        /// Switches to the game screen for a newly added room. The work is posted to the UI thread
        /// because it changes views and starts an activity.
        /// </summary>
        public void InitGameArea(AddNewGameRoomFromLobby gameObject)
        {
            RunOnUiThread(() =>
            {
                try
                {
                    Dictionary<string, string> clickParams = new Dictionary<string, string>();
                    clickParams.Add("Room_Name", gameObject.RoomName);
                    clickParams.Add("Is_Lobby", GlobalApp.Current.IsLobbyView.ToString());
                    App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "InitGameArea");
                    // The same order as a table tap: leave the tournament lobby, hide the panel,
                    // then start GameView.
                    _LobbyViewModel.SendLeaveTourneyLobbyRequest.Execute(null);
                    HideOpenTables();
                    var GameActivity = new Intent(this.ApplicationContext, typeof(GameView));
                    var bundle = new Bundle();
                    // This path passes "roomName" and "currentdate" in GAME_BUNDLE, while a tap on
                    // an open table passes LANDING_GAME_ROOM. The keys GameView receives depend on
                    // which path launched it.
                    bundle.PutString("roomName", gameObject.RoomName);
                    bundle.PutString("currentdate", DateTime.Now.ToShortTimeString());
                    GameActivity.PutExtra("GAME_BUNDLE", bundle);
                    // The loader is hidden before the new screen starts, so it is not still
                    // showing when the user comes back to the lobby.
                    FindViewById<LinearLayout>(Resource.Id.loader).Visibility = ViewStates.Gone;
                    this.StartActivity(GameActivity);
                    // The analytics event records the room name and whether the lobby was the
                    // current screen when the room was added.
                    App.Logger.RegisterFirebaseEvent("Lobby_InitGame", clickParams);
                }
                catch (Exception ex)
                {
                    App.Logger.ReportException(ex, "LoobyView InitgameArea");
                }
            });
        }
        /// <summary>
        /// Shows or hides the loading overlay. The message text is set either way, so hiding with
        /// an empty string also clears the old text.
        /// </summary>
        public void OnShowLoader(LobbyLoaderMessage obj)
        {
            RunOnUiThread(() =>
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "OnShowLoader");
                var loader = FindViewById<LinearLayout>(Resource.Id.loader);
                var loadingText = FindViewById<TextView>(Resource.Id.txtLoadingText);
                loadingText.Text = obj.message;
                loadingText.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                if (obj.isVisible)
                {
                    loader.Visibility = ViewStates.Visible;
                }
                else
                {
                    loader.Visibility = ViewStates.Gone;
                }
            });
        }
    }
}
