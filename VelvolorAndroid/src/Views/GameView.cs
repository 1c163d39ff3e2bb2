/*
 * Runs the in-game screen: an activity that keeps one GameFragment per open room in a pager that
 * cannot be swiped, and routes messenger events to the fragment for the room each event names.
 * OnCreate reads a room name from the launch intent's "GAME_BUNDLE", builds the GamePagerAdapter,
 * subscribes every message type on the main thread, and then adds that first room. Because the
 * activity is single-task, later launches arrive in OnNewIntent, which either adds a room or
 * switches to a page that is already open. When a room exits, the handlers remove it from
 * GlobalApp.Current.OpenGames and from the adapter together, and when none are left they go back
 * to the lobby and finish. OnDestroy undoes the subscriptions, the exception hook and the global
 * activity reference that OnCreate set up.
 */
namespace Velvolor.Android.Views
{
    using System;
    using System.Collections.Generic;
    using global::Android.App;
    using global::Android.Content;
    using global::Android.Content.PM;
    using global::Android.Graphics;
    using global::Android.Media;
    using global::Android.OS;
    using global::Android.Runtime;
    using global::Android.Support.V4.App;
    using global::Android.Support.V4.View;
    using global::Android.Util;
    using global::Android.Views;
    using global::Android.Widget;
    using Firebase;
    using Firebase.Analytics;
    using Firebase.Crash;
    using MonoRummy;
    using MonoRummy.Global;
    using MonoRummy.Helpers;
    using MonoRummy.Messanger;
    using MonoRummy.Messenger;
    using MonoRummy.Messenger.Gameplay;
    using OnSeatInfo = MonoRummy.Messenger.OnSeatInfo;
    using MonoRummy.Model;
    using MonoRummy.Model.rummy;
    using MonoRummy.ViewModels;
    using MvvmCross.Binding.BindingContext;
    using MvvmCross.Droid.Support.V4;
    using MvvmCross.Platform;
    using MvvmCross.Plugins.Messenger;
    using Velvolor.Android.Adapters;
    using Velvolor.Android.PushWoosh;
    using Velvolor.Android.Views.Fragments;
    using Pushwoosh;

    /// <summary>
    /// Portrait only. SingleTask means a launch intent sent while this activity exists goes to
    /// OnNewIntent instead of creating a second instance. The listed configuration changes are
    /// handled in place without recreating the activity, so the pager and its fragments survive
    /// keyboard and orientation changes.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTask, ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class GameView : MvxFragmentActivity
    {
        /// <summary>
        /// The view pager.
        /// </summary>
        private NonSwipeableViewPager _viewPager;

        /// <summary>
        /// The adapter.
        /// </summary>
        public GamePagerAdapter _adapter;

        /// <summary>
        /// The room to join.
        /// </summary>
        public string roomToJoin;

        /// <summary>
        /// The messenger.
        /// </summary>
        private IMvxMessenger _Messenger;

        /// <summary>
        /// The landing game room.
        /// </summary>
        private string LANDING_GAME_ROOM;

        /// <summary>
        /// The room to join key.
        /// </summary>
        private string ROOM_TO_JOIN;

        /// <summary>
        /// The media player.
        /// </summary>
        public MediaPlayer mediaPlayer;

        /// <summary>
        /// The vibrator.
        /// </summary>
        private Vibrator vibrator;
        public List<CheckBox> chkEntryChipCheckBoxes;

        /// <summary>
        /// The join room token.
        /// </summary>
        private MvxSubscriptionToken JoinRoomToken;

        /// <summary>
        /// The room exit token.
        /// </summary>
        private MvxSubscriptionToken RoomExitToken;

        /// <summary>
        /// The show buy in pop up token.
        /// </summary>
        private MvxSubscriptionToken showBuyInPopUpToken;

        /// <summary>
        /// The show game info token.
        /// </summary>
        private MvxSubscriptionToken ShowGameInfoToken;

        /// <summary>
        /// The show menu pop up token.
        /// </summary>
        private MvxSubscriptionToken ShowMenuPopUpToken;

        /// <summary>
        /// The on seat info token.
        /// </summary>   
        private MvxSubscriptionToken OnSeatInfoToken;

        /// <summary>
        /// The on game start timer token.
        /// </summary>
        private MvxSubscriptionToken OnGameStartTimerToken;

        /// <summary>
        /// The on handcard token.
        /// </summary>
        private MvxSubscriptionToken OnHandcardToken;

        /// <summary>
        /// The on cutjoker token.
        /// </summary>
        private MvxSubscriptionToken OnCutjokerToken;

        /// <summary>
        /// The on discard token.
        /// </summary>
        private MvxSubscriptionToken OnDiscardToken;

        /// <summary>
        /// The on user turn token.
        /// </summary>
        private MvxSubscriptionToken OnUserTurnToken;

        /// <summary>
        /// The on user action token.
        /// </summary>
        private MvxSubscriptionToken OnUserActionToken;

        /// <summary>
        /// The on players info token.
        /// </summary>
        private MvxSubscriptionToken OnPlayersInfoToken;

        /// <summary>
        /// The on game started token.
        /// </summary>
        private MvxSubscriptionToken OnGameStartedToken;

        /// <summary>
        /// The on point token.
        /// </summary>
        private MvxSubscriptionToken OnPointToken;

        /// <summary>
        /// The on meld token.
        /// </summary>
        private MvxSubscriptionToken OnMeldToken;

        /// <summary>
        /// The on meld resp token.
        /// </summary>
        private MvxSubscriptionToken OnMeldRespToken;

        /// <summary>
        /// The on meld info token.
        /// </summary>
        private MvxSubscriptionToken OnMeldInfoToken;

        /// <summary>
        /// The on picked card token.
        /// </summary>
        private MvxSubscriptionToken OnPickedCardToken;

        /// <summary>
        /// The on player away token.
        /// </summary>
        private MvxSubscriptionToken OnPlayerAwayToken;

        /// <summary>
        /// The on winner token.
        /// </summary>
        private MvxSubscriptionToken OnWinnerToken;

        /// <summary>
        /// The on game message token.
        /// </summary>
        private MvxSubscriptionToken OnGameMessageToken;

        /// <summary>
        /// The on player timed out token.
        /// </summary>
        private MvxSubscriptionToken OnPlayerTimedOutToken;

        /// <summary>
        /// The on topup response token.
        /// </summary>
        private MvxSubscriptionToken OnTopupResponseToken;

        /// <summary>
        /// The clear pop ups token.
        /// </summary>
        private MvxSubscriptionToken ClearPopUpsToken;

        /// <summary>
        /// The on connection retry token.
        /// </summary>
        private MvxSubscriptionToken OnConnectionRetryToken;

        /// <summary>
        /// The on connection resume token.
        /// </summary>
        private MvxSubscriptionToken OnConnectionResumeToken;

        /// <summary>
        /// The close game area on reconnection failure token.
        /// </summary>
        private MvxSubscriptionToken CloseGameAreaOnReconnectionFailureToken;

        /// <summary>
        /// The on declare init token.
        /// </summary>
        private MvxSubscriptionToken OnDeclareInitToken;

        /// <summary>
        /// The close game area on logout token.
        /// </summary>
        private MvxSubscriptionToken CloseGameAreaOnLogoutToken;

        /// <summary>
        /// The on wrong declare token.
        /// </summary>
        private MvxSubscriptionToken OnWrongDeclareToken;

        /// <summary>
        /// The clear game assets on reconnection token.
        /// </summary>
        private MvxSubscriptionToken ClearGameAssetsOnReconnectionToken;

        /// <summary>
        /// The referesh assets token.
        /// </summary>
        private MvxSubscriptionToken RefereshAssetsToken;

        /// <summary>
        /// The register xamarininsights token.
        /// </summary>
        private MvxSubscriptionToken RegisterXamarininsightsToken;

        /// <summary>
        /// The on sitting out token.
        /// </summary>
        private MvxSubscriptionToken OnSittingOutToken;

        /// <summary>
        /// The on shuffle deck token.
        /// </summary>
        private MvxSubscriptionToken OnShuffleDeckToken;

        /// <summary>
        /// The on gameended token.
        /// </summary>
        private MvxSubscriptionToken OnGameendedToken;

        /// <summary>
        /// The on tourney format token.
        /// </summary>
        private MvxSubscriptionToken OnTourneyFormatToken;

        /// <summary>
        /// The on table merge pause token.
        /// </summary>
        private MvxSubscriptionToken OnTableMergePauseToken;

        /// <summary>
        /// The rebuy chip info response token.
        /// </summary>
        private MvxSubscriptionToken RebuyChipInfoResponseToken;

        /// <summary>
        /// The is rebuy checked token.
        /// </summary>
        private MvxSubscriptionToken IsRebuyCheckedToken;

        /// <summary>
        /// The on dealer message token.
        /// </summary>
        private MvxSubscriptionToken OnDealerMessageToken;

        /// <summary>
        /// The show cashier popup token.
        /// </summary>
        private MvxSubscriptionToken ShowCashierPopupToken;

        /// <summary>
        /// The show room join confirmation token.
        /// </summary>
        private MvxSubscriptionToken ShowRoomJoinConfirmationToken;

        /// <summary>
        /// The show max room popup game area token.
        /// </summary>
        private MvxSubscriptionToken ShowMaxRoomPopupGameAreaToken;

        /// <summary>
        /// The on admin msg token.
        /// </summary>
        private MvxSubscriptionToken OnAdminMsgToken;

        /// <summary>
        /// The show disconnection message token.
        /// </summary>
        private MvxSubscriptionToken ShowDisconnectionMessageToken;

        /// <summary>
        /// The remove all game area token.
        /// </summary>
        private MvxSubscriptionToken RemoveAllGameAreaToken;

        /// <summary>
        /// The show concede option token.
        /// </summary>
        private MvxSubscriptionToken ShowConcedeOptionToken;

        /// <summary>
        /// The show rematch button token.
        /// </summary>
        private MvxSubscriptionToken ShowRematchButtonToken;

        /// <summary>
        /// The concede pop for me token.
        /// </summary>
        private MvxSubscriptionToken ConcedePopForMeToken;

        /// <summary>
        /// The declined opponent token.
        /// </summary>
        private MvxSubscriptionToken DeclinedOpponentToken;

        /// <summary>
        /// The table reset token.
        /// </summary>
        private MvxSubscriptionToken TableResetToken;

        /// <summary>
        /// The show split pop up token.
        /// </summary>
        private MvxSubscriptionToken ShowSplitPopUpToken;

        /// <summary>
        /// The show split options pop up token.
        /// </summary>
        private MvxSubscriptionToken ShowSplitOptionsPopUpToken;

        /// <summary>
        /// The show split declined pop up token.
        /// </summary>
        private MvxSubscriptionToken ShowSplitDeclinedPopUpToken;

        /// <summary>
        /// The show message from lobby token.
        /// </summary>
        private MvxSubscriptionToken ShowMessageFromLobbyToken;

        /// <summary>
        /// The send accept rematch request token.
        /// </summary>
        private MvxSubscriptionToken SendAcceptRematchRequestToken;

        /// <summary>
        /// The remove split timer message token.
        /// </summary>
        private MvxSubscriptionToken RemoveSplitTimerMessageToken;

        /// <summary>
        /// The show winner account message token.
        /// </summary>
        private MvxSubscriptionToken ShowWinnerAccountMessageToken;

        /// <summary>
        /// The show concede timer pop up token.
        /// </summary>
        private MvxSubscriptionToken ShowConcedeTimerPopUpToken;

        /// <summary>
        /// The show concede account message token.
        /// </summary>
        private MvxSubscriptionToken ShowConcedeAccountMessageToken;

        /// <summary>
        /// Gets or sets the game view model.
        /// </summary>
        /// <value>The game view model.</value>
        protected GameViewModel GameViewModel
        {
            // Casts the MvvmCross ViewModel to GameViewModel. The cast throws InvalidCastException
            // if a different view model type is bound, and it yields null before one is set. The
            // finish and logout paths below execute commands on it and rely on a GameViewModel
            // being present.
            get
            {
                return (GameViewModel)this.ViewModel;
            }

            set
            {
                // Writes through to the base ViewModel property, so the bindings and this typed
                // accessor always refer to the same instance.
                this.ViewModel = value;
            }
        }

        /// <summary>
        /// Called when [new intent].
        /// </summary>
        /// <param name="intent">Intent.</param>
        protected override void OnNewIntent(Intent intent)
        {
            // With a single-task activity, each relaunch lands here with the new intent, for
            // example from the lobby or from the notification built in SendUserTurnNotification.
            // this.Intent keeps the intent the activity was created with.
            base.OnNewIntent(intent);
            // An intent without extras does nothing here apart from the log line at the end.
            if (intent != null && intent.Extras != null)
            {
                if (this.mediaPlayer != null)
                {
                    this.mediaPlayer = new MediaPlayer();
                }

                // Reads the nested bundle stored under "GAME_BUNDLE", which is the same key
                // SendUserTurnNotification and OnCreate use.
                Bundle mBundle = intent.GetBundleExtra("GAME_BUNDLE");
                if (!mBundle.IsEmpty)
                {
                    // "LANDING_GAME_ROOM" selects a page that is already open, and "roomName" asks
                    // for a new room. SendUserTurnNotification writes the room under
                    // "LANDING_GAME_ROOM" and writes "ROOM_TO_JOIN" instead of "roomName". A tap
                    // on that notification therefore takes the page-switch branch below.
                    this.LANDING_GAME_ROOM = mBundle.GetString("LANDING_GAME_ROOM");
                    this.ROOM_TO_JOIN = mBundle.GetString("roomName");
                    // A room to join takes priority. When both keys are set, only AddNewGameRoom
                    // runs and the landing room is ignored. AddNewGameRoom itself skips a room
                    // that already has an active fragment.
                    if (!string.IsNullOrEmpty(this.ROOM_TO_JOIN))
                    {
                        this.AddNewGameRoom(this.ROOM_TO_JOIN);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(this.LANDING_GAME_ROOM))
                        {
                            // "DEFAULT" is compared after ToUpper, so "default" or "Default" also
                            // selects the first page.
                            if (this.LANDING_GAME_ROOM.ToUpper().Equals("DEFAULT"))
                            {
                                // Passing false for smoothScroll jumps to the page without the
                                // slide animation.
                                this._viewPager.SetCurrentItem(0, false);
                            }
                            else
                            {
                                // A negative index means the adapter has no page for that room,
                                // and the code then falls back to page 0. For example, if open
                                // rooms are at indexes 0, 1 and 2 and the landing room is at index
                                // 2, page 2 is shown. An unknown name shows page 0.
                                var roomIndex = this._adapter.GetRoomIndex(this.LANDING_GAME_ROOM);
                                if (roomIndex >= 0)
                                {
                                    this._viewPager.SetCurrentItem(roomIndex, false);
                                }
                                else
                                {
                                    this._viewPager.SetCurrentItem(0, false);
                                }
                            }
                        }
                    }

                    // Both fields are cleared, so a later intent that lacks these keys cannot
                    // reuse stale names. The extra is removed from this.Intent, the activity's
                    // stored intent, and not from the intent passed in, so it is not read again.
                    this.ROOM_TO_JOIN = string.Empty;
                    this.LANDING_GAME_ROOM = string.Empty;
                    this.Intent.RemoveExtra("GAME_BUNDLE");
                }
            }

            // This runs for every new intent, including those that carry no extras.
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ONNewIntent");
        }

