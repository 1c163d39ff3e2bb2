/*
 * Runs the login screen as an MvvmCross activity whose work is driven mostly by messenger messages
 * from LoginViewModel. OnCreate sets up a full-screen window, binds the error label, subscribes to
 * every message and picks the first screen from stored preferences and global flags, or jumps
 * straight to the lobby for a deep link when already logged in. Fragment handlers clear
 * FrameContainer and show a new fragment through CustomPresenter, all sharing one view model.
 * Login and sign-up presses first run a geo validation, whose result handler then continues the
 * pending action. A parallel path gets a location fix, reverse-geocodes it and asks the view model
 * to check the coordinates, and a blocked result raises a popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Gms.Analytics;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using Firebase;
using Firebase.Analytics;
using Firebase.Crash;
using MonoRummy;
using MonoRummy.Global;
using MonoRummy.Messanger;
using MonoRummy.Services;
using MonoRummy.ViewModels;
using Newtonsoft.Json;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Plugins.Json;
using Velvolor.Android.Views.Fragments.LoginFragments;
using Android.Locations;
using Android.Content.PM;
using Android.Views.InputMethods;
using Com.Appsflyer;
using static Android.Gms.Common.Apis.GoogleApiClient;
using static MonoRummy.App;
using Velvolor.Android.Views.LoginFragments;
using Velvolor.Android.Views.Fragments;
using Android.Support.V4.Content;
using System.Threading.Tasks;


namespace Velvolor.Android.Views
{
    /// <summary>
    /// ConfigurationChanges covers keyboard, orientation, screen layout and size, so Android calls
    /// OnConfigurationChanged for these changes instead of recreating the activity. The bindings,
    /// messenger subscriptions and location listener set up in OnCreate therefore stay in place
    /// when a hardware keyboard is attached or removed.
    /// </summary>
    [Activity(Label = "Talrodor Rummy", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.ScreenSize, Theme = "@style/Theme.LoginView")]
    public class LoginView : MvxFragmentActivity, global::Android.Locations.ILocationListener, IConnectionCallbacks
    {
        /// <summary>
        /// Binding set built in OnCreate; it holds only the error label binding, kept in a field
        /// for the life of the activity.
        /// </summary>
        MvxFluentBindingDescriptionSet<LoginView, LoginViewModel> set;
        public IMvxMessenger messenger;
        /// <summary>
        /// Each token holds one messenger subscription made in RegisterMessages. With strong
        /// references the messenger keeps this activity reachable until UnregisterMessages releases
        /// every token in OnDestroy.
        /// </summary>
        private MvxSubscriptionToken showHideLoginSignUpToken, showHideForgotPassToken, registerInsightsToken, startActivityToken,
            ShowPasswordRecoverToken, OtpFragmentViewToken, SendForgotPassOtpPanelToken, ShowPasswordResetPanelToken, StoreRememberMeToken, RemoveRememberMeToken,
            ShowLoginScreenToken, ShowLocationRestrictionPopUpToken, ShowMMDBVAlidationPopUpToken;
        /// <summary>
        /// Resolved from the IoC container in OnCreate and cast; the cast throws if the registered
        /// Android presenter is not a CustomPresenter. Every fragment swap on this screen goes
        /// through it.
        /// </summary>
        private CustomPresenter presenter;
        /// <summary>
        /// Private preferences file opened in OnCreate. It stores RememberMe, UserName, Password,
        /// IsLogout, TimeStamp and USERCREDENTIALS, which decide between auto-login, prefilled
        /// fields or an empty login form.
        /// </summary>
        public ISharedPreferences prefs;
        /// <summary>
        /// GetWritePermission requests only the entries of this array that are not yet granted,
        /// under request code 100.
        /// </summary>
        readonly string[] permissions = new string[] {
            global::Android.Manifest.Permission.AccessFineLocation,
            global::Android.Manifest.Permission.AccessCoarseLocation,
        };
        /// <summary>
        /// Overlay host for the location popups. Each popup method clears it and adds a freshly
        /// inflated view, so at most one popup is shown at a time.
        /// </summary>
        private RelativeLayout FullPopUpContentHolder;
        /// <summary>
        /// Loading overlay: shown when a validation or location check starts, unless the app is in
        /// free-roll mode, and hidden when a result or popup arrives.
        /// </summary>
        public LinearLayout llgameloader;
        private bool IsLocationPopVisible = false;
        /// <summary>
        /// Marks that a sign-up press is waiting for the geo validation result. ShowMMDBValidation
        /// or LocationRestrictionPopUp opens the sign-up fragment and clears it, and the
        /// restriction and enable-location popups also clear it.
        /// </summary>
        private bool IsForShowSignUp = false;
        ScrollView scrlMsg;
        const string MYPREFERENCES = "MYPREF";
        /// <summary>
        /// Latest fix delivered by OnLocationChanged; null until the first one. BtnLocation_Click
        /// and ExecuteCheckLocationRestriction branch on it.
        /// </summary>
        private Location _currentLocation;
        private LocationManager _locationManager;
        private string _locationProvider;

        /// <summary>
        /// Public so other code can mark that the geo validation was started by a login press. The
        /// validation handlers then run LoginCommand and set it back to false, and the popups clear
        /// it as well.
        /// </summary>
        public bool IsForLoginClick { get; set; }
        private GoogleApiClient googleApiClient;
        /// <summary>
        /// Set by StartLoginFragment when a stored logout flag was consumed. OnStart then skips the
        /// remember-me validation for the whole life of this activity instance.
        /// </summary>
        private bool IsComesFRomLogout = false;
        /// <summary>
        /// Static, so it is shared by all instances and overwritten on each GetNetWorkStatus call.
        /// </summary>
        private static NetworkEntity networkEntity = null;
        Context sharedContext;
        /// <summary>
        /// Typed view of the MvvmCross ViewModel; the getter throws an InvalidCastException if a
        /// view model of another type was assigned.
        /// </summary>
        public LoginViewModel _LoginViewModel
        {
            get { return (LoginViewModel)this.ViewModel; }
            set { this.ViewModel = value; }
        }

        private bool IsLocationEnabled { get; set; }

        /// <summary>
        /// The layout must be set before any FindViewById call below, and the messenger
        /// subscriptions are made before StartLoginFragment, so handlers are in place by the time
        /// the first fragment is shown.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.loginview);
            this.RequestedOrientation = ScreenOrientation.Portrait;
            // Firebase is initialised for this context before the analytics instance is requested
            // from it.
            Firebase.FirebaseApp.InitializeApp(this);
            FirebaseAnalytics.GetInstance(this);
            presenter = (CustomPresenter)Mvx.Resolve<IMvxAndroidViewPresenter>();
            this.Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            this.Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);
            // StateAlwaysHidden keeps the soft keyboard closed when the screen opens; AdjustResize
            // shrinks the window instead of panning when the keyboard does appear.
            this.Window.SetSoftInputMode(SoftInput.StateHidden | SoftInput.StateAlwaysHidden | SoftInput.AdjustResize);
            // Android's per-device secure id, stored globally; GoToLobbyActivity later sends it as
            // device_id in the Firebase login event.
            GlobalApp.Current.DeviceId = global::Android.Provider.Settings.Secure.GetString(global::Android.App.Application.Context.ContentResolver, global::Android.Provider.Settings.Secure.AndroidId);
            System.Console.WriteLine("device id is " + GlobalApp.Current.DeviceId);
            ImmersiveMode();
            // Removes bindings left on this activity before a new set is created, so only the
            // bindings built below are active.
            this.ClearAllBindings();
            RegisterMessages();
            set = this.CreateBindingSet<LoginView, LoginViewModel>();
            // After Apply, any change to LoginViewModel.LoginError appears in the error label, for
            // example the internet message set in ShowMMDBValidation.
            set.Bind(FindViewById<TextView>(Resource.Id.errorlabel)).For(tr => tr.Text).To(vm => vm.LoginError);
            {
                set.Apply();
            }

            // CreateFromAsset throws if the font file is missing from the assets, which would
            // abort OnCreate.
            Typeface font = Typeface.CreateFromAsset(Assets, "fonts/AvantiPro_0.ttf");
            TextView _title_version = FindViewById<TextView>(Resource.Id.title_version);
            _title_version.SetTypeface(font, TypefaceStyle.Normal);
            TextView _title_type = FindViewById<TextView>(Resource.Id.errorlabel);
            _title_type.SetTypeface(font, TypefaceStyle.Normal);
            TextView rummysolitaire = FindViewById<TextView>(Resource.Id.rummysolitaire);
            rummysolitaire.SetTypeface(font, TypefaceStyle.Normal);
            FullPopUpContentHolder = FindViewById<RelativeLayout>(Resource.Id.FullPopUpHolder);
            llgameloader = FindViewById<LinearLayout>(Resource.Id.llgameloader);
            var packages = PackageManager.GetInstalledApplications(PackageInfoFlags.MetaData);
            prefs = GetSharedPreferences(MYPREFERENCES, FileCreationMode.Private);

            bool isRemember = false;
            if (prefs.Contains("RememberMe"))
            {
                isRemember = prefs.GetBoolean("RememberMe", false);
            }
            global::Android.Util.Log.Verbose(GlobalApp.Current.LogTag, "LoginView Oncreate remember me " + isRemember);
            var i = Intent;
            // Deep-link extras from the launching intent are copied to the view model so the lobby
            // can be opened on that tournament after login.
            if (i.HasExtra("TOURNEY_ID"))
            {
                Console.WriteLine("oncreate intent has extra value");
                string tourneyID = i.GetStringExtra("TOURNEY_ID");
                string tourneyName = i.GetStringExtra("TOURNEY_NAME");
                _LoginViewModel.DeepLinkingID = tourneyID;
                _LoginViewModel.DeepLinkingName = tourneyName;
                global::Android.Util.Log.Verbose(GlobalApp.Current.LogTag, "LoginView Oncreate tourney id " + tourneyID + "tourney name " + tourneyName);
            }
            // Both deep-link values must be non-empty and the user already logged in. For example
            // IsLogged true with id "T1" but an empty name takes the else branch and shows the
            // login screen instead.
            if (GlobalApp.Current.IsLogged && !string.IsNullOrEmpty(_LoginViewModel.DeepLinkingID) && !string.IsNullOrEmpty(_LoginViewModel.DeepLinkingName))
            {
                global::Android.Util.Log.Verbose(GlobalApp.Current.LogTag, "LoginView Oncreate tourney id " + _LoginViewModel.DeepLinkingID + "tourney name " + _LoginViewModel.DeepLinkingName + " GlobalApp.Current.IsLogged " + GlobalApp.Current.IsLogged);
                // GoToLobbyActivity finishes this activity, so the login UI is never shown on this
                // path.
                GoToLobbyActivity(_LoginViewModel.DeepLinkingID, _LoginViewModel.DeepLinkingName);
            }
            else
            {
                global::Android.Util.Log.Verbose(GlobalApp.Current.LogTag, "LoginView Oncreate StartLoginFragment");
                StartLoginFragment();
            }
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "OnCreate");
        }

        /// <summary>
        /// Runs every time the activity becomes visible, not only after OnCreate. With remember-me
        /// on and no logout this session, an online device shows the loader and starts the geo
        /// validation, whose result ShowMMDBValidation can auto-login. An offline device gets the
        /// login form prefilled and a toast. Any exception is reported, the view model closed and
        /// the app restarted.
        /// </summary>
        protected override void OnStart()
        {
            global::Android.Util.Log.Verbose(GlobalApp.Current.LogTag, "LoginView onstart ");
            try
            {
                Logger.WriteToFile("Login view on start ", "Login view on start");
                bool isRemember = false;
                if (prefs.Contains("RememberMe"))
                {
                    isRemember = prefs.GetBoolean("RememberMe", false);
                }
                if (isRemember && !IsComesFRomLogout)
                {
                    // GetNetWorkStatus queries the device each time, so the check reflects the
                    // network at this moment.
                    if (GetNetWorkStatus().IsNetworkAvailable)
                    {
                        Logger.WriteToFile("Login view on start ", "Login view on start is remmeber me " + isRemember);
                        if (!GlobalApp.Current.IsFreeRoll)
                        {
                            llgameloader.Visibility = ViewStates.Visible;
                        }
                        // The validation result arrives later as a ShowMMDBVAlidationPopUp message
                        // handled by ShowMMDBValidation.
                        _LoginViewModel.MMDBValidation.Execute(null);
                    }
                    else
                    {
                        LoginScreenFragmentView loginfragment = new LoginScreenFragmentView
                        {
                            ViewModel = _LoginViewModel
                        };
                        presenter.RegisterFragmentManager(SupportFragmentManager, loginfragment);

                        // isRemember can only be true here when the RememberMe key exists, so this
                        // branch always restores the stored user name and password into the view
                        // model.
                        if (prefs.Contains("RememberMe"))
                        {
                            if (isRemember)
                            {
                                _LoginViewModel.IsRememberMe = true;

                                _LoginViewModel.UserName = prefs.GetString("UserName", string.Empty);
                                _LoginViewModel.Pass = prefs.GetString("Password", string.Empty);
                            }
                        }
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, "No Internet connection detected.\n Please connect and try again.", ToastLength.Short).Show();
                        });
                    }
                }
                Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "OnStart");
                base.OnStart();
            }
            catch (Exception ex)
            {
                Logger.ReportException(ex, "LoginView OnStart");
                _LoginViewModel.CloseLoginViewModel.Execute(null);
                AppManager.RestartApp(this, "LoginView OnStart");
            }

        }


        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "OnNewIntent");
        }

        protected override void OnResume()
        {
            Console.WriteLine("on resume loginview called");
            base.OnResume();
            // Passing zero for both animations disables the transition animation when returning to
            // this screen.
            OverridePendingTransition(0, 0);
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "OnResume");
        }

        protected override void OnPause()
        {
            Console.WriteLine("on pause loginview called");
            base.OnPause();
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "OnPause");
        }

        /// <summary>
        /// Only writes a log line.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "OnSavedInstance");
        }

        protected override void OnStop()
        {
            Console.WriteLine("on stop loginview called");
            // Global marker of which screen was last moved to the background.
            GlobalApp.Current.MinimizedActivity = "LOGINVIEW";

            base.OnStop();
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "OnStop");

        }
        protected override void OnRestart()
        {
            base.OnRestart();
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "OnRestart");

        }
        /// <summary>
        /// Empty; the binding set is built in OnCreate instead.
        /// </summary>
        protected override void OnViewModelSet()
        {
        }

        /// <summary>
        /// Reached for the changes listed in the Activity attribute instead of a restart.
        /// </summary>
        public override void OnConfigurationChanged(global::Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            if (newConfig.HardKeyboardHidden == global::Android.Content.Res.HardKeyboardHidden.No)
            {
                Toast.MakeText(this, "hidden", ToastLength.Long);
            }
            else if (newConfig.HardKeyboardHidden == global::Android.Content.Res.HardKeyboardHidden.Yes)
            {
                // Closing the hardware keyboard can bring the system bars back, so immersive mode
                // is applied again.
                ImmersiveMode();
            }
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "OnConfigurationChange");
        }

        /// <summary>
        /// Focus returns after dialogs, permission prompts or the settings resolution dialog, which
        /// can show the system bars; reapplying immersive mode hides them again.
        /// </summary>
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            if (hasFocus)
            {
                ImmersiveMode();
            }
            base.OnWindowFocusChanged(hasFocus);

        }

        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            // Returning true consumes the Menu key so the base activity never handles it; every
            // other key goes to the base.
            if (keyCode == Keycode.Menu)
            {
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }
        /// <summary>
        /// Picks the first screen in this order: coming from a password change, a stored logout
        /// flag, the remember-me flag, otherwise a plain login form. When no branch registers a
        /// fragment, the screen is left to OnStart and the validation handler to fill.
        /// </summary>
        void StartLoginFragment()
        {
            // After a password change the stored password no longer matches, so remember-me is
            // switched off and the password cleared. If RememberMe was never stored, no fragment
            // is registered here, but the global flag is still reset.
            if (GlobalApp.Current.IsFromChangePassword)
            {
                if (prefs.Contains("RememberMe"))
                {
                    LoginScreenFragmentView loginfragment = new LoginScreenFragmentView
                    {
                        ViewModel = _LoginViewModel
                    };
                    presenter.RegisterFragmentManager(SupportFragmentManager, loginfragment);
                    _LoginViewModel.IsRememberMe = false;
                    _LoginViewModel.Pass = string.Empty;
                    llgameloader.Visibility = ViewStates.Gone;
                    ISharedPreferencesEditor editor = prefs.Edit();
                    editor.PutBoolean("RememberMe", false);
                    editor.Apply();
                }
                GlobalApp.Current.IsFromChangePassword = false;

            }
            else if (prefs.Contains("IsLogout"))
            {
                if (prefs.GetBoolean("IsLogout", false))
                {
                    GlobalApp.Current.IsLoginVisible = true;
                    LoginScreenFragmentView loginfragment = new LoginScreenFragmentView
                    {
                        ViewModel = _LoginViewModel
                    };
                    presenter.RegisterFragmentManager(SupportFragmentManager, loginfragment);
                    if (prefs.Contains("RememberMe") && prefs.GetBoolean("RememberMe", false))
                    {
                        _LoginViewModel.IsRememberMe = true;
                        _LoginViewModel.UserName = prefs.GetString("UserName", string.Empty);
                        _LoginViewModel.Pass = prefs.GetString("Password", string.Empty);
                      
                    }
                    // Removing the flag means the next cold start no longer takes this branch.
                    ISharedPreferencesEditor editor = prefs.Edit();
                    editor.Remove("IsLogout");
                    editor.Apply();


                    // Stops OnStart from starting the remember-me validation on this instance.
                    IsComesFRomLogout = true;
                }
            }
            else if (prefs.Contains("RememberMe"))
            {
                // Reached only when IsLogout is absent, so isLogout below stays false and no
                // fragment is registered. With RememberMe true, OnStart then starts the geo
                // validation, and ShowMMDBValidation shows the login screen and logs in with the
                // stored credentials.
                if (prefs.GetBoolean("RememberMe", false))
                {
                    bool isLogout = false;
                    if (prefs.Contains("IsLogout"))
                    {
                        isLogout = prefs.GetBoolean("IsLogout", false);
                    }
                    if (isLogout)
                    {
                        GlobalApp.Current.IsLoginVisible = true;
                        LoginScreenFragmentView loginfragment = new LoginScreenFragmentView
                        {
                            ViewModel = _LoginViewModel
                        };
                        presenter.RegisterFragmentManager(SupportFragmentManager, loginfragment);
                        ISharedPreferencesEditor editor = prefs.Edit();
                        editor.PutBoolean("Rememberme", true);
                        editor.Apply();
                        _LoginViewModel.IsRememberMe = true;
                    }

                }
                else
                {
                    GlobalApp.Current.IsLoginVisible = true;
                    LoginScreenFragmentView loginfragment = new LoginScreenFragmentView
                    {
                        ViewModel = _LoginViewModel
                    };
                    presenter.RegisterFragmentManager(SupportFragmentManager, loginfragment);
                    ISharedPreferencesEditor editor = prefs.Edit();
                    editor.PutBoolean("Rememberme", false);
                    editor.Apply();
                    _LoginViewModel.IsRememberMe = false;
                }
            }
            else
            {
                GlobalApp.Current.IsLoginVisible = true;
                LoginScreenFragmentView loginfragment = new LoginScreenFragmentView
                {
                    ViewModel = _LoginViewModel
                };
                presenter.RegisterFragmentManager(SupportFragmentManager, loginfragment);
            }
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "StartShowLoginFragment");

        }

        /// <summary>
        /// Collects the location permissions not yet granted. Below Android 6.0 runtime permissions
        /// do not apply, so with nothing missing or on an older device it shows the loader and
        /// starts location updates at once. Otherwise it asks the user with code 100, and the
        /// answer comes back in OnRequestPermissionsResult.
        /// </summary>
        void GetWritePermission(string msg)
        {
            try
            {
                Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "GetWritePermission");
                if (string.IsNullOrEmpty(msg))
                {
                    msg = "To play Adda52rummy, Kindly provide the location permission by clicking on Allow button on next screen. ";
                }
                List<string> listPermissionsNeeded = new List<string>();
                foreach (var per in permissions)
                {
                    if (ContextCompat.CheckSelfPermission(this, per) != Permission.Granted)
                    {
                        listPermissionsNeeded.Add(per);
                    }
                }
                if (Build.VERSION.SdkInt < BuildVersionCodes.M || listPermissionsNeeded.Count <= 0)
                {
                    if (!GlobalApp.Current.IsFreeRoll)
                    {
                        llgameloader.Visibility = ViewStates.Visible;

                    }
                    InitializeLocationManager();
                }
                else
                {
                    ActivityCompat.RequestPermissions(this, listPermissionsNeeded.ToArray(), 100);
                    IsLocationEnabled = true;
                }
            }
            catch (Exception ex)
            {
                Logger.ReportException(ex, "LoginView GetWritePermission");
            }
        }

        /// <summary>
        /// Handles the answers to permission requests by request code; any code other than 100 or
        /// 101 just starts the location manager.
        /// </summary>
        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "OnRequestPermissionResult");
            bool isFine = false;
            switch (requestCode)
            {
                case 100:
                    {
                        // The loop sets isFine true per granted entry and stops at the first
                        // denial, so isFine ends true only if every permission was granted. An
                        // empty result array, as when the request is interrupted, leaves it false
                        // and shows nothing.
                        foreach (var r in grantResults)
                        {
                            if (r == Permission.Granted)
                            {
                                isFine = true;
                            }
                            else
                            {
                                isFine = false;
                                // The popup's DETECT LOCATION button leads to BtnLocation_Click,
                                // which runs the permission request again.
                                EnableLocationPopUp("Please enable your location in order to play rummy. If already enabled then please wait till we fetch your location.", "DETECT LOCATION");
                                break;
                            }
                        }
                        if (isFine)
                        {
                            InitializeLocationManager();
                        }
                    }
                    break;
                case 101:
                    {
                        foreach (var r in grantResults)
                        {
                            if (r == Permission.Granted)
                            {
                                isFine = true;
                            }
                            else
                            {
                                isFine = false;
                                // A denial under code 101 restarts the location permission flow
                                // with this message.
                                GetWritePermission("To play Adda52rummy, Kindly provide the location permission by clicking on Allow button on next screen. ");
                                break;
                            }
                        }
                        if (isFine)
                        {
                            // After a full grant under code 101, the sign-up fragment, if it is
                            // the one showing, is told to list email accounts; other fragments are
                            // left alone.
                            if (presenter.GetCurrentFragment().GetType().Name.Equals("SignUpFragmentView"))
                            {
                                (presenter.GetCurrentFragment() as SignUpFragmentView).ShowEmailAccounts();
                            }
                        }
                    }
                    break;
                default:
                    InitializeLocationManager();
                    break;
            }
        }

        /// <summary>
        /// Called from BtnLocation_Ok, the OK button of the popups that block play. It forces
        /// garbage collection in both the .NET and Java runtimes, kills this process, then builds a
        /// home launcher intent carrying an EXIT extra and finishes the activity.
        /// </summary>
        void ExitApp()
        {
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "ExitApp");
            System.GC.Collect(System.GC.MaxGeneration);
            Java.Lang.Runtime.GetRuntime().Gc();
            global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
            var intent = new Intent("android.intent.action.MAIN");
            intent.AddCategory("android.intent.category.HOME");
            intent.AddCategory("android.intent.category.LAUNCHER");
            intent.AddFlags(ActivityFlags.NewTask);
            intent.AddFlags(ActivityFlags.SingleTop);
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.PutExtra("EXIT", true);
            this.StartActivity(intent);
            this.Finish();
        }

        /// <summary>
        /// Picks the best enabled provider for coarse accuracy at medium power. With none it opens
        /// the location settings prompt via enableLoc and stops. Otherwise it asks for updates
        /// every 2000 ms or 1 m of movement, which arrive in OnLocationChanged. If neither GPS nor
        /// network is on, it prompts again. For example, with GPS off and network on, updates come
        /// from the network provider and no prompt is shown.
        /// </summary>
        public void InitializeLocationManager()
        {
            try
            {
                Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "intializeLocationManger");
                Console.WriteLine("Trying to get location " + DateTime.Now.ToString());
                _locationManager = (LocationManager)GetSystemService(LocationService);
                Criteria locationCriteria = new Criteria();
                locationCriteria.Accuracy = Accuracy.Coarse;
                locationCriteria.PowerRequirement = Power.Medium;


                _locationProvider = _locationManager.GetBestProvider(locationCriteria, true);
                IList<string> locationProviders = _locationManager.GetProviders(locationCriteria, true);
                if (string.IsNullOrEmpty(_locationProvider))
                {
                    buildAlertMessageNoGps();
                    // bail if we don't have a provider to listen to
                    return;
                }
                if (_locationManager.IsProviderEnabled(_locationProvider))
                {
                        // This activity is the listener; OnDestroy removes the updates again.
                        _locationManager.RequestLocationUpdates(_locationProvider, 2000, 1, this);

                }
                if (!_locationManager.IsProviderEnabled(LocationManager.GpsProvider) && !_locationManager.IsProviderEnabled(LocationManager.NetworkProvider))
                {
                    buildAlertMessageNoGps();
                    return;
                }
                // The stored provider becomes the first enabled match, or empty when the list is
                // empty.
                if (locationProviders.Any())
                {
                    _locationProvider = locationProviders.First();
                }
                else
                {
                    _locationProvider = string.Empty;
                }
                // Reverse-geocodes only if a fix is already held; with none it returns at once and
                // waits for OnLocationChanged.
                GetAddress();
            }
            catch (Exception ex)
            {
                Logger.ReportException(ex, "LobbyView InitiazeLocationManager");
            }
        }
        /// <summary>
        /// Builds and connects one GoogleApiClient on the first call and reuses it on later ones.
        /// It then asks the Settings API whether the device meets a high-accuracy request with a 30
        /// s interval and a 5 s fastest interval.
        /// </summary>
        void enableLoc()
        {
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "enableLoc");
            if (googleApiClient == null)
            {
                googleApiClient = new GoogleApiClient.Builder(this)
    .AddApi(LocationServices.API)
    .AddConnectionCallbacks(this)
    .Build();
                googleApiClient.Connect();
            }

            LocationRequest locationRequest = LocationRequest.Create();
            locationRequest.SetPriority(LocationRequest.PriorityHighAccuracy);
            locationRequest.SetInterval(30 * 1000);
            locationRequest.SetFastestInterval(5 * 1000);
            LocationSettingsRequest.Builder builder = new LocationSettingsRequest.Builder().AddLocationRequest(locationRequest);

            builder.SetAlwaysShow(true); //this is the key ingredient

            // The callback runs when the settings check completes. When a resolution is possible,
            // it opens the system dialog to turn location on, with request code 103; the user's
            // choice arrives in OnActivityResult.
            PendingResult result = LocationServices.SettingsApi.CheckLocationSettings(googleApiClient, builder.Build());
            result.SetResultCallback(new ResultCallback<LocationSettingsResult>((r) =>
            {
                var status = r.Status;
                switch (status.StatusCode)
                {
                    case CommonStatusCodes.Success:
                        // All location settings are satisfied.
                        ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.AccessFineLocation);
                        break;
                    case CommonStatusCodes.ResolutionRequired:
                        // Location settings are not satisfied.
                        // Show the user a dialog to upgrade location settings
                        status.StartResolutionForResult(this, 103);
                        break;
                }
            }));
        }
        /// <summary>
        /// Only request code 103, the location settings dialog, is handled. Cancelling it shows the
        /// enable-location popup with an OK button that exits the app. Accepting it, or any other
        /// code, does nothing here.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "OnActivityResult");
            if (requestCode == 103)
            {
                if (resultCode == Result.Canceled)
                {
                    EnableLocationPopUp(string.Empty, "OK");
                }
            }
        }

        /// <summary>
        /// Called when no provider is available, when GPS and network are both off, or when a
        /// provider is disabled while the login screen is visible.
        /// </summary>
        private void buildAlertMessageNoGps()
        {
            enableLoc();
        }

        /// <summary>
        /// Every handler is subscribed on the main thread, so handlers can change views even when
        /// the view model publishes from a background thread. Each subscription here needs a
        /// matching Unsubscribe in UnregisterMessages, or the strong reference keeps this activity
        /// alive.
        /// </summary>
        void RegisterMessages()
        {
            messenger = Mvx.Resolve<IMvxMessenger>();
            showHideLoginSignUpToken = this.messenger.SubscribeOnMainThread<ShowHideLoginSignUp>(ShowHideLoginSignup, MvxReference.Strong);
            showHideForgotPassToken = this.messenger.SubscribeOnMainThread<ShowForgotPass>(ShowHideForgotPass, MvxReference.Strong);
            registerInsightsToken = this.messenger.SubscribeOnMainThread<RegisterXamarininsights>(RegisterInsights, MvxReference.Strong);
            startActivityToken = this.messenger.SubscribeOnMainThread<StartLobbyActivity>(StartLobby, MvxReference.Strong);
            ShowPasswordRecoverToken = this.messenger.SubscribeOnMainThread<ShowPasswordRecover>(PasswordRecoverView, MvxReference.Strong);
            OtpFragmentViewToken = this.messenger.SubscribeOnMainThread<ShowResetPassPanel>(ShowPasswordOtpScreen, MvxReference.Strong);
            SendForgotPassOtpPanelToken = this.messenger.SubscribeOnMainThread<SendForgotPassOtpPanel>(SendForgotPassOtpScreen, MvxReference.Strong);
            ShowPasswordResetPanelToken = this.messenger.SubscribeOnMainThread<ShowPasswordResetView>(ShowPasswordResetPanel, MvxReference.Strong);
            StoreRememberMeToken = this.messenger.SubscribeOnMainThread<StoreRememberMe>(AutoFillUserPass, MvxReference.Strong);
            RemoveRememberMeToken = this.messenger.SubscribeOnMainThread<RemoveRememberMe>(RemoveRememberOption, MvxReference.Strong);
            ShowLoginScreenToken = this.messenger.SubscribeOnMainThread<ShowLoginScreen>(ShowLogin, MvxReference.Strong);
            ShowLocationRestrictionPopUpToken = this.messenger.SubscribeOnMainThread<ShowLocationRestrictionPopUp>(LocationRestrictionPopUp, MvxReference.Strong);
            ShowMMDBVAlidationPopUpToken = this.messenger.SubscribeOnMainThread<ShowMMDBVAlidationPopUp>(ShowMMDBValidation, MvxReference.Strong);

        }

        /// <summary>
        /// Handles the geo validation result. Null input changes nothing, and the loader stays
        /// visible. A blocked status makes sure a login form exists and then shows the blocking
        /// popup. Otherwise the pending action runs in priority order: a login press, then a
        /// sign-up press, then, if no login form is visible yet, show one and auto-login with
        /// stored credentials.
        /// </summary>
        void ShowMMDBValidation(ShowMMDBVAlidationPopUp obj)
        {
            if (obj != null)
            {
                Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "ShowMMDBValidation");
                if (obj._geoIPBlock != null)
                {
                    Console.WriteLine("MMDBValidation call pop visible " + DateTime.Now.ToString());
                    Logger.WriteToFile("Login view on ShowMMDBValidation ", "Login view on ShowMMDBValidation");
                    CloseKeyBoard();
                    llgameloader.Visibility = ViewStates.Gone;
                    if (prefs.Contains("IsLogout"))
                    {
                        var logOut = prefs.GetBoolean("IsLogout", false);
                    }
                    Logger.WriteToFile("Login view on ShowMMDBValidation ", "Login view on ShowMMDBValidation status " + obj._geoIPBlock.status);
                    // Both outcomes below set IsMMDBVAlidationRunning back to false, except the
                    // final return when the login form is already visible and nothing is pending.
                    if (obj._geoIPBlock.status)
                    {
                        if (!GlobalApp.Current.IsLoginVisible)
                        {
                            GlobalApp.Current.IsLoginVisible = true;
                            LoginScreenFragmentView loginfragment = new LoginScreenFragmentView
                            {
                                ViewModel = _LoginViewModel
                            };
                            presenter.RegisterFragmentManager(SupportFragmentManager, loginfragment);
                            if (prefs.Contains("RememberMe") && prefs.GetBoolean("RememberMe", false))
                            {
                                ISharedPreferencesEditor editor = prefs.Edit();
                                editor.PutBoolean("Rememberme", true);
                                editor.Apply();
                                _LoginViewModel.IsRememberMe = true;
                            }
                        }
                        ShowMMDBValidationPopUp(obj._geoIPBlock);
                        _LoginViewModel.IsMMDBVAlidationRunning = false;
                    }
                    else
                    {
                        // Without network the flag stays true, so the next validation result
                        // retries the login. The error text reaches the screen through the
                        // errorlabel binding made in OnCreate.
                        if (IsForLoginClick)
                        {
                            if (GetNetWorkStatus().IsNetworkAvailable)
                            {
                                _LoginViewModel.LoginCommand.Execute(null);
                                GameApplication.Current.GetTracker(GlobalApp.TrackerName.APP_TRACKER).Send(new HitBuilders.EventBuilder()
                                    .SetCategory("Login btn click")
                                    .SetAction("Login Action")
                                    .SetLabel("login label")
                                    .Build());
                                IsForLoginClick = false;
                            }
                            else
                            {
                                RunOnUiThread(() =>
                                {
                                    Toast.MakeText(this, "No Internet connection detected.\n Please connect and try again.", ToastLength.Short).Show();
                                });
                                _LoginViewModel.LoginError = "Please check your internet.";
                            }
                        }
                        else if (IsForShowSignUp)
                        {
                            SignUpFragmentView signupfragment = new SignUpFragmentView
                            {
                                ViewModel = _LoginViewModel
                            };
                            FrameLayout layout = FindViewById<FrameLayout>(Resource.Id.FrameContainer);
                            if (layout != null)
                            {
                                layout.RemoveAllViews();
                            }

                            presenter.ShowFragment(signupfragment, false);
                            IsForShowSignUp = false;
                        }
                        else if (!GlobalApp.Current.IsLoginVisible)
                        {
                            GlobalApp.Current.IsLoginVisible = true;
                            LoginScreenFragmentView loginfragment = new LoginScreenFragmentView
                            {
                                ViewModel = _LoginViewModel
                            };
                            presenter.RegisterFragmentManager(SupportFragmentManager, loginfragment);
                            if (prefs.Contains("RememberMe"))
                            {
                                if (prefs.GetBoolean("RememberMe", false))
                                {
                                    _LoginViewModel.IsRememberMe = true;

                                    _LoginViewModel.UserName = prefs.GetString("UserName", string.Empty);
                                    _LoginViewModel.Pass = prefs.GetString("Password", string.Empty);
                                    _LoginViewModel.LoginCommand.Execute(null);
                                    GameApplication.Current.GetTracker(GlobalApp.TrackerName.APP_TRACKER).Send(new HitBuilders.EventBuilder()
                                    .SetCategory("Auto Login")
                                    .SetAction("Auto Login Action")
                                    .SetLabel("login label")
                                    .Build());
                                    GameApplication.Current.DispatchLocalHits();
                                }
                                else
                                {
                                    ISharedPreferencesEditor editor = prefs.Edit();
                                    editor.PutBoolean("Rememberme", false);
                                    editor.Apply();
                                    _LoginViewModel.IsRememberMe = false;
                                }
                            }
                        }
                        else
                        {
                            // Leaves IsMMDBVAlidationRunning unchanged when the login form is
                            // already visible and no press is pending.
                            return;
                        }
                        _LoginViewModel.IsMMDBVAlidationRunning = false;
                    }

                }
            }
        }

        /// <summary>
        /// Handles the result of the coordinate check started by ExecuteCheckLocationRestriction. A
        /// null block only hides the loader. A blocked status shows the popup whose only button
        /// exits. Otherwise a pending login runs LoginCommand here without the network check
        /// ShowMMDBValidation makes, or a pending sign-up opens the sign-up fragment.
        /// </summary>
        void LocationRestrictionPopUp(ShowLocationRestrictionPopUp obj)
        {
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "LocationRestrictionPopUp");
            if (obj != null)
            {
                if (obj._iPBlock != null)
                {
                    llgameloader.Visibility = ViewStates.Gone;
                    if (prefs.Contains("IsLogout"))
                    {
                        var logOut = prefs.GetBoolean("IsLogout", false);
                    }
                    if (obj._iPBlock.status)
                    {
                        ShowLocationRestrictionPopUp(obj._iPBlock);
                    }
                    else
                    {
                        if (IsForLoginClick)
                        {
                            _LoginViewModel.LoginCommand.Execute(null);
                            GameApplication.Current.GetTracker(GlobalApp.TrackerName.APP_TRACKER).Send(new HitBuilders.EventBuilder()
                                .SetCategory("Login btn click")
                                .SetAction("Login Action")
                                .SetLabel("login label")
                                .Build());
                            GameApplication.Current.DispatchLocalHits();
                            IsForLoginClick = false;
                        }
                        else if (IsForShowSignUp)
                        {
                            SignUpFragmentView signupfragment = new SignUpFragmentView
                            {
                                ViewModel = _LoginViewModel
                            };
                            FrameLayout layout = FindViewById<FrameLayout>(Resource.Id.FrameContainer);
                            if (layout != null)
                            {
                                layout.RemoveAllViews();
                            }

                            presenter.ShowFragment(signupfragment, false);
                            IsForShowSignUp = false;
                        }
                    }
                }
                else
                {
                    llgameloader.Visibility = ViewStates.Gone;
                }
            }

        }

        /// <summary>
        /// Registers a fresh login fragment only when the presenter has no fragment manager yet or
        /// its back stack holds entries. With a manager and an empty back stack it does nothing.
        /// For example, after two fragments were pushed (count 2) the login form is registered
        /// again.
        /// </summary>
        void ShowLogin(ShowLoginScreen obj)
        {
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "ShowLogin");
            try
            {
                if (presenter._fragmentManager == null || presenter._fragmentManager.BackStackEntryCount > 0)
                {
                    GlobalApp.Current.IsLoginVisible = true;
                    LoginScreenFragmentView loginfragment = new LoginScreenFragmentView
                    {
                        ViewModel = _LoginViewModel
                    };

                    presenter.RegisterFragmentManager(SupportFragmentManager, loginfragment);
                }
            }
            catch (Exception ex)
            {
                Logger.ReportException(ex, "LoginView ShowLogin");
            }
        }
        /// <summary>
        /// Blanks the stored user name and password and turns RememberMe off. The TimeStamp and
        /// USERCREDENTIALS entries are left as they are.
        /// </summary>
        void RemoveRememberOption(RemoveRememberMe obj)
        {
            if (prefs != null)
            {
                ISharedPreferencesEditor editor = prefs.Edit();
                editor.PutString("UserName", string.Empty);
                editor.PutString("Password", string.Empty);
                editor.PutBoolean("RememberMe", false);
                editor.Apply();
            }
        }

        /// <summary>
        /// Handles a StoreRememberMe message. With both user name and password it stores them, the
        /// remember flag and a timestamp. When remember-me is on, it also stores the credentials as
        /// JSON and broadcasts them. If either field is missing it does not write anything new; it
        /// only switches remember-me off after a password change, or restores the stored
        /// credentials into the view model.
        /// </summary>
        void AutoFillUserPass(StoreRememberMe obj)
        {
            if (obj != null)
            {
                Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "AutoFillUserPass");
                if (!string.IsNullOrEmpty(obj.userName) && !string.IsNullOrEmpty(obj.password))
                {
                    // Uses the server timestamp held by the view model; when that is null or
                    // empty, it falls back to the device's local time in the current culture's
                    // default format.
                    string serverTimeStamp = string.IsNullOrEmpty(_LoginViewModel.currentServerTimeStamp) ? System.DateTime.Now.ToString() : _LoginViewModel.currentServerTimeStamp;
                    ISharedPreferencesEditor editor = prefs.Edit();
                    editor.PutString("UserName", obj.userName);
                    editor.PutString("Password", obj.password);
                    editor.PutBoolean("RememberMe", obj.IsRememberMe);
                    editor.PutString("TimeStamp", serverTimeStamp);
                    editor.Apply();
                    if (obj.IsRememberMe)
                    {
                        UserCredentials uc = new UserCredentials()
                        {
                            userName = obj.userName,
                            password = obj.password,
                            timeStamp = string.IsNullOrEmpty(_LoginViewModel.currentServerTimeStamp) ? System.DateTime.Now.ToString() : _LoginViewModel.currentServerTimeStamp
                        };
                        // UserCredentials is serialized with Json.NET. The same editor is applied
                        // a second time so this extra key is also written.
                        string json = JsonConvert.SerializeObject(uc);
                        editor.PutString("USERCREDENTIALS", json);
                        editor.Apply();

                        // Explicit broadcast: the class name set on the intent picks the single
                        // receiver, and the JSON travels as the USERCREDENTIALS extra.
                        Intent intent = new Intent();
                        intent.SetClassName("com.talrodor.rummyapp", "com.talrodor.rummyapp.SharePrefrencesReciever");
                        intent.SetAction("com.talrodor.rummyapp");
                        intent.PutExtra("USERCREDENTIALS", json);
                        SendBroadcast(intent);
                    }
                }
                else
                {
                    if (prefs != null)
                    {
                        if (GlobalApp.Current.IsFromChangePassword)
                        {
                            if (prefs.Contains("RememberMe"))
                            {
                                _LoginViewModel.IsRememberMe = false;
                                _LoginViewModel.Pass = string.Empty;

                                ISharedPreferencesEditor editor = prefs.Edit();
                                editor.PutBoolean("RememberMe", false);
                                editor.Apply();
                            }
                        }
                        else if (prefs.Contains("RememberMe") && prefs.GetBoolean("RememberMe", false))
                        {
                            _LoginViewModel.IsRememberMe = true;

                            _LoginViewModel.UserName = prefs.GetString("UserName", string.Empty);
                            _LoginViewModel.Pass = prefs.GetString("Password", string.Empty);
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Each fragment handler below follows one pattern: build the fragment on the shared view
        /// model, remove every child view from FrameContainer, then show it through the presenter
        /// with false as the second argument.
        /// </summary>
        void ShowPasswordResetPanel(ShowPasswordResetView obj)
        {
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "ShowPasswordresetPanel");
            ResetPasswordFragmentView loginResetFrag = new ResetPasswordFragmentView
            {
                ViewModel = _LoginViewModel
            };
            FrameLayout layout = FindViewById<FrameLayout>(Resource.Id.FrameContainer);
            if (layout != null)
            {
                layout.RemoveAllViews();
            }
            presenter.ShowFragment(loginResetFrag, false);
        }

        /// <summary>
        /// Shows the forgot-password send-code fragment when the view model publishes
        /// SendForgotPassOtpPanel.
        /// </summary>
        void SendForgotPassOtpScreen(SendForgotPassOtpPanel obj)
        {
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "ShowForgotPassOTPSCreen");
            ForgotPassSendOtpView forgotSendOTP = new ForgotPassSendOtpView
            {
                ViewModel = _LoginViewModel
            };
            FrameLayout layout = FindViewById<FrameLayout>(Resource.Id.FrameContainer);
            if (layout != null)
            {
                layout.RemoveAllViews();
            }
            presenter.ShowFragment(forgotSendOTP, false);
        }
        /// <summary>
        /// Shows the forgot-password code-entry fragment in answer to ShowResetPassPanel.
        /// </summary>
        void ShowPasswordOtpScreen(ShowResetPassPanel obj)
        {
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "ShowPasswordOtpScreen");
            ForgotPassOtpFragmentView loginOtpFrag = new ForgotPassOtpFragmentView
            {
                ViewModel = _LoginViewModel
            };
            FrameLayout layout = FindViewById<FrameLayout>(Resource.Id.FrameContainer);
            if (layout != null)
            {
                layout.RemoveAllViews();
            }
            presenter.ShowFragment(loginOtpFrag, false);
        }

        /// <summary>
        /// Shows the forgot-password fragment; ShowHideForgotPass can show the same fragment too.
        /// </summary>
        void PasswordRecoverView(ShowPasswordRecover obj)
        {
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "PasswordRecoverView");
            ForgotPassFragmentView loginRecFrag = new ForgotPassFragmentView
            {
                ViewModel = _LoginViewModel
            };
            FrameLayout layout = FindViewById<FrameLayout>(Resource.Id.FrameContainer);
            if (layout != null)
            {
                layout.RemoveAllViews();
            }
            presenter.ShowFragment(loginRecFrag, false);
        }

        /// <summary>
        /// Passes the view model's deep link on only when both id and name are set. An exception is
        /// only written to the log file, so the login screen stays open.
        /// </summary>
        void StartLobby(StartLobbyActivity obj)
        {
            try
            {
                Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "StartLobby");
                if (!string.IsNullOrEmpty(_LoginViewModel.DeepLinkingID) && !string.IsNullOrEmpty(_LoginViewModel.DeepLinkingName))
                {
                    GoToLobbyActivity(_LoginViewModel.DeepLinkingID, _LoginViewModel.DeepLinkingName);
                }
                else
                {
                    GoToLobbyActivity();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteToFile("StartLobbyActivity ", "StartLobby exception " + ex.Message);
            }
        }

        /// <summary>
        /// Records the login with Google Analytics, AppsFlyer and Firebase, then opens the lobby
        /// and finishes this activity. A deep link held in GlobalApp replaces the parameters when
        /// both its values are set. For example, parameters ("", "") with a global id "42" and name
        /// "Finals" start the lobby with those two extras.
        /// </summary>
        void GoToLobbyActivity(string tourneyId = "", string tourneyName = "")
        {
            Logger.WriteToFile("StartLobbyActivity start ", "StartLobby ");
            Intent lobbyIntent = new Intent(ApplicationContext, typeof(LobbyView));

            var tracker = GameApplication.Current.GetTracker(GlobalApp.TrackerName.APP_TRACKER);
            tracker.SetAppInstallerId(GlobalApp.Current.Username);
            tracker.SetAppName(GlobalApp.Current.ApplicationKey);
            tracker.Set("&uid", GlobalApp.Current.Username);
            tracker.Send(new HitBuilders.EventBuilder()
               .SetCategory("UX")
               .SetAction("User-Name " + GlobalApp.Current.Username)
               .Build());
            GameApplication.Current.DispatchLocalHits();
            Dictionary<string, string> loginParams = new Dictionary<string, string>();
            loginParams.Add("device_id", GlobalApp.Current.DeviceId);
            loginParams.Add("app_version", Logger.GetAppVersion());
            string uid = string.Empty;
            Dictionary<string, Java.Lang.Object> loginInstallParams = new Dictionary<string, Java.Lang.Object>();
            // Only Java exceptions are caught here. If one occurs before the Add, af_login is
            // still tracked below with an empty parameter map.
            try
            {
                uid = global::Android.Provider.Settings.Secure.GetString(ContentResolver, global::Android.Provider.Settings.Secure.AndroidId);
                Com.Appsflyer.AppsFlyerLib.Instance.SetAndroidIdData(uid);
                loginInstallParams.Add("af_customer_user_id", GlobalApp.Current.Username);
                AppsFlyerLib.Instance.SetCustomerUserId(GlobalApp.Current.Username);
            }
            catch (Java.Lang.Exception jex)
            {
                Logger.ReportException(jex, "GoToLobbyActivity loginParams key set");
            }
            AppsFlyerLib.Instance.TrackEvent(ApplicationContext, "af_login", loginInstallParams);
            loginParams.Add("User_Name", GlobalApp.Current.Username);
            loginParams.Add("Login_Success", "LoginSuccess");
            Logger.RegisterFirebaseEvent("LoginView_StartLobby", loginParams);
            {
                if (!string.IsNullOrEmpty(GlobalApp.Current.DeepLinkID) && !string.IsNullOrEmpty(GlobalApp.Current.DeepLinkName))
                {
                    tourneyId = GlobalApp.Current.DeepLinkID;
                    tourneyName = GlobalApp.Current.DeepLinkName;
                }
                if (!string.IsNullOrEmpty(tourneyId))
                {
                    global::Android.Util.Log.Verbose(GlobalApp.Current.LogTag, "LoginView GoToLobbyActivity with intent ");
                    var intent = new Intent(this, typeof(LobbyView));
                    intent.PutExtra("TOURNEY_ID", tourneyId);
                    intent.PutExtra("TOURNEY_NAME", tourneyName);
                    // NewTask together with ClearTask clears the existing task, so the lobby
                    // starts as the only activity with the tournament extras.
                    intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.BroughtToFront | ActivityFlags.ClearTask);
                    StartActivity(intent);
                }
                else
                {
                    StartActivity(typeof(LobbyView));
                }
            }
            // The view model is closed and the visible flag cleared before Finish, so a later
            // ShowMMDBValidation treats the login form as not shown.
            _LoginViewModel.CloseLoginViewModel.Execute(null);
            GlobalApp.Current.IsLoginVisible = false;
            this.Finish();
            Logger.WriteToFile("StartLobbyActivity end ", "StartLobby end");
        }


        /// <summary>
        /// An error message only reports its exception and stops. Any other message is written to
        /// the Firebase crash log as screen name and error flag, followed by its data and any
        /// exception message.
        /// </summary>
        void RegisterInsights(RegisterXamarininsights obj)
        {
            if (obj == null)
                return;
            if (obj.IsError)
            {
                Logger.ReportException(obj.ex, "Logger Exception");
                return;
            }
            FirebaseCrash.Logcat(global::Android.Util.LogPriority.Verbose, obj.ScreenName + " " + obj.IsError, obj.Data + (obj.ex != null ? obj.ex.Message : string.Empty));

        }

        /// <summary>
        /// True shows the forgot-password fragment and false returns to the login form, each
        /// replacing whatever FrameContainer held.
        /// </summary>
        void ShowHideForgotPass(ShowForgotPass obj)
        {
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "ShowHideForgotPass");
            if (obj == null)
                return;
            if (obj.IsForgotPassVisible)
            {
                ForgotPassFragmentView loginRecFragment = new ForgotPassFragmentView
                {
                    ViewModel = _LoginViewModel
                };
                FrameLayout layout = FindViewById<FrameLayout>(Resource.Id.FrameContainer);
                if (layout != null)
                {
                    layout.RemoveAllViews();
                }
                presenter.ShowFragment(loginRecFragment, false);

            }
            else
            {
                LoginScreenFragmentView loginfragment = new LoginScreenFragmentView
                {
                    ViewModel = _LoginViewModel
                };
                FrameLayout layout = FindViewById<FrameLayout>(Resource.Id.FrameContainer);
                if (layout != null)
                {
                    layout.RemoveAllViews();
                }
                presenter.ShowFragment(loginfragment, false);
            }
        }

        /// <summary>
        /// A login request restores stored credentials only when RememberMe is stored as true; when
        /// the key is missing it clears the remember flag and password; when it is stored as false
        /// the view model is left as it is. A sign-up request does not show the sign-up form
        /// directly: it marks the press and starts the geo validation, and the form appears only
        /// when ShowMMDBValidation finds no block.
        /// </summary>
        void ShowHideLoginSignup(ShowHideLoginSignUp obj)
        {
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "ShowhideLoginSignUp");
            if (obj == null)
                return;
            if (obj.HideShowLogin)
            {
                if (prefs != null)
                {
                    if (prefs.Contains("RememberMe"))
                    {
                        if (prefs.GetBoolean("RememberMe", false))
                        {
                            _LoginViewModel.IsRememberMe = true;

                            _LoginViewModel.UserName = prefs.GetString("UserName", string.Empty);
                            _LoginViewModel.Pass = prefs.GetString("Password", string.Empty);
                        }
                    }
                    else
                    {
                        _LoginViewModel.IsRememberMe = false;
                        _LoginViewModel.Pass = string.Empty;
                    }
                }
                LoginScreenFragmentView loginfragment = new LoginScreenFragmentView
                {
                    ViewModel = _LoginViewModel
                };
                FrameLayout layout = FindViewById<FrameLayout>(Resource.Id.FrameContainer);
                if (layout != null)
                {
                    layout.RemoveAllViews();
                }
                presenter.ShowFragment(loginfragment, false);
            }
            if (obj.HideShowSignUp)
            {
                IsForShowSignUp = true;
                if (!GlobalApp.Current.IsFreeRoll)
                {
                    llgameloader.Visibility = ViewStates.Visible;

                }
                _LoginViewModel.MMDBValidation.Execute(null);
            }
        }

        #region InitializeLocationManager Loc
        /// <summary>
        /// With a fix, it sends the latitude and longitude as strings to the IpBlock command. The
        /// answer returns as a ShowLocationRestrictionPopUp message handled by
        /// LocationRestrictionPopUp. Without a fix, it shows the loader and starts the location
        /// manager so that a fix can arrive.
        /// </summary>
        public void ExecuteCheckLocationRestriction()
        {
            if (_currentLocation != null)
            {
                Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "ExecuteCheckLocationRestriction");
                Console.WriteLine("location is acquired " + DateTime.Now.ToString() + " ");
                GetLatLong obj = new GetLatLong();
                obj.Lat = _currentLocation.Latitude.ToString();
                obj.Long = _currentLocation.Longitude.ToString();
                Console.WriteLine("location is acquired and lat long api called " + DateTime.Now.ToString() + " lat " + obj.Lat + " long " + obj.Long);
                Logger.WriteToFile("location is acquired and lat long api called ", "BtnLocation click here " + DateTime.Now.ToString() + " lat " + obj.Lat + " long " + obj.Long);
                _LoginViewModel.IpBlock.Execute(obj);

                if (!GlobalApp.Current.IsFreeRoll)
                {
                    llgameloader.Visibility = ViewStates.Visible;

                }
            }
            else if (_currentLocation == null)
            {
                if (!GlobalApp.Current.IsFreeRoll)
                {
                    llgameloader.Visibility = ViewStates.Visible;

                }
                InitializeLocationManager();
            }
        }
        #endregion

        /// <summary>
        /// Uses the focused view's window token, or a new unattached view when nothing has focus,
        /// then reapplies immersive mode because closing the keyboard can bring the bars back. Any
        /// failure is reported and otherwise ignored.
        /// </summary>
        public void CloseKeyBoard()
        {
            try
            {
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                View view = this.CurrentFocus;
                if (view == null)
                {
                    view = new View(this);
                }
                imm.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
                ImmersiveMode();
            }
            catch (Exception ex)
            {
                Logger.ReportException(ex, "Logger Exception");
            }
        }

        /// <summary>
        /// ORs the flags onto the current visibility so flags already set are kept. With
        /// ImmersiveSticky, a swipe shows the bars only for a short time before they hide again.
        /// </summary>
        void ImmersiveMode()
        {
            var view = this.Window.DecorView;
            var uiOption = (int)view.SystemUiVisibility;
            uiOption |= (int)SystemUiFlags.Fullscreen;
            uiOption |= (int)SystemUiFlags.ImmersiveSticky;
            uiOption |= (int)SystemUiFlags.LayoutHideNavigation;
            uiOption |= (int)SystemUiFlags.HideNavigation;
            uiOption |= (int)SystemUiFlags.LayoutStable;
            uiOption |= (int)SystemUiFlags.LayoutFullscreen;

            view.SystemUiVisibility = (StatusBarVisibility)uiOption;
        }

        /// <summary>
        /// Never calls the base, so Back never just closes the screen. It asks for confirmation
        /// instead; Yes runs the same steps as ExitApp without its log line, and No only dismisses
        /// the dialog.
        /// </summary>
        public override void OnBackPressed()
        {
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "OnBackPressed");
            var alert = new AlertDialog.Builder(this).Create();
            alert.SetMessage("Are you sure you want to exit?");
            alert.SetButton("Yes", (senderAlert, args) =>
            {
                System.GC.Collect(System.GC.MaxGeneration);
                Java.Lang.Runtime.GetRuntime().Gc();
                global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
                var intent = new Intent("android.intent.action.MAIN");
                intent.AddCategory("android.intent.category.HOME");
                intent.AddCategory("android.intent.category.LAUNCHER");
                intent.AddFlags(ActivityFlags.NewTask);
                intent.AddFlags(ActivityFlags.SingleTop);
                intent.AddFlags(ActivityFlags.ClearTop);
                intent.PutExtra("EXIT", true);
                this.StartActivity(intent);
                this.Finish();
            });

            alert.SetButton2("No", (senderAlert, args) =>
            {
                alert.Dismiss();
            });

            RunOnUiThread(() =>
            {
                alert.Show();
            });

        }
        /// <summary>
        /// Mirrors RegisterMessages token for token; each call needs the same message type the
        /// token was subscribed with.
        /// </summary>
        void UnregisterMessages()
        {
            messenger.Unsubscribe<ShowHideLoginSignUp>(showHideLoginSignUpToken);
            messenger.Unsubscribe<ShowForgotPass>(showHideForgotPassToken);
            messenger.Unsubscribe<RegisterXamarininsights>(registerInsightsToken);
            messenger.Unsubscribe<StartLobbyActivity>(startActivityToken);
            messenger.Unsubscribe<ShowPasswordRecover>(ShowPasswordRecoverToken);
            messenger.Unsubscribe<ShowResetPassPanel>(OtpFragmentViewToken);
            messenger.Unsubscribe<SendForgotPassOtpPanel>(SendForgotPassOtpPanelToken);
            messenger.Unsubscribe<ShowPasswordResetView>(ShowPasswordResetPanelToken);
            messenger.Unsubscribe<StoreRememberMe>(StoreRememberMeToken);
            messenger.Unsubscribe<RemoveRememberMe>(RemoveRememberMeToken);
            messenger.Unsubscribe<ShowLoginScreen>(ShowLoginScreenToken);
            messenger.Unsubscribe<ShowMMDBVAlidationPopUp>(ShowMMDBVAlidationPopUpToken);
            messenger.Unsubscribe<ShowLocationRestrictionPopUp>(ShowLocationRestrictionPopUpToken);
        }

        protected override void OnDestroy()
        {
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "OnDestroy");
            // The null-conditional call covers the case where InitializeLocationManager never ran.
            _locationManager?.RemoveUpdates(this);
            UnregisterMessages();
            // A login screen that is gone (a link opens a new one) no longer answers the login.
            _LoginViewModel.CloseLoginViewModel.Execute(null);
            base.OnDestroy();
        }

        /// <summary>
        /// Runs for every update, about every 2 s or 1 m of movement, and each non-null fix is
        /// reverse-geocoded. The coordinate check inside it runs only while the view model has no
        /// _iPBlock result yet.
        /// </summary>
        public async void OnLocationChanged(Location location)
        {
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "OnLocationChanged");
            _currentLocation = location;

            if (_currentLocation == null)
            {
                return;
            }
            else
            {
                await ReverseGeocodeCurrentLocation();
            }
        }
        /// <summary>
        /// Async void wrapper used from InitializeLocationManager; ReverseGeocodeCurrentLocation
        /// catches its own exceptions, so nothing escapes this call.
        /// </summary>
        private async void GetAddress()
        {
            await ReverseGeocodeCurrentLocation();
        }

        /// <summary>
        /// Without a fix it does nothing and returns null. With a fix it first starts the
        /// coordinate check if no result is held, then asks the Geocoder for up to ten addresses
        /// and keeps the first. Any failure, including a null AdminArea on the address, is reported
        /// and null is returned.
        /// </summary>
        private async Task<Address> ReverseGeocodeCurrentLocation()
        {
            Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "ReverseGeaoCodeCurrentLocation");
            Address address = null;
            try
            {
                IList<Address> addressList = null;
                if (_currentLocation != null)
                {
                    Geocoder geocoder = new Geocoder(this);
                    if (_LoginViewModel._iPBlock == null)
                    {
                        ExecuteCheckLocationRestriction();
                    }
                    {

                        addressList = await geocoder.GetFromLocationAsync(_currentLocation.Latitude, _currentLocation.Longitude, 10);
                    }
                }
                if (addressList != null && addressList.Count() > 0)
                {
                    address = addressList.FirstOrDefault();

                }
                if (address != null)
                {
                    if (address != null && !string.IsNullOrEmpty(address.GetAddressLine(0)) && !string.IsNullOrEmpty(address.AdminArea.Trim()))
                    {
                    }
                    System.Console.WriteLine("Address is " + address.GetAddressLine(0) + " state is " + address.AdminArea);
                }
            }
            catch (System.Exception ex)
            {
                Logger.ReportException(ex, "Logger Exception");

            }
            return address;
        }

        /// <summary>
        /// Fills the shared popup layout with the first blocked state and a message that may hold
        /// HTML; display_message is used unless it is null or empty. Close leads to
        /// txtClose_EL_Click, the button to BtnLocation_Click, which retries the location check. An
        /// empty blocked_state_list throws at ElementAt, the catch reports it, and no popup is
        /// shown.
        /// </summary>
        public void ShowMMDBValidationPopUp(GeoIpValidation _geoIpValidation)
        {
            if (FullPopUpContentHolder != null)
            {
                try
                {
                    Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "ShowMMDBValidation PopUp");
                    IsLocationPopVisible = true;
                    llgameloader.Visibility = ViewStates.Gone;
                    RelativeLayout.LayoutParams layoutParms = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
                    View v = null;
                    v = LayoutInflater.Inflate(Resource.Layout.popLocationPlayerRestricyted, null);
                    v.LayoutParameters = layoutParms;
                    TextView state = v.FindViewById<TextView>(Resource.Id.txtState);
                    TextView txtLocErrorMsg = v.FindViewById<TextView>(Resource.Id.txtLocErrorMsg);
                    TextView txtClose_EL = v.FindViewById<TextView>(Resource.Id.txtClose_EL);
                    scrlMsg = v.FindViewById<ScrollView>(Resource.Id.scrlMsg);
                    state.Text = _geoIpValidation.blocked_state_list.ElementAt(0);
                    string display_message_geoip = string.Empty;
                    
                    if (string.IsNullOrEmpty (_geoIpValidation.display_message))
                        display_message_geoip = _geoIpValidation.display_message_geoip_notaccess;
                    else
                        display_message_geoip = _geoIpValidation.display_message;
                    
                    txtLocErrorMsg.SetText(Html.FromHtml(display_message_geoip), TextView.BufferType.Spannable);
                    Button btnSignUpScreen = v.FindViewById<Button>(Resource.Id.btnSignUp_EL);
                    txtClose_EL.Click -= txtClose_EL_Click;
                    btnSignUpScreen.Click -= BtnLocation_Click;
                    btnSignUpScreen.Visibility = ViewStates.Visible;
                    txtClose_EL.Click += txtClose_EL_Click;
                    btnSignUpScreen.Click += BtnLocation_Click;
                    // Clearing first keeps a single popup in the holder even when several results
                    // arrive in a row.
                    FullPopUpContentHolder.RemoveAllViews();
                    FullPopUpContentHolder.AddView(v);
                    FullPopUpContentHolder.Visibility = ViewStates.Visible;
                    RunOnUiThread(() =>
                    {
                        scrlMsg.Post(new Java.Lang.Runnable(scrollviewdown));
                    });
                }
                catch (Exception ex)
                {
                    Logger.ReportException(ex, "Logger Exception");

                }
            }
        }

        /// <summary>
        /// The close text is hidden and the button reads OK and exits through BtnLocation_Ok, so
        /// play cannot continue from this popup. Both pending flags are cleared so that later
        /// validation results start neither a login nor a sign-up.
        /// </summary>
        public void ShowLocationRestrictionPopUp(GeoIpBlock _geoIpBlock)
        {
            if (FullPopUpContentHolder != null)
            {
                try
                {
                    Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "ShowLocationRestrictionPopup");
                    Console.WriteLine(" location restriction api response time " + DateTime.Now.ToString());
                    IsLocationPopVisible = true;
                    llgameloader.Visibility = ViewStates.Gone;
                    RelativeLayout.LayoutParams layoutParms = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
                    View v = null;
                    v = LayoutInflater.Inflate(Resource.Layout.popLocationPlayerRestricyted, null);
                    v.LayoutParameters = layoutParms;
                    TextView state = v.FindViewById<TextView>(Resource.Id.txtState);
                    TextView txtLocErrorMsg = v.FindViewById<TextView>(Resource.Id.txtLocErrorMsg);
                    TextView txtClose_EL = v.FindViewById<TextView>(Resource.Id.txtClose_EL);
                    Button btnSignUpScreen = v.FindViewById<Button>(Resource.Id.btnSignUp_EL);
                    scrlMsg = v.FindViewById<ScrollView>(Resource.Id.scrlMsg);

                    txtClose_EL.Visibility = ViewStates.Gone;
                    btnSignUpScreen.Text = "OK";
                    btnSignUpScreen.Click -= BtnLocation_Ok;
                    state.Text = _geoIpBlock.blocked_state;
                    txtLocErrorMsg.SetText(Html.FromHtml(_geoIpBlock.display_message_geoip), TextView.BufferType.Spannable);
                    btnSignUpScreen.Click += BtnLocation_Ok;
                    FullPopUpContentHolder.RemoveAllViews();
                    FullPopUpContentHolder.AddView(v);
                    FullPopUpContentHolder.Visibility = ViewStates.Visible;
                    RunOnUiThread(() =>
                    {
                        scrlMsg.Post(new Java.Lang.Runnable(scrollviewdown));
                    });
                    IsForShowSignUp = false;
                    IsForLoginClick = false;
                }
                catch (Exception ex)
                {
                    Logger.ReportException(ex, "Logger Exception");

                }
            }
        }
        /// <summary>
        /// A button text of exactly "DETECT LOCATION" makes the button retry the location check and
        /// keeps the close text. Any other text hides the close text and makes the button exit the
        /// app. An empty or null message is replaced by the built-in one; for example, a cancelled
        /// settings dialog passes ("", "OK") and gets that text with an exit button.
        /// </summary>
        public void EnableLocationPopUp(string msg, string btn_msg)
        {
            if (FullPopUpContentHolder != null)
            {
                try
                {
                    Logger.WriteToFile(GlobalApp.LogTags.LOGINVIEW.ToString(), "EnableLocationPopUp");
                    IsLocationPopVisible = true;
                    llgameloader.Visibility = ViewStates.Gone;
                    RelativeLayout.LayoutParams layoutParms = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
                    View v = null;
                    v = LayoutInflater.Inflate(Resource.Layout.popLocationPlayerRestricyted, null);
                    v.LayoutParameters = layoutParms;
                    TextView state = v.FindViewById<TextView>(Resource.Id.txtState);
                    TextView txtLocErrorMsg = v.FindViewById<TextView>(Resource.Id.txtLocErrorMsg);
                    TextView txtClose_EL = v.FindViewById<TextView>(Resource.Id.txtClose_EL);
                    Button btnSignUpScreen = v.FindViewById<Button>(Resource.Id.btnSignUp_EL);
                    scrlMsg = v.FindViewById<ScrollView>(Resource.Id.scrlMsg);


                    txtClose_EL.Click -= txtClose_EL_Click;
                    txtClose_EL.Click += txtClose_EL_Click;
                    btnSignUpScreen.Visibility = ViewStates.Visible;
                    btnSignUpScreen.Text = btn_msg;
                    if (btn_msg == "DETECT LOCATION")
                    {
                        btnSignUpScreen.Click -= BtnLocation_Click;
                        btnSignUpScreen.Click += BtnLocation_Click;
                    }
                    else
                    {
                        txtClose_EL.Visibility = ViewStates.Gone;
                        btnSignUpScreen.Click -= BtnLocation_Ok;
                        btnSignUpScreen.Click += BtnLocation_Ok;
                    }
                    state.Visibility = ViewStates.Invisible;
                    if (!string.IsNullOrEmpty(msg))
                    {
                        txtLocErrorMsg.Text = msg;
                    }
                    else
                    {
                        txtLocErrorMsg.Text = "Location Information is required to allow you to play on the platform. To know more or report any issues Kindly contact 1800 555 0100";
                    }
                    txtLocErrorMsg.SetTextColor(global::Android.Graphics.Color.Black);
                    FullPopUpContentHolder.RemoveAllViews();
                    FullPopUpContentHolder.AddView(v);
                    FullPopUpContentHolder.Visibility = ViewStates.Visible;
                    RunOnUiThread(() =>
                    {
                        scrlMsg.Post(new Java.Lang.Runnable(scrollviewdown));
                    });
                    IsForShowSignUp = false;
                    IsForLoginClick = false;
                }
                catch (Exception ex)
                {
                    Logger.ReportException(ex, "Logger Exception");

                }
            }
        }
        #region Location Update button events
        /// <summary>
        /// Closing does not return to the login form: the popup is replaced by the enable-location
        /// popup whose OK button exits.
        /// </summary>
        private void txtClose_EL_Click(object sender, EventArgs e)
        {
            if (FullPopUpContentHolder != null)
            {
                FullPopUpContentHolder.RemoveAllViews();
                FullPopUpContentHolder.Visibility = ViewStates.Gone;
            }
            EnableLocationPopUp(string.Empty, "OK");
        }
        /// <summary>
        /// Removes the popup, clears the visible flag and marks the validation as no longer
        /// running.
        /// </summary>
        private void txtClose_Click(object sender, EventArgs e)
        {
            if (FullPopUpContentHolder != null)
            {
                FullPopUpContentHolder.RemoveAllViews();
                FullPopUpContentHolder.Visibility = ViewStates.Gone;
            }
            IsLocationPopVisible = false;
            _LoginViewModel.IsMMDBVAlidationRunning = false;
        }

        private void BtnLocation_Ok(object sender, EventArgs e)
        {
            ExitApp();
        }

        /// <summary>
        /// Without a fix it starts the permission flow, which goes on to the location manager; with
        /// a fix it checks the coordinates right away. Both paths show the loader again unless in
        /// free-roll mode.
        /// </summary>
        private void BtnLocation_Click(object sender, EventArgs e)
        {
            Console.WriteLine("BtnLocation click here " + DateTime.Now.ToString());
            Logger.WriteToFile("BtnLocation click here ", "BtnLocation click here " + DateTime.Now.ToString());
            if (FullPopUpContentHolder != null)
            {
                FullPopUpContentHolder.RemoveAllViews();
                FullPopUpContentHolder.Visibility = ViewStates.Gone;
            }
            if (_currentLocation == null)
            {
                GetWritePermission(string.Empty);
            }
            else
            {
                ExecuteCheckLocationRestriction();
            }
            _LoginViewModel.IsMMDBVAlidationRunning = false;
        }
        /// <summary>
        /// Posted to the scroll view so it runs after the newly added popup has been laid out and
        /// its content height is known; FullScroll with Down then shows the end of the message.
        /// </summary>
        void scrollviewdown()
        {
            if (scrlMsg != null)
            {
                scrlMsg.FullScroll(FocusSearchDirection.Down);
            }
        }
        #endregion

        #region ILocation Listener
        /// <summary>
        /// While the login form is visible, turning a provider off opens the system prompt to turn
        /// location back on.
        /// </summary>
        public void OnProviderDisabled(string provider)
        {
            if (GlobalApp.Current.IsLoginVisible)
            {
                buildAlertMessageNoGps();
            }
        }
        public void OnProviderEnabled(string provider)
        {
            Console.WriteLine("Location provide enabled " + provider);
        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
            // Only logs provider status changes.
            global::Android.Util.Log.Debug("Location", "{0}, {1}", provider, status);
        }
        #endregion

        /// <summary>
        /// Required by IConnectionCallbacks; enableLoc does not wait for this callback before
        /// checking settings.
        /// </summary>
        public void OnConnected(Bundle connectionHint)
        {

        }

        public void OnConnectionSuspended(int cause)
        {

        }

        /// <summary>
        /// Queries the device on each call and also stores the result in the shared static field.
        /// </summary>
        public NetworkEntity GetNetWorkStatus()
        {
            networkEntity = AppManager.GetDeviceNetwork(this.ApplicationContext);
            return networkEntity;

        }

        /// <summary>
        /// Unlike CloseKeyBoard, it needs the caller's edit text and does not reapply immersive
        /// mode.
        /// </summary>
        public void HideKeyBoard(EditText editText)
        {
            InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(editText.WindowToken, 0);
        }
    }
}
