/*
 * Runs the lobby screen as an MvvmCross activity over LobbyViewModel. OnCreate sends the user to
 * LoginView when no view model is attached; otherwise it loads the game list, registers with
 * Pushwoosh, builds the toolbar and the header (player name, loyalty badge, chip type and
 * balance), reads release-note preferences, registers messages, sends an analytics hit, restores
 * joined rooms and handles a tourney deep link. The other lifecycle overrides log each stage,
 * publish or clear this activity in shared statics, and refresh open tables on resume. State is
 * shared through GlobalApp.Current and GameApplication.Current, and OnDestroy undoes the bindings,
 * messages, location updates and exception handlers set up earlier.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Firebase;
using MonoRummy;
using MonoRummy.Global;
using MonoRummy.Messenger;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Net.Http;
using static MonoRummy.App;
using static MonoRummy.Global.GlobalApp;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.Gms.Common;
using Android.Gms.Analytics;
using Velvolor.Android.PushWoosh;
using Fragment = Android.Support.V4.App.Fragment;
using AlertDialog = Android.App.AlertDialog;
using SupportFragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;
using Object = Java.Lang.Object;
using static Android.Views.View;
using MonoRummy.ViewModels.Cashier;
using System.Runtime;
using Android.Preferences;
using Android.Text.Method;
using Square.Picasso;
using Velvolor.Android.Views.Fragments.LobbyFragments.MTT;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Binding.BindingContext;
using Pushwoosh;

namespace Velvolor.Android.Views
{
    [Activity(Label = "The lobby view", ScreenOrientation = ScreenOrientation.Landscape)]
    [MetaData("com.google.android.gms.version", Value = "@integer/google_play_services_version")]
    public partial class LobbyView : MvxAppCompatActivity, global::Android.App.FragmentManager.IOnBackStackChangedListener, global::Android.Locations.ILocationListener
    {
        public MvvmCross.Plugins.Messenger.IMvxMessenger messenger;                      // for receiving message
        public global::Android.Widget.RelativeLayout ReconnectionHolderTop;
        public global::Android.Widget.RelativeLayout FullPopUpHolder;
        /// <summary>
        /// Assigned in OnCreate from the layout, together with MttPopupHolder and
        /// ReverificationHolder, before RegisterMessages runs.
        /// </summary>
        public RelativeLayout NotificationHolderTop;
        public RelativeLayout MttPopupHolder;
        public global::Android.Widget.RelativeLayout ReverificationHolder;
        public CustomPresenter presenter;

        #region //constructor parameters
        private string SelectedChipType;
        private bool toHideOverflowMenu;
        private Fragments.LobbyFragments.LobbyFragmentView lobbyFragmentView;
        private MttLobbyFragmentView mttLobbyFragment;
        /// <summary>
        /// Both typefaces are loaded from the app's asset fonts in OnCreate and applied to the
        /// header and tab labels there.
        /// </summary>
        private Typeface calibariRegular;
        private Typeface calibariBold;

        /// <summary>
        /// llgameloader is looked up in OnCreate from Resource.Id.llgameloader.
        /// </summary>
        LinearLayout llreal, llfreeroll, lltourney, llactivetables, llgameloader;
        /// <summary>
        /// Each token keeps one messenger subscription alive. The MvvmCross messenger holds
        /// subscribers weakly by default, so a token that is not kept in a field can be collected
        /// and its handler stops firing. OnCreate calls RegisterMessages and OnDestroy calls
        /// UnRegisterMessages.
        /// </summary>
        private MvxSubscriptionToken OnGoToNewPaymentModeViewToken;
        private MvxSubscriptionToken addNewGameRoomFromLobbyToken;
        private MvxSubscriptionToken onConnectionRetryToken;
        private MvxSubscriptionToken onConnectionResumeToken;
        private MvxSubscriptionToken onReconnectionFailureToken;
        private MvxSubscriptionToken redirectToGameAreaToken;
        private MvxSubscriptionToken showActiveTablesPopUpToken;
        private MvxSubscriptionToken menuClickToken;
        private MvxSubscriptionToken loaderToken;
        private MvxSubscriptionToken showMaxRoomJoinPopUpToken;
        private MvxSubscriptionToken closeLobbyOnLogoutToken;
        private MvxSubscriptionToken onAlreadyJoinedRoomToken;
        private MvxSubscriptionToken showChangePasswordToken;
        private MvxSubscriptionToken blinkOpenTablesOnUserTurnToken;
        private MvxSubscriptionToken registerXamarininsightsToken;
        private MvxSubscriptionToken showLobbyMessagesToken;
        private MvxSubscriptionToken updateUserCountToken;
        private MvxSubscriptionToken HistoryToggleToken;
        private MvxSubscriptionToken BankingMessageToken;
        private MvxSubscriptionToken GoToBankingProfileScreenToken;
        private MvxSubscriptionToken OnGoToRedeemScreenToken;
        private MvxSubscriptionToken OnGoToRedeemBillingScreenToken;
        private MvxSubscriptionToken OnGoToScratchScreenToken;
        private MvxSubscriptionToken OnGoToTdsHistoryScreenToken;
        private MvxSubscriptionToken OnGoToRedeemHistoryScreenToken;
        private MvxSubscriptionToken OnGoToBonusHistoryScreenToken;
        private MvxSubscriptionToken OnGoToBuyChipsScreenToken;
        private MvxSubscriptionToken OnGoToPaymentMethodsScreenToken;
        private MvxSubscriptionToken OnBuyChipsErrorToken;
        private MvxSubscriptionToken OnBuyChipsTermsConditionsToken;
        private MvxSubscriptionToken OnBonusCodeInfoToken;
        private MvxSubscriptionToken OnGoToBillingScreenToken;
        private MvxSubscriptionToken OnUpdateUserProfileToken;
        private MvxSubscriptionToken OnShowOtpPanelToken;
        private MvxSubscriptionToken OnPurchaseHistoryRequestToken;
        private MvxSubscriptionToken OnBillingInfoRequestToken;
        private MvxSubscriptionToken OnProfileInfoRequestToken;
        private MvxSubscriptionToken OnServerTokenExpiredToken;
        private MvxSubscriptionToken OnGoToCardPaymentScreenToken;
        private MvxSubscriptionToken OnGoToTransactionScreenToken;
        private MvxSubscriptionToken ShowLobbyFilterToken;
        private MvxSubscriptionToken ShowTourneyLobbyToken;
        private MvxSubscriptionToken OnGoToTransactionResponseToken;
        private MvxSubscriptionToken OnDismissDialogToken;
        private MvxSubscriptionToken OnGoToRedeemOnlineScreenToken;
        private MvxSubscriptionToken OnGoToRedeemChequeScreenToken;
        private MvxSubscriptionToken OnRedeemErrorToken;
        private MvxSubscriptionToken OnRetryRedeemChequeToken;
        private MvxSubscriptionToken OnScratchCardToken;
        private MvxSubscriptionToken OnGoToScratchCardConfirmScreenToken;
        private MvxSubscriptionToken OnGoToScratchCardSuccessScreenToken;
        private MvxSubscriptionToken GoToPurchaseHistoryInfoScreenToken;
        private MvxSubscriptionToken OnRedeemHistoryToken;
        private MvxSubscriptionToken OnPendingRedeemToken;
        private MvxSubscriptionToken OnDisplayTdsHistoryToken;
        private MvxSubscriptionToken OnDisplayDepositeBonusHistoryToken;
        private MvxSubscriptionToken OnDisplayOtherBonusHistoryToken;
        private MvxSubscriptionToken OnGoToRedeemStatusScreenToken;
        private MvxSubscriptionToken OnRedeemCancelRequestToken;
        private MvxSubscriptionToken serverAccessToken;
        private MvxSubscriptionToken sendPaymentMethodRequestToken;
        private MvxSubscriptionToken paymentMethodRequestMessageToken;
        private MvxSubscriptionToken OnAccountInfoToken;
        private MvxSubscriptionToken OnUserCountToken;
        private MvxSubscriptionToken OnUserJoinedListToken;
        private MvxSubscriptionToken ShowTourneyLobbyFromGameToken;
        private MvxSubscriptionToken OnTourneyLobbyExitToken;
        private MvxSubscriptionToken BankingConfirmAlertBoxToken;
        private MvxSubscriptionToken OnRoomJoinAccountRequestToken;
        private MvxSubscriptionToken OnAccountApiResponseToken;
        private MvxSubscriptionToken ScratchCardDetailToken;
        private MvxSubscriptionToken ShowAlertBoxToken;
        private MvxSubscriptionToken ShowDisconnectionMessageToken;
        private MvxSubscriptionToken UpdateLobbyAccountToken;
        private MvxSubscriptionToken RemoveSameIpRoomToken;
        private MvxSubscriptionToken ShowPromotionsToken;
        private MvxSubscriptionToken OnRoomJoinErrorToken;
        private MvxSubscriptionToken ShowLocationRestrictionPopUpToken;
        private MvxSubscriptionToken ShowMMDBVAlidationPopUpToken;
        private MvxSubscriptionToken newPaymentMethodRequestMessageToken;
        private MvxSubscriptionToken JoinTourneyRoomFromLobbyToken;
        private MvxSubscriptionToken ShowClaimTourneyTktPopupToken;
        private MvxSubscriptionToken TourneyClubResponseToken;
        private MvvmCross.Plugins.Messenger.MvxSubscriptionToken ShowReverificationPopUpToken;
        private MvvmCross.Plugins.Messenger.MvxSubscriptionToken ReverificationOtpSentToken;
        MvvmCross.Plugins.Messenger.MvxSubscriptionToken ReverificationOtpResultToken;
        public List<CheckBox> chkEntryChipCheckBoxes;
        private List<TourneyTkts> tourneyTktsList;
        ScrollView scrlMsg;
        System.Timers.Timer reverificationTimer;
        LinearLayout llreverficationexpiremsg;
        LinearLayout llreverficationresend;
        TextView txtreverificationerromsg, txtreverficationotptimer, reverficationotpsent;

        // code for tool bar 
        public global::Android.Support.V7.Widget.Toolbar toolBar;
        #region "GeoLocation check"
        private global::Android.Locations.Location _currentLocation;
        /// <summary>
        /// OnDestroy calls RemoveUpdates(this) through ?. so teardown does nothing here when this
        /// field was never assigned. The activity itself is the ILocationListener that is passed.
        /// </summary>
        private LocationManager _locationManager;
        private bool IsLocationEnabled = false;
        string _locationProvider;
        #endregion

        #endregion

        /// <summary>
        /// Opened in OnCreate on the private MYPREFERENCES file and read for the ReleaseNotes and
        /// IsSeen keys.
        /// </summary>
        ISharedPreferences prefs;

        public bool IsForGoToBuyChips;
        public BankingViewModel _bankingViewModel;
        private Context sharedContext;
        private const string MYPREFERENCES = "MYPREF";

        /// <summary>
        /// A direct cast of ViewModel: it yields null when no view model is attached, which
        /// OnCreate checks for, and throws InvalidCastException if a view model of another type is
        /// attached.
        /// </summary>
        public LobbyViewModel _LobbyViewModel
        {
            get { return (LobbyViewModel)ViewModel; }
            set { ViewModel = value; }
        }

        // handling Andriod uncaught exception
        private void AndroidEnvironment_UnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
            // Leaves e untouched, so the exception is not marked handled by this handler.
            AppManager.RestartApp(null, "LobbyView AndroidEnvironment_UnhandledExceptionRaiser");
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Replaces at runtime the Landscape orientation declared in the Activity attribute
            // above.
            RequestedOrientation = ScreenOrientation.Portrait;
            // Published before the try block, so the application object points at this activity
            // even if the setup below throws.
            GameApplication.Current.MainActivity = this;

            // Runs outside the try block, so a failure here is not caught by the catch at the end
            // of OnCreate and leaves the method.
            FirebaseApp.InitializeApp(this);
            FirebaseApp app = FirebaseApp.Instance;

            try
            {
                #region "If Mvc view model object is null"

                // With no view model attached, this sets ShowLogin, starts LoginView and posts
                // Finish through RunOnUiThread, so this activity closes once the queued call runs.
                if (this._LobbyViewModel == null)
                {
                    global::Android.Util.Log.Verbose(MonoRummy.Global.GlobalApp.Current.LogTag, "lobbyview oncreart _LobbyViewModel null ");
                    GameApplication.Current.ShowLogin = true;
                    Intent networkIntent = new Intent(this, typeof(LoginView));
                    this.StartActivity(networkIntent);
                    RunOnUiThread(() =>
                    {
                        Finish();
                    });
                }

                #endregion

                // Two unhandled-exception handlers are attached in OnCreate: this one restarts the
                // app with a null context, and the one added further down reports the exception
                // and restarts with this activity. Both are detached again in OnDestroy.
                AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;

                _LobbyViewModel.LoadGameList();

                // Clears the flag that the null-view-model branch above sets.
                GameApplication.Current.ShowLogin = false;

                #region "PushWoosh On Lobby "

                // The callback casts result.Data to string before handing it to doOnRegistered, so
                // a non-string payload on success would throw inside the callback. On failure the
                // exception text goes to doOnRegisteredError.
                PushNotificationsManager.Instance.RegisterForPushNotifications(new CallbackWrapper
                {
                    Callback = result =>
                    {
                        if (result.IsSuccess)
                            doOnRegistered((string)result.Data);
                        else
                            doOnRegisteredError(result.Exception.ToString());
                    }
                });

                // Resets the launcher badge count to zero each time the lobby is created.
                global::Pushwoosh.Badge.PushwooshBadge.BadgeNumber = 0;
                // The in-app user id and the applicationOpened event tag both carry the current
                // username.
                global::Pushwoosh.InApp.PushwooshInApp.Instance.UserId = MonoRummy.Global.GlobalApp.Current.Username;

                global::Pushwoosh.InApp.PushwooshInApp.Instance.PostEvent("applicationOpened", new global::Pushwoosh.Tags.TagsBundle.Builder().PutString("UserName", GlobalApp.Current.Username).Build());

                #endregion  

                toolBar = FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.lobby_toolbar_main);

                // code for dynamic immersive mode
                ImmersiveMode();

                toolBar.OverflowIcon = Resources.GetDrawable(Resource.Drawable.MenuBottomLayout);

                // Installing the toolbar as the support action bar is what routes its menu item
                // clicks to OnOptionsItemSelected below.
                SetSupportActionBar(toolBar);

                // CreateFromAsset throws when the font file is missing from assets, and the catch
                // at the end of OnCreate would then skip every later step.
                calibariRegular = Typeface.CreateFromAsset(Assets, "fonts/AvantiPro_0.ttf");
                calibariBold = Typeface.CreateFromAsset(Assets, "fonts/AvantiProB_0.otf");


                llgameloader = FindViewById<LinearLayout>(Resource.Id.llgameloader);

                //back arrow
                ImageView imgBack = FindViewById<ImageView>(Resource.Id.imglobbyback);
                // Practice play, meaning IsFreeRoll or ChipType "PRACTICE", reloads chips through
                // the view model. Every other case opens the Cashier menu path through
                // OnMenuClick. Free roll is checked first, but both practice branches run the same
                // command.
                imgBack.Click += (object sender, EventArgs e) =>
                {            
                    if (GlobalApp.Current.IsFreeRoll)
                    {
                        _LobbyViewModel.SendReloadChips.Execute();
                    }
                    else if (GlobalApp.Current.ChipType == "PRACTICE")
                    {
                        _LobbyViewModel.SendReloadChips.Execute();
                    }
                    else
                        OnMenuClick(new MenuClick(this, "Cashier"));
                };

                TextView username = FindViewById<TextView>(Resource.Id.tvPlayerName);
                username.SetTypeface(calibariBold, TypefaceStyle.Normal);
                username.Text = GlobalApp.Current.Username;

                //accountinfo
                var acEntity = _LobbyViewModel.accountEntity;

                if (acEntity != null)
                {
                    ImageView imgComodore = FindViewById<ImageView>(Resource.Id.imgLobbyScreenCommodore);
                    // The level is trimmed and upper-cased before matching, so " gold " becomes
                    // "GOLD" and shows the Captain drawable. An empty or unrecognised level falls
                    // back to Comodore.
                    if (!string.IsNullOrEmpty(acEntity.LoyaltyLevel))
                    {
                        if (acEntity.LoyaltyLevel.Trim().ToUpper() == "BRONZE")
                        {
                            imgComodore.SetImageResource(Resource.Drawable.Comodore);
                        }
                        else if (acEntity.LoyaltyLevel.Trim().ToUpper() == "SILVER")
                        {
                            imgComodore.SetImageResource(Resource.Drawable.Admiral);
                        }
                        else if (acEntity.LoyaltyLevel.Trim().ToUpper() == "GOLD")
                        {
                            imgComodore.SetImageResource(Resource.Drawable.Captain);
                        }
                        else if (acEntity.LoyaltyLevel.Trim().ToUpper() == "PLATINUM")
                        {
                            imgComodore.SetImageResource(Resource.Drawable.Commander);
                        }
                        else if (acEntity.LoyaltyLevel.Trim().ToUpper() == "DIAMOND")
                        {
                            imgComodore.SetImageResource(Resource.Drawable.Brigadier);
                        }
                        else if (acEntity.LoyaltyLevel.Trim().ToUpper() == "ROYALE")
                        {
                            imgComodore.SetImageResource(Resource.Drawable.General);
                        }
                        else
                        {
                            imgComodore.SetImageResource(Resource.Drawable.Comodore);
                        }
                    }
                    else
                    {

                        imgComodore.SetImageResource(Resource.Drawable.Comodore);
                    }

                    TextView tvChipView = FindViewById<TextView>(Resource.Id.tvlobbyaccounttype);
                    TextView tvBalance = FindViewById<TextView>(Resource.Id.tvlobbyaccountbalance);

                    tvChipView.SetTypeface(calibariBold, TypefaceStyle.Normal);
                    tvBalance.SetTypeface(calibariBold, TypefaceStyle.Normal);

                    // For example, IsFreeRoll false and ChipType "REAL" reach the last branch and
                    // show "REAL CHIPS" with RealChips. Free roll or PRACTICE shows DummyChips
                    // instead.
                    if (GlobalApp.Current.IsFreeRoll)
                    {
                        tvChipView.Text = "PRACTICE CHIPS";
                        tvBalance.Text = acEntity.DummyChips.ToString();
                    }
                    else if (GlobalApp.Current.ChipType == "PRACTICE")
                    {
                        tvChipView.Text = "PRACTICE CHIPS";
                        tvBalance.Text = acEntity.DummyChips.ToString();
                    }
                    else
                    {
                        tvChipView.Text = "REAL CHIPS";
                        tvBalance.Text = acEntity.RealChips.ToString();
                    }
                }

                // The calls below run after the ones above, so tvPlayerName, tvlobbyaccounttype
                // and tvlobbyaccountbalance end up in the regular typeface, replacing the bold one
                // set earlier.
                TextView myLabel = (TextView)FindViewById(Resource.Id.llnormal);
                myLabel.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                TextView myLabel2 = FindViewById<TextView>(Resource.Id.llfr);
                myLabel2.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                TextView myLabel3 = FindViewById<TextView>(Resource.Id.llclub);
                myLabel3.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                TextView myLabel4 = FindViewById<TextView>(Resource.Id.tv);
                myLabel4.SetTypeface(calibariBold, TypefaceStyle.Normal);
                TextView myLabel5 = FindViewById<TextView>(Resource.Id.playerName);
                myLabel5.SetTypeface(calibariBold, TypefaceStyle.Bold);
                TextView myLabel6 = FindViewById<TextView>(Resource.Id.accounttype);
                myLabel6.SetTypeface(calibariBold, TypefaceStyle.Normal);
                TextView myLabel7 = FindViewById<TextView>(Resource.Id.accountbalance);
                myLabel7.SetTypeface(calibariBold, TypefaceStyle.Normal);
                TextView myLabel8 = FindViewById<TextView>(Resource.Id.tvgameloader);
                myLabel8.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                TextView screenTitle = FindViewById<TextView>(Resource.Id.tvlobbyscreentitle);
                screenTitle.SetTypeface(calibariBold, TypefaceStyle.Bold);
                TextView myLabel9 = FindViewById<TextView>(Resource.Id.tvPlayerName);
                myLabel9.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                TextView myLabel10 = FindViewById<TextView>(Resource.Id.tvlobbyaccounttype);
                myLabel10.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                TextView myLabel11 = FindViewById<TextView>(Resource.Id.tvlobbyaccountbalance);
                myLabel11.SetTypeface(calibariRegular, TypefaceStyle.Normal);

                #region "popup holders binding"
                //notification secondary holder top

                NotificationHolderTop = FindViewById<RelativeLayout>(Resource.Id.NotificationHolderTop);
                MttPopupHolder = FindViewById<RelativeLayout>(Resource.Id.MttPopupHolder);
                ReverificationHolder = FindViewById<RelativeLayout>(Resource.Id.ReverificationHolderTop);
                this.PackageManager.GetInstalledApplications(PackageInfoFlags.MetaData);

                prefs = GetSharedPreferences(MYPREFERENCES, FileCreationMode.Private);
                // Release notes appear only when the stored text is non-empty and IsSeen is false.
                // A missing IsSeen key reads as false, so notes saved without it are shown.
                if (prefs.Contains("ReleaseNotes"))
                {
                    bool IsSeen = false;
                    string releaseNotes = prefs.GetString("ReleaseNotes", "");
                    if (prefs.Contains("IsSeen"))
                    {
                        IsSeen = prefs.GetBoolean("IsSeen", false);
                    }
                    IsSeen = prefs.GetBoolean("IsSeen", false);
                    if (!string.IsNullOrEmpty(releaseNotes) && !IsSeen) ShowReleaseNotes(releaseNotes);
                }

                #endregion                   

                // registering message
                RegisterMessages();

                #region //google analytics

                //google analytics code for tracking 
                Tracker tracker = GameApplication.Current.GetTracker(TrackerName.APP_TRACKER);
                // The tracker is named after ApplicationKey and given the screen name "Lobby
                // View". Auto activity tracking is switched on before the first hit is sent.
                tracker.SetAppName(GlobalApp.Current.ApplicationKey);

                tracker.EnableAutoActivityTracking(true);
                tracker.SetScreenName("Lobby View");

                // The app-view hit is built and sent first, and DispatchLocalHits then runs right
                // after it.
                tracker.Send(new HitBuilders.AppViewBuilder().Build());
                GameApplication.Current.DispatchLocalHits();

                #endregion

                _LobbyViewModel.RestoreJoinedRoomsCommand.Execute();

                CloseKeyBoard();

                AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironmentUnhandledExceptionRaiser;

                System.Console.WriteLine("after oncreate pushwoosh register id " + GlobalApp.Current.PushWooshRegistrationId);
                Logger.WriteToFile("LobbyView  oncreate ", "lobbyview oncreate after oncreate pushwoosh register id " + GlobalApp.Current.PushWooshRegistrationId);
               
                CheckFirstDeposit();
                _LobbyViewModel.GetTourneyTktList();


                #region  "Intent for deeplinking"
                // HasExtra only checks TOURNEY_ID. A missing TOURNEY_NAME comes back as null from
                // GetStringExtra, fails the IsNullOrEmpty test and skips the join. Both values
                // must be non-empty.
                var intent = this.Intent;
                if(intent.HasExtra("TOURNEY_ID")){
                    global::Android.Util.Log.Verbose(MonoRummy.Global.GlobalApp.Current.LogTag, "lobbyview oncreart with intent ");
                    var tourneyid = intent.GetStringExtra("TOURNEY_ID");
                    var tourneyname = intent.GetStringExtra("TOURNEY_NAME");
                    Logger.WriteToFile("lobyview view on create ", "Login view on start deep id " + tourneyid + " dname " + tourneyname);
                    if (!string.IsNullOrEmpty(tourneyid) && !string.IsNullOrEmpty(tourneyname))
                    {
                        _LobbyViewModel.JoinDeepLinkTourneyJoin(tourneyid, tourneyname);
                    }
                }
           
                #endregion

            }
            catch (Exception ex)
            {

                // Any exception from the steps above is reported and swallowed, so the activity
                // stays open with only the setup done before the throw. The log line below runs in
                // every case.
                Logger.ReportException(ex, "LobbyView OnCreate");

            }


            Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.GAMEVIEW.ToString(), "OnCreate");

        }

        /// <summary>
        /// The view model receives the item's title text, not its id, so the menu title is the key
        /// OnLobbyMenuClick gets. The custom menu holder is hidden first if it is showing.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.GAMEVIEW.ToString(), "OnOptionItemSelected");
            HideShowmenuButton(true);
            ImmersiveMode();
            RelativeLayout lobbyMenuHolder =
            (RelativeLayout)FindViewById(Resource.Id.lobby_actionbar_menu_holder);
            if (lobbyMenuHolder.Visibility == ViewStates.Visible)
            {
                lobbyMenuHolder.Visibility = ViewStates.Gone;
            }
            string menu_text = item.TitleFormatted.ToString();

            _LobbyViewModel.OnLobbyMenuClick.Execute(menu_text);
            return base.OnOptionsItemSelected(item);
        }

        protected override void OnStart()
        {
            Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.GAMEVIEW.ToString(), "OnStart");
            global::Android.Util.Log.Verbose(MonoRummy.Global.GlobalApp.Current.LogTag, "lobbyview onstart with intent ");

            // If binding or the pending notification throws, the lobby view model is closed and
            // the app restarts with this activity. base.OnStart still runs afterwards in both
            // paths.
            try
            {
                OnstartBinding(); // enabling mvx binding on start of app to avoid leaks.
                // The pending data is not cleared here, so it is passed to ShowNotification on
                // every start while GlobalApp keeps it non-null.
                if(GlobalApp.Current.pendingPushwooshData != null)
                {
                    ShowNotification(GlobalApp.Current.pendingPushwooshData);
                }
            }
            catch (System.Exception ex)
            {
                global::Android.Util.Log.Verbose(MonoRummy.Global.GlobalApp.Current.LogTag, "lobbyview onstart exception " + ex.Message);
                System.Console.WriteLine("lobbyview exceptippon on start " + ex.Message);

                // clearing game resources.
                _LobbyViewModel.CloseLobbyViewModel.Execute();

                AppManager.RestartApp(this, "LobbyView Onstart");
            }

            base.OnStart();
        }

        protected override void OnStop()
        {
            Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.GAMEVIEW.ToString(), "OnStop");

            System.Console.WriteLine("lobbyview on OnStop working is app in backgroud " + GameApplication.Current.IsAppInBackground.ToString());

            // The string marks the lobby as the stopped activity. OnDestroy overwrites it with
            // "NOACTIVITY".
            GlobalApp.Current.MinimizedActivity = "LOBBYVIEW";

            base.OnStop();
        }
        protected override void OnDestroy()
        {

            Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.GAMEVIEW.ToString(), "OnDestroy");
            System.Console.WriteLine("lobbyview on OnDestroy working");

            GlobalApp.Current.MinimizedActivity = "NOACTIVITY";

            this.ClearAllBindings();// not calling this causes memory leak.

            // Teardown mirrors OnCreate: message subscriptions, location updates, then both
            // exception handlers.
            UnRegisterMessages();
            _locationManager?.RemoveUpdates(this);
            // Removing a handler that was never added is a no-op for C# events, so this is
            // harmless when OnCreate threw before attaching either handler.
            AndroidEnvironment.UnhandledExceptionRaiser -= AndroidEnvironment_UnhandledExceptionRaiser;
            AndroidEnvironment.UnhandledExceptionRaiser -= AndroidEnvironmentUnhandledExceptionRaiser;
            base.OnDestroy();
        }
        protected override void OnPause()
        {
            Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.GAMEVIEW.ToString(), "Onpause");
            // The equality check leaves the field alone when another activity has already claimed
            // it.
            if (NotificationExtension.CurrentActivity == this)
            {
                NotificationExtension.CurrentActivity = null;
            }

            ImmersiveMode();
            System.Console.WriteLine("lobbyview on OnPause working");
           
            RunExplicitGC();

            base.OnPause();
        }

        protected override void OnResume()
        {
            try
            {
                Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.GAMEVIEW.ToString(), "OnResume");
                // Claims the shared CurrentActivity that OnPause releases, and marks the lobby as
                // the visible screen.
                NotificationExtension.CurrentActivity = this;
                GlobalApp.Current.IsLobbyView = true;
                UpdateOpenRoomsCount();
                BindOpenTables();
                BlinkActiveTable();
                //Force hide the keyboard
                this.Window.SetSoftInputMode(SoftInput.StateHidden);
                CloseKeyBoard();
                System.Console.WriteLine("lobby view on OnResume working");


                // Each flag shows the disconnection message once and is then reset. If both flags
                // are set, the message is shown twice in one resume.
                if (GlobalApp.Current.IsUserDisconnectFromGame)
                {
                    Logger.WriteToFile("IsUserDisconnectFromGame", "flag" + GlobalApp.Current.IsUserDisconnectFromGame + " entered");
                    ShowUserDisconnectionMessage(new ShowDisconnectionMessage(this));
                    GlobalApp.Current.IsUserDisconnectFromGame = false;
                }

                if (GlobalApp.Current.IsUserDisconnectComes)
                {
                    Logger.WriteToFile("IsUserDisconnectComes", "flag" + GlobalApp.Current.IsUserDisconnectComes + " entered");
                    ShowUserDisconnectionMessage(new ShowDisconnectionMessage(this));
                    GlobalApp.Current.IsUserDisconnectComes = false;
                }
            }
            catch (Exception ex)
            {
                // A failure anywhere above is reported and swallowed, and base.OnResume still runs
                // after it.
                Logger.ReportException(ex, "LobbyView OnResume ");
            }


            base.OnResume();
        }

        protected override void OnRestart()
        {
            Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.GAMEVIEW.ToString(), "OnRestart");
            System.Console.WriteLine("lobbyview on OnRestart working");
            base.OnRestart();
        }

        public override void OnLowMemory()
        {
            Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.GAMEVIEW.ToString(), "OnLowmemory");
            RunExplicitGC(); // not calling this when running low on memory will cause crash.
            base.OnLowMemory();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Only logs. base is not called, so nothing is written to outState.
            Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.GAMEVIEW.ToString(), "OnSavedInstance");
        }

        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Menu)     //disable action overflow button
            {
                // Returning true marks the Menu key as handled, so base never sees it. Every other
                // key goes to base.
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }

        private void AndroidEnvironmentUnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
            // Event handlers run in the order they were attached, so this runs after
            // AndroidEnvironment_UnhandledExceptionRaiser for the same exception, and it is the
            // only handler here that reports the exception.
            Logger.ReportException(e.Exception, "LobbyView AndroidEnvironmentUnhandledExceptionRaiser");
            AppManager.RestartApp(this, "LobbyView AndroidEnvironmentUnhandledExceptionRaiser");
        }
    }
}