        /// <summary>
        /// Called when [create].
        /// </summary>
        /// <param name="savedInstanceState">Saved instance state.</param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // base.OnCreate runs first so the activity and its binding context are initialised
            // before bindings are cleared and the layout is set.
            base.OnCreate(savedInstanceState);
            // Drops any bindings already on the binding context, so the view starts with none.
            // OnDestroy calls the same method again on teardown.
            this.ClearAllBindings();
            // Publishes this activity as the application-wide game activity. OnDestroy sets it
            // back to null, so readers see null once the activity is gone.
            GameApplication.Current.GameActivity = this;
            // Firebase is initialised here, before FirebaseAnalytics.GetInstance is called in the
            // try block below.
            FirebaseApp.InitializeApp(this);
            var config = FirebaseApp.Instance;
            // Fullscreen, keep-screen-on and immersive mode are applied here only when the
            // activity is launched with extras. OnStart and OnResume apply immersive mode again on
            // every start.
            if (this.Intent != null && this.Intent.Extras != null)
            {
                // Fullscreen hides the status bar, and KeepScreenOn stops the display from
                // sleeping while this window is visible.
                this.Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
                this.Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);

                // Only the room name is read at creation. "LANDING_GAME_ROOM" is honoured only in
                // OnNewIntent.
                Bundle gameBundle = this.Intent.GetBundleExtra("GAME_BUNDLE");
                this.ImmersiveMode();
                if (this.mediaPlayer != null)
                {
                    this.mediaPlayer = new MediaPlayer();
                }

