/*
 * Runs the lobby activity's navigation: it opens the side-menu screens (cashier, account,
 * settings, contact, profile, logout) as fragments through the presenter, and it switches the
 * toolbar between the lobby header and the navigation header. It also handles the back button and
 * the reconnection-failure popup, and fills the three active-table buttons. The string field
 * currentFragment records which menu screen is open. OnMenuClick sets it and checks it to ignore
 * repeat taps, and LoadDefault clears it on the way back to the lobby. Shared app state lives on
 * GlobalApp.Current: the cashier model, payment mode, the open-games list and the chip, game type
 * and variant.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using MonoRummy;
using MonoRummy.Global;
using MonoRummy.Messanger;
using MonoRummy.Messenger;
using MonoRummy.Model.Cashier;
using MonoRummy.Services;
using MonoRummy.ViewModels.Cashier;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Velvolor.Android.Views.Fragments.LobbyFragments;
using static MonoRummy.App;

namespace Velvolor.Android.Views
{
    public partial class LobbyView : MvvmCross.Droid.Support.V7.AppCompat.MvxAppCompatActivity, global::Android.App.FragmentManager.IOnBackStackChangedListener, global::Android.Locations.ILocationListener
    {
        #region Banking operations

        /// <summary>
        /// Opens the cashier directly, without going through the side menu. Unlike the menu's
        /// "Cashier" case, it does not call UpdateNavigationBackHeader and does not clear
        /// GlobalApp.Current.PaymentMode.
        /// </summary>
        public void GotoCashier()
        {
            Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.LOBBYVIEW.ToString(), "GoTOCashier");

            var txtCurrentUserName = FindViewById<TextView>(Resource.Id.lblsubscreen_header);
            // Setting currentFragment to "Cashier" makes a later "Cashier" menu tap return early
            // in OnMenuClick.
            currentFragment = "Cashier";
            txtCurrentUserName.Text = "CASHIER";
            // Clears the current API model and starts a fresh CashierModel at BANKING_HOME. Both
            // happen before the banking view model is built, so the new model is already in place
            // when it is constructed.
            GlobalApp.Current.CurrentApiModel = null;
            GlobalApp.Current.CashierModel = new CashierModel();
            GlobalApp.Current.CashierModel.bankingCurrentSection = BankingState.BANKING_HOME;
            // The view model comes from the MvvmCross IoC container, so its constructor
            // dependencies are resolved there. The fragment receives it before the presenter shows
            // it.
            BankingViewModel bankingViewModel = Mvx.IocConstruct<BankingViewModel>();
            BankingFragmentView banking = new BankingFragmentView() { ViewModel = bankingViewModel };
            presenter.ShowFragment(banking, true);
        }

        #endregion
        #region Lobby action bar 


        public void ClearPopup()
        {
            // Acts only while the full-screen popup holder is visible. Calling it when the holder
            // is already hidden does nothing.
            if (FullPopUpHolder.Visibility == ViewStates.Visible)
            {
                // Removes the inflated popup views before hiding the holder, so the next popup
                // starts from an empty container.
                FullPopUpHolder.RemoveAllViews();
                FullPopUpHolder.Visibility = ViewStates.Gone;

            }
        }
        /// <summary>
        /// The handler detaches itself from the clicked button first, so each subscription runs
        /// only once even if the button is reused, and then closes the popup.
        /// </summary>
        void Btnpopup_ok_Click(object sender, EventArgs e)
        {
            (sender as Button).Click -= Btnpopup_ok_Click;
            ClearPopup();
        }

        #endregion
        #region Navigation header operations
        /// <summary>
        /// Shows lobby header, Hides navigation header
        /// </summary>
        public void ShowLobyHeader()
        {
            // Swaps to the lobby header and hides the navigation header. The toolbar goes back to
            // the same default colour that UpdateNavigationHeader uses when no colour is given.
            Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.LOBBYVIEW.ToString(), "ShowLobbyHeader");

            var llnavigationheader = FindViewById<LinearLayout>(Resource.Id.ll_navigationheader);
            var ll_lobbyheader = FindViewById<LinearLayout>(Resource.Id.ll_lobbyheader);
            llnavigationheader.Visibility = ViewStates.Gone;
            ll_lobbyheader.Visibility = ViewStates.Visible;
            toolBar.SetBackgroundColor(global::Android.Graphics.Color.ParseColor("#0A2E3E"));

        }

        /// <summary>
        /// Update navigation header
        /// </summary>
        /// <param name="title">Title to update in header</param>
        public void UpdateNavigationHeader(string title, string TourneyName = "", string color = "")
        {


            // Sets the sub-screen title and the optional tourney name. A non-empty color picks the
            // alternate back icon, paints the toolbar with that colour and hides both ll_mtttop
            // and the navigation title layout. An empty color restores the default icon and colour
            // and shows the title layout, but leaves ll_mtttop as it was. For example,
            // UpdateNavigationHeader("SETTINGS") gives the default toolbar, a visible title layout
            // reading SETTINGS and a hidden tourney line.
            Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.LOBBYVIEW.ToString(), "UpdateNavigationHeader");
            // to show/hide title in the navigation header
            var rlNavigationSubScreen = FindViewById<LinearLayout>(Resource.Id.lyotNavigationHeader);

            if (!string.IsNullOrEmpty(color))
            {
                FindViewById<ImageView>(Resource.Id.imgbackbtn).SetImageResource(Resource.Drawable.back_button);
                // Color.ParseColor expects a colour string such as "#RRGGBB" or a named colour;
                // the caller's color value is passed straight through.
                toolBar.SetBackgroundColor(global::Android.Graphics.Color.ParseColor(color));
                FindViewById<LinearLayout>(Resource.Id.ll_mtttop).Visibility = ViewStates.Gone;
                rlNavigationSubScreen.Visibility = ViewStates.Gone;
            }
            else
            {
                FindViewById<ImageView>(Resource.Id.imgbackbtn).SetImageResource(Resource.Drawable.backbutton);
                toolBar.SetBackgroundColor(global::Android.Graphics.Color.ParseColor("#0A2E3E"));
                rlNavigationSubScreen.Visibility = ViewStates.Visible;
            }

            var txtCurrentUserName = FindViewById<TextView>(Resource.Id.lblsubscreen_header);
            var headerTourneyName = FindViewById<TextView>(Resource.Id.txthTourneyName);

            txtCurrentUserName.Text = title;

            // The tourney name line is shown only for a non-empty name. Otherwise it is emptied
            // and set to Invisible rather than Gone, so it keeps its space in the header layout.
            if (!string.IsNullOrEmpty(TourneyName) && TourneyName != "")
            {
                headerTourneyName.Text = TourneyName;
                headerTourneyName.Visibility = ViewStates.Visible;
            }
            else
            {
                headerTourneyName.Text = string.Empty;
                headerTourneyName.Visibility = ViewStates.Invisible;
            }
            // Both header texts get the regular font on every call, whichever branch ran.
            txtCurrentUserName.SetTypeface(calibariRegular, TypefaceStyle.Normal);
            headerTourneyName.SetTypeface(calibariRegular, TypefaceStyle.Normal);
        }
        #endregion
        /// <summary>
        /// Despite its name, this only writes a log entry; the fragment back stack is left
        /// unchanged.
        /// </summary>
        void popTillLobbyFragmentView()
        {
            Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.LOBBYVIEW.ToString(), "PopTillLobbyFragmentView");
        }
        #region MenuClick Invoked Method

        /// <summary>
        /// When click navigation menu get the clicked item title
        /// </summary>
        /// <param name="title">navigtion menu item title(eg.banking, account)</param>
        public void OnMenuClick(MonoRummy.Messenger.MenuClick obj)
        {
            Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.LOBBYVIEW.ToString(), "OnMenuClick");

            // A repeat tap on the screen already open returns before cancelling requests or
            // touching the header. "Promotions" and "Logout" never set currentFragment, so taps on
            // them are never suppressed this way.
            if (!string.IsNullOrEmpty(currentFragment) && currentFragment.Equals(obj.MenuTitle))
            {
                return;
            }
            // Pending requests are cancelled for every title that gets past the repeat check. The
            // switch has no default case, so an unrecognised title only cancels requests.
            CancelPendingRequests();
            // The header title view is looked up once and shared by the cases that set a fixed
            // title.
            TextView txtCurrentUserName = FindViewById<TextView>(Resource.Id.lblsubscreen_header);

            switch (obj.MenuTitle)
            {
                case "Promotions":
                    _LobbyViewModel.ShowPromotions();
                    break;
                case "Account":
                    popTillLobbyFragmentView();
                    currentFragment = "Account";
                    txtCurrentUserName.Text = "ACCOUNT & BALANCE";

                    // The parameterless account request is sent first. If a server access token
                    // exists, a second request is built from FormatGetAccountInfo's url and
                    // parameters. If not, the token-expired path gets an empty url and a null
                    // list.
                    _LobbyViewModel.SendAccountInfoRequest();
                    string url = string.Empty;
                    List<KeyValuePair<string, string>> dict = null;
                    if (GlobalApp.Current.ServerAccessTokenModel != null)
                    {
                        _LobbyViewModel.FormatGetAccountInfo(out url, out dict);
                        _LobbyViewModel.SendAccountInfoRequest(url, dict);
                    }
                    else
                    {
                        _LobbyViewModel.OnAccountInfoServerTokenExpired(url, dict);
                    }



                    // The loader appears after the requests are issued; hiding it is left to
                    // whatever handles the account response.
                    OnShowLoader(new LobbyLoaderMessage(this, true, string.Empty));
                    break;

                case "Cashier":
                    popTillLobbyFragmentView();

                    // UpdateNavigationBackHeader runs through RunOnUiThread. On the UI thread,
                    // Android runs that action at once, so its empty title lands before the fixed
                    // title set two lines below. If it were posted from another thread, the empty
                    // title could overwrite "CASHIER".
                    UpdateNavigationBackHeader(obj.MenuTitle);
                    currentFragment = "Cashier";
                    txtCurrentUserName.Text = "CASHIER";
                    GlobalApp.Current.CurrentApiModel = null;
                    GlobalApp.Current.CashierModel = new CashierModel();
                    GlobalApp.Current.CashierModel.bankingCurrentSection = BankingState.BANKING_HOME;
                    // Besides the resets GotoCashier also does, this path clears the payment mode.
                    GlobalApp.Current.PaymentMode = string.Empty;
                    BankingViewModel bankingViewModel = Mvx.IocConstruct<BankingViewModel>();
                    BankingFragmentView banking = new BankingFragmentView() { ViewModel = bankingViewModel };
                    presenter.ShowFragment(banking, true);
                    break;

                case "Settings":
                    UpdateNavigationBackHeader(obj.MenuTitle);
                    currentFragment = "Settings";
                    txtCurrentUserName.Text = "SETTINGS";
                    // Settings and Contact Us both reuse the lobby's own view model instead of
                    // building a new one.
                    SettingsFragmentView settingsFragmentView = new SettingsFragmentView() { ViewModel = _LobbyViewModel };
                    presenter.ShowFragment(settingsFragmentView, true);
                    break;
                case "Contact Us":
                    UpdateNavigationBackHeader(obj.MenuTitle);
                    currentFragment = "Contact Us";
                    txtCurrentUserName.Text = "CONTACT US";
                    ContactusFragmentView contactusFragmentView = new ContactusFragmentView() { ViewModel = _LobbyViewModel };
                    presenter.ShowFragment(contactusFragmentView, true);

                    break;
                // My Profile sets no title text here. The header keeps the empty title from
                // UpdateNavigationBackHeader until the profile response is handled.
                case "My Profile":
                    UpdateNavigationBackHeader(obj.MenuTitle);
                    currentFragment = "My Profile";
                    OnShowLoader(new LobbyLoaderMessage(this, true, ""));
                    _LobbyViewModel.GetProfileInfo();

                    break;
                case "Logout":
                    UpdateNavigationBackHeader(obj.MenuTitle);
                    // Logs out straight away only when the open-games list exists and is empty.
                    // With a null list or any open game (for example two open tables), the logout
                    // popup is shown instead.
                    if (GlobalApp.Current.OpenGames != null && GlobalApp.Current.OpenGames.Count == 0)
                    {
                        _LobbyViewModel.LogoutCommand.Execute(null);
                        return;
                    }

                    ShowLogoutPopup();
                    break;
            }
        }
        #endregion
        /// <summary>
        /// Updates navigation header when different side menu item pressed
        /// </summary>
        /// <param name="MenuTitle">Side menu item title</param>
        void UpdateNavigationBackHeader(string MenuTitle)
        {
            // Resets the lobby for a side-menu screen: the title is emptied and the default header
            // styling restored. Passing 0 to SetBackgroundResource removes the background from all
            // four lobby tabs, so no tab looks selected.
            RunOnUiThread(() =>
             {
                 Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.LOBBYVIEW.ToString(), "UpdateNavigationBackHeader");
                 UpdateNavigationHeader(string.Empty, "", "");
                 llreal.SetBackgroundResource(0);
                 llfreeroll.SetBackgroundResource(0);
                 lltourney.SetBackgroundResource(0);
                 llactivetables.SetBackgroundResource(0);

                 // Logout keeps the lobby header, because it either logs out at once or shows a
                 // popup over the lobby. Every other title switches to the navigation header.
                 if (MenuTitle != "Logout")
                 {
                     var llnavigationheader = FindViewById<LinearLayout>(Resource.Id.ll_navigationheader);
                     var ll_lobbyheader = FindViewById<LinearLayout>(Resource.Id.ll_lobbyheader);
                     // This inner RunOnUiThread call is already on the UI thread, so Android runs
                     // the visibility swap immediately.
                     RunOnUiThread(() =>
                     {
                         llnavigationheader.Visibility = ViewStates.Visible;
                         ll_lobbyheader.Visibility = ViewStates.Gone;
                     });
                 }
             });
        }

        #region General Methods
        /// <summary>
        /// Navigates to lobby fragment
        /// </summary>
        public void MoveToLobby()
        {
            // Returning to the lobby refreshes account info, lets the presenter show the lobby
            // fragment and checks first-deposit state. It then calls LoadDefault(false) to reset
            // the header, clear currentFragment and drop the last fragment.
            Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.LOBBYVIEW.ToString(), "MoveToLobby");
            _LobbyViewModel.SendAccountInfoRequest();
            presenter.NavigateToLobbyFragment();
            CheckFirstDeposit();
            LoadDefault(false);
        }
        /// <summary>
        /// On redirecting from lobby it check for game views
        /// </summary>
        private void OnRedirection(MonoRummy.Messenger.RedirectToGameArea obj)
        {
            // Redirects only while the lobby view is active and at least one game is open.
            if (MonoRummy.Global.GlobalApp.Current.IsLobbyView)
            {
                if (MonoRummy.Global.GlobalApp.Current.OpenGames.Count > 0)
                {
                    Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.LOBBYVIEW.ToString(), "OnRedirection");
                    RunOnUiThread(() =>
                    {
                        // GameView receives a bundle under "GAME_BUNDLE" whose "LANDING_GAME_ROOM"
                        // entry is "Default". The activity start is marshalled to the UI thread.
                        var intent = new Intent(ApplicationContext, typeof(GameView));
                        var bundle = new Bundle();
                        bundle.PutString("LANDING_GAME_ROOM", "Default");
                        intent.PutExtra("GAME_BUNDLE", bundle);
                        this.StartActivity(intent);
                    });
                }
            }
        }

        private bool IsBankingTransactionProcessing()
        {
            Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.LOBBYVIEW.ToString(), "IsBankingTransactionProcessing");
            bool IsInBankingProcess = false;
            // This local currentFragment is the presenter's fragment object. It hides the string
            // field of the same name for the rest of this method.
            var currentFragment = presenter.GetCurrentFragment();
            // The transaction screen is recognised by its class name and must also be visible. In
            // that case a cancel-confirmation box is shown, and true tells the caller to stop its
            // back handling.
            if (currentFragment.GetType().Name.Equals("TransactionFragmentView") && currentFragment.IsVisible)
            {
                ShowBankingConfirmBox(new BankingConfirmAlertBox(this, "CONFIRM", "Are you sure you want to cancel transaction?", "", "TRANSACTION_FRAGMENT"));
                IsInBankingProcess = true;
            }
            return IsInBankingProcess;
        }

        private void Imgbackbtn_Click(object sender, EventArgs e)
        {
            Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.LOBBYVIEW.ToString(), "ImgBackBtnClick");
            // The keyboard is closed before any check, so it goes away even when the back press is
            // blocked.
            CloseKeyBoard();

            if (IsBankingTransactionProcessing())
            {
                return;
            }

            // After a transaction response the flag is reset and the transaction page dismissed.
            // One fragment is removed here, and LoadDefault then removes another, so this path
            // drops two fragments from the presenter.
            if (GlobalApp.Current.IsTransactionResponseFragment)
            {
                GlobalApp.Current.IsTransactionResponseFragment = false;
                DismissFragment(BankingState.TRANSACTION_PAGE);
                presenter.RemoveLastFragment();
                LoadDefault();
                return;
            }
            LoadDefault();
        }

        /// <summary>
        /// Loads lobby fragment and show clicked fragment from lobby(Tournament list, recent etc)
        /// </summary>
        private void LoadDefault(bool IsWithDraw = false)
        {
            Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "LoadDefault");
            // The current fragment is read before anything is removed. An MttLobbyFragmentView on
            // top marks the tournament path, stored as IswithdrawPage.
            var CurrentFragment = presenter.GetCurrentFragment();
            bool IswithdrawPage = CurrentFragment.GetType().Name.Equals("MttLobbyFragmentView");
            if (IswithdrawPage)
            {
                // On the tournament path, any joined tourney rooms are left first, and then both
                // the page loader and the lobby's my-tournament loader are shown.
                if (GlobalApp.Current.TourneyGames.Any())
                {
                    SendLeaveTourneyRoomRequest();
                }
                OnShowLoader(new LobbyLoaderMessage(this, true, string.Empty));
                if (lobbyFragmentView != null)
                {
                    lobbyFragmentView.ShowMyTournamentLoader();
                }
            }
            if (IsWithDraw)
            {
                OnShowLoader(new LobbyLoaderMessage(this, true, string.Empty));
            }

            // Clearing currentFragment lets the next menu tap through OnMenuClick's repeat check.
            currentFragment = string.Empty;
            if (lobbyFragmentView != null)
            {
                lobbyFragmentView.TourneyListView.Visibility = ViewStates.Gone;
            }
            // With only a title, the header falls back to the default toolbar colour and the
            // tourney line is hidden.
            UpdateNavigationHeader(string.Empty);
            var rlopenroomholder = FindViewById<RelativeLayout>(Resource.Id.llopenroomsholder);
            // The active-tables panel is closed if it was open.
            if (rlopenroomholder.Visibility == ViewStates.Visible)
            {
                rlopenroomholder.Visibility = ViewStates.Gone;
            }

            var llNavigationheader = FindViewById<LinearLayout>(Resource.Id.ll_navigationheader);
            llNavigationheader.Visibility = ViewStates.Gone;
            var ll_lobbyheader = FindViewById<LinearLayout>(Resource.Id.ll_lobbyheader);
            ll_lobbyheader.Visibility = ViewStates.Visible;

            // currentFragment was just set to an empty string, never null, so the choice depends
            // only on the back-stack count. It is read before RemoveLastFragment below. For
            // example, a count of 3 keeps the navigation header; a count of 1 shows the lobby
            // header and calls HideShowmenuButton(false).
            int c = SupportFragmentManager.BackStackEntryCount;
            if (currentFragment != null && c >= 2)
            {
                llNavigationheader.Visibility = ViewStates.Visible;
                ll_lobbyheader.Visibility = ViewStates.Gone;
            }
            else
            {
                llNavigationheader.Visibility = ViewStates.Gone;
                ll_lobbyheader.Visibility = ViewStates.Visible;
                HideShowmenuButton(false);
            }

            // Pending requests are cancelled before the last fragment is removed.
            CancelPendingRequests();
            presenter.RemoveLastFragment();
            // On the tournament path, the tourney chip and game type are set and the variant
            // cleared before ProcessMTT runs.
            if (IswithdrawPage)
            {
                GlobalApp.Current.ChipType = "TOURNEY";
                GlobalApp.Current.GameType = "Tourney";
                GlobalApp.Current.GameVariant = string.Empty;
                ProcessMTT();
            }
            // With IsWithDraw, the same globals are set and the loader is shown a second time, but
            // ProcessMTT is not called.
            if (IsWithDraw)
            {
                OnShowLoader(new LobbyLoaderMessage(this, true, string.Empty));
                GlobalApp.Current.ChipType = "TOURNEY";
                GlobalApp.Current.GameType = "Tourney";
                GlobalApp.Current.GameVariant = string.Empty;
            }
        }
        private void OnReconnectionFail(OnReconnectionFailure obj)
        {
            Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.LOBBYVIEW.ToString(), "OnReconnectionFail");
            // Game screens are closed only while the app is in the foreground. The failure popup
            // below is shown in either case.
            if (!GameApplication.Current.IsAppInBackground)
            {
                // Closing the game screen runs on a thread-pool task, so it can still be running
                // while the popup is queued. Outside the lobby the whole game activity is
                // finished; in the lobby only the game view is.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    if (!MonoRummy.Global.GlobalApp.Current.IsLobbyView)
                    {
                        if (GameApplication.Current.GameActivity != null)
                        {
                            GameApplication.Current.GameActivity.FinishGameActivity();
                        }
                    }
                    else
                    {
                        if (GameApplication.Current.GameActivity != null)
                        {
                            GameApplication.Current.GameActivity.FinishGameView();
                        }
                    }
                });
            }
            ReconnectionFailurePopup();
        }

        /// <summary>
        /// Hides the loader and shows a full-size bottom popup asking the user to log in again.
        /// RemoveAllViews runs before AddView, so repeated failures leave only one popup in the
        /// holder.
        /// </summary>
        private void ReconnectionFailurePopup()
        {
            RunOnUiThread(() =>
            {
                Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.LOBBYVIEW.ToString(), "ReconnectionFailurePopUp");
                OnShowLoader(new LobbyLoaderMessage(this, false, string.Empty));
                RelativeLayout.LayoutParams ownParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
                View bottomAlert = null;

                bottomAlert = this.LayoutInflater.Inflate(Resource.Layout.BottomPopUp, null);
                bottomAlert.LayoutParameters = ownParams;

                Button popup_ok = bottomAlert.FindViewById<Button>(Resource.Id.btnpopup_yes);

                TextView popup_title = bottomAlert.FindViewById<TextView>(Resource.Id.txtpopup_title);
                popup_title.Text = "Connection";
                popup_title.SetTypeface(calibariRegular, TypefaceStyle.Normal);

                popup_ok.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                // The OK handler sets ShowLogin and starts LoginView. It then runs the lobby view
                // model's close command and finishes this activity, in that order. The lambda is
                // never detached, but it dies with the inflated popup view.
                popup_ok.Click += (object sender, EventArgs e) => {
                    RunOnUiThread(() =>
                    {
                        GameApplication.Current.ShowLogin = true;
                        var intent = new Intent(this, typeof(LoginView));
                        this.StartActivity(intent);
                        _LobbyViewModel.CloseLobbyViewModel.Execute(null);

                        RunOnUiThread(() =>
                        {
                            this.Finish();
                        });
                    });
                };
                TextView popup_content = bottomAlert.FindViewById<TextView>(Resource.Id.txtpopup_content);
                popup_content.Text = "Reconnection attempt failed. Please login again.";
                popup_content.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                ReconnectionHolderTop.RemoveAllViews();
                ReconnectionHolderTop.AddView(bottomAlert);
                ReconnectionHolderTop.Visibility = ViewStates.Visible;
            });
        }

        private bool IsApplicationInBackground(Context context)
        {
            // Asks ActivityManager for at most one running task. The app counts as in the
            // background when that task's top activity belongs to another package.
            IList<ActivityManager.RunningTaskInfo> tasks = ((ActivityManager)context.GetSystemService(ActivityService)).GetRunningTasks(1);
            if (tasks.Count > 0)
            {
                if (!tasks[0].TopActivity.PackageName.Equals(context.PackageName))
                {
                    // Besides returning the result, both paths store it in
                    // GlobalApp.Current.IsAppInBackground.
                    GlobalApp.Current.IsAppInBackground = true;
                    return true;
                }
            }
            GlobalApp.Current.IsAppInBackground = false;
            return false;
        }
        private void ShowActiveTablesPopUp(ShowActiveTablesPopUp obj)
        {
            Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.LOBBYVIEW.ToString(), "ShowActiveTablePopUp");
            var rlopenroomholder = FindViewById<RelativeLayout>(Resource.Id.llopenroomsholder);
            // Acts as a toggle. When the panel is closed, it opens only if games are open, but the
            // table buttons are rebound either way. When the panel is open, it closes and the
            // blink animation is stopped on all three buttons.
            if (rlopenroomholder.Visibility != ViewStates.Visible)
            {
                if (GlobalApp.Current.OpenGames != null && GlobalApp.Current.OpenGames.Count > 0)
                {
                    rlopenroomholder.Visibility = ViewStates.Visible;
                }
                llactivetables.ClearAnimation();
                BindOpenTables();
            }
            else
            {
                rlopenroomholder.Visibility = ViewStates.Gone;
                for (int i = 0; i < 3; i++)
                {
                    // The buttons are found by name, txtopenroom1 to txtopenroom3, resolved
                    // through Resources.GetIdentifier.
                    var ResourceID = Resources.GetIdentifier("txtopenroom" + (i + 1), "id", PackageName);
                    FindViewById<TextView>(ResourceID).ClearAnimation();
                }
            }
            // The panel fonts are reapplied on every toggle, open or closed.
            FindViewById<TextView>(Resource.Id.subheaderactivetables).SetTypeface(calibariBold, TypefaceStyle.Normal);
            FindViewById<TextView>(Resource.Id.nav_txtopenroom).SetTypeface(calibariBold, TypefaceStyle.Normal);
            FindViewById<TextView>(Resource.Id.nav_noroom1).SetTypeface(calibariBold, TypefaceStyle.Normal);

            FindViewById<TextView>(Resource.Id.lbl_ActiveTable).SetTypeface(calibariBold, TypefaceStyle.Bold);
        }

        public void BindOpenTables()
        {
            // Everything runs on the UI thread inside one try block. An exception is reported
            // through Logger.ReportException instead of propagating, and any slots already updated
            // keep their new state.
            RunOnUiThread(() =>
            {
                try
                {
                    Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.LOBBYVIEW.ToString(), "BindOpenTables");
                    var rlopenroomholder = FindViewById<RelativeLayout>(Resource.Id.llopenroomsholder);
                    // First, all three slots are reset to a disabled "No Game" look. The click
                    // handler is detached beforehand so that a later rebind never attaches it
                    // twice.
                    for (int i = 0; i < 3; i++)
                    {
                        var tabid = Resources.GetIdentifier("txtopenroom" + (i + 1), "id", PackageName);
                        TextView txtopenroom = FindViewById<TextView>(tabid);

                        txtopenroom.Click -= txtopenroom_Click;

                        txtopenroom.Enabled = false;
                        txtopenroom.Text = "No Game";
                        txtopenroom.SetTextColor(global::Android.Graphics.Color.ParseColor("#454545"));
                        txtopenroom.SetBackgroundResource(Resource.Drawable.ctadisabled);
                        txtopenroom.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                    }

                    if (GlobalApp.Current.OpenGames != null && GlobalApp.Current.OpenGames.Count > 0)
                    {
                        // Open game j fills slot j+1, so the first open game goes to txtopenroom1.
                        for (int j = 0; j < GlobalApp.Current.OpenGames.Count; j++)
                        {
                            var ResourceID = Resources.GetIdentifier("txtopenroom" + (j + 1), "id", PackageName);
                            TextView txtopenroom = FindViewById<TextView>(ResourceID);
                            txtopenroom.SetLineSpacing(0.1f, 1.1f);
                            // Points games show their multiplier. Tourney games show the part of
                            // RoomName after the first '#', so "A#B" gives "TOURNEY" over "B".
                            if (GlobalApp.Current.OpenGames[j].Model.GameType.Trim().ToUpper() == "POINTS")
                            {
                                txtopenroom.Text = "Points" + "\n" + GlobalApp.Current.OpenGames[j].Model.GameRoomData.Multiplier;
                            }
                            else if (GlobalApp.Current.OpenGames[j].Model.GameType.Trim().ToUpper() == "TOURNEY")
                            {
                                string[] tourneyname = GlobalApp.Current.OpenGames[j].RoomName.Split('#');
                                txtopenroom.Text = "TOURNEY" + "\n" + tourneyname[1];
                            }
                            else
                            {
                                // Other games map "101" to POOL 101, "201" to POOL 201, and
                                // DEALSRUMMY or BESTOFTHREE to Deals. Any other type leaves an
                                // empty label above the low buy-in.
                                string GameType = string.Empty;
                                if (GlobalApp.Current.OpenGames[j].Model.GameRoomData.GameType.Trim() == "101")
                                {
                                    GameType = "POOL 101";
                                }
                                else if (GlobalApp.Current.OpenGames[j].Model.GameRoomData.GameType.Trim() == "201")
                                {
                                    GameType = "POOL 201";
                                }
                                else if (GlobalApp.Current.OpenGames[j].Model.GameRoomData.GameType.Trim().ToUpper() == "DEALSRUMMY" || GlobalApp.Current.OpenGames[j].Model.GameRoomData.GameType.Trim().ToUpper() == "BESTOFTHREE")
                                {
                                    GameType = "Deals";
                                }
                                txtopenroom.Text = GameType + "\n" + GlobalApp.Current.OpenGames[j].Model.GameRoomData.BuyInLow;
                            }

                            // The room name stored in Tag is what txtopenroom_Click receives along
                            // with the button. The button is then enabled and styled as active.
                            txtopenroom.Tag = GlobalApp.Current.OpenGames[j].RoomName;
                            txtopenroom.Click += txtopenroom_Click;
                            txtopenroom.Enabled = true;
                            txtopenroom.SetBackgroundResource(Resource.Drawable.ctaenabled);
                            txtopenroom.SetTextColor(global::Android.Graphics.Color.ParseColor("#FFFFFF"));

                            if (GlobalApp.Current.OpenGames.Count >= j + 1 && GlobalApp.Current.OpenGames.ElementAt(j) != null)
                            {
                                // When it is the player's turn, the button blinks: its alpha fades
                                // from 0 to 1 over 500 ms and reverses, repeating without end. The
                                // AnimationEnd handler clears the animation if it ever stops;
                                // otherwise any earlier blink is cleared.
                                if (GlobalApp.Current.OpenGames[j].Model.IsMyTurn)
                                {
                                    global::Android.Views.Animations.Animation anim = new AlphaAnimation(0.0f, 1.0f);
                                    anim.Interpolator = new DecelerateInterpolator();
                                    anim.Duration = 500;
                                    anim.RepeatMode = RepeatMode.Reverse;
                                    anim.RepeatCount = global::Android.Views.Animations.Animation.Infinite;
                                    txtopenroom.StartAnimation(anim);
                                    anim.AnimationEnd += delegate
                                    {
                                        txtopenroom.ClearAnimation();
                                    };
                                }
                                else
                                {
                                    txtopenroom.ClearAnimation();
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.ReportException(ex, "LobbyView BindOpenTables");
                }
            });
        }
        #endregion
    }
}
