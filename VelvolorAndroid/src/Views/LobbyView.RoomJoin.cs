/*
 * Handles the lobby activity's reactions to messenger events: room-join checks, tournament
 * navigation and withdrawal, alerts, logout and unsubscribing. Every popup here uses one shared
 * container, FullPopUpHolder: it is emptied, given one inflated view and made visible, and its
 * buttons empty and hide it again, so a new popup always replaces the one on screen. The room-join
 * path starts in ValidateChipsForRoomJoin, which compares the table's buy-in with the balance for
 * the selected chip type. If the balance is enough it goes to ShowRoomJoinConfirmPopup, which
 * sends the join request on YES; if not, it goes to ShowBankingPopup. Most handlers wrap their
 * work in RunOnUiThread because messenger events can arrive off the UI thread, and several of them
 * first hide the lobby loader.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Locations;
using Android.Util;
using Android.Views;
using Android.Widget;
using MonoRummy;
using MonoRummy.Global;
using MonoRummy.Messanger;
using MonoRummy.Messenger;
using MonoRummy.ViewModels;
using mtt;
using MvvmCross.Droid.Support.V7.AppCompat;

namespace Velvolor.Android.Views
{
    public partial class LobbyView : MvxAppCompatActivity, FragmentManager.IOnBackStackChangedListener, ILocationListener
    {
        /// <summary>
        /// Shows the account screen for an account API response. It sets the header, the title and
        /// currentFragment to "Account" before anything else.
        /// </summary>
        private void NavigatToAccountFragment(OnAccountApiResponse obj)
        {
            MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "NavigateToAccountFragment");
            UpdateNavigationBackHeader("ACCOUNT");
            var title = FindViewById<TextView>(Resource.Id.title_lobby);
            currentFragment = "Account";
            title.Text = "ACCOUNT & BALANCE";
            // The account info is stored on the shared view model before the fragment is created,
            // so the fragment bound to that view model can read it.
            _LobbyViewModel._accountInfoEntity = obj.accountInfo;
            var accountFragment = new Fragments.LobbyFragments.AccountFragmentView { ViewModel = _LobbyViewModel };
            presenter.ShowFragment(accountFragment, true);
        }

        /// <summary>
        /// Asks the user to confirm a tournament action for _game. Confirming sets the global
        /// withdraw flag before handing the game to the view model, and then shows the loader while
        /// the request runs.
        /// </summary>
        public void ShowConfirmAlertBox(string msg, TourneyGame _game)
        {
            RunOnUiThread(() =>
            {
                MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "ShowConfirmationAlerBox");
                // Hides any loader so it does not sit over the popup.
                OnShowLoader(new LobbyLoaderMessage(this, false, ""));
                var param1 = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
                View loadPopUp = null;
                loadPopUp = LayoutInflater.Inflate(Resource.Layout.CommonPopUp, null);
                loadPopUp.LayoutParameters = param1;
                var titleTextView = loadPopUp.FindViewById<TextView>(Resource.Id.messagehadertext);
                titleTextView.Text = "ALERT";
                titleTextView.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                var infomsg = loadPopUp.FindViewById<TextView>(Resource.Id.messagetxt);
                infomsg.Text = msg;
                infomsg.SetTypeface(calibariRegular, TypefaceStyle.Normal);

                var btnpopup_ok = loadPopUp.FindViewById<Button>(Resource.Id.messagepopup_btnnotnow);
                btnpopup_ok.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                var btn_confirmLeave = loadPopUp.FindViewById<Button>(Resource.Id.messagepopup_yes);
                btn_confirmLeave.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                // The "not now" button only dismisses the popup and leaves the withdraw flag
                // untouched.
                btnpopup_ok.Click += (a, b) =>
                {
                    FullPopUpHolder.RemoveAllViews();
                    FullPopUpHolder.Visibility = ViewStates.Gone;
                };
                btn_confirmLeave.Click += (a, b) =>
                {
                    // The flag is set before TournySelectedItem, so code that reads
                    // IsTourneyWithdraw during that call already sees true.
                    GlobalApp.Current.IsTourneyWithdraw = true;
                    _LobbyViewModel.TournySelectedItem(_game);
                    FullPopUpHolder.RemoveAllViews();
                    FullPopUpHolder.Visibility = ViewStates.Gone;
                    OnShowLoader(new LobbyLoaderMessage(this, true, ""));
                };
                FullPopUpHolder.RemoveAllViews();
                FullPopUpHolder.AddView(loadPopUp);
                FullPopUpHolder.Visibility = ViewStates.Visible;
            });
        }

        /// <summary>
        /// Decides whether the user can afford the table in obj. If so, it shows the join
        /// confirmation; if not, it shows the matching banking popup. A balance exactly equal to
        /// the buy-in passes, because the test is &lt;=.
        /// </summary>
        private void ValidateChipsForRoomJoin(OnRoomJoinAccountRequest obj)
        {
            RunOnUiThread(() =>
            {
                MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "ValidateChipsForRoomJoin");
                OnShowLoader(new LobbyLoaderMessage(this, false, ""));
                // The buy-in is converted to int before any check. A value that Convert.ToInt32
                // cannot parse or that overflows throws inside this UI-thread action.
                var buyin = Convert.ToInt32(obj.currentGameRowEntity.Buyin);
                // Practice play is checked against DummyChips. For example, buy-in 500 with 450
                // dummy chips leads to ShowBankingPopup("PRACTICE").
                if (!string.IsNullOrEmpty(SelectedChipType) && SelectedChipType == "FREEROLL")
                {
                    if (buyin <= _LobbyViewModel.accountEntity.DummyChips)
                    {
                        ShowRoomJoinConfirmPopup(obj.currentGameRowEntity);
                    }
                    else
                    {
                        ShowBankingPopup("PRACTICE");
                    }
                }

                // Real play is checked against RealChips. If SelectedChipType is empty or any
                // value other than "FREEROLL" or "REAL", neither block runs and no popup appears,
                // although the loader has already been hidden.
                if (!string.IsNullOrEmpty(SelectedChipType) && SelectedChipType == "REAL")
                {
                    if (buyin <= _LobbyViewModel.accountEntity.RealChips)
                    {
                        ShowRoomJoinConfirmPopup(obj.currentGameRowEntity);
                    }
                    else
                    {
                        ShowBankingPopup("REAL");
                    }
                }
            });
        }

        /// <summary>
        /// Removes every lobby subscription by handing back the token kept when it was created,
        /// then removes the banking ones through UnRegisterBankingMessages. A subscription added to
        /// the activity without a matching line here stays registered after this runs.
        /// </summary>
        private void UnRegisterMessages()
        {
            messenger.Unsubscribe<GoToNewPaymentModeViewMessage>(OnGoToNewPaymentModeViewToken);
            messenger.Unsubscribe<AddNewGameRoomFromLobby>(addNewGameRoomFromLobbyToken);
            messenger.Unsubscribe<OnConnectionRetry>(onConnectionRetryToken);
            messenger.Unsubscribe<OnConnectionResume>(onConnectionResumeToken);
            messenger.Unsubscribe<OnReconnectionFailure>(onReconnectionFailureToken);
            messenger.Unsubscribe<RedirectToGameArea>(redirectToGameAreaToken);
            messenger.Unsubscribe<ShowActiveTablesPopUp>(showActiveTablesPopUpToken);
            messenger.Unsubscribe<MenuClick>(menuClickToken);
            messenger.Unsubscribe<LobbyLoaderMessage>(loaderToken);
            messenger.Unsubscribe<ShowMaxRoomJoinPopUp>(showMaxRoomJoinPopUpToken);
            messenger.Unsubscribe<CloseLobbyOnLogout>(closeLobbyOnLogoutToken);
            messenger.Unsubscribe<OnAlreadyJoinedRoom>(onAlreadyJoinedRoomToken);
            messenger.Unsubscribe<ShowChangePassword>(showChangePasswordToken);
            messenger.Unsubscribe<BlinkOpenTablesOnUserTurn>(blinkOpenTablesOnUserTurnToken);
            messenger.Unsubscribe<RegisterXamarininsights>(registerXamarininsightsToken);
            messenger.Unsubscribe<ShowLobbyMessages>(showLobbyMessagesToken);
            messenger.Unsubscribe<UpdateUserCount>(updateUserCountToken);
            messenger.Unsubscribe<ShowLobbyFilter>(ShowLobbyFilterToken);
            messenger.Unsubscribe<ShowTourneyLobby>(ShowTourneyLobbyToken);
            messenger.Unsubscribe<OnAccountInfo>(OnAccountInfoToken);
            messenger.Unsubscribe<OnUserCount>(OnUserCountToken);
            messenger.Unsubscribe<UserRoomJoinedList>(OnUserJoinedListToken);
            messenger.Unsubscribe<ShowTourneyLobbyFromGame>(ShowTourneyLobbyFromGameToken);
            messenger.Unsubscribe<OnTourneyLobbyExit>(OnTourneyLobbyExitToken);
            messenger.Unsubscribe<OnRoomJoinAccountRequest>(OnRoomJoinAccountRequestToken);
            messenger.Unsubscribe<OnRoomJoinError>(OnRoomJoinErrorToken);
            messenger.Unsubscribe<ShowAlertBox>(ShowAlertBoxToken);
            messenger.Unsubscribe<OnAccountApiResponse>(OnAccountApiResponseToken);
            messenger.Unsubscribe<ShowDisconnectionMessage>(ShowDisconnectionMessageToken);
            messenger.Unsubscribe<UpdateLobbyAccount>(UpdateLobbyAccountToken);
            messenger.Unsubscribe<RemoveSameIpRoom>(RemoveSameIpRoomToken);
            messenger.Unsubscribe<ShowPromotions>(ShowPromotionsToken);
            messenger.Unsubscribe<ShowLocationRestrictionPopUp>(ShowLocationRestrictionPopUpToken);
            messenger.Unsubscribe<ShowMMDBVAlidationPopUp>(ShowMMDBVAlidationPopUpToken);
            messenger.Unsubscribe<JoinTourneyRoomFromLobby>(JoinTourneyRoomFromLobbyToken);
            messenger.Unsubscribe<ShowClaimTourneyTkt>(ShowClaimTourneyTktPopupToken);
            messenger.Unsubscribe<TourneyClubResponse>(TourneyClubResponseToken);
            messenger.Unsubscribe<ShowVerificationPopUP>(ShowReverificationPopUpToken);
            messenger.Unsubscribe<ReverificationOtpSent>(ReverificationOtpSentToken);
            messenger.Unsubscribe<ReverificationOtpResult>(ReverificationOtpResultToken);
            UnRegisterBankingMessages();
        }

        /// <summary>
        /// Refreshes the lobby list when a user-count update arrives. It does so only if the lobby
        /// fragment exists and the global chip type is set and is not "TOURNEY", compared
        /// case-insensitively.
        /// </summary>
        private void UpdateUsers(UpdateUserCount obj)
        {
            MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "UpdateUsers");
            if (lobbyFragmentView != null && !string.IsNullOrEmpty(GlobalApp.Current.ChipType) && GlobalApp.Current.ChipType.ToUpper() != "TOURNEY")
            {
                lobbyFragmentView.BindLobbyList();
            }
        }

        /// <summary>
        /// Opens or refreshes the lobby of the tournament named in obj.roomName. When a withdrawal
        /// is pending, it runs that instead.
        /// </summary>
        private void NavigateToTourneyLobby(ShowTourneyLobby obj)
        {
            RunOnUiThread(() =>
            {
                try
                {
                    MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "NavigateToTourneyLobby");
                    TourneyLobbyViewModel vmTt = null;

                    // Looks up the tournament view model by room name. If no game matches, Find
                    // returns null and the ?. keeps vmTt null, which the later checks handle.
                    if (GlobalApp.Current.TourneyGames.Count > 0)
                    {
                        vmTt = GlobalApp.Current.TourneyGames.Find(a => a.TourneyViewModel.RoomName == obj.roomName)?.TourneyViewModel;
                    }

                    // Withdrawal path. If the tournament is known, it sends an unregister request
                    // with an empty EntryChip. It always sends the leave-lobby request. It then
                    // waits before calling ProcessMTT and returns without touching any lobby UI.
                    if (GlobalApp.Current.IsTourneyWithdraw)
                    {
                        if (vmTt != null)
                        {
                            var ech = new EntryChip();
                            var trr = new TourneyRegisterRequest
                            {
                                entryChip = ech,
                                IsUnreg = true
                            };
                            vmTt.SendRegistrationRequest.Execute(trr);
                        }

                        _LobbyViewModel.SendLeaveTourneyLobbyRequest.Execute(null);
                        Console.WriteLine("smartfox NavigateToTourneyLobby IsTourneyWithdraw before delay " + GlobalApp.Current.IsTourneyWithdraw.ToString() + " timer " + DateTime.Now.ToLongTimeString());
                        // A 6000 ms System.Timers.Timer is used. Its Elapsed event fires on a pool
                        // thread, so the handler marshals back to the UI thread.
                        var exitTimer = new System.Timers.Timer(6000);
                        exitTimer.Enabled = true;
                        exitTimer.Elapsed += delegate
                        {
                            RunOnUiThread(() =>
                            {
                                Console.WriteLine("smartfox NavigateToTourneyLobby IsTourneyWithdraw after delay " + GlobalApp.Current.IsTourneyWithdraw.ToString() + " timer " + DateTime.Now.ToLongTimeString());
                                ProcessMTT();
                                // AutoReset is left at its default, so the timer would fire every
                                // 6 s. Disabling and disposing it on the first tick makes
                                // ProcessMTT run once.
                                if (exitTimer != null)
                                {
                                    exitTimer.Enabled = false;
                                    exitTimer.Dispose();
                                    exitTimer = null;
                                }
                            });
                        };
                        return;
                    }
                    // While a tournament is being played and its view model is known, nothing
                    // changes. The method returns before the loader or headers are touched.
                    if (GlobalApp.Current.IsTourneyPlay && vmTt != null)
                    {
                        return;
                    }
                    OnShowLoader(new LobbyLoaderMessage(this, false, ""));
                    var llnavigationheader = FindViewById<LinearLayout>(Resource.Id.ll_navigationheader);
                    var ll_lobbyheader = FindViewById<LinearLayout>(Resource.Id.ll_lobbyheader);
                    // Swaps the lobby header for the navigation header, clears the selected chip
                    // type and highlights only the tourney tab. Clearing SelectedChipType means a
                    // later ValidateChipsForRoomJoin shows no popup until a chip type is chosen
                    // again.
                    RunOnUiThread(() =>
                    {
                        llnavigationheader.Visibility = ViewStates.Visible;
                        ll_lobbyheader.Visibility = ViewStates.Gone;
                        SelectedChipType = string.Empty;
                        llreal.SetBackgroundResource(0);
                        llfreeroll.SetBackgroundResource(0);
                        lltourney.SetBackgroundResource(Resource.Drawable.tourney_selection);
                        llactivetables.SetBackgroundResource(0);
                    });
                    // Whatever the value of IsLobbyView, the same choice follows. If the MTT lobby
                    // fragment is already current, its status is reset; otherwise a new one bound
                    // to vmTt is shown and kept in mttLobbyFragment. With vmTt null, only the
                    // header changes.
                    if (GlobalApp.Current.IsLobbyView)
                    {
                        // The current fragment is matched by its type name, so renaming
                        // MttLobbyFragmentView would send this case to the branch that pushes a
                        // new fragment.
                        if (presenter.GetCurrentFragment().GetType().Name.Equals("MttLobbyFragmentView"))
                        {
                            if (mttLobbyFragment != null && vmTt != null)
                            {
                                mttLobbyFragment.SetDefaultTourneyStatus();
                            }
                        }
                        else
                        {
                            if (vmTt != null)
                            {
                                var mttFragBtoT = new Fragments.LobbyFragments.MTT.MttLobbyFragmentView { ViewModel = vmTt };
                                mttLobbyFragment = mttFragBtoT;
                                presenter.ShowFragment(mttFragBtoT, true);
                            }
                        }
                    }
                    else
                    {
                        if (presenter.GetCurrentFragment().GetType().Name.Equals("MttLobbyFragmentView"))
                        {
                            if (mttLobbyFragment != null && vmTt != null)
                            {
                                mttLobbyFragment.SetDefaultTourneyStatus();
                            }
                        }
                        else
                        {
                            if (vmTt != null)
                            {
                                var mttLobFragment = new Fragments.LobbyFragments.MTT.MttLobbyFragmentView { ViewModel = vmTt };
                                mttLobbyFragment = mttLobFragment;
                                presenter.ShowFragment(mttLobFragment, true);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception is reported and swallowed, so a failure leaves the screen
                    // partly updated rather than crashing the activity.
                    MonoRummy.App.Logger.ReportException(ex, "LobbyView NavigationTourneyLobby");
                }
            });
        }

        /// <summary>
        /// Completes after a 5000 ms delay and does nothing else.
        /// </summary>
        private async Task sleep()
        {
            await Task.Delay(5000);
        }

        /// <summary>
        /// Shows a lobby message. A null message is ignored.
        /// </summary>
        private void ShowMessages(ShowLobbyMessages obj)
        {
            if (obj == null)
            {
                return;
            }
            // In the lobby, the text is shown in a one-button alert whose OK button uses the
            // shared Btnpopup_ok_Click handler.
            if (GlobalApp.Current.IsLobbyView)
            {
                RunOnUiThread(() =>
                {
                    MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "ShowMessage");
                    OnShowLoader(new LobbyLoaderMessage(this, false, string.Empty));
                    var param1 = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
                    View loadPopUp = null;
                    loadPopUp = LayoutInflater.Inflate(Resource.Layout.CommonAlertPopUp, null);
                    loadPopUp.LayoutParameters = param1;
                    var titleTextView = loadPopUp.FindViewById<TextView>(Resource.Id.messagehadertext);
                    titleTextView.Text = "Alert";
                    titleTextView.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                    var btnpopup_ok = loadPopUp.FindViewById<Button>(Resource.Id.messagepopup_ok);
                    btnpopup_ok.Click += Btnpopup_ok_Click;
                    btnpopup_ok.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                    var infomsg = loadPopUp.FindViewById<TextView>(Resource.Id.messagetxt);
                    infomsg.Text = obj.Message;
                    infomsg.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                    FullPopUpHolder.RemoveAllViews();
                    FullPopUpHolder.AddView(loadPopUp);
                    FullPopUpHolder.Visibility = ViewStates.Visible;
                });

            }
            else
            {
                // Outside the lobby, the text is forwarded as ShowMessageFromLobby only if at
                // least one game is open. Otherwise it is dropped.
                if (GlobalApp.Current.OpenGames != null && GlobalApp.Current.OpenGames.Count > 0)
                {
                    messenger.Publish(new ShowMessageFromLobby(this, obj.Message));
                }
            }
        }

        /// <summary>
        /// Routes a diagnostic message. A null message is ignored.
        /// </summary>
        private void RegisterInsights(RegisterXamarininsights obj)
        {
            if (obj == null)
            {
                return;
            }
            // Non-error entries are written to Firebase Crash logcat at verbose priority. The tag
            // is the screen name plus "False", and the text is the data plus the exception message
            // if there is one. Error entries are reported through the app logger instead.
            if (!obj.IsError)
            {
                Firebase.Crash.FirebaseCrash.Logcat(LogPriority.Verbose, obj.ScreenName + " " + obj.IsError.ToString(), obj.Data + (obj.ex != null ? obj.ex.Message : string.Empty));
            }
            else
            {
                MonoRummy.App.Logger.ReportException(obj.ex, "LobbyView RegisterInsights");
            }
        }

        /// <summary>
        /// Warns that the maximum number of rooms is already joined. The alert appears only while
        /// the lobby is in view and is silently skipped otherwise.
        /// </summary>
        private void OnMaxRoomJoinPopUp(ShowMaxRoomJoinPopUp obj)
        {
            if (GlobalApp.Current.IsLobbyView)
            {
                RunOnUiThread(() =>
                {
                    MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "OnMaxRoomJoinPopUp");
                    var param1 = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
                    View loadPopUp = null;
                    loadPopUp = LayoutInflater.Inflate(Resource.Layout.CommonAlertPopUp, null);
                    loadPopUp.LayoutParameters = param1;
                    var titleTextView = loadPopUp.FindViewById<TextView>(Resource.Id.messagehadertext);
                    titleTextView.Text = "Alert";
                    titleTextView.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                    var btnpopup_ok = loadPopUp.FindViewById<Button>(Resource.Id.messagepopup_ok);
                    btnpopup_ok.Click += Btnpopup_ok_Click;
                    btnpopup_ok.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                    var infomsg = loadPopUp.FindViewById<TextView>(Resource.Id.messagetxt);
                    infomsg.Text = "You have already joined maximum allowed rooms. Leave other rooms and try again.!";
                    infomsg.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                    FullPopUpHolder.RemoveAllViews();
                    FullPopUpHolder.AddView(loadPopUp);
                    FullPopUpHolder.Visibility = ViewStates.Visible;
                });
            }
        }

        /// <summary>
        /// Asks both runtimes to collect: GC.Collect for the managed heap across all generations,
        /// and Runtime.Gc for the Java heap. Both are requests, not guarantees. Any exception is
        /// reported and ignored.
        /// </summary>
        public void RunExplicitGC()
        {
            try
            {
                MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "RunExplicitGC");
                GC.Collect(GC.MaxGeneration);
                Java.Lang.Runtime.GetRuntime().Gc();
            }
            catch (Exception ex)
            {
                MonoRummy.App.Logger.ReportException(ex, "LobbyView RunExplicitGC");
            }
        }

        /// <summary>
        /// Closes the lobby on logout along one of two paths, chosen by IsBackPressedLogout.
        /// </summary>
        private void OnLogout(CloseLobbyOnLogout obj)
        {
            RunOnUiThread(() =>
            {
                MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "ONLogout");
                // Back-press path. The flag is reset first so a later logout takes the normal
                // path. It then finishes any open game activity, removes the SmartFox listeners
                // through the view model, runs a collection and ends the app's own process by its
                // pid.
                if (GlobalApp.Current.IsBackPressedLogout)
                {
                    GlobalApp.Current.IsBackPressedLogout = false;
                    if (GameApplication.Current.GameActivity != null)
                    {
                        GameApplication.Current.GameActivity.FinishGameView();
                    }
                    _LobbyViewModel.RemoveSfsListerns.Execute(null);
                    RunExplicitGC();
                    global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
                    // Builds a MAIN/HOME launcher intent in a new task with SingleTop and
                    // ClearTop, marked with an EXIT extra, then closes the view model and finishes
                    // the activity.
                    var intent = new Intent("android.intent.action.MAIN");
                    intent.AddCategory("android.intent.category.HOME");
                    intent.AddCategory(Intent.CategoryLauncher);
                    intent.AddFlags(ActivityFlags.NewTask);
                    intent.AddFlags(ActivityFlags.SingleTop);
                    intent.AddFlags(ActivityFlags.ClearTop);
                    intent.PutExtra("EXIT", true);
                    StartActivity(intent);
                    _LobbyViewModel.CloseLobbyViewModel.Execute(null);
                    RunOnUiThread(() => Finish());
                }
                else
                {
                    // Normal path. The logout is saved as IsLogout in shared preferences. Apply
                    // writes it to disk asynchronously.
                    ISharedPreferencesEditor editor = prefs.Edit();
                    editor.PutBoolean("IsLogout", true);
                    editor.Apply();
                    // Only the location-restriction and MMDB subscriptions are removed here, not
                    // the full UnRegisterMessages set.
                    messenger.Unsubscribe<ShowLocationRestrictionPopUp>(ShowLocationRestrictionPopUpToken);
                    messenger.Unsubscribe<ShowMMDBVAlidationPopUp>(ShowMMDBVAlidationPopUpToken);
                    // Records the login view as the minimized activity and flags that login should
                    // show, then starts LoginView before closing the view model and finishing the
                    // lobby.
                    GlobalApp.Current.MinimizedActivity = "LOGINVIEW";
                    GameApplication.Current.ShowLogin = true;
                    var intent = new Intent(this, typeof(LoginView));
                    StartActivity(intent);
                    _LobbyViewModel.CloseLobbyViewModel.Execute(null);
                    Finish();
                }
            });
        }

        /// <summary>
        /// Asks the user to confirm joining rowEntity. YES sends the room-join request through the
        /// view model and dismisses the popup; NO only dismisses it.
        /// </summary>
        private void ShowRoomJoinConfirmPopup(Game rowEntity)
        {
            RunOnUiThread(() =>
            {
                MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "ShowRoomJOinConfirmPopUp");
                var param1 = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
                View loadPopUp = null;
                loadPopUp = LayoutInflater.Inflate(Resource.Layout.CommonPopUp, null);
                loadPopUp.LayoutParameters = param1;
                var titleTextView = loadPopUp.FindViewById<TextView>(Resource.Id.messagehadertext);
                titleTextView.Text = "Confirm";
                titleTextView.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                var btnpopup_yes = loadPopUp.FindViewById<Button>(Resource.Id.messagepopup_yes);
                btnpopup_yes.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                btnpopup_yes.Text = "YES";
                btnpopup_yes.Click += (a, b) =>
                {
                    _LobbyViewModel.SendRoomJoinRequest(rowEntity);
                    ClearPopup();
                };
                var btnpopup_no = loadPopUp.FindViewById<Button>(Resource.Id.messagepopup_btnnotnow);
                btnpopup_no.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                btnpopup_no.Text = "NO";
                btnpopup_no.Click += (a, b) =>
                {
                    ClearPopup();
                };
                // Free-roll is shown as "Practice", and any other chip type is shown as it is.
                // SelectedChipType must not be null here, because ToUpperInvariant is called on it
                // directly; the ValidateChipsForRoomJoin path only arrives with a non-empty value.
                var chipType = string.Empty;
                if (SelectedChipType.ToUpperInvariant() == "FREEROLL")
                {
                    chipType = "Practice";
                }
                else
                {
                    chipType = SelectedChipType;
                }
                var gameType = string.Empty;
                var buyformsg = string.Empty;
                // Pool and deals games ("101", "201", "BESTOFTHREE", "DEALSRUMMY", trimmed and
                // compared case-insensitively) are described by buy-in, and "101" and "201" gain a
                // " Pool" suffix. Every other game type is described by point value as a bet
                // table.
                if (rowEntity.Gametype.Trim().ToUpper() == "101" || rowEntity.Gametype.Trim().ToUpper() == "201" || rowEntity.Gametype.Trim().ToUpper() == "BESTOFTHREE" || rowEntity.Gametype.Trim().ToUpper() == "DEALSRUMMY")
                {
                    if (rowEntity.Gametype.Trim().ToUpper() == "101" ||
                        rowEntity.Gametype.Trim().ToUpper() == "201")
                    {
                        gameType = rowEntity.Gametype + " Pool";
                    }
                    else
                    {
                        gameType = rowEntity.Gametype;
                    }
                    buyformsg = rowEntity.Buyin + " chips Buyin Table ?";
                }
                else
                {
                    gameType = rowEntity.Gametype;
                    buyformsg = rowEntity.PointValue + " Bet Table ?";
                }
                var infomsg = loadPopUp.FindViewById<TextView>(Resource.Id.messagetxt);
                // For example, REAL chips, Gametype "101", MaxPlayer 6 and Buyin 80 give "Do you
                // want to join REAL Chip | 101 Pool | 6 Players | 80 chips Buyin Table ?".
                infomsg.Text = string.Format("Do you want to join {0} Chip | {1} | {2} Players | {3}", chipType.ToUpperInvariant(), gameType, rowEntity.MaxPlayer, buyformsg);

                infomsg.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                FullPopUpHolder.RemoveAllViews();
                FullPopUpHolder.AddView(loadPopUp);
                FullPopUpHolder.Visibility = ViewStates.Visible;
            });
        }

        /// <summary>
        /// Tells the user the balance is too low and offers a way to top up. Only the exact string
        /// "REAL" gets the buy-chips version; any other value, including "PRACTICE", gets the
        /// claim-chips version.
        /// </summary>
        private void ShowBankingPopup(string chiptype)
        {
            RunOnUiThread(() =>
            {
                MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.LOBBYVIEW.ToString(), "ShowBankingPopUp");
                var param1 = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
                View loadPopUp = null;
                loadPopUp = LayoutInflater.Inflate(Resource.Layout.CommonPopUp, null);
                loadPopUp.LayoutParameters = param1;


                var titleTextView = loadPopUp.FindViewById<TextView>(Resource.Id.messagehadertext);
                // The title's background is removed and its text set to black, so this popup looks
                // different from the other CommonPopUp alerts.
                titleTextView.SetBackgroundResource(0);
                titleTextView.Text = "SORRY!";
                titleTextView.SetTextColor(Color.Black);
                titleTextView.SetTypeface(calibariRegular, TypefaceStyle.Normal);


                // The "yes" button is repurposed as the dismiss button, with a green background.
                // The "not now" button carries the top-up action.
                var btnpopup_ok = loadPopUp.FindViewById<Button>(Resource.Id.messagepopup_yes);
                btnpopup_ok.SetBackgroundResource(Resource.Drawable.green_button);
                btnpopup_ok.SetTypeface(calibariRegular, TypefaceStyle.Normal);

                var btnpopup_no = loadPopUp.FindViewById<Button>(Resource.Id.messagepopup_btnnotnow);
                btnpopup_no.SetTypeface(calibariRegular, TypefaceStyle.Normal);

                var txtContent = loadPopUp.FindViewById<TextView>(Resource.Id.messagetxt);
                txtContent.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                if (chiptype == "REAL")
                {
                    txtContent.Text = "Your balance is not enough to play on this table. Buy Real Chips to continue playing.";
                    btnpopup_no.Text = "BUY CHIPS";
                    // BUY CHIPS opens the Cashier menu entry through OnMenuClick and then
                    // dismisses the popup.
                    btnpopup_no.Click += (a, b) =>
                    {
                        OnMenuClick(new MenuClick(this, "Cashier"));
                        ClearPopup();
                    };
                    btnpopup_ok.Text = "NO THANKS";
                    btnpopup_ok.Click += (a, b) =>
                    {
                        ClearPopup();
                    };
                }
                else
                {
                    txtContent.Text = "Your balance is not enough to play on this table. Claim chips to continue playing.";
                    btnpopup_no.Text = "CLAIM CHIPS";
                    // CLAIM CHIPS opens the Account menu entry instead, which leads to
                    // NavigatToAccountFragment's account screen if OnMenuClick routes it there.
                    btnpopup_no.Click += (a, b) =>
                    {
                        OnMenuClick(new MenuClick(this, "Account"));
                        ClearPopup();
                    };
                    btnpopup_ok.Text = "CANCEL";
                    btnpopup_ok.Click += (a, b) =>
                    {
                        ClearPopup();
                    };
                }
                // Replaces whatever popup is showing, because the container is emptied before this
                // view is added.
                FullPopUpHolder.RemoveAllViews();
                FullPopUpHolder.AddView(loadPopUp);
                FullPopUpHolder.Visibility = ViewStates.Visible;
            });
        }
    }
}