                if (!gameBundle.IsEmpty)
                {
                    // The name is stored and joined only after the adapter exists further down,
                    // because AddNewGameRoom works through _adapter.
                    this.roomToJoin = gameBundle.GetString("roomName");
                    // The extra is removed, so a later read of the same Intent object no longer
                    // finds the bundle.
                    this.Intent.RemoveExtra("GAME_BUNDLE");
                }
            }

            // Layout inflation, the analytics instance and the subscriptions are wrapped, so a
            // failure is reported instead of ending OnCreate. Execution continues to the pager
            // setup either way.
            try
            {
                this.SetContentView(Resource.Layout.GameView);
                FirebaseAnalytics.GetInstance(this);
                // Subscriptions use strong references, so the messenger keeps this activity
                // reachable until UnSubsCribeMessage runs in OnDestroy.
                this.RegisterMessages();
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "GameView OnCreate");
            }

            // Empties the fragment manager's list of fragments it already holds, so the new
            // adapter starts with none.
            if (this.SupportFragmentManager.Fragments != null && this.SupportFragmentManager.Fragments.Count >= 0)
            {
                this.SupportFragmentManager.Fragments.Clear();
            }

            this._viewPager = this.FindViewById<NonSwipeableViewPager>(Resource.Id.pager);
            // The adapter is given the pager as well as the fragment manager. It maps room names
            // to pages for GetFragment(roomName), GetRoomIndex and RemoveFragment.
            this._adapter = new GamePagerAdapter(this, this.SupportFragmentManager, this._viewPager);
            this._viewPager.Adapter = this._adapter;
            // A limit of 3 keeps up to three pages on each side of the visible one alive.
            // Fragments for rooms that are not on screen therefore stay available for the
            // room-name lookups that game messages go through.
            this._viewPager.OffscreenPageLimit = 3;
            // Swiping is disabled, so rooms change only through SetCurrentItem calls in
            // OnNewIntent and OpenRoomByName.
            this._viewPager.SetPagingEnabled(false);
            if (!string.IsNullOrEmpty(this.roomToJoin))
            {
                // The first room is joined only now, once _viewPager and _adapter are both
                // assigned.
                this.AddNewGameRoom(this.roomToJoin);
            }

            // Cached for SendUserTurnNotification, which checks it for null before each vibration.
            this.vibrator = (Vibrator)this.GetSystemService(Context.VibratorService);

            // Hooks unhandled Android-side exceptions for the lifetime of this activity. The
            // handler reports the exception and restarts the app. OnDestroy removes the same
            // delegate, so the hook does not outlive the activity.
            AndroidEnvironment.UnhandledExceptionRaiser += this.AndroidEnvironmentUnhandledExceptionRaiser;
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnCreate");
        }

        /// <summary>
        /// Called when [save instance state].
        /// </summary>
        /// <param name="outState">Out state.</param>
        protected override void OnSaveInstanceState(Bundle outState)
        {
        }

        /// <summary>
        /// Called when [back pressed].
        /// </summary>
        public override void OnBackPressed()
        {
            // Back is consumed: base.OnBackPressed is not called, so the back key never finishes
            // this activity. A toast points the user to the lobby control instead.
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnBackPressed");
            Toast.MakeText(this, "Press lobby to return to lobby.", ToastLength.Short).Show();
        }

        /// <summary>
        /// Androids the environment unhandled exception raiser.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void AndroidEnvironmentUnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "AndroidEnvironmentUnhandledExceptionRaiser");
            // Reports the throwable before restarting, because RestartApp is the last step and the
            // app is torn down after it.
            App.Logger.ReportException(e.Exception, "GameView AndroidEnvironmentUnhandledExceptionRaiser ");
            // Every unhandled exception seen while this activity is registered ends in an app
            // restart. The log tag identifies this activity as the source.
            AppManager.RestartApp(this, "GameView AndroidEnvironmentUnhandledExceptionRaiser");
        }

        /// <summary>
        /// Called when [resume].
        /// </summary>
        protected override void OnResume()
        {
            // CurrentActivity is set before base.OnResume, so notification code that reads it
            // during resume already sees this activity.
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnResume");
            NotificationExtension.CurrentActivity = this;
            base.OnResume();
            // Immersive flags are applied again each time the activity returns to the foreground,
            // alongside the calls in OnCreate and OnStart.
            this.ImmersiveMode();
        }

        /// <summary>
        /// Called when [pause].
        /// </summary>
        protected override void OnPause()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnPause");
            // The slot is cleared only if it still holds this activity. If another activity has
            // resumed and taken it, that value is left in place.
            if (ReferenceEquals(NotificationExtension.CurrentActivity, this))
            {
                NotificationExtension.CurrentActivity = null;
            }

            base.OnPause();
        }

        /// <summary>
        /// Called when a key is pressed; the menu key is consumed.
        /// </summary>
        /// <returns>The key down.</returns>
        /// <param name="keyCode"></param>
        /// <param name="e"></param>
        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            // The hardware menu key is swallowed by returning true. Every other key goes to the
            // base handling.
            if (keyCode == Keycode.Menu)
            {
                return true;
            }

            return base.OnKeyDown(keyCode, e);
        }

        /// <summary>
        /// Called when [low memory].
        /// </summary>
        public override void OnLowMemory()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnLowMemory");

            // Each active game fragment is asked to run its own collection step, and null entries
            // in the adapter's list are skipped. base.OnLowMemory runs after all fragments are
            // handled.
            foreach (var fragment in this._adapter.GetActiveGameFragments())
            {
                if (fragment != null)
                {
                    fragment.RunExplicitGC();
                }
            }

            base.OnLowMemory();
        }

        #region private Methods

        /// <summary>
        /// Registers the messages.
        /// </summary>
        private void RegisterMessages()
        {
            // Resolves the messenger from the MvvmCross container. The same instance is kept for
            // UnSubsCribeMessage and for the Publish calls in OnUserTurnResponse and
            // RemoveGameAssetsOnReconnection.
            this._Messenger = Mvx.Resolve<IMvxMessenger>();
            // Every subscription uses SubscribeOnMainThread, so each handler runs on the UI
            // thread. MvxReference.Strong makes the messenger hold the handler, and so this
            // activity, until the token is passed to Unsubscribe.
            this.showBuyInPopUpToken = this._Messenger.SubscribeOnMainThread<ShowBuyInPopUp>(this.OnBuyInPopUp, MvxReference.Strong);
            this.ShowGameInfoToken = this._Messenger.SubscribeOnMainThread<ShowGameInfo>(this.OnGameInfo, MvxReference.Strong);
            this.ShowMenuPopUpToken = this._Messenger.SubscribeOnMainThread<ShowMenuPopUp>(this.OnMenuPopUp, MvxReference.Strong);
            this.OnSeatInfoToken = this._Messenger.SubscribeOnMainThread<OnSeatInfo>(this.OnSeatInfoResponse, MvxReference.Strong);
            this.OnGameStartTimerToken = this._Messenger.SubscribeOnMainThread<OnGameStartTimer>(this.OnGameStartTimer, MvxReference.Strong);
            this.OnHandcardToken = this._Messenger.SubscribeOnMainThread<OnHandcard>(this.OnHandCards, MvxReference.Strong);
            this.OnCutjokerToken = this._Messenger.SubscribeOnMainThread<OnCutjoker>(this.OnCutJoker, MvxReference.Strong);
            this.OnDiscardToken = this._Messenger.SubscribeOnMainThread<OnDiscard>(this.OnDiscardCard, MvxReference.Strong);
            this.OnUserTurnToken = this._Messenger.SubscribeOnMainThread<OnUserTurn>(this.OnUserTurnResponse, MvxReference.Strong);
            this.OnUserActionToken = this._Messenger.SubscribeOnMainThread<OnUserAction>(this.OnUserActionExecute, MvxReference.Strong);
            this.OnPlayersInfoToken = this._Messenger.SubscribeOnMainThread<OnPlayersInfo>(this.OnPlayersInfoExecute, MvxReference.Strong);
            this.OnGameStartedToken = this._Messenger.SubscribeOnMainThread<OnGameStarted>(this.OnGameStartedExecute, MvxReference.Strong);
            this.OnPointToken = this._Messenger.SubscribeOnMainThread<OnPoint>(this.OnScoreBoard, MvxReference.Strong);
            this.OnMeldToken = this._Messenger.SubscribeOnMainThread<OnMeld>(this.OnMeldExecute, MvxReference.Strong);
            this.OnMeldRespToken = this._Messenger.SubscribeOnMainThread<OnMeldResp>(this.OnMeldResponse, MvxReference.Strong);
            this.OnMeldInfoToken = this._Messenger.SubscribeOnMainThread<OnMeldInfo>(this.OnMeldInformation, MvxReference.Strong);
            this.OnPickedCardToken = this._Messenger.SubscribeOnMainThread<OnPickedCard>(this.OnPickedCardResponse, MvxReference.Strong);
            this.OnPlayerAwayToken = this._Messenger.SubscribeOnMainThread<OnPlayerAway>(this.OnPlayersAway, MvxReference.Strong);
            this.OnWinnerToken = this._Messenger.SubscribeOnMainThread<OnWinner>(this.OnWinnerExecute, MvxReference.Strong);
            this.OnGameMessageToken = this._Messenger.SubscribeOnMainThread<OnGameMessage>(this.OnMessageInfo, MvxReference.Strong);
            this.OnPlayerTimedOutToken = this._Messenger.SubscribeOnMainThread<OnPlayerTimedOut>(this.OnPlayerTimedOut, MvxReference.Strong);
            this.OnTopupResponseToken = this._Messenger.SubscribeOnMainThread<OnTopupResponse>(this.OnTopUpResponse, MvxReference.Strong);
            this.ClearPopUpsToken = this._Messenger.SubscribeOnMainThread<ClearPopUps>(this.OnClearPopUps, MvxReference.Strong);
            // OnRoomExitExecute drives room removal. This class also publishes it itself from
            // RemoveGameAssetsOnReconnection for rooms that have no fragment.
            this.RoomExitToken = this._Messenger.SubscribeOnMainThread<OnRoomExitExecute>(this.OnRoomExit, MvxReference.Strong);
            // Rooms picked in the lobby arrive as AddNewGameRoomFromLobby and are added as pages
            // by OnRoomJoinResponse.
            this.JoinRoomToken = this._Messenger.SubscribeOnMainThread<AddNewGameRoomFromLobby>(this.OnRoomJoinResponse, MvxReference.Strong);
            // The connection retry and resume messages toggle the reconnection popup on every
            // active fragment, not on one room.
            this.OnConnectionRetryToken = this._Messenger.SubscribeOnMainThread<OnConnectionRetry>(this.ShowReconnectionPopup, MvxReference.Strong);
            this.OnConnectionResumeToken = this._Messenger.SubscribeOnMainThread<OnConnectionResume>(this.HideReconnectionPopup, MvxReference.Strong);
            this.CloseGameAreaOnReconnectionFailureToken = this._Messenger.SubscribeOnMainThread<CloseGameAreaOnReconnectionFailure>(this.OnReconnectionFailure, MvxReference.Strong);
            this.OnDeclareInitToken = this._Messenger.SubscribeOnMainThread<OnDeclareInit>(this.DeclareInitialize, MvxReference.Strong);
            this.CloseGameAreaOnLogoutToken = this._Messenger.SubscribeOnMainThread<CloseGameAreaOnLogout>(this.OnLogout, MvxReference.Strong);
            this.OnWrongDeclareToken = this._Messenger.SubscribeOnMainThread<OnWrongDeclare>(this.WrongDecalaration, MvxReference.Strong);
            this.ClearGameAssetsOnReconnectionToken = this._Messenger.SubscribeOnMainThread<ClearGameAssetsOnReconnection>(this.RemoveGameAssetsOnReconnection, MvxReference.Strong);
            this.RefereshAssetsToken = this._Messenger.SubscribeOnMainThread<RefereshAssets>(this.OnRefreshAssets, MvxReference.Strong);
            this.RegisterXamarininsightsToken = this._Messenger.SubscribeOnMainThread<RegisterXamarininsights>(this.RegisterInsights, MvxReference.Strong);
            this.OnSittingOutToken = this._Messenger.SubscribeOnMainThread<OnSittingOut>(this.SitoutResponse, MvxReference.Strong);
            this.OnShuffleDeckToken = this._Messenger.SubscribeOnMainThread<OnShuffleDeck>(this.ReShuffleDeck, MvxReference.Strong);
            this.OnGameendedToken = this._Messenger.SubscribeOnMainThread<OnGameEnded>(this.OnGameEnd, MvxReference.Strong);
            this.OnTourneyFormatToken = this._Messenger.SubscribeOnMainThread<OnTourneyFormat>(this.GameInfoTourneyLevel, MvxReference.Strong);
            this.OnTableMergePauseToken = this._Messenger.SubscribeOnMainThread<OnTableMergePause>(this.GameInfoTableMerge, MvxReference.Strong);
            this.RebuyChipInfoResponseToken = this._Messenger.SubscribeOnMainThread<RebuyChipInfoResponse>(this.OnRebuyRequestRespose, MvxReference.Strong);
            this.IsRebuyCheckedToken = this._Messenger.SubscribeOnMainThread<IsRebuyChecked>(this.OnRebuyChecked, MvxReference.Strong);
            this.OnDealerMessageToken = this._Messenger.SubscribeOnMainThread<OnDealerMessage>(this.DealerMessage, MvxReference.Strong);
            this.ShowCashierPopupToken = this._Messenger.SubscribeOnMainThread<ShowCashierpopup>(this.OnShowCashierPopup, MvxReference.Strong);
            this.ShowRoomJoinConfirmationToken = this._Messenger.SubscribeOnMainThread<ShowRoomJoinConfirmation>(this.OnJoinConfirmation, MvxReference.Strong);
            this.ShowMaxRoomPopupGameAreaToken = this._Messenger.SubscribeOnMainThread<ShowMaxRoomPopupGameArea>(this.OnMaxRoomspopup, MvxReference.Strong);
            this.OnAdminMsgToken = this._Messenger.SubscribeOnMainThread<OnAdminMsg>(this.OnAdminMessage, MvxReference.Strong);
            this.ShowDisconnectionMessageToken = this._Messenger.SubscribeOnMainThread<ShowDisconnectionMessage>(this.OnUserDisconnection, MvxReference.Strong);
            this.RemoveAllGameAreaToken = this._Messenger.SubscribeOnMainThread<RemoveAllGameArea>(this.OnRemoveGameArea, MvxReference.Strong);
            this.ShowConcedeOptionToken = this._Messenger.SubscribeOnMainThread<ConcedeOptionResponse>(this.ShowConcedeOptions, MvxReference.Strong);
            this.ShowRematchButtonToken = this._Messenger.SubscribeOnMainThread<DisplayRematchButton>(this.ShowRematchButton, MvxReference.Strong);
            this.ConcedePopForMeToken = this._Messenger.SubscribeOnMainThread<ConcedePopupForMe>(this.ShowConcedeTimerForMe, MvxReference.Strong);
            this.DeclinedOpponentToken = this._Messenger.SubscribeOnMainThread<DeclinedOpponentPopUp>(this.ShowDeclinedOpponentPopUp, MvxReference.Strong);
            this.TableResetToken = this._Messenger.SubscribeOnMainThread<ResetTableRematchAccepted>(this.ResetTableRematchAccept, MvxReference.Strong);
            this.ShowSplitPopUpToken = this._Messenger.SubscribeOnMainThread<ShowSplitPopUp>(this.SplitMessagePopUp, MvxReference.Strong);
            this.ShowSplitOptionsPopUpToken = this._Messenger.SubscribeOnMainThread<ShowSplitOptionsPopUp>(this.SplitOptionsPopUp, MvxReference.Strong);
            this.ShowSplitDeclinedPopUpToken = this._Messenger.SubscribeOnMainThread<ShowSplitDeclinedPopUp>(this.SplitDeclinedPopUp, MvxReference.Strong);
            this.ShowMessageFromLobbyToken = this._Messenger.SubscribeOnMainThread<ShowMessageFromLobby>(this.ShowMessagesFromLobby, MvxReference.Strong);
            this.SendAcceptRematchRequestToken = this._Messenger.SubscribeOnMainThread<SendAcceptRematchRequest>(this.SendSplitAcceptRematch, MvxReference.Strong);
            this.RemoveSplitTimerMessageToken = this._Messenger.SubscribeOnMainThread<RemoveSplitTimerMessage>(this.RemoveSplitTimer, MvxReference.Strong);
            this.ShowWinnerAccountMessageToken = this._Messenger.SubscribeOnMainThread<ShowWinnerAccountMessage>(this.ShowWinnerAmountPopUp, MvxReference.Strong);
            this.ShowConcedeTimerPopUpToken = this._Messenger.SubscribeOnMainThread<ShowConcedeTimerPopUp>(this.ShowConcedeTimer, MvxReference.Strong);
            // Each message type subscribed here has a matching Unsubscribe in UnSubsCribeMessage
            // that uses the same token field. A new subscription needs both a new field and a new
            // Unsubscribe line.
            this.ShowConcedeAccountMessageToken = this._Messenger.SubscribeOnMainThread<ShowConcedeAccountMessage>(this.ShowConcedeInsufficientChips, MvxReference.Strong);
        }

        /// <summary>
        /// Uns the sub scribe message.
        /// </summary>
        private void UnSubsCribeMessage()
        {
            // Releases the strong subscriptions taken in RegisterMessages and is called from
            // OnDestroy. Each token is passed back together with the message type it was
            // subscribed for, and the order of the calls does not matter.
            this._Messenger.Unsubscribe<AddNewGameRoomFromLobby>(this.JoinRoomToken);
            this._Messenger.Unsubscribe<OnRoomExitExecute>(this.RoomExitToken);
            this._Messenger.Unsubscribe<ShowBuyInPopUp>(this.showBuyInPopUpToken);
            this._Messenger.Unsubscribe<ShowGameInfo>(this.ShowGameInfoToken);
            this._Messenger.Unsubscribe<ShowMenuPopUp>(this.ShowMenuPopUpToken);
            this._Messenger.Unsubscribe<OnSeatInfo>(this.OnSeatInfoToken);
            this._Messenger.Unsubscribe<OnGameStartTimer>(this.OnGameStartTimerToken);
            this._Messenger.Unsubscribe<OnHandcard>(this.OnHandcardToken);
            this._Messenger.Unsubscribe<OnCutjoker>(this.OnCutjokerToken);
            this._Messenger.Unsubscribe<OnDiscard>(this.OnDiscardToken);
            this._Messenger.Unsubscribe<OnUserTurn>(this.OnUserTurnToken);
            this._Messenger.Unsubscribe<OnUserAction>(this.OnUserActionToken);
            this._Messenger.Unsubscribe<OnPlayersInfo>(this.OnPlayersInfoToken);
            this._Messenger.Unsubscribe<OnGameStarted>(this.OnGameStartedToken);
            this._Messenger.Unsubscribe<OnPoint>(this.OnPointToken);
            this._Messenger.Unsubscribe<OnMeld>(this.OnMeldToken);
            this._Messenger.Unsubscribe<OnMeldResp>(this.OnMeldRespToken);
            this._Messenger.Unsubscribe<OnMeldInfo>(this.OnMeldInfoToken);
            this._Messenger.Unsubscribe<OnPickedCard>(this.OnPickedCardToken);
            this._Messenger.Unsubscribe<OnPlayerAway>(this.OnPlayerAwayToken);
            this._Messenger.Unsubscribe<OnWinner>(this.OnWinnerToken);
            this._Messenger.Unsubscribe<OnGameMessage>(this.OnGameMessageToken);
            this._Messenger.Unsubscribe<OnPlayerTimedOut>(this.OnPlayerTimedOutToken);
            this._Messenger.Unsubscribe<OnTopupResponse>(this.OnTopupResponseToken);
            this._Messenger.Unsubscribe<ClearPopUps>(this.ClearPopUpsToken);
            this._Messenger.Unsubscribe<OnConnectionRetry>(this.OnConnectionRetryToken);
            this._Messenger.Unsubscribe<OnConnectionResume>(this.OnConnectionResumeToken);
            this._Messenger.Unsubscribe<CloseGameAreaOnReconnectionFailure>(this.CloseGameAreaOnReconnectionFailureToken);
            this._Messenger.Unsubscribe<OnDeclareInit>(this.OnDeclareInitToken);
            this._Messenger.Unsubscribe<CloseGameAreaOnLogout>(this.CloseGameAreaOnLogoutToken);
            this._Messenger.Unsubscribe<OnWrongDeclare>(this.OnWrongDeclareToken);
            this._Messenger.Unsubscribe<ClearGameAssetsOnReconnection>(this.ClearGameAssetsOnReconnectionToken);
            this._Messenger.Unsubscribe<RefereshAssets>(this.RefereshAssetsToken);
            this._Messenger.Unsubscribe<RegisterXamarininsights>(this.RegisterXamarininsightsToken);
            this._Messenger.Unsubscribe<OnSittingOut>(this.OnSittingOutToken);
            this._Messenger.Unsubscribe<OnShuffleDeck>(this.OnShuffleDeckToken);
            this._Messenger.Unsubscribe<OnGameEnded>(this.OnGameendedToken);
            this._Messenger.Unsubscribe<OnTourneyFormat>(this.OnTourneyFormatToken);
            this._Messenger.Unsubscribe<OnTableMergePause>(this.OnTableMergePauseToken);
            this._Messenger.Unsubscribe<RebuyChipInfoResponse>(this.RebuyChipInfoResponseToken);
            this._Messenger.Unsubscribe<IsRebuyChecked>(this.IsRebuyCheckedToken);
            this._Messenger.Unsubscribe<OnDealerMessage>(this.OnDealerMessageToken);
            this._Messenger.Unsubscribe<ShowCashierpopup>(this.ShowCashierPopupToken);
            this._Messenger.Unsubscribe<ShowRoomJoinConfirmation>(this.ShowRoomJoinConfirmationToken);
            this._Messenger.Unsubscribe<ShowMaxRoomPopupGameArea>(this.ShowMaxRoomPopupGameAreaToken);
            this._Messenger.Unsubscribe<OnAdminMsg>(this.OnAdminMsgToken);
            this._Messenger.Unsubscribe<ShowDisconnectionMessage>(this.ShowDisconnectionMessageToken);
            this._Messenger.Unsubscribe<RemoveAllGameArea>(this.RemoveAllGameAreaToken);
            this._Messenger.Unsubscribe<ConcedeOptionResponse>(this.ShowConcedeOptionToken);
            this._Messenger.Unsubscribe<DisplayRematchButton>(this.ShowRematchButtonToken);
            this._Messenger.Unsubscribe<ConcedePopupForMe>(this.ConcedePopForMeToken);
            this._Messenger.Unsubscribe<DeclinedOpponentPopUp>(this.DeclinedOpponentToken);
            this._Messenger.Unsubscribe<ResetTableRematchAccepted>(this.TableResetToken);
            this._Messenger.Unsubscribe<ShowSplitDeclinedPopUp>(this.ShowSplitDeclinedPopUpToken);
            this._Messenger.Unsubscribe<ShowSplitOptionsPopUp>(this.ShowSplitOptionsPopUpToken);
            this._Messenger.Unsubscribe<ShowSplitPopUp>(this.ShowSplitPopUpToken);
            this._Messenger.Unsubscribe<ShowMessageFromLobby>(this.ShowMessageFromLobbyToken);
            this._Messenger.Unsubscribe<SendAcceptRematchRequest>(this.SendAcceptRematchRequestToken);
            this._Messenger.Unsubscribe<RemoveSplitTimerMessage>(this.RemoveSplitTimerMessageToken);
            this._Messenger.Unsubscribe<ShowWinnerAccountMessage>(this.ShowWinnerAccountMessageToken);
            this._Messenger.Unsubscribe<ShowConcedeTimerPopUp>(this.ShowConcedeTimerPopUpToken);
            this._Messenger.Unsubscribe<ShowConcedeAccountMessage>(this.ShowConcedeAccountMessageToken);
        }

        /// <summary>
        /// Shows the concede insufficient chips.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void ShowConcedeInsufficientChips(ShowConcedeAccountMessage obj)
        {
            // This handler shows the common pattern: a null message or an empty room name is
            // dropped, and otherwise the message goes only to the fragment the adapter holds for
            // that room. No page change happens.
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ShowConcedeInsufficientChips");
            if (obj == null || string.IsNullOrEmpty(obj.roomName))
            {
                return;
            }

            // GetCurrentGameFragment returns null when the room has no page, so messages for rooms
            // already closed are ignored.
            var currentGame = this.GetCurrentGameFragment(obj.roomName);
            if (currentGame != null)
            {
                currentGame.ShowConcedeInSufficientMessage();
            }
        }

        /// <summary>
        /// Shows the concede timer.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void ShowConcedeTimer(ShowConcedeTimerPopUp obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ShowConcedeTimer");
            if (obj == null || string.IsNullOrEmpty(obj.roomName))
            {
                return;
            }

            var currentGame = this.GetCurrentGameFragment(obj.roomName);
            if (currentGame != null)
            {
                // The popup flag and the concede time are passed through unchanged. The fragment
                // decides whether to show or hide the timer.
                currentGame.ShowConcedeTimer(obj.IsShowPopUp, obj.concendeTime);
            }
        }

        /// <summary>
        /// Shows the winner amount pop up.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void ShowWinnerAmountPopUp(ShowWinnerAccountMessage obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ShowWinnerAmountPopUp");
            if (obj == null || string.IsNullOrEmpty(obj.roomName))
            {
                return;
            }

            var currentGame = this.GetCurrentGameFragment(obj.roomName);
            if (currentGame != null)
            {
                // The sufficiency flag is passed through unchanged to SendAcceptSplitRequest, so
                // the request depends only on what the publisher computed.
                currentGame.SendAcceptSplitRequest(obj.IsAmountSuffcient);
            }
        }

        /// <summary>
        /// Removes the split timer.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void RemoveSplitTimer(RemoveSplitTimerMessage obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ShowWinnerAmountPopUp");
            if (obj == null || string.IsNullOrEmpty(obj.roomName))
            {
                return;
            }

            // Only the named room's split timer popup is removed. Other open rooms are left alone.
            var currentGame = this.GetCurrentGameFragment(obj.roomName);
            if (currentGame != null)
            {
                currentGame.RemoveSplitTimerPopUp();
            }
        }

        /// <summary>
        /// Sends the split accept rematch.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void SendSplitAcceptRematch(SendAcceptRematchRequest obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "SendAplitAcceptRematch");
            if (obj == null || string.IsNullOrEmpty(obj.roomName))
            {
                return;
            }

            var currentGame = this.GetCurrentGameFragment(obj.roomName);
            if (currentGame != null)
            {
                // IsShowMsg is forwarded so the fragment can decide whether to show a message when
                // it sends the rematch acceptance.
                currentGame.SendRematchAcceptRequest(obj.IsShowMsg);
            }
        }

        /// <summary>
        /// Shows the messages from lobby.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void ShowMessagesFromLobby(ShowMessageFromLobby obj)
        {
            // Unlike the room handlers, this one targets whichever page is on screen and not a
            // room by name. The lookup and the cast are inside the try, so a failure is reported
            // instead of being thrown from the messenger callback.
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ShowMessageFromlobby");
                if (obj != null)
                {
                    // The page index comes from the pager, so a lobby message reaches only the
                    // room the user is looking at.
                    var currentGame = (GameFragment)this._adapter.GetFragment(this._viewPager.CurrentItem);
                    // An empty message is dropped even when a current fragment exists.
                    if (currentGame != null && !string.IsNullOrEmpty(obj.msg))
                    {
                        currentGame.ShowMessageFromLobby(obj.msg);
                    }
                }
            }
            catch (Exception e)
            {
                App.Logger.ReportException(e, "GameView ShowMessageFromLobby ");
            }
        }

        /// <summary>
        /// Shows the declined pop up.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void SplitDeclinedPopUp(ShowSplitDeclinedPopUp obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "SplitDeclinedPopUp");
            if (obj == null || string.IsNullOrEmpty(obj.roomName))
            {
                return;
            }

            var currentGame = this.GetCurrentGameFragment(obj.roomName);
            if (currentGame != null)
            {
                // The timer value from the message is passed on as is to the declined popup.
                currentGame.ShowDeclinedPopUp(obj.timer);
            }
        }

        /// <summary>
        /// Options for te pop up.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void SplitOptionsPopUp(ShowSplitOptionsPopUp obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "SplitoptionPopUp");
            if (obj == null || string.IsNullOrEmpty(obj.roomName))
            {
                return;
            }

            var currentGame = this.GetCurrentGameFragment(obj.roomName);
            if (currentGame != null)
            {
                // The cast to int drops any fractional part of the split amount before it reaches
                // the popup. The timer and the requester's rematch permission are forwarded
                // unchanged.
                currentGame.ShowSplitOptionsPopUp(obj.timer, (int)obj.splitAmount, obj.RequesterRematchAllowed);
            }
        }

        /// <summary>
        /// Splits the message pop up.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void SplitMessagePopUp(ShowSplitPopUp obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "SplitMessagepopUp");
            if (obj == null || string.IsNullOrEmpty(obj.roomName))
            {
                return;
            }

            var currentGame = this.GetCurrentGameFragment(obj.roomName);
            if (currentGame != null)
            {
                // Shows the split popup on the named room only, with the timer value the message
                // carries.
                currentGame.ShowSplitPopUp(obj.timer);
            }
        }

        /// <summary>
        /// Resets the table rematch accept.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void ResetTableRematchAccept(ResetTableRematchAccepted obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ResetTableRematchAccept");
            if (obj == null || string.IsNullOrEmpty(obj.roomName))
            {
                return;
            }

            var currentGame = this.GetCurrentGameFragment(obj.roomName);
            if (currentGame != null)
            {
                // This message always calls ResetTableOnRematch with false. Other values for that
                // argument come only from other callers.
                currentGame.ResetTableOnRematch(false);
            }
        }

        /// <summary>
        /// Shows the declined opponent pop up.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void ShowDeclinedOpponentPopUp(DeclinedOpponentPopUp obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ShowDeclinedOpponentPopUp");
            if (obj == null || string.IsNullOrEmpty(obj.roomName))
            {
                return;
            }

            var currentGame = this.GetCurrentGameFragment(obj.roomName);
            if (currentGame != null)
            {
                // Shows the declined-opponent popup on the named room only. The message carries
                // nothing else that is used.
                currentGame.ShowDeclinedOpponent();
            }
        }

        /// <summary>
        /// Shows the concede timer for me.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void ShowConcedeTimerForMe(ConcedePopupForMe obj)
        {
        }

        /// <summary>
        /// Shows the rematch button.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void ShowRematchButton(DisplayRematchButton obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ShowRematchButton");
            // The room name is read from the nested rematch entity, and the whole entity is handed
            // to the fragment to render the button.
            if (obj == null || string.IsNullOrEmpty(obj.rematchButtonEntity.roomName))
            {
                return;
            }

            var currentGame = this.GetCurrentGameFragment(obj.rematchButtonEntity.roomName);
            if (currentGame != null)
            {
                currentGame.ShowRematchButton(obj.rematchButtonEntity);
            }
        }

        /// <summary>
        /// Shows the concede options.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void ShowConcedeOptions(ConcedeOptionResponse obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ShowConcedeOptions");
            // Works like ShowRematchButton: the room name comes from the nested concede entity,
            // and the full entity is forwarded.
            if (obj == null || string.IsNullOrEmpty(obj.concedeOptionEntity.roomName))
            {
                return;
            }

            var currentGame = this.GetCurrentGameFragment(obj.concedeOptionEntity.roomName);
            if (currentGame != null)
            {
                currentGame.ShowConcedeOptions(obj.concedeOptionEntity);
            }
        }

        /// <summary>
        /// Ons the remove game area.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnRemoveGameArea(RemoveAllGameArea obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnRemoveGameArea");
            // Created outside the UI action and captured by it, so both the success path and the
            // exception path log under the same "joinedRoom_Exit" event with these pairs.
            var valuePairs = new Dictionary<string, string>();

            // The handler is already on the main thread through SubscribeOnMainThread.
            // RunOnUiThread called from the UI thread runs the action at once and does not queue
            // it.
            this.RunOnUiThread(() =>
            {
                try
                {
                    if (obj == null)
                    {
                        return;
                    }

                    if (obj != null)
                    {
                        // Copies OpenGames into a local list, so the loop below can clear
                        // GlobalApp.Current.OpenGames without breaking the enumeration.
                        List<GameViews> lstGameViewModels = new List<GameViews>();

                        foreach (var game in GlobalApp.Current.OpenGames)
                        {
                            lstGameViewModels.Add(game);
                        }

                        // A null RoomNames means every room is closed and the activity finishes. A
                        // non-null list removes only the named rooms and keeps the activity open.
                        if (obj.RoomNames == null)
                        {
                            foreach (var game in lstGameViewModels)
                            {
                                // For each room, its page is removed if it has a fragment, and the
                                // global list is cleared. After the first pass OpenGames is
                                // already empty, and the local copy keeps driving the loop. If the
                                // adapter has no pages, neither removal happens.
                                if (this._adapter != null && this._adapter.Count > 0)
                                {
                                    if (this.GetCurrentGameFragment(game.RoomName) != null)
                                    {
                                        this._adapter.RemoveFragment(game.RoomName);
                                    }

                                    GlobalApp.Current.OpenGames.Clear();
                                }
                            }

                            // The fragment manager's list is emptied before the activity is
                            // finished.
                            if (this.SupportFragmentManager.Fragments != null)
                            {
                                this.SupportFragmentManager.Fragments.Clear();
                            }

                            // Goes to the lobby, closes the view model and finishes. This happens
                            // even when nothing was removed above.
                            this.FinishGameActivity();
                        }
                        else if (this._adapter != null && this._adapter.Count > 0)
                        {
                            // For each named room, the first matching OpenGames entry is removed
                            // by index and its page is removed. Names that are not open are
                            // skipped. For example, RoomNames {"A","C"} with A, B and C open
                            // leaves only B. This branch runs only when the adapter has at least
                            // one page.
                            foreach (var room in obj.RoomNames)
                            {
                                if (GlobalApp.Current.OpenGames.Exists(a => a.RoomName == room))
                                {
                                    int index = GlobalApp.Current.OpenGames.FindIndex(a => a.RoomName == room);
                                    GlobalApp.Current.OpenGames.RemoveAt(index);
                                }

                                if (this.GetCurrentGameFragment(room) != null)
                                {
                                    this._adapter.RemoveFragment(room);
                                }
                            }
                        }

                        // On success the event is logged with an empty dictionary. Only the
                        // exception path adds an entry.
                        App.Logger.RegisterFirebaseEvent("joinedRoom_Exit", valuePairs);
                    }
                }
                catch (Exception ex)
                {
                    // The exception text is added under "ExitRoom_Ex" before the same event name
                    // is logged and the exception is reported.
                    valuePairs.Add("ExitRoom_Ex", ex.Message);
                    App.Logger.RegisterFirebaseEvent("joinedRoom_Exit", valuePairs);
                    App.Logger.ReportException(ex, "GameView OnRemoveGameArea ");
                }
            });
        }

        /// <summary>
        /// Ons the user disconnection.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnUserDisconnection(ShowDisconnectionMessage obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnUserDisconnection");
            App.Logger.WriteToFile("Game OnUserDisconnection ", " is lobby view " + GlobalApp.Current.IsLobbyView);
            // Disconnection is ignored while the lobby is in front. OnStart sets IsLobbyView to
            // false when this screen starts.
            if (GlobalApp.Current.IsLobbyView == false)
            {
                this.RunOnUiThread(() =>
                {
                    try
                    {
                        App.Logger.WriteToFile("Game OnUserDisconnection ", " enter try ");

                        GameFragment fragment = null;
                        // The page is read only when CurrentItem is within the adapter's count.
                        // With no pages, fragment stays null and the activity is not finished, but
                        // global data is still cleared below.
                        if (this._adapter.Count > this._viewPager.CurrentItem)
                        {
                            fragment = (GameFragment)this._adapter.GetFragment(this._viewPager.CurrentItem);
                        }

                        if (fragment != null)
                        {
                            App.Logger.WriteToFile("Game OnUserDisconnection ", " is app in back ground  " + GameApplication.Current.IsAppInBackground);

                            // The activity finishes first, and then the disconnect flag is set for
                            // the code that shows the lobby to read.
                            this.FinishGameActivity();

                            GlobalApp.Current.IsUserDisconnectFromGame = true;
                        }

                        // Runs in both the with-fragment and the no-fragment cases. The catch path
                        // skips it and instead finishes and sets the flag.
                        Utility.ClearGlobalData();
                    }
                    catch (Exception ex)
                    {
                        App.Logger.WriteToFile("Game OnUserDisconnection ", ex.Message);
                        App.Logger.ReportException(ex, "GameView OnUserDisconnection ");
                        // On any failure the screen is still left and the disconnect flag set, so
                        // an error cannot keep the user in a disconnected game area.
                        this.FinishGameActivity();
                        GlobalApp.Current.IsUserDisconnectFromGame = true;
                    }
                });
            }
        }

        /// <summary>
        /// Ons the admin message.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnAdminMessage(OnAdminMsg obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnAdminMessage");
            if (obj == null)
            {
                return;
            }

            // Admin text is broadcast to every active fragment and not to one room. An empty text
            // is ignored.
            if (!string.IsNullOrEmpty(obj.adminMsg))
            {
                foreach (GameFragment fragment in this._adapter.GetActiveGameFragments())
                {
                    if (fragment != null)
                    {
                        fragment.ShowAdminMsg(obj.adminMsg);
                    }
                }
            }
        }

        /// <summary>
        /// Dealers the message.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void DealerMessage(OnDealerMessage obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "DealerMessage");
            if (obj == null || string.IsNullOrEmpty(obj.roomName))
            {
                return;
            }

            var fragment = this.GetCurrentGameFragment(obj.roomName);

            if (fragment != null)
            {
                // The whole dealer message is passed on, and the fragment reads what it needs from
                // it.
                fragment.OnDealerMessage(obj);
            }
        }

        /// <summary>
        /// Ons the rebuy checked.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnRebuyChecked(IsRebuyChecked obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnRebuyChecked");
            if (obj == null || string.IsNullOrEmpty(obj.RoomName))
            {
                return;
            }

            var current = this.GetCurrentGameFragment(obj.RoomName);
            if (current != null)
            {
                // The rebuy check state is delivered only to the named room's fragment.
                current.OnRebuyCheckUncheck(obj);
            }
        }

        /// <summary>
        /// Ons the rebuy request respose.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnRebuyRequestRespose(RebuyChipInfoResponse obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnRebuyRequestResponse");
            if (obj == null || string.IsNullOrEmpty(obj.roomName))
            {
                return;
            }

            var currentgame = this.GetCurrentGameFragment(obj.roomName);
            if (currentgame != null)
            {
                // The rebuy chip info response goes to the named room. If that room has closed,
                // the response is dropped.
                currentgame.OnRebuyChipInfoResponse(obj);
            }
        }

        /// <summary>
        /// Games the info table merge.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void GameInfoTableMerge(OnTableMergePause obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "GameInfoTableMerge");
            var currentgame = this.GetCurrentGameFragment(obj.RoomName);
            if (currentgame != null)
            {
                // The pause message goes to its room's fragment unchanged.
                currentgame.OnTableMergePause(obj);
            }
        }

        /// <summary>
        /// Games the info tourney level.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void GameInfoTourneyLevel(OnTourneyFormat obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "GameInfoTournetLevel");
            var currentgame = this.GetCurrentGameFragment(obj.RoomName);
            if (currentgame != null)
            {
                // The tourney level message is forwarded unchanged to its room's fragment.
                currentgame.OnTourneyLevel(obj);
            }
        }

        /// <summary>
        /// Ons the game end.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnGameEnd(OnGameEnded obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnGameEnd");
            var currentgame = this.GetCurrentGameFragment(obj.RoomName);
            if (currentgame != null)
            {
                // Only signals the end of the game. The message's other content is not passed on.
                currentgame.OnGameEnd();
            }
        }

        /// <summary>
        /// Res the shuffle deck.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void ReShuffleDeck(OnShuffleDeck obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ReShuffleDeck");
            var currentgame = this.GetCurrentGameFragment(obj.roomName);
            if (currentgame != null)
            {
                // The shuffle message is forwarded whole so the fragment can redraw the deck for
                // that room.
                currentgame.OnReShuffleDeck(obj);
            }
        }

        /// <summary>
        /// Sitouts the response.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void SitoutResponse(OnSittingOut obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "SitoutReponse");
            var currentgame = this.GetCurrentGameFragment(obj.RoomName);
            if (currentgame != null)
            {
                // The sit-out message goes to its room. Other rooms are not told.
                currentgame.OnSittingOut(obj);
            }
        }

        /// <summary>
        /// Registers the insights.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void RegisterInsights(RegisterXamarininsights obj)
        {
            // This handler writes no log line of its own before checking for null.
            if (obj == null)
            {
                return;
            }

            if (obj.IsError)
            {
                // Error messages go to ReportException with this fixed context string. Data and
                // ScreenName are not used on this path.
                App.Logger.ReportException(obj.ex, "GameView RegisterInsight ");
            }
            else
            {
                // Non-error messages are written to Firebase crash logcat at Verbose level.
                // IsError is always false here, so the tag always ends in " False". For example,
                // ScreenName "Game", Data "x" and ex null give the tag "Game False" and the text
                // "x".
                FirebaseCrash.Logcat(LogPriority.Verbose, obj.ScreenName + " " + obj.IsError, obj.Data + (obj.ex != null ? obj.ex.Message : string.Empty));
            }
        }

        /// <summary>
        /// Wrongs the decalaration.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void WrongDecalaration(OnWrongDeclare obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "WrongDeclaration");
            var currentgame = this.GetCurrentGameFragment(obj.roomName);
            if (currentgame != null)
            {
                // The wrong-declare message is handed to its room's fragment.
                currentgame.OnWrongDeclaration(obj);
            }
        }

        /// <summary>
        /// Declares the initialize.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void DeclareInitialize(OnDeclareInit obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "DeclareIntitalze");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // The declare-start message is handed to its room's fragment.
                current.Declareinitilize(obj);
            }
        }

        /// <summary>
        /// Ons the logout.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnLogout(CloseGameAreaOnLogout obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "Onlogout");
            // Closes the view model and then finishes on the UI thread. Unlike FinishGameActivity,
            // it does not execute ShowLobbyModel.
            this.GameViewModel.CloseGameViewModel.Execute(null);
            this.RunOnUiThread(() =>
            {
                this.Finish();
            });
        }

        /// <summary>
        /// Ons the room join response.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnRoomJoinResponse(AddNewGameRoomFromLobby obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnRoomJoinResponse");

            // Lobby-picked rooms are added only while this screen is in front. AddNewGameRoom then
            // skips any room that already has an active fragment.
            if (!GlobalApp.Current.IsLobbyView)
            {
                this.AddNewGameRoom(obj.RoomName);
            }
        }

        /// <summary>
        /// Ons the room exit.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnRoomExit(OnRoomExitExecute obj)
        {
            this.RunOnUiThread(() =>
            {
                try
                {
                    App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnRoomExit");
                    // Room exits are ignored once a logout request has been sent, so logout's own
                    // teardown is not disturbed.
                    if (!GlobalApp.Current.IslogOutRequestSent)
                    {
                        if (GlobalApp.Current.OpenGames != null && GlobalApp.Current.OpenGames.Count > 0)
                        {
                            // Only rooms still listed in OpenGames are handled, so a repeated exit
                            // message for the same room does nothing.
                            if (GlobalApp.Current.OpenGames.Exists(a => a.RoomName == obj.roomName))
                            {
                                var current = this.GetCurrentGameFragment(obj.roomName);
                                if (current != null)
                                {
                                    // The fragment cleans up its game assets before its room is
                                    // dropped from OpenGames.
                                    current.RemoveGameAssetsOnReconnection();
                                }

                                if (GlobalApp.Current.OpenGames.Exists(a => a.RoomName == obj.roomName))
                                {
                                    // FindIndex returns the first match, so one exit removes one
                                    // entry even if a name appears twice.
                                    int index = GlobalApp.Current.OpenGames.FindIndex(a => a.RoomName == obj.roomName);
                                    GlobalApp.Current.OpenGames.RemoveAt(index);
                                }

                                // The handler is already on the UI thread, so this nested action
                                // runs immediately, after the OpenGames removal above.
                                this.RunOnUiThread(() =>
                                {
                                    // If the last room has gone, its page is removed, the fragment
                                    // list is emptied, the lobby is shown, the view model is
                                    // closed and the activity finishes. Otherwise only this room's
                                    // page goes. For example, with OpenGames {A,B}, exiting A
                                    // leaves 1 and removes A's page, and exiting B then leaves 0
                                    // and returns to the lobby.
                                    if (GlobalApp.Current.OpenGames.Count <= 0)
                                    {
                                        Console.WriteLine("room exit exceute called");

                                        if (this.GetCurrentGameFragment(obj.roomName) != null)
                                        {
                                            this._adapter.RemoveFragment(obj.roomName);
                                        }

                                        if (this.SupportFragmentManager.Fragments != null)
                                        {
                                            this.SupportFragmentManager.Fragments.Clear();
                                        }

                                        // ShowLobbyModel runs before CloseGameViewModel, the same
                                        // order FinishGameActivity uses.
                                        this.GameViewModel.ShowLobbyModel.Execute(null);
                                        this.GameViewModel.CloseGameViewModel.Execute(null);

                                        this.Finish();
                                    }
                                    else
                                    {
                                        if (this.GetCurrentGameFragment(obj.roomName) != null)
                                        {
                                            this._adapter.RemoveFragment(obj.roomName);
                                        }
                                    }
                                });
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.ReportException(ex, "GameView OnRoomExit ");
                }
            });
        }

        /// <summary>
        /// Removes the null model fragment.
        /// </summary>
        /// <param name="roomName">Room name.</param>
        public void RemoveNullModelFragment(string roomName)
        {
            // Runs the same removal sequence as OnRoomExit for a room name given directly. It does
            // not check the logout flag. The asset cleanup and the OpenGames removal happen on the
            // calling thread, and only the page removal and finishing are posted to the UI thread.
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "RemoveNullModelFragment");
                // A null or empty room name, or a room that is not in OpenGames, makes this a
                // no-op.
                if (!string.IsNullOrEmpty(roomName))
                {
                    if (GlobalApp.Current.OpenGames != null && GlobalApp.Current.OpenGames.Count > 0)
                    {
                        if (GlobalApp.Current.OpenGames.Exists(a => a.RoomName == roomName))
                        {
                            var current = this.GetCurrentGameFragment(roomName);
                            if (current != null)
                            {
                                current.RemoveGameAssetsOnReconnection();
                            }

                            if (GlobalApp.Current.OpenGames.Exists(a => a.RoomName == roomName))
                            {
                                int index = GlobalApp.Current.OpenGames.FindIndex(a => a.RoomName == roomName);
                                GlobalApp.Current.OpenGames.RemoveAt(index);
                            }

                            this.RunOnUiThread(() =>
                            {
                                // The count is read when the posted action runs. If it is 0 the
                                // screen returns to the lobby, otherwise only this room's page is
                                // removed.
                                if (GlobalApp.Current.OpenGames.Count <= 0)
                                {
                                    Console.WriteLine("room exit exceute called");

                                    if (this.GetCurrentGameFragment(roomName) != null)
                                    {
                                        this._adapter.RemoveFragment(roomName);
                                    }

                                    if (this.SupportFragmentManager.Fragments != null)
                                    {
                                        this.SupportFragmentManager.Fragments.Clear();
                                    }

                                    this.GameViewModel.ShowLobbyModel.Execute(null);
                                    this.GameViewModel.CloseGameViewModel.Execute(null);

                                    this.Finish();
                                }
                                else
                                {
                                    if (this.GetCurrentGameFragment(roomName) != null)
                                    {
                                        this._adapter.RemoveFragment(roomName);
                                    }
                                }
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "GameView RemoveNullModelFragment ");
            }
        }

        /// <summary>
        /// Ons the clear pop ups.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnClearPopUps(ClearPopUps obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnClearpopUp");

            var current = this.GetCurrentGameFragment(obj.RoomName);
            if (current != null)
            {
                // The whole message is passed on, so the fragment can decide which popups to
                // clear.
                current.ClearPopUps(obj);
            }
        }

        /// <summary>
        /// Ons the top up response.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnTopUpResponse(OnTopupResponse obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnTopUpResponse");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // The top-up result goes only to the named room.
                current.TopUpResponse(obj);
            }
        }

        /// <summary>
        /// Ons the player timed out.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnPlayerTimedOut(OnPlayerTimedOut obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnplayerTimedOut");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // The timed-out player's message goes to the named room's fragment.
                current.PlayerTimedOut(obj);
            }
        }

        /// <summary>
        /// Ons the message info.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnMessageInfo(OnGameMessage obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnMessageInfo");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // The game message is forwarded whole to its room's fragment.
                current.OnMessageInfo(obj);
            }
        }

        /// <summary>
        /// Ons the winner execute.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnWinnerExecute(OnWinner obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnwinnerExecute");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // The winner message goes to its room only. Other open rooms are not updated.
                current.WinnerExecute(obj);
            }
        }

        /// <summary>
        /// Ons the players away.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnPlayersAway(OnPlayerAway obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnPlyersAway");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // The away status is forwarded to the named room's fragment.
                current.PlayersAway(obj);
            }
        }

        /// <summary>
        /// Ons the picked card response.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnPickedCardResponse(OnPickedCard obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnPickedResponse");
            Console.WriteLine(" game view OnPickedCardResponse ");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // The picked card message goes to its room's fragment.
                current.PickedCardResponse(obj);
            }
        }

        /// <summary>
        /// Ons the meld information.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnMeldInformation(OnMeldInfo obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnMeldInformation");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // The meld information goes to its room's fragment unchanged.
                current.MeldInformation(obj);
            }
        }

        /// <summary>
        /// Ons the meld response.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnMeldResponse(OnMeldResp obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnMeldResponse");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // The meld response is forwarded to the named room.
                current.MeldResponse(obj);
            }
        }

        /// <summary>
        /// Call when Meld Response
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnMeldExecute(OnMeld obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ONMeldExecute");
            GameFragment current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // The meld message is forwarded to the named room's fragment.
                current.MeldExecute(obj);
            }
        }

        /// <summary>
        /// Ons the score board.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnScoreBoard(OnPoint obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ONScoreBoard");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // The score message is forwarded to the named room to show its scoreboard.
                current.ScoreBoard(obj);
            }
        }

        /// <summary>
        /// Ons the game started execute.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnGameStartedExecute(OnGameStarted obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnGameStartedExecute");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // The game start message goes to the named room's fragment.
                current.GameStartedExecute(obj);
            }
        }

        /// <summary>
        /// Ons the players info execute.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnPlayersInfoExecute(OnPlayersInfo obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "onPlayersInfoExecute");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // The players info message is forwarded to its room's fragment.
                current.PlayersInfoExecute(obj);
            }
        }

        /// <summary>
        /// Ons the user action execute.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnUserActionExecute(OnUserAction obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnUserActionExecute");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // The user action message goes to the named room's fragment.
                current.UserActionExecute(obj);
            }
        }

        /// <summary>
        /// Ons the user turn response.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnUserTurnResponse(OnUserTurn obj)
        {
            // The whole body is inside a try, so any exception from the lookup, the forwarding or
            // the notification is reported and does not escape to the messenger.
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ONUserTurnResponse");
                var current = this.GetCurrentGameFragment(obj.roomName);
                current.OnUserTurnResponse(obj);
                // A notification is sent only while GameApplication reports the app in the
                // background and the first OpenGames entry for this room has IsMyTurn set.
                if (GameApplication.Current.IsAppInBackground)
                {
                    if (GlobalApp.Current.OpenGames.Find(a => a.RoomName == obj.roomName).Model.IsMyTurn)
                    {
                        this.SendUserTurnNotification(obj.roomName);
                    }
                }

                // When the room has a fragment, every active fragment blinks its open-tables
                // indicator, and BlinkOpenTablesOnUserTurn is then published for other
                // subscribers.
                if (current != null)
                {
                    // The blink has its own try, so a failure there is reported and the Publish
                    // below still runs.
                    try
                    {
                        if (this._adapter != null)
                        {
                            this.BlinkOpenTablesOnGameArea();
                        }
                    }
                    catch (Exception ex)
                    {
                        App.Logger.ReportException(ex, "GameView OnuserTurnResponse bLinkopenTables");
                    }

                    this._Messenger.Publish(new BlinkOpenTablesOnUserTurn(this));
                }
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "GameView OnUserTurnReponse ");
            }
        }

        /// <summary>
        /// Sends the user turn notification.
        /// </summary>
        /// <param name="roomName">Room name.</param>
        public void SendUserTurnNotification(string roomName)
        {
            // Builds a notification whose tap relaunches this single-task activity with
            // "GAME_BUNDLE". The relaunch arrives in OnNewIntent, which switches to the room
            // through "LANDING_GAME_ROOM".
            this.RunOnUiThread(() =>
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "SendUserTurnNotification");
                var intent = new Intent(this, typeof(GameView));
                Bundle bundle = new Bundle();
                // OnNewIntent reads "roomName" and not "ROOM_TO_JOIN", so a tap never adds a room
                // and only switches pages. "IS_FROM_NOTIFICATION" is not read anywhere in this
                // class.
                bundle.PutString("ROOM_TO_JOIN", string.Empty);
                bundle.PutString("LANDING_GAME_ROOM", roomName);
                bundle.PutBoolean("IS_FROM_NOTIFICATION", true);
                intent.PutExtra("GAME_BUNDLE", bundle);
                // The id is the text after the first '#' parsed as an int: "Table#42" gives 42,
                // and "A#7#x" gives 7. A name without '#' throws IndexOutOfRangeException, and a
                // non-numeric part throws FormatException, inside this UI action. Each room keeps
                // one id, so a new turn notification replaces that room's earlier one.
                int NOTIF_ID = Convert.ToInt32(roomName.Split('#')[1]);

                var stackBuilder = global::Android.Support.V4.App.TaskStackBuilder.Create(this);
                stackBuilder.AddParentStack(this);
                stackBuilder.AddNextIntent(intent);

                // The room id is also the request code. CancelCurrent cancels an existing
                // PendingIntent with that code before making a new one, so a tap always carries
                // the latest bundle.
                var pendingIntent = PendingIntent.GetActivity(this, NOTIF_ID, intent, PendingIntentFlags.CancelCurrent);

                // There are three paths by API level. Level 26 and up needs a channel, levels 21
                // to 25 use the platform builder with a priority, and older levels use
                // NotificationCompat with an explicit vibration pattern.
                if ((int)Build.VERSION.SdkInt >= 26)
                {
                    // The channel "default" is created with high importance. Private visibility
                    // hides the text on a secure lock screen. Creating a channel that already
                    // exists with the same id does not add a second one, so calling it on every
                    // turn is harmless.
                    var defaultChannel = new NotificationChannel("default", "Primary Channel", NotificationImportance.High)
                    {
                        LightColor = (int)Color.Green,
                        LockscreenVisibility = NotificationVisibility.Private
                    };

                    Notification.Builder builder = new Notification.Builder(this, "default")
                        .SetAutoCancel(true)
                        .SetContentIntent(pendingIntent)
                        .SetContentTitle("User Turn")
                        .SetContentText("Turn Received in " + roomName)
                        .SetSmallIcon(Resource.Drawable.Main_No_Internet)
                        .SetColor(Color.Argb(255, 110, 110, 110))
                        .SetLargeIcon(BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.Elderex_logo_main));

                    // From level 26, sound and vibration come from the channel's settings and not
                    // from builder defaults.
                    builder.SetDefaults(NotificationDefaults.Sound | NotificationDefaults.Vibrate);
                    if (this.vibrator != null)
                    {
                        // Vibrates the device directly for 500 ms in addition to whatever the
                        // notification itself does. The same call is repeated on every path below.
                        this.vibrator.Vibrate(500);
                    }

                    NotificationManager notificationManager = (NotificationManager)this.GetSystemService(NotificationService);
                    notificationManager.CreateNotificationChannel(defaultChannel);
                    notificationManager.Notify(NOTIF_ID, builder.Build());
                }
                else
                if ((int)Build.VERSION.SdkInt >= 21)
                {
                    var builder = new Notification.Builder(this)
                        .SetAutoCancel(true)
                        .SetContentIntent(pendingIntent)
                        .SetContentTitle("User Turn")
                        .SetContentText("Turn Received in " + roomName)
                        .SetSmallIcon(Resource.Drawable.Main_No_Internet);
                    builder.SetLargeIcon(BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.Elderex_logo_main));
                    builder.SetColor(Color.Argb(255, 110, 110, 110));
                    // Priority 1 is the platform's high priority, used before channels existed to
                    // make the notification more prominent.
                    builder.SetPriority(1);
                    builder.SetDefaults(NotificationDefaults.Sound | NotificationDefaults.Vibrate);
                    NotificationManager notificationManager = (NotificationManager)this.GetSystemService(NotificationService);
                    notificationManager.Notify(NOTIF_ID, builder.Build());
                    if (this.vibrator != null)
                    {
                        this.vibrator.Vibrate(500);
                    }
                }
                else
                {
                    // Pattern values alternate delay and on, then off and on: vibration starts at
                    // once, runs 300 ms, pauses 150 ms and runs 300 ms more, 750 ms in total.
                    long[] pattern = { 0, 300, 150, 300 };
                    NotificationCompat.Builder builder = new NotificationCompat.Builder(this)
                        .SetAutoCancel(true)
                        .SetContentIntent(pendingIntent)
                        .SetSmallIcon(Resource.Drawable.Main_No_Internet)
                        .SetContentTitle("User Turn")
                        .SetContentText("Turn Received in " + roomName)
                        .SetVibrate(pattern)
                        .SetLargeIcon(
                                        BitmapFactory.DecodeResource(
                                        this.Resources,
                                        Resource.Drawable.Elderex_logo_main));
                    // Opaque mid grey accent. The same value is set on the other two paths.
                    builder.SetColor(Color.Argb(255, 110, 110, 110));
                    NotificationManager notificationManager = (NotificationManager)this.GetSystemService(NotificationService);
                    notificationManager.Notify(NOTIF_ID, builder.Build());
                    if (this.vibrator != null)
                    {
                        this.vibrator.Vibrate(500);
                    }
                }
            });
        }

        /// <summary>
        /// Blinks the open tables on game area.
        /// </summary>
        public void BlinkOpenTablesOnGameArea()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "BlinkOpenTablesONGameArea");
            // Every active fragment blinks, not only the room that got the turn. Null entries in
            // the list are skipped.
            foreach (GameFragment fragment in this._adapter.GetActiveGameFragments())
            {
                if (fragment != null)
                {
                    fragment.BlinkOpenTables();
                }
            }
        }

        /// <summary>
        /// Ons the discard card.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnDiscardCard(OnDiscard obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ONDiscardCArd");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // The discard message goes to its room's fragment.
                current.OnDiscardCard(obj);
            }
        }

        /// <summary>
        /// Ons the cut joker.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnCutJoker(OnCutjoker obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ONCutJoker");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // The cut joker message is forwarded to its room's fragment.
                current.OnCutJoker(obj);
            }
        }

        /// <summary>
        /// Ons the hand cards.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnHandCards(OnHandcard obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ONhandCArds");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // The hand cards are forwarded to the named room's fragment.
                current.OnHandCards(obj);
            }
        }

        /// <summary>
        /// Ons the game start timer.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnGameStartTimer(OnGameStartTimer obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ONGameStartTimer");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // The start timer message is forwarded to the named room to show its countdown.
                current.ShowGameStartTimer(obj);
            }
        }

        /// <summary>
        /// Ons the seat info response.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnSeatInfoResponse(OnSeatInfo obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ONSeatInfoResponse");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // The seat info is forwarded to the named room's fragment.
                current.OnSeatInfoResponse(obj);
            }
        }

        /// <summary>
        /// Ons the buy in pop up.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnBuyInPopUp(ShowBuyInPopUp obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ONBuyInPopUP");
            var current = this.GetCurrentGameFragment(obj.RoomName);
            if (current != null)
            {
                // The buy-in popup message goes only to the named room.
                current.ShowBuyInPopUp(obj);
            }
        }

        /// <summary>
        /// Ons the game info.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnGameInfo(ShowGameInfo obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ONGameINfo");
            var current = this.GetCurrentGameFragment(obj.RoomName);
            if (current != null)
            {
                // The game info message is forwarded to its room's fragment.
                current.OnGameInfo(obj);
            }
        }

        /// <summary>
        /// Ons the menu pop up.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnMenuPopUp(ShowMenuPopUp obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ONMenuPopUp");
            var current = this.GetCurrentGameFragment(obj.RoomName);
            if (current != null)
            {
                // The menu popup message goes to the named room's fragment.
                current.OnMenuPopUp(obj);
            }
        }

        /// <summary>
        /// Gets the current game fragment.
        /// </summary>
        /// <returns>The current game fragment.</returns>
        /// <param name="roomName">Room name.</param>
        private GameFragment GetCurrentGameFragment(string roomName)
        {
            // This is the lookup nearly every handler uses. It logs on each call, which means once
            // per routed message.
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ONGetCurrentGameFRagment");
            // The adapter maps a room name to its page fragment, and callers treat null as "this
            // room has no page". The cast requires every page the adapter returns to be a
            // GameFragment.
            return (GameFragment)this._adapter.GetFragment(roomName);
        }

        /// <summary>
        /// Hides the reconnection popup.
        /// </summary>
        private void HideReconnectionPopup(OnConnectionResume obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ONHideReconnectionpopup islobbyview" + GlobalApp.Current.IsLobbyView);
            // Ignored while the lobby is in front. Otherwise the popup is hidden on every active
            // fragment, because connection state is shared by all rooms.
            if (!GlobalApp.Current.IsLobbyView)
            {
                this.RunOnUiThread(() =>
                {
                    var current = this._adapter.GetActiveGameFragments();
                    // A null list from the adapter is skipped, and there is no per-item null check
                    // inside the loop.
                    if (current != null)
                    {
                        foreach (var game in current)
                        {
                            game.HideReconnectionPopup();
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Shows the reconnection popup.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void ShowReconnectionPopup(OnConnectionRetry obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ShowReconnectionpopup islobbyview" + GlobalApp.Current.IsLobbyView);
            // Skipped while the lobby is in front, the same check as HideReconnectionPopup.
            if (!GlobalApp.Current.IsLobbyView)
            {
                this.RunOnUiThread(() =>
                {
                    var current = this._adapter.GetActiveGameFragments();
                    if (current != null)
                    {
                        foreach (var game in current)
                        {
                            // Each fragment shows the popup and then runs its collection step, in
                            // that order, for every active room.
                            game.ShowReconnectionPopup();
                            game.RunExplicitGC();
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Ons the reconnection failure.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnReconnectionFailure(CloseGameAreaOnReconnectionFailure obj)
        {
            // A failed reconnection always leaves the game area entirely, whichever rooms were
            // open: lobby, close and finish through FinishGameActivity.
            this.FinishGameActivity();
        }

        /// <summary>
        /// Ons the refresh assets.
        /// </summary>
        /// <param name="obj">Object.</param>
        public void OnRefreshAssets(RefereshAssets obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnRefreshAssets");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // Only the named room reloads its assets.
                current.OnRefreshAssets();
            }
        }

        /// <summary>
        /// Shows the notification.
        /// </summary>
        /// <param name="pushWooshJsonEntity">Push woosh json entity.</param>
        public void ShowNotification(PushwooshJsonEntity pushWooshJsonEntity)
        {
            return;
        }

        /// <summary>
        /// On Max Room popup
        /// </summary>
        /// <param name="obj">Object.</param>
        public void OnMaxRoomspopup(ShowMaxRoomPopupGameArea obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ONMaxRoomsPopUp");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // isFor is passed through unchanged, so the fragment decides which max-rooms
                // message to show.
                current.ShowMaxRoomJoinedPopup(obj.isFor);
            }
        }
        #endregion

        /// <summary>
        /// Ons the view model set.
        /// </summary>
        protected override void OnViewModelSet()
        {
            // Only calls the base class, and no view-specific binding is added here.
            base.OnViewModelSet();
        }

        /// <summary>
        /// Runs each time the activity becomes visible, including after returning from the
        /// background or from the lobby.
        /// </summary>
        protected override void OnStart()
        {
            try
            {
                base.OnStart();
                // Marks the game screen as in front. OnRoomJoinResponse, OnUserDisconnection and
                // the reconnection popup handlers read this flag.
                GlobalApp.Current.IsLobbyView = false;
                App.Logger.WriteToFile(" game view onstart ", " IsUserDisconnectComes " + GlobalApp.Current.IsUserDisconnectComes + " IsUserDisconnectHaveGames " + GlobalApp.Current.IsUserDisconnectHaveGames);
                this.ImmersiveMode();
                // With no open games there is nothing to show, so the activity goes straight back
                // to the lobby and finishes.
                if (GlobalApp.Current.OpenGames.Count == 0)
                {
                    this.FinishGameActivity();
                }

                App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ONStart");
            }
            catch (Exception ex)
            {
                // On any failure during start, the error is reported, the view model is closed and
                // the whole app is restarted.
                App.Logger.ReportException(ex, "GameView Onstart");
                this.GameViewModel.CloseGameViewModel.Execute(null);
                AppManager.RestartApp(this, "GameView Onstart");
                return;
            }
        }

        /// <summary>
        /// Ons the stop.
        /// </summary>
        protected override void OnStop()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ONStop");
            // Records "GAMEVIEW" as the activity that was minimized, before base.OnStop runs.
            GlobalApp.Current.MinimizedActivity = "GAMEVIEW";
            base.OnStop();
        }

        #region Game Methods

        /// <summary>
        /// Adds the new game room.
        /// </summary>
        /// <param name="roomToJoin">Room to join.</param>
        public void AddNewGameRoom(string roomToJoin)
        {
            // The dictionary is created outside the UI action and filled inside it, with
            // "Is_Exists" added on one path only. The event is always logged under
            // "GAmeArea_JOIN".
            var valuePairs = new Dictionary<string, string>();
            valuePairs.Add("Roomto_join", roomToJoin);
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "AddNewGameRoom");
            // Runs inline when called on the UI thread, for example from OnCreate or a main-thread
            // handler, and is posted otherwise.
            this.RunOnUiThread(() =>
            {
                // The duplicate check looks only at the adapter's active fragments, comparing each
                // fragment's roomName with an ordinal string match.
                if (this._adapter != null && this._adapter.GetActiveGameFragments() != null && this._adapter.GetActiveGameFragments().Count > 0)
                {
                    // A room that already has a fragment is not added again and the page is not
                    // changed. Only the event with "Is_Exists" "True" is logged.
                    if (this._adapter.GetActiveGameFragments().Exists(a => a.roomName == roomToJoin))
                    {
                        valuePairs.Add("Is_Exists", "True");
                        App.Logger.RegisterFirebaseEvent("GAmeArea_JOIN", valuePairs);
                        return;
                    }
                }

                valuePairs.Add("Is_Exists", "False");
                // The adapter creates a GameFragment for the room. Whether the pager moves to the
                // new page depends on the adapter.
                this._adapter.AddFragment(typeof(GameFragment), roomToJoin);
                App.Logger.RegisterFirebaseEvent("GAmeArea_JOIN", valuePairs);
            });
        }

        /// <summary>
        /// Ons the show cashier popup.
        /// </summary>
        /// <param name="obj">Object.</param>
        public void OnShowCashierPopup(ShowCashierpopup obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "ShowCashierPopUp");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // The chip type chooses what the banking popup shows in that room.
                current.ShowBankingPopup(obj.chipType);
            }
        }

        /// <summary>
        /// Ons the join confirmation.
        /// </summary>
        /// <param name="obj">Object.</param>
        public void OnJoinConfirmation(ShowRoomJoinConfirmation obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnJoinConfirmation");
            var current = this.GetCurrentGameFragment(obj.roomName);
            if (current != null)
            {
                // Shows the join confirmation popup in the named room.
                current.ShowRoomJoinConfirmPopup();
            }
        }

        /// <summary>
        /// Uses the same rule as OnNewIntent's landing branch: the page for the room if one exists,
        /// otherwise page 0. For example, with rooms at indexes 0 to 2, "B" at index 1 shows page
        /// 1, and an unknown name shows page 0.
        /// </summary>
        public void OpenRoomByName(string roomName)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OpenByRoomName");
            int roomIndex = this._adapter.GetRoomIndex(roomName);
            if (roomIndex >= 0)
            {
                this._viewPager.SetCurrentItem(roomIndex, false);
            }
            else
            {
                this._viewPager.SetCurrentItem(0, false);
            }
        }

        /// <summary>
        /// Finishs the game activity.
        /// </summary>
        public void FinishGameActivity()
        {
            // The lobby command runs before the close command. If either throws, the exception is
            // reported and Finish is never posted, so the activity stays open.
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "FinishGameActivity");
                this.GameViewModel.ShowLobbyModel.Execute(null);
                this.GameViewModel.CloseGameViewModel.Execute(null);
                this.RunOnUiThread(() =>
                {
                    this.Finish();
                });
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "GameView FinishGameActivity ");
            }
        }

        /// <summary>
        /// Finishs the game view.
        /// </summary>
        public void FinishGameView()
        {
            // Both steps run on the UI thread. Unlike FinishGameActivity, no lobby command is
            // executed.
            this.RunOnUiThread(() =>
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "FinishGameView");
                this.GameViewModel.CloseGameViewModel.Execute(null);
                this.Finish();
            });
        }

        /// <summary>
        /// Immersives the mode.
        /// </summary>
        public void ImmersiveMode()
        {
            // Reads the current flags and ORs in six more, so flags that are already set are kept.
            var decorView = this.Window.DecorView;
            var uiOptions = (int)decorView.SystemUiVisibility;
            // The three Layout flags let the content be laid out as if the status and navigation
            // bars were absent, so it does not jump when they appear.
            uiOptions |= (int)SystemUiFlags.LayoutStable;
            uiOptions |= (int)SystemUiFlags.LayoutHideNavigation;
            uiOptions |= (int)SystemUiFlags.LayoutFullscreen;
            uiOptions |= (int)SystemUiFlags.HideNavigation;
            uiOptions |= (int)SystemUiFlags.Fullscreen;
            // HideNavigation and Fullscreen hide the bars. ImmersiveSticky lets an edge swipe show
            // them briefly, after which they hide again on their own.
            uiOptions |= (int)SystemUiFlags.ImmersiveSticky;
            decorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
        }

        /// <summary>
        /// Removes the game assets on reconnection.
        /// </summary>
        /// <param name="obj">Object.</param>
        public void RemoveGameAssetsOnReconnection(ClearGameAssetsOnReconnection obj)
        {
            // Runs after a reconnection and acts on every open game, not on one room.
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "RemoveGameAssetsONREcoonnection");
            if (GlobalApp.Current.OpenGames != null && GlobalApp.Current.OpenGames.Count > 0)
            {
                foreach (var item in new List<GameViews>(GlobalApp.Current.OpenGames))
                {
                    // The flag is set on every room's model, including rooms that have no fragment
                    // and are then exited.
                    item.Model.IsJoinedFromReconnection = true;
                    var current = this.GetCurrentGameFragment(item.RoomName);
                    if (current != null)
                    {
                        // Rooms with a fragment clean up their own assets and stay open.
                        current.RemoveGameAssetsOnReconnection();
                    }

                    if (current == null)
                    {
                        // The loop runs over a copy, so the subscriber may remove the room from
                        // OpenGames at once without disturbing this foreach.
                        this._Messenger.Publish(new OnRoomExitExecute(this, item.RoomName));
                    }
                }
            }
        }

        /// <summary>
        /// Looks at the top activity of the most recent running task, and treats the app as in the
        /// background when that activity belongs to another package. It stores the result in
        /// GlobalApp.Current.IsAppInBackground as a side effect, and returns false when the list of
        /// tasks is empty.
        /// </summary>
        private bool IsApplicationInBackground(Context context)
        {
            var am = (ActivityManager)context.GetSystemService(Context.ActivityService);
            var tasks = am.GetRunningTasks(1);
            if (tasks.Count > 0)
            {
                if (!tasks[0].TopActivity.PackageName.Equals(context.PackageName))
                {
                    GlobalApp.Current.IsAppInBackground = true;
                    return true;
                }
                else
                {
                    GlobalApp.Current.IsAppInBackground = false;
                    return false;
                }
            }

            GlobalApp.Current.IsAppInBackground = false;
            return false;
        }

        /// <summary>
        /// Ons the destroy.
        /// </summary>
        protected override void OnDestroy()
        {
            // Teardown mirrors OnCreate: bindings are cleared, subscriptions released, the
            // exception hook removed and the global activity reference cleared. base.OnDestroy
            // runs last.
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "OnDestroy");
            Console.WriteLine("game view on destory called");
            this.ClearAllBindings();
            this.UnSubsCribeMessage();
            AndroidEnvironment.UnhandledExceptionRaiser -= this.AndroidEnvironmentUnhandledExceptionRaiser;
            GameApplication.Current.GameActivity = null;

            // The player is stopped and then released, and the field is set to null, so no later
            // code can use a released player.
            if (this.mediaPlayer != null)
            {
                this.mediaPlayer.Stop();
                this.mediaPlayer.Release();
                this.mediaPlayer = null;
            }

            base.OnDestroy();
        }
        #endregion
    }
}
