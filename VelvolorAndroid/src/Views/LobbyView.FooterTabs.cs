/*
 * Drives the lobby screen's footer tab bar and the navigation that hangs off it: real-chip,
 * practice, tournament and active-tables tabs, restoring a default selection, and opening the game
 * screen for a room the server reports as already joined. SetBindings must run first, because it
 * looks up the four footer layouts into the llreal, llfreeroll, lltourney and llactivetables
 * fields that every later method writes to, and it registers the lobby fragment with the
 * presenter. Each tab click checks whether a visible TransactionFragmentView is current; if so,
 * ShowTransactionConfirmBox asks the user to confirm and then runs the matching Process method,
 * otherwise that method runs at once. The Process methods share GlobalApp.Current.ChipType and
 * GameType, SelectedChipType, the currentFragment field and the lobby fragment's controls, and
 * each refreshes the header's name, mode label and chip balance.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Locations;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using Firebase.Iid;
using Java.Util;
using MonoRummy;
using MonoRummy.Global;
using MonoRummy.Messenger;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid;
using MvvmCross.Droid.Views;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;
using Velvolor.Android.Views.Fragments;
using Velvolor.Android.Views.Fragments.LobbyFragments;
using Pushwoosh;
using Pushwoosh.Tags;
using Square.Picasso;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velvolor.Android.Views
{
    /// <summary>
    /// Lobby view.
    /// </summary>
    public partial class LobbyView : MvxAppCompatActivity, global::Android.Locations.ILocationListener, global::Android.App.FragmentManager.IOnBackStackChangedListener
    {
        /// <summary>
        /// Ons the already joined room.
        /// </summary>
        /// <param name="obj">Object.</param>
        public void OnAlreadyJoinedRoom(OnAlreadyJoinedRoom obj)
        {

            // The parameters are filled as the checks pass and logged as one analytics event at
            // the end, so a missing room name still sends the event, just with no parameters.
            Dictionary<string, string> param = new Dictionary<string, string>();

            string name = obj.roomName;

            // Nothing but the final analytics event happens for a null or empty room name: no file
            // log, no lookup and no navigation.
            if (!string.IsNullOrEmpty(name))
            {
                param.Add("Room_Name", name);
                App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnAlreadyJoinedRoom " + name);

                // The game screen is opened only when the reported room is one of the locally
                // known open games, matched by exact RoomName; for example, a room missing from
                // OpenGames adds only Room_Name to the event and stays in the lobby.
                if (GlobalApp.Current.OpenGames != null && GlobalApp.Current.OpenGames.Count > 0 && GlobalApp.Current.OpenGames.Exists(a => a.RoomName == name))
                {

                    param.Add("Is_EXISTS", "True");

                    // Before switching to the game screen, the tournament lobby is left and the
                    // open-tables overlay is hidden so neither stays active behind the new
                    // activity.
                    _LobbyViewModel.SendLeaveTourneyLobbyRequest.Execute(null);

                    HideOpenTables();
                    // GameView reads the room from a nested bundle stored under GAME_BUNDLE, with
                    // IS_FROM_NOTIFICATION false marking that this launch came from the lobby
                    // rather than from a notification.
                    Intent intent = new Intent(this, typeof(Velvolor.Android.Views.GameView));
                    Bundle bundle = new Bundle();
                    bundle.PutString("LANDING_GAME_ROOM", name);
                    bundle.PutBoolean("IS_FROM_NOTIFICATION", false);
                    intent.PutExtra("GAME_BUNDLE", bundle);
                    StartActivity(intent);
                }
            }
            // This runs on every call, including when the name is empty or the room is unknown, so
            // the event count matches the number of notices received.
            App.Logger.RegisterFirebaseEvent("Already_Joined", param);
        }


        /// <summary>
        /// Sets the deafault selected footer.
        /// </summary>
        public void SetDeafaultSelectedFooter()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "SetDefaultSelectedFooter");
            // The game list is reloaded first; the header and footer updates below are skipped
            // entirely when accountEntity is still null.
            _LobbyViewModel.LoadGameList();

            // This method writes to the footer layout fields, so SetBindings must already have
            // run; otherwise those fields are still null.
            if (_LobbyViewModel.accountEntity != null)
            {

                ImageView imgreward = FindViewById<ImageView>(Resource.Id.imgrewardicon);
                // The loyalty level is trimmed and upper-cased before comparison, so " gold "
                // matches GOLD; an empty level or any unlisted value falls back to the bronze
                // icon.
                if (!string.IsNullOrEmpty(_LobbyViewModel.accountEntity.LoyaltyLevel))
                {
                    if (_LobbyViewModel.accountEntity.LoyaltyLevel.Trim().ToUpper() == "BRONZE")
                    {
                        imgreward.SetImageResource(Resource.Drawable.bronze);
                    }
                    else if (_LobbyViewModel.accountEntity.LoyaltyLevel.Trim().ToUpper() == "SILVER")
                    {
                        imgreward.SetImageResource(Resource.Drawable.silver);
                    }
                    else if (_LobbyViewModel.accountEntity.LoyaltyLevel.Trim().ToUpper() == "GOLD")
                    {
                        imgreward.SetImageResource(Resource.Drawable.gold);
                    }

                    else if (_LobbyViewModel.accountEntity.LoyaltyLevel.Trim().ToUpper() == "PLATINUM")
                    {
                        imgreward.SetImageResource(Resource.Drawable.platinum);
                    }


                    else if (_LobbyViewModel.accountEntity.LoyaltyLevel.Trim().ToUpper() == "DIAMOND")
                    {
                        imgreward.SetImageResource(Resource.Drawable.daimond);
                    }

                    else if (_LobbyViewModel.accountEntity.LoyaltyLevel.Trim().ToUpper() == "ROYALE")
                    {
                        imgreward.SetImageResource(Resource.Drawable.royal);
                    }
                    else
                    {
                        imgreward.SetImageResource(Resource.Drawable.bronze);
                    }

                }
                else
                {
                    imgreward.SetImageResource(Resource.Drawable.bronze);
                }

                // Username comes from the global app state, while the chip balance comes from the
                // view model's account; DummyChips is shown for practice and RealChips for real
                // chips.
                TextView txtUserName, txtModeName, txtChipsValue;
                txtUserName = FindViewById<TextView>(Resource.Id.txtUserName);
                txtModeName = FindViewById<TextView>(Resource.Id.txtmodename);
                txtChipsValue = FindViewById<TextView>(Resource.Id.txtchips);
                txtUserName.Text = MonoRummy.Global.GlobalApp.Current.Username;
                // In free-roll mode only the header text changes; the footer highlight and
                // SelectedChipType keep what SetBindings set.
                if (MonoRummy.Global.GlobalApp.Current.IsFreeRoll)
                {
                    txtModeName.Text = "PRACTICE CHIPS";
                    txtChipsValue.Text = _LobbyViewModel.accountEntity.DummyChips.ToString();
                }
                else
                {
                    // Outside free-roll mode, the global ChipType picks which footer tab gets the
                    // status_bar_bg highlight, with background resource 0 clearing the other
                    // three.
                    if (MonoRummy.Global.GlobalApp.Current.ChipType == "PRACTICE")
                    {
                        txtModeName.Text = "PRACTICE CHIPS";
                        txtChipsValue.Text = _LobbyViewModel.accountEntity.DummyChips.ToString();
                        llreal.SetBackgroundResource(0);
                        llfreeroll.SetBackgroundResource(Resource.Drawable.status_bar_bg);
                        lltourney.SetBackgroundResource(0);
                        llactivetables.SetBackgroundResource(0);
                        // The PRACTICE chip type maps to the FREEROLL selection value, the same
                        // pairing SetBindings and ProcessFreeRoll use.
                        SelectedChipType = "FREEROLL";
                    }
                    else if (MonoRummy.Global.GlobalApp.Current.ChipType == "REAL")
                    {
                        txtModeName.Text = "REAL CHIPS";
                        txtChipsValue.Text = _LobbyViewModel.accountEntity.RealChips.ToString();
                        llreal.SetBackgroundResource(Resource.Drawable.status_bar_bg);
                        llfreeroll.SetBackgroundResource(0);
                        lltourney.SetBackgroundResource(0);
                        llactivetables.SetBackgroundResource(0);
                        SelectedChipType = "REAL";
                    }
                    else
                    {
                        // Any chip type other than PRACTICE or REAL, such as an empty one, shows
                        // real chips and highlights the tournament tab, yet sets SelectedChipType
                        // to REAL.
                        txtModeName.Text = "REAL CHIPS";
                        txtChipsValue.Text = _LobbyViewModel.accountEntity.RealChips.ToString();
                        llreal.SetBackgroundResource(0);
                        llfreeroll.SetBackgroundResource(0);
                        lltourney.SetBackgroundResource(Resource.Drawable.status_bar_bg);
                        llactivetables.SetBackgroundResource(0);
                        SelectedChipType = "REAL";
                    }
                }
            }

        }


        /// <summary>
        /// Sets the bindings.
        /// </summary>
        void SetBindings()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "SetBindings");
            // The binding set is created and applied here with no bindings added between, so the
            // footer state below is set by hand rather than through bindings.
            var set = this.CreateBindingSet<LobbyView, LobbyViewModel>();
            // These four footer layouts are stored in fields because every click handler and
            // Process method below changes their backgrounds.
            llfreeroll = (global::Android.Widget.LinearLayout)FindViewById(Resource.Id.llfreeroll);
            llreal = (global::Android.Widget.LinearLayout)FindViewById(Resource.Id.llreal);
            lltourney = (global::Android.Widget.LinearLayout)FindViewById(Resource.Id.lltourney);
            llactivetables = (global::Android.Widget.LinearLayout)FindViewById(Resource.Id.llactivetables);
            // Free-roll mode hides the real-chip tab, the view with id llview1 and the tournament
            // tab, and forces the global chip type to PRACTICE; otherwise real chips are the
            // starting selection.
            if (MonoRummy.Global.GlobalApp.Current.IsFreeRoll)
            {
                llreal.Visibility = ViewStates.Gone;
                FindViewById<View>(Resource.Id.llview1).Visibility = ViewStates.Gone;
                SelectedChipType = "FREEROLL";
                MonoRummy.Global.GlobalApp.Current.ChipType = "PRACTICE";
                llfreeroll.SetBackgroundResource(Resource.Drawable.status_bar_bg);
                llreal.SetBackgroundResource(0);
                lltourney.Visibility = ViewStates.Gone;
            }
            else
            {
                llreal.Visibility = ViewStates.Visible;
                FindViewById<View>(Resource.Id.llview1).Visibility = ViewStates.Visible;
                SelectedChipType = "REAL";
                MonoRummy.Global.GlobalApp.Current.ChipType = "REAL";
                llreal.SetBackgroundResource(Resource.Drawable.status_bar_bg);
                llfreeroll.SetBackgroundResource(0);
            }
            // Whatever the mode, tournaments and active tables start without the highlight.
            lltourney.SetBackgroundResource(0);
            llactivetables.SetBackgroundResource(0);
            // Handlers are attached with +=, so calling SetBindings more than once would attach
            // them again and each click would run its handler once per call.
            llfreeroll.Click += Llfreeroll_Click;
            llreal.Click += Llreal_Click;
            lltourney.Click += Lltourney_Click;
            llactivetables.Click += Llactivetables_Click;
            set.Apply();
            ImageView imgbackbtn = FindViewById<ImageView>(Resource.Id.imgbackbtn);
            imgbackbtn.Click += Imgbackbtn_Click;
            ReconnectionHolderTop = FindViewById<RelativeLayout>(Resource.Id.llreconnection);
            FullPopUpHolder = FindViewById<RelativeLayout>(Resource.Id.RelativePopUpHolder);
            // The resolved presenter is cast to CustomPresenter, so the registered
            // IMvxAndroidViewPresenter must be that type or this cast throws.
            this.presenter = (CustomPresenter)Mvx.Resolve<IMvxAndroidViewPresenter>();
            // The lobby fragment shares this activity's view model, so commands run from either
            // side act on the same LobbyViewModel.
            lobbyFragmentView = new LobbyFragmentView { ViewModel = _LobbyViewModel };
            this.presenter.RegisterFragmentManager(this.SupportFragmentManager, lobbyFragmentView);


            // This only writes the vacant seat user count to the console when that data is already
            // present.
            if (MonoRummy.Global.GlobalApp.Current.vacantUserCount != null)
                System.Console.WriteLine("update user count vacant seats count lobbyview setbinding " + MonoRummy.Global.GlobalApp.Current.vacantUserCount.Users.Count);

            if (lobbyFragmentView != null)
            {
                // A loader message with true is raised before the lobby list is bound, the same
                // message each tab handler raises before its work.
                OnShowLoader(new LobbyLoaderMessage(this, true, string.Empty));
                lobbyFragmentView.BindLobbyList();
            }


        }

        /// <summary>
        /// Llactivetables_s the click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void Llactivetables_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "Llactivetablesclick");

            // The footer handlers decide by the current fragment's type name, so a fragment class
            // renamed from TransactionFragmentView would no longer trigger the confirm box.
            var currentFragnment = presenter.GetCurrentFragment();

            // A visible transaction fragment gets a confirm prompt first, and the cast below
            // relies on the name check having passed.
            if (currentFragnment.GetType().Name.Equals("TransactionFragmentView") && currentFragnment.IsVisible)
            {
                ShowTransactionConfirmBox("OPENTABLES", (Velvolor.Android.Views.Fragments.LobbyFragments.Cashier.TransactionFragmentView)currentFragnment);
            }
            else
            {
                // Unlike the other tabs, no loader message is raised here before the command runs.
                _LobbyViewModel.ShowActiveTables.Execute(null);
            }



        }
        /// <summary>
        /// Lltourney_s the click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void Lltourney_Click(object sender, System.EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "lltourneyclick");
            // The loader message is raised before the transaction check, so the confirm box's
            // cancel button raises a false message to end it when the user stays on the
            // transaction.
            OnShowLoader(new LobbyLoaderMessage(this, true, string.Empty));

            var currentFragnment = presenter.GetCurrentFragment();

            if (currentFragnment.GetType().Name.Equals("TransactionFragmentView") && currentFragnment.IsVisible)
            {
                ShowTransactionConfirmBox("MTT", (Velvolor.Android.Views.Fragments.LobbyFragments.Cashier.TransactionFragmentView)currentFragnment);
            }
            else
            {
                ProcessMTT();
            }
        }

        private void ProcessMTT()
        {
            // Every step is inside one try block, so an exception reports through App.Logger and
            // skips whatever steps remain, leaving the screen partly switched.
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "processmtt");
                // The tournament loader is started on the lobby fragment before the account and
                // joined-list requests are sent.
                if (lobbyFragmentView != null)
                    lobbyFragmentView.ShowMyTournamentLoader();


                HideShowmenuButton(false);
                _LobbyViewModel.SendAccountInfoRequest();
                _LobbyViewModel.SendUserJoinedListRequest.Execute(null);
                // The stored currentFragment value is reset to empty, as in the other Process
                // methods.
                currentFragment = string.Empty;


                // The top controller layout is hidden when it is visible, the same step the real
                // and practice tabs take.
                RelativeLayout lltopcontroller = FindViewById<RelativeLayout>(Resource.Id.relativeController);

                if (lltopcontroller.Visibility == ViewStates.Visible)
                {
                    lltopcontroller.Visibility = ViewStates.Gone;
                }
                // SelectedChipType is empty for tournaments, which distinguishes this tab from the
                // REAL and FREEROLL values.
                SelectedChipType = string.Empty;
                llreal.SetBackgroundResource(0);
                llfreeroll.SetBackgroundResource(0);
                lltourney.SetBackgroundResource(Resource.Drawable.status_bar_bg);
                llactivetables.SetBackgroundResource(0);
                // Among the four footer labels, only txttournament is set to Bold here.
                FindViewById<TextView>(Resource.Id.txtreal).SetTypeface(calibariBold, TypefaceStyle.Normal);
                FindViewById<TextView>(Resource.Id.txtroll).SetTypeface(calibariBold, TypefaceStyle.Normal);
                FindViewById<TextView>(Resource.Id.txttournament).SetTypeface(calibariBold, TypefaceStyle.Bold);
                FindViewById<TextView>(Resource.Id.txttables).SetTypeface(calibariBold, TypefaceStyle.Normal);
                // The lobby fragment is navigated to before the tourney list is loaded, and its
                // controls are then reconfigured for the tournament layout.
                presenter.NavigateToLobbyFragment();
                _LobbyViewModel.LoadTourneys.Execute(null);
                if (lobbyFragmentView != null)
                {
                    // The 13-card button becomes a non-clickable TOURNEY label, and the pool
                    // buttons, arrows, list header and game list are hidden so only the tourney
                    // list shows; each control is null-checked because the fragment may not have
                    // created it yet.
                    if (lobbyFragmentView.btn13card != null)
                    {
                        lobbyFragmentView.btn13card.Text = "TOURNEY";
                        lobbyFragmentView.btn13card.Clickable = false;
                    }
                    if (lobbyFragmentView.btnPool101 != null)
                        lobbyFragmentView.btnPool101.Visibility = ViewStates.Invisible;
                    if (lobbyFragmentView.btnPool201 != null)
                        lobbyFragmentView.btnPool201.Visibility = ViewStates.Invisible;
                    if (lobbyFragmentView.imgNext != null)
                        lobbyFragmentView.imgNext.Visibility = ViewStates.Invisible;
                    if (lobbyFragmentView.ImgPrevious != null)
                        lobbyFragmentView.ImgPrevious.Visibility = ViewStates.Invisible;
                    if (lobbyFragmentView.lllistheader != null)
                        lobbyFragmentView.lllistheader.Visibility = ViewStates.Gone;
                    if (lobbyFragmentView.listItems != null)
                    {
                        lobbyFragmentView.listItems.Visibility = ViewStates.Gone;
                    }
                    if (lobbyFragmentView.lltourneylist != null)
                        lobbyFragmentView.lltourneylist.Visibility = ViewStates.Visible;
                }
                // The header balance follows IsFreeRoll first, then ChipType, so a PRACTICE chip
                // type carried over from the practice tab keeps showing DummyChips on the
                // tournament tab.
                if (_LobbyViewModel.accountEntity != null)
                {
                    TextView txtUserName, txtModeName, txtChipsValue;
                    txtUserName = FindViewById<TextView>(Resource.Id.txtUserName);
                    txtModeName = FindViewById<TextView>(Resource.Id.txtmodename);
                    txtChipsValue = FindViewById<TextView>(Resource.Id.txtchips);
                    txtUserName.Text = MonoRummy.Global.GlobalApp.Current.Username;
                    if (MonoRummy.Global.GlobalApp.Current.IsFreeRoll)
                    {
                        txtModeName.Text = "PRACTICE CHIPS";
                        txtChipsValue.Text = _LobbyViewModel.accountEntity.DummyChips.ToString();
                    }
                    else if (MonoRummy.Global.GlobalApp.Current.ChipType == "PRACTICE")
                    {
                        txtModeName.Text = "PRACTICE CHIPS";
                        txtChipsValue.Text = _LobbyViewModel.accountEntity.DummyChips.ToString();
                    }
                    else
                    {
                        txtModeName.Text = "REAL CHIPS";
                        txtChipsValue.Text = _LobbyViewModel.accountEntity.RealChips.ToString();
                    }
                }
                // The leave-tourney-room request is sent last here, after the tournament list
                // load, while the real and practice tabs send it before any UI change.
                if (MonoRummy.Global.GlobalApp.Current.TourneyGames.Any())
                {
                    SendLeaveTourneyRoomRequest();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported and swallowed, so the loader started on the fragment may
                // stay visible after a failure.
                App.Logger.ReportException(ex, "LobbyView ProcessMTT");
            }
        }


        /// <summary>
        /// Returns whatever the base activity produces, with no change.
        /// </summary>
        public override Java.Lang.ICharSequence OnCreateDescriptionFormatted()
        {
            return base.OnCreateDescriptionFormatted();
        }
        /// <summary>
        /// Llreal_s the click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void Llreal_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "llrealclick");
            // The loader message is raised before the transaction check, as in the tournament
            // handler.
            OnShowLoader(new LobbyLoaderMessage(this, true, string.Empty));

            var currentFragnment = presenter.GetCurrentFragment();
            if (currentFragnment.GetType().Name.Equals("TransactionFragmentView") && currentFragnment.IsVisible)
            {
                ShowTransactionConfirmBox("REAL", (Velvolor.Android.Views.Fragments.LobbyFragments.Cashier.TransactionFragmentView)currentFragnment);
            }
            else
            {
                ProcessReal();
            }
        }

        private void ProcessReal()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "processreal");
            HideShowmenuButton(false);
            // The global IsLobbyHideLaoder flag is set to true before any navigation, as in
            // ProcessFreeRoll.
            MonoRummy.Global.GlobalApp.Current.IsLobbyHideLaoder = true;
            // Any tourney game still listed globally triggers a leave-tourney-room request when
            // switching to the real-chip tab.
            if (MonoRummy.Global.GlobalApp.Current.TourneyGames.Any())
            {
                SendLeaveTourneyRoomRequest();
            }

            currentFragment = string.Empty;

            RelativeLayout lltopcontroller = FindViewById<RelativeLayout>(Resource.Id.relativeController);
            if (lltopcontroller.Visibility == ViewStates.Visible)
            {
                lltopcontroller.Visibility = ViewStates.Gone;
            }
            // The real-chip tab takes the highlight and the global chip type becomes REAL with
            // game type POINTS, so later list loads see real-chip points games.
            SelectedChipType = "REAL";
            llreal.SetBackgroundResource(Resource.Drawable.status_bar_bg);
            llfreeroll.SetBackgroundResource(0);
            lltourney.SetBackgroundResource(0);
            llactivetables.SetBackgroundResource(0);
            FindViewById<TextView>(Resource.Id.txtreal).SetTypeface(calibariBold, TypefaceStyle.Normal);
            // Of the four footer labels, only txtroll is set to Bold here.
            FindViewById<TextView>(Resource.Id.txtroll).SetTypeface(calibariBold, TypefaceStyle.Bold);
            FindViewById<TextView>(Resource.Id.txttournament).SetTypeface(calibariBold, TypefaceStyle.Normal);
            FindViewById<TextView>(Resource.Id.txttables).SetTypeface(calibariBold, TypefaceStyle.Normal);
            MonoRummy.Global.GlobalApp.Current.ChipType = "REAL";
            MonoRummy.Global.GlobalApp.Current.GameType = "POINTS";
            if (lobbyFragmentView != null)
            {
                // The tournament layout from ProcessMTT is reversed: the 13-card button text is
                // reset and the pool buttons, arrows and list header are shown while the tourney
                // list is made invisible.
                lobbyFragmentView.ChangeText("13 CARDS \n POINTS");
                if (lobbyFragmentView.btnPool101 != null)
                    lobbyFragmentView.btnPool101.Visibility = ViewStates.Visible;
                if (lobbyFragmentView.btnPool201 != null)
                    lobbyFragmentView.btnPool201.Visibility = ViewStates.Visible;
                if (lobbyFragmentView.imgNext != null)
                    lobbyFragmentView.imgNext.Visibility = ViewStates.Visible;
                if (lobbyFragmentView.ImgPrevious != null)
                    lobbyFragmentView.ImgPrevious.Visibility = ViewStates.Visible;
                if (lobbyFragmentView.lllistheader != null)
                    lobbyFragmentView.lllistheader.Visibility = ViewStates.Visible;
                if (lobbyFragmentView.lltourneylist != null)
                    lobbyFragmentView.lltourneylist.Visibility = ViewStates.Invisible;
            }
            // Navigation happens after the fragment's controls have been reset, so the lobby
            // fragment reappears with the points layout.
            presenter.NavigateToLobbyFragment();
            if (_LobbyViewModel.accountEntity != null)
            {
                TextView txtUserName, txtModeName, txtChipsValue;
                txtUserName = FindViewById<TextView>(Resource.Id.txtUserName);
                txtModeName = FindViewById<TextView>(Resource.Id.txtmodename);
                txtChipsValue = FindViewById<TextView>(Resource.Id.txtchips);

                txtUserName.Text = MonoRummy.Global.GlobalApp.Current.Username;

                // ChipType was set to REAL above, so unless the calls in between change it the
                // header shows the RealChips balance.
                if (MonoRummy.Global.GlobalApp.Current.ChipType == "PRACTICE")
                {
                    txtModeName.Text = "PRACTICE CHIPS";
                    txtChipsValue.Text = _LobbyViewModel.accountEntity.DummyChips.ToString();
                }
                else
                {
                    txtModeName.Text = "REAL CHIPS";
                    txtChipsValue.Text = _LobbyViewModel.accountEntity.RealChips.ToString();
                }
            }
        }

        private void ShowTransactionConfirmBox(string From, Velvolor.Android.Views.Fragments.LobbyFragments.Cashier.TransactionFragmentView fragment)
        {

            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ShowTransactionConfirmBox");
            // The popup fills its holder in both directions, and the holder is cleared first so
            // only one confirm view is shown at a time.
            RelativeLayout.LayoutParams lps = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);

            View popView = null;

            // A new popup view is inflated on each call, so the click handlers below attach to
            // fresh buttons and do not pile up across calls.
            popView = LayoutInflater.Inflate(Resource.Layout.tibleview_page, null);
            popView.LayoutParameters = lps;
            FullPopUpHolder.RemoveAllViews();
            var popWindow_Head = popView.FindViewById<TextView>(Resource.Id.txtHeading);
            popWindow_Head.Text = "Confirm";
            popWindow_Head.SetTypeface(calibariRegular, TypefaceStyle.Normal);
            var popWindow_msg = popView.FindViewById<TextView>(Resource.Id.txtMsg);
            popWindow_msg.Text = "Are you sure you want to cancel transaction?";
            popWindow_msg.SetTypeface(calibariRegular, TypefaceStyle.Normal);
            // The holder is made visible only after the popup is added, and both button handlers
            // check that visibility before clearing it.
            FullPopUpHolder.AddView(popView);
            FullPopUpHolder.Visibility = ViewStates.Visible;
            var ybt = popView.FindViewById<Button>(Resource.Id.btnTableCancel);
            var nbt = popView.FindViewById<Button>(Resource.Id.btnTableOk);
            ybt.SetTypeface(calibariRegular, TypefaceStyle.Normal);
            nbt.SetTypeface(calibariRegular, TypefaceStyle.Normal);

            // The button with id btnTableCancel only closes the popup and raises a loader message
            // with false, leaving the transaction and current tab unchanged.
            ybt.Click += delegate
            {
                if (FullPopUpHolder.Visibility == ViewStates.Visible)
                {
                    FullPopUpHolder.RemoveAllViews();
                    FullPopUpHolder.Visibility = ViewStates.Gone;
                }

                OnShowLoader(new LobbyLoaderMessage(this, false, ""));
            };
            // The button with id btnTableOk closes the popup, cancels pending requests, runs the
            // fragment's yes handler, then continues to the tab chosen by From.
            nbt.Click += delegate
            {
                if (FullPopUpHolder.Visibility == ViewStates.Visible)
                {
                    FullPopUpHolder.RemoveAllViews();
                    FullPopUpHolder.Visibility = ViewStates.Gone;
                }

                // Pending requests are cancelled before the fragment's yes handler runs and before
                // the new tab starts its own requests.
                _LobbyViewModel.CancelPendingRequests();

                fragment.OnAlertButtonYes_Click();
                // From must be one of FREEROLL, REAL, MTT or OPENTABLES; any other value closes
                // the popup and cancels the transaction without moving to a tab.
                switch (From)
                {
                    case "FREEROLL":
                        {
                            ProcessFreeRoll();

                        }
                        break;
                    case "REAL":
                        {
                            ProcessReal();

                        }
                        break;
                    case "MTT":
                        {
                            ProcessMTT();

                        }
                        break;
                    case "OPENTABLES":
                        {
                            // For active tables the last fragment is removed first so the
                            // transaction screen is no longer on top, whereas the other tabs go
                            // through NavigateToLobbyFragment in their Process methods.
                            presenter.RemoveLastFragment();
                            _LobbyViewModel.ShowActiveTables.Execute(null);
                        }
                        break;
                }

            };
        }
        /// <summary>
        /// Llfreeroll_s the click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void Llfreeroll_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "llfreerollclick");
            // The loader message is raised before the transaction check, as in the other tabs.
            OnShowLoader(new LobbyLoaderMessage(this, true, string.Empty));

            var currentFragnment = presenter.GetCurrentFragment();
            if (currentFragnment.GetType().Name.Equals("TransactionFragmentView") && currentFragnment.IsVisible)
            {
                ShowTransactionConfirmBox("FREEROLL", (Velvolor.Android.Views.Fragments.LobbyFragments.Cashier.TransactionFragmentView)currentFragnment);
            }
            else
            {
                ProcessFreeRoll();
            }
        }

        private void ProcessFreeRoll()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "processfreeroll");
            HideShowmenuButton(false);
            // The same steps as ProcessReal follow, but with the practice tab highlighted and the
            // global chip type set to PRACTICE with game type POINTS.
            MonoRummy.Global.GlobalApp.Current.IsLobbyHideLaoder = true;
            if (MonoRummy.Global.GlobalApp.Current.TourneyGames.Any())
            {
                SendLeaveTourneyRoomRequest();
            }

            currentFragment = string.Empty;

            RelativeLayout lltopcontroller = FindViewById<RelativeLayout>(Resource.Id.relativeController);

            if (lltopcontroller.Visibility == ViewStates.Visible)
            {
                lltopcontroller.Visibility = ViewStates.Gone;
            }
            // FREEROLL is the selection value paired with the PRACTICE chip type.
            SelectedChipType = "FREEROLL";
            llreal.SetBackgroundResource(0);
            llfreeroll.SetBackgroundResource(Resource.Drawable.status_bar_bg);
            lltourney.SetBackgroundResource(0);
            llactivetables.SetBackgroundResource(0);
            // Of the four footer labels, only txtreal is set to Bold here.
            FindViewById<TextView>(Resource.Id.txtreal).SetTypeface(calibariBold, TypefaceStyle.Bold);
            FindViewById<TextView>(Resource.Id.txtroll).SetTypeface(calibariBold, TypefaceStyle.Normal);
            FindViewById<TextView>(Resource.Id.txttournament).SetTypeface(calibariBold, TypefaceStyle.Normal);
            FindViewById<TextView>(Resource.Id.txttables).SetTypeface(calibariBold, TypefaceStyle.Normal);
            MonoRummy.Global.GlobalApp.Current.ChipType = "PRACTICE";
            MonoRummy.Global.GlobalApp.Current.GameType = "POINTS";
            if (lobbyFragmentView != null)
            {
                lobbyFragmentView.ChangeText("13 CARDS \n POINTS");
                if (lobbyFragmentView.btnPool101 != null)
                    lobbyFragmentView.btnPool101.Visibility = ViewStates.Visible;
                if (lobbyFragmentView.btnPool201 != null)
                    lobbyFragmentView.btnPool201.Visibility = ViewStates.Visible;
                if (lobbyFragmentView.imgNext != null)
                    lobbyFragmentView.imgNext.Visibility = ViewStates.Visible;
                if (lobbyFragmentView.ImgPrevious != null)
                    lobbyFragmentView.ImgPrevious.Visibility = ViewStates.Visible;
                if (lobbyFragmentView.lllistheader != null)
                    lobbyFragmentView.lllistheader.Visibility = ViewStates.Visible;
                if (lobbyFragmentView.lltourneylist != null)
                    lobbyFragmentView.lltourneylist.Visibility = ViewStates.Invisible;
            }
            presenter.NavigateToLobbyFragment();
            if (_LobbyViewModel.accountEntity != null)
            {
                TextView txtUserName, txtModeName, txtChipsValue;
                txtUserName = FindViewById<TextView>(Resource.Id.txtUserName);
                txtModeName = FindViewById<TextView>(Resource.Id.txtmodename);
                txtChipsValue = FindViewById<TextView>(Resource.Id.txtchips);
                txtUserName.Text = MonoRummy.Global.GlobalApp.Current.Username;

                // ChipType was set to PRACTICE above, so unless the calls in between change it the
                // header shows the DummyChips balance.
                if (MonoRummy.Global.GlobalApp.Current.ChipType == "PRACTICE")
                {
                    txtModeName.Text = "PRACTICE CHIPS";
                    txtChipsValue.Text = _LobbyViewModel.accountEntity.DummyChips.ToString();
                }
                else
                {
                    txtModeName.Text = "REAL CHIPS";
                    txtChipsValue.Text = _LobbyViewModel.accountEntity.RealChips.ToString();
                }
            }
        }

        /// <summary>
        /// Raises the configuration changed event.
        /// </summary>
        /// <param name="newConfig">New config.</param>
        public override void OnConfigurationChanged(global::Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            // Immersive mode is reapplied only when the hardware keyboard reports Yes for hidden,
            // and the base handler always runs first.
            if (newConfig.HardKeyboardHidden != global::Android.Content.Res.HardKeyboardHidden.No)
            {
                if (newConfig.HardKeyboardHidden == global::Android.Content.Res.HardKeyboardHidden.Yes)
                {
                    ImmersiveMode();
                }
            }
        }

        /// <summary>
        /// Raises the window focus changed event.
        /// </summary>
        /// <param name="hasFocus">Has focus.</param>
        public override void OnWindowFocusChanged(bool hasFocus)
        {

            // Immersive mode is reapplied each time the window gains focus, before the base
            // handler runs; losing focus changes nothing here.
            if (hasFocus)
            {
                ImmersiveMode();
            }


            base.OnWindowFocusChanged(hasFocus);
        }

        /// <summary>
        /// The back stack listener interface requires this method; back stack changes cause no
        /// action in this activity.
        /// </summary>
        public void OnBackStackChanged()
        {

        }
    }

}
