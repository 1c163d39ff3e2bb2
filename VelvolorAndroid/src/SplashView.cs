/*
 * Runs the launcher screen that decides where the app goes next and checks for updates on the way.
 * OnCreate reads deep-link ids, hands off to a separate rummy package when it is installed, and
 * otherwise launches IntermediateView for a result. OnActivityResult then calls InitSplashScreen,
 * which either reopens the activity named in GlobalApp.Current.MinimizedActivity or builds the
 * splash layout and calls RunSplash. RunSplash checks the network, fetches version info and then
 * offers an update, asks for storage permission, or starts a five-second timer that posts launch
 * data and opens LoginView. GlobalApp.Current holds the deep-link, device and update state shared
 * with the other screens.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using MonoRummy;
using MonoRummy.Services;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Telephony;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Firebase;
using Firebase.Analytics;
using MonoRummy.Global;
using MonoRummy.Helpers;
using Newtonsoft.Json;
using Velvolor.Android.Utility;
using Velvolor.Android.Views;
using Timer = System.Timers.Timer;

namespace Velvolor.Android
{
	/// <summary>
	/// ConfigurationChanges lists orientation, screen size and layout, so the platform does not
	/// recreate this activity on those changes, and fields such as splashTimer and the view
	/// references survive them.
	/// </summary>
	[Activity (MainLauncher = true, Label = "Talrodor Rummy", Theme = "@style/Theme.Splash", LaunchMode = LaunchMode.SingleInstance, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.ScreenLayout, 
		Icon = "@drawable/ic_lite", ScreenOrientation = ScreenOrientation.Portrait, ClearTaskOnLaunch = true)]
	public class SplashView : Activity
	{

		#region Private Variables

		static string CONFIGURATOR_PACKAGE_NAME = "com.adda52rummy.configurator";
		/// <summary>
		/// The query activity name is built from the package constant, so changing the package
		/// changes both values.
		/// </summary>
		static string CONFIGURATOR_QUERY_ACTIVITY = CONFIGURATOR_PACKAGE_NAME + ".ActiveConfigQueryActivity";

		/// <summary>
		/// Created with the activity, so it posts to the creating thread's looper; it is used for
		/// the one-second delayed Finish calls.
		/// </summary>
		Handler handler = new Handler ();
		IPhpService _phpService;
		/// <summary>
		/// Set by the first back press and cleared by a callback two seconds later; a second press
		/// inside that window exits.
		/// </summary>
		bool doubleBackToExitPressedOnce = false;
		/// <summary>
		/// Starts false and is only ever set to true, by DetectNetwork; startNextActivity reads it
		/// to choose between the update check and the network error panel.
		/// </summary>
		bool _networkStatus;
		/// <summary>
		/// Shared by ShowDownloadPopUp and UpdateFailed; ShowVersionUpdate disposes any previous
		/// one before a new check.
		/// </summary>
		AlertDialog.Builder builder;

		/// <summary>
		/// These view fields stay null until SetSpalshLayout runs, so any method that touches them
		/// must come after it.
		/// </summary>
		LinearLayout LLDisplayNetworkMessage;
		LinearLayout LLProgressContainer;
		Button imgRetry;
		Button imgNetworkRetry;
		TextView txtNetworkResult;
		TextView txtAutoUpdateMessage;
		TextView txtProgress;
		Typeface typefaceOswald,typefaceUbuntu;
		/// <summary>
		/// Set when the splash timer fires while the app is in the background; OnStart then sends
		/// the user to LoginView on return.
		/// </summary>
		bool isLobbyActivityNotOpened;
		const bool turnOnTMA = true;
		/// <summary>
		/// Opened in OnCreate from the private "MYPREF" file; it holds saved login fields, the
		/// PackageInfoSent flag and release notes.
		/// </summary>
		public ISharedPreferences prefs;
		/// <summary>
		/// Replaced by each ShowVersionUpdate result; ShowDownloadPopUp reads version,
		/// is_supported, link and release_note from it.
		/// </summary>
		VersionInfo versionInfo ;
		/// <summary>
		/// is_install is set by the update path, device fields by FillPostData, and
		/// PostDataAtLaunch sends the object.
		/// </summary>
		PostLaunchData postLaunchData ;
		public NetworkEntity networkEntity;
		/// <summary>
		/// Becomes true once a launch post returns; after that no further post is sent, and the
		/// splash timer takes its background branch.
		/// </summary>
		bool IsPostLaunchDataInProgress;
		/// <summary>
		/// Created in IntializeComponents and appended to by CheckPermissionIsGranted; its count
		/// decides whether the permission dialog appears.
		/// </summary>
		List<string> listPermissionsNeeded;
		Timer splashTimer;
		/// <summary>
		/// Both constants are 1; only Intermediate_Activity_Result_Code is passed to
		/// StartActivityForResult in this class.
		/// </summary>
		private const int Request_Code_Fetch_Active_Config = 1;
		private const int Intermediate_Activity_Result_Code = 1;
		Firebase.Analytics.FirebaseAnalytics firebaseAnalytics;
		const string MYPREFERENCES = "MYPREF" ;
		Context sharedContext;
		/// <summary>
		/// Registered in OnResume and unregistered in OnPause for broadcasts with the
		/// "com.talrodor.rummyapp.free" action.
		/// </summary>
		Recievers.SharePrefrencesReciever sharePrefrencesReciever;
		#endregion

		#region Properties
		string promoId { get; set; }

		string tourneyName { get; set; }

		/// <summary>
		/// The only runtime permission this screen checks and requests.
		/// </summary>
		readonly string[] permissions = new string[]
				{ Manifest.Permission.WriteExternalStorage};

		#endregion
		#region Override Methods

		protected override void OnCreate(Bundle bundle)
		{
		 
			base.OnCreate(bundle);
			this.RequestedOrientation = ScreenOrientation.Portrait;
			try{
				// Installed applications are read only to test below whether the separate rummy
				// package is present.
				var packages = this.PackageManager.GetInstalledApplications(PackageInfoFlags.MetaData);
				sharePrefrencesReciever = new Recievers.SharePrefrencesReciever ();
				// Preferences must be open before the saved-credential lookup below and before
				// IntializeComponents reads PackageInfoSent.
				prefs = this.GetSharedPreferences(SplashView.MYPREFERENCES, FileCreationMode.Private);
				// Firebase is initialised before any analytics event is logged.
				InitializeInsights ();
				Log.Verbose (GlobalApp.Current.LogTag,"SplashView ONcreate");
				Com.Appsflyer.AppsFlyerLib.Instance.SendDeepLinkData(this);
				Com.Appsflyer.AppsFlyerLib.Instance.SendPushNotificationData(this);
				// The fonts are loaded before any layout is built, because the device helper
				// screen and SetSpalshLayout both apply them.
				typefaceOswald = Typeface.CreateFromAsset(this.ApplicationContext.Assets,"fonts/Oswald.ttf");
				typefaceUbuntu = Typeface.CreateFromAsset(this.ApplicationContext.Assets,"fonts/Ubuntu-Regular.ttf");

				var intentData = this.Intent;
				var intentAction = this.Intent.Action;
				// A launch URI such as "...?id=42&name=Daily" sets DeepLinkID to "42" and
				// DeepLinkName to "Daily"; a missing parameter gives null.
				var uri = intentData.Data ; 
				if(uri != null)
				{
					global::Android.Net.Uri openUri = uri;
					GlobalApp.Current.DeepLinkID =   openUri.GetQueryParameter("id");
					GlobalApp.Current.DeepLinkName =   openUri.GetQueryParameter("name");
					Console.WriteLine("intentData uri "+openUri);
				}
				// Extras win over URI parameters, but only when both "id" and "name" are present.
				if (intentData.HasExtra("id") && intentData.HasExtra("name"))
				{
					GlobalApp.Current.DeepLinkID =  intentData.GetStringExtra("id");
					GlobalApp.Current.DeepLinkName =   intentData.GetStringExtra("name");
				}
				// The intermediate step is started before the package check below, so it runs
				// whether or not control is later handed off.
				IntializeIntermediate ();
				App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "ONCreate");
				// When the separate rummy package is installed, this app launches that package,
				// passes any saved login, and exits itself.
				if (packages.Any(a => a.PackageName == "com.talrodor.rummyapp"))
				{
					var userName = prefs.GetString("UserName", string.Empty);
					var password = prefs.GetString("Password", string.Empty);
					var ischecked = prefs.GetBoolean("RememberMe", false);
					var timeStamp = prefs.GetString("TimeStamp", string.Empty);
					App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "com.talrodor.rummyapp found starts");
					var intent1 = PackageManager.GetLaunchIntentForPackage("com.talrodor.rummyapp");
					intent1.AddFlags(ActivityFlags.SingleTop | ActivityFlags.ExcludeFromRecents
						| ActivityFlags.ClearTask);
					// Credentials are forwarded only when RememberMe is true and both fields are
					// non-empty; for example a saved user name with an empty password sends an
					// empty "USERCREDENTIALS" extra.
					if (ischecked && !string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(password))
					{
						// The extra is JSON of a UserCredentials object; timeStamp is copied as
						// stored and may be empty.
						var _userCredentialsJson =  JsonConvert.SerializeObject(new UserCredentials(){ userName=userName , password=password,timeStamp = timeStamp}) ;
						intent1.PutExtra("USERCREDENTIALS", _userCredentialsJson);
					} else {
						intent1.PutExtra("USERCREDENTIALS", string.Empty);
					}
				
					if (intent1 != null)
						StartActivity(intent1);
					// ExitApp kills this process, so the handed-off package is left in front.
					ExitApp ();
				}
			}
			catch(Exception e)
			{
				// Any failure during start-up is reported and swallowed, and the activity stays
				// open.
				App.Logger.ReportException(e,"Exception SplashVIEw ONCREATE");

			}
		}

		/// <summary>
		/// Reached when IntermediateView returns; both branches call InitSplashScreen, so every
		/// request and result code continues to the splash.
		/// </summary>
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			Log.Verbose (GlobalApp.Current.LogTag,"SplashView OnActivityResult ");
			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "OnActivityResult");
			base.OnActivityResult (requestCode, resultCode, data);
			if (requestCode == Intermediate_Activity_Result_Code) {
					InitSplashScreen();
			}
			else {
					InitSplashScreen ();
			}

		}
			
		/// <summary>
		/// Acts only when the splash timer fired while the app was in the background; on return it
		/// logs a Firebase event, opens LoginView with any deep-link tourney extras, and finishes.
		/// </summary>
		protected override void OnStart ()
		{
			
			base.OnStart ();
			if (isLobbyActivityNotOpened) {
				try{
					App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "Onstart");

					Dictionary<string ,string> dict = new Dictionary<string, string>();
					dict.Add("device_id",GlobalApp.Current.DeviceId);
					dict.Add("app_version", App.Logger.GetAppVersion());
					App.Logger.RegisterFirebaseEvent("SplashView_OnStart",dict);
					if (!string.IsNullOrEmpty(GlobalApp.Current.DeepLinkID) && !string.IsNullOrEmpty(GlobalApp.Current.DeepLinkName))
					{
						var intent = new Intent (this, typeof (LoginView));
						intent.PutExtra ("TOURNEY_ID", GlobalApp.Current.DeepLinkID);
						intent.PutExtra ("TOURNEY_NAME", GlobalApp.Current.DeepLinkName) ;
						Log.Verbose (GlobalApp.Current.LogTag,"SplashView FRomINTETN start login ");
						StartActivity (intent);
					} else {
						StartActivity (typeof (LoginView));
					}
					Finish ();

				}
				catch(Exception e)
				{
					App.Logger.ReportException (e," SplashView OnStart ");
					// A failure here is reported and the whole app is restarted rather than left
					// on the splash.
					AppManager.RestartApp (this,"SplashView Onstart");
				}

			}

		}

		protected override void OnPause()
		{

			base.OnPause();
			// Unregistering a receiver that is not registered throws on Android, so this call must
			// stay paired with the RegisterReceiver in OnResume.
			UnregisterReceiver (sharePrefrencesReciever);
			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "OnPause");
		}

		protected override void OnResume ()
		{

			base.OnResume ();
			// Registered on every resume and removed on every pause, so broadcasts reach the
			// receiver only while this screen is in front.
			RegisterReceiver (sharePrefrencesReciever, new IntentFilter("com.talrodor.rummyapp.free"));
			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "OnResume");
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Resumes the activity named in MinimizedActivity when one is set; otherwise it stores
		/// this activity as GameApplication.Current.SplashActivity and starts IntermediateView,
		/// whose result continues in OnActivityResult.
		/// </summary>
		private void IntializeIntermediate()
		{
			Log.Verbose (GlobalApp.Current.LogTag,"SplashView IntializeIntermediate");
			if (!string.IsNullOrEmpty(GlobalApp.Current.MinimizedActivity))
			{
				StartExistingActivity();
			}
			else{
				GameApplication.Current.SplashActivity = this;
				var intent = new Intent (this, typeof(IntermediateView));
				StartActivityForResult(intent,Intermediate_Activity_Result_Code);
			}
			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "IntializeInterMediateView");
		}
		private void StartExistingActivity()
		{
			Log.Verbose (GlobalApp.Current.LogTag,"SplashView StartExistingActivity "+ GlobalApp.Current.MinimizedActivity);
			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "StartExistingActivity "+ GlobalApp.Current.MinimizedActivity);

			// Maps the remembered screen name to an activity; without deep-link data the plain
			// screen starts and this one finishes at once, and with deep-link data an intent
			// carrying TOURNEY_ID and TOURNEY_NAME clears the task and IsLoginVisible is set
			// false.
			switch (GlobalApp.Current.MinimizedActivity)
			{
			case "LOBBYVIEW":
				// Both deep-link values must be non-empty for the tourney branch; if either is
				// missing the plain lobby opens.
				if (string.IsNullOrEmpty(GlobalApp.Current.DeepLinkID) || string.IsNullOrEmpty(GlobalApp.Current.DeepLinkName))
				{
					StartActivity(typeof(LobbyView));
					Finish();
				} else {
					var intent = new Intent (this, typeof (LobbyView));
					intent.PutExtra ("TOURNEY_ID", GlobalApp.Current.DeepLinkID);
					intent.PutExtra ("TOURNEY_NAME", GlobalApp.Current.DeepLinkName) ;
					GlobalApp.Current.IsLoginVisible = false;
					intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.BroughtToFront
						| ActivityFlags.ClearTask	);
					Log.Verbose (GlobalApp.Current.LogTag,"SplashView FRomINTETN start Lobby  activity");
					StartActivity (intent);
					// Finish is posted to run about one second after StartActivity, wrapped again
					// in RunOnUiThread.
					handler.PostDelayed (() => {
						RunOnUiThread (() => {
							Finish ();
						});
					}, 1000);
				}

				break;
			case "LOGINVIEW":
				if (string.IsNullOrEmpty(GlobalApp.Current.DeepLinkID) || string.IsNullOrEmpty(GlobalApp.Current.DeepLinkName))
				{
					StartActivity(typeof(LoginView));
					Finish();
				} else {
					// a new intent on startActivity with the required data
					var intent = new Intent (this, typeof (LoginView));
					intent.PutExtra ("TOURNEY_ID", GlobalApp.Current.DeepLinkID);
					intent.PutExtra ("TOURNEY_NAME", GlobalApp.Current.DeepLinkName) ;
					GlobalApp.Current.IsLoginVisible = false;
					intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.BroughtToFront
						| ActivityFlags.ClearTask	);
					Log.Verbose (GlobalApp.Current.LogTag,"SplashView FRomINTETN start login  activity id "+ GlobalApp.Current.DeepLinkID+ " name "+ GlobalApp.Current.DeepLinkName);
					StartActivity (intent);
					handler.PostDelayed (() => {
						RunOnUiThread (() => {
							Finish ();
						});
					}, 1000);
				}
				break;
			case "GAMEVIEW":
				// Without a deep link the game screen reopens, but with one the lobby opens
				// instead, carrying the tourney extras.
				if (string.IsNullOrEmpty(GlobalApp.Current.DeepLinkID) || string.IsNullOrEmpty(GlobalApp.Current.DeepLinkName))
				{
					StartActivity(typeof(GameView));
					Finish();
				} else {
					// a new intent on startActivity with the required data
					var intent = new Intent (this, typeof (LobbyView));
					intent.PutExtra ("TOURNEY_ID", GlobalApp.Current.DeepLinkID);
					intent.PutExtra ("TOURNEY_NAME", GlobalApp.Current.DeepLinkName) ;
					intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.BroughtToFront
						| ActivityFlags.ClearTask );
					GlobalApp.Current.IsLoginVisible = false;
					Log.Verbose (GlobalApp.Current.LogTag, "SplashView FRomINTETN start GAMEVIEW  activity");
					StartActivity (intent);
					handler.PostDelayed (() => {
						RunOnUiThread (() => {
							Finish ();
						});
					}, 1000);
				}
				break;
			// NOACTIVITY behaves like LOGINVIEW: both open LoginView, with or without the tourney
			// extras.
			case "NOACTIVITY":
				if (string.IsNullOrEmpty(GlobalApp.Current.DeepLinkID) || string.IsNullOrEmpty(GlobalApp.Current.DeepLinkName))
				{
					StartActivity(typeof(LoginView));
					Finish();
				} else {
					// a new intent on startActivity with the required data
					GlobalApp.Current.IsLoginVisible = false;
					var intent = new Intent (this, typeof (LoginView));
					intent.PutExtra ("TOURNEY_ID", GlobalApp.Current.DeepLinkID);
					intent.PutExtra ("TOURNEY_NAME", GlobalApp.Current.DeepLinkName) ;
					intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.BroughtToFront
						| ActivityFlags.ClearTask	);
					Log.Verbose (GlobalApp.Current.LogTag,"SplashView FRomINTETN start login No activity");
					StartActivity (intent);
					handler.PostDelayed (() => {
						RunOnUiThread (() => {
							Finish ();
						});
					}, 1000);
				}
				break;
			default:
				// Any other name starts nothing, and this activity stays on screen.
				break;

			}

		}

		/// <summary>
		/// Sets up device identity, crash reporting, the push token and the service objects that
		/// the update and launch-post steps rely on; any exception is written to the log and
		/// swallowed.
		/// </summary>
		private void IntializeComponents()
		{
			try{
				App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "InitializeComponents");
				Log.Verbose (GlobalApp.Current.LogTag,"SplashView IntializeComponents ");
				if(string.IsNullOrEmpty(GlobalApp.Current.DeviceId))
				{
					// The secure Android ID is tried first; only when it is empty does GetDeviceId
					// query the telephony service.
					GlobalApp.Current.DeviceId = global::Android.Provider.Settings.Secure.GetString(global::Android.App.Application.Context.ContentResolver, global::Android.Provider.Settings.Secure.AndroidId);
				}
				if(string.IsNullOrEmpty(GlobalApp.Current.DeviceId))
				{
					GlobalApp.Current.DeviceId = GetDeviceId();
				}
				Console.WriteLine("device id is "+ GlobalApp.Current.DeviceId);
				MonoRummy.Helpers.Utility.GetServerTime();
				HockeyApp.Android.CrashManager.Register(this, "YOUR_HOCKEYAPP_APP_ID", new MyCrashManagerListner());
				HockeyApp.Android.Utils.HockeyLog.LogLevel =3;
				HockeyApp.Android.Metrics.MetricsManager.Register( GameApplication.Current,"YOUR_HOCKEYAPP_APP_ID");

				// The sent flag is copied from preferences only when the key exists, so a first
				// launch keeps the global default.
				var dataExists = prefs.Contains("PackageInfoSent");
				if (dataExists)
				{
					GlobalApp.Current.PackageInfoSent = prefs.GetBoolean("PackageInfoSent",false);
				}
				// The Firebase token is read only when Google Play services report success;
				// otherwise GCMTOKEN is left unchanged.
				if(IsPlayServicesAvailable())
				{
					GlobalApp.Current.GCMTOKEN=  Firebase.Iid.FirebaseInstanceId.Instance.Token;
				}
				StrictMode.SetVmPolicy(new StrictMode.VmPolicy.Builder().Build());
				listPermissionsNeeded = new List<string>();
				networkEntity = AppManager.GetDeviceNetwork (this);
				_phpService = new PHPService ();
				versionInfo = new VersionInfo ();
				postLaunchData = new PostLaunchData ();
			} catch (Exception e) {
				App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "IntializeComponents " + e);
				
			}

		}
		/// <summary>
		/// Runs IntializeComponents, then either resumes the remembered screen or moves to the
		/// splash layout, showing a manufacturer-specific auto-start helper screen first when it
		/// applies.
		/// </summary>
		private void InitSplashScreen()
		{
			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "InitiSplashScreen");
			Log.Verbose (GlobalApp.Current.LogTag,"SplashView InitSplashScreen ");
			IntializeComponents ();
			if (!string.IsNullOrEmpty(GlobalApp.Current.MinimizedActivity))
			{
				StartExistingActivity();
			}
			else{
				try{
					// The manufacturer string is lower-cased and trimmed before the comparison, so
					// case and padding do not matter.
					if(Build.Manufacturer.ToLower().Trim() == "xiaomi")
					{
						App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "XiaomiCheck");
						Intent intent = new Intent();
						intent.SetComponent(new ComponentName("com.miui.securitycenter","com.miui.permcenter.autostart.AutoStartManagementActivity"));
						// The helper screen appears only when the auto-start settings activity
						// actually resolves on this device; otherwise the splash starts directly.
						if(PackageManager.QueryIntentActivities(intent,PackageInfoFlags.MatchDefaultOnly).Count > 0)
						{
						SetContentView (Resource.Layout.SplashView);
						                var btnSettings = FindViewById<Button> (Resource.Id.btnSettings);
										var btnallow = FindViewById<Button> (Resource.Id.btnallow);
										var imgArrow = FindViewById<ImageView> (Resource.Id.imgArrow);
										var txtheader = FindViewById<TextView> (Resource.Id.txtheader);
										var txtInstructionA = FindViewById<TextView> (Resource.Id.txtInstructionA);
										var txtInstructionB = FindViewById<TextView> (Resource.Id.txtInstructionB);
										btnSettings.SetTypeface(typefaceUbuntu, TypefaceStyle.Normal);
										btnallow.SetTypeface(typefaceUbuntu, TypefaceStyle.Normal);
										txtheader.SetTypeface(typefaceUbuntu, TypefaceStyle.Normal);
										txtInstructionA.SetTypeface(typefaceUbuntu, TypefaceStyle.Normal);
										txtInstructionB.SetTypeface(typefaceUbuntu, TypefaceStyle.Normal);
										// Both the settings button and the arrow continue to the
										// splash; the allow button only opens the settings screen.
										btnSettings.Click += RunSplash_Click;
										 imgArrow.Click += RunSplash_Click;
										btnallow.Click += (sender, e) => {
											try{
											this.StartActivity(intent);
											}
											catch(Exception ex)
											{
												App.Logger.ReportException (ex," SplashView InitSplashScreen btnallow.Click ");
												// If the settings screen cannot be opened, the
												// splash starts instead, so the user is not left on
												// the helper screen.
												RunSplash_Click(null,null);
											}
										};

						}
						else{
							   RunSplash_Click(null,null);
						}
					}
					else{
							RunSplash_Click(null,null);
					}

				}
				catch(Exception ex)
				{
					App.Logger.ReportException (ex," SplashView InitSplashScreen "); 
					// Any failure while preparing the helper screen falls through to the normal
					// splash.
					RunSplash_Click(null,null);
				}
			}
			// Set on every path through this method, including after a caught exception.
			GlobalApp.Current.IsSplashStarted = true;

		}

		/// <summary>
		/// Reads the bundled raw "utm" resource as key=value lines and returns the pairs; when no
		/// usable line is found, all six utm keys are set to "Organic".
		/// </summary>
		private Dictionary<string,string> GetPackageInfo()
		{
			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "GetPackageINfo");
			// The global map is reset to empty here, and SetSpalshLayout then replaces it with
			// this method's result.
			GlobalApp.Current.UtmParameters = new Dictionary<string,string>();
			Dictionary<string,string> dict = new Dictionary<string, string>();
			Java.Util.Scanner sr = new Java.Util.Scanner(Resources.OpenRawResource(Resource.Raw.utm));
			if (sr == null) {
				dict.Add("utm_source","Organic");
				dict.Add("utm_medium","Organic");
				dict.Add("utm_campaign","Organic");
				dict.Add("utm_content","Organic");
				dict.Add("utm_term","Organic");
				dict.Add("utm_keyword","Organic");
				return dict;
			}

			String line = string.Empty;
			try {
				while (true == sr.HasNextLine) {
					// "utm_source=abc " becomes ["utm_source", "abc"] and is kept; a line with no
					// '=' or with two, such as "a=b=c", is skipped.
					string[] arr = sr.NextLine().Trim().TrimEnd().Split('=');
					if (arr.Length == 2) {
						// A repeated key makes Dictionary.Add throw; the catch below ends the loop
						// and keeps only the pairs read before it.
						dict.Add(arr[0],arr[1]);
					}
				}
			} catch (Exception e) {
				Console.WriteLine(e.StackTrace);
			}
			sr.Close();
			// Used when the file had no valid pairs, for example when it is empty or only a
			// repeated key was read.
			if(dict.Count() <= 0)
			{
				dict.Add("utm_source","Organic");
				dict.Add("utm_medium","Organic");
				dict.Add("utm_campaign","Organic");
				dict.Add("utm_content","Organic");
				dict.Add("utm_term","Organic");
				dict.Add("utm_keyword","Organic");

			}
			return dict;
		}

		#endregion

		#region Button Events
		/// <summary>
		/// Retry from the network error panel repeats detection and the next-step choice.
		/// </summary>
		private void imgRetry_Click(object sender,EventArgs e)
		{
			DetectNetwork();
			startNextActivity();
		}

		/// <summary>
		/// Retry after a failed check or download goes straight back to ShowVersionUpdate, which
		/// runs its own network detection.
		/// </summary>
		private void imgNetworkRetry_Click(object sender,EventArgs e)
		{
			txtAutoUpdateMessage.Text = "Checking for Update... ";
			imgNetworkRetry.Visibility = ViewStates.Gone;
			ShowVersionUpdate ();
		}

		/// <summary>
		/// ShowVersionUpdate is async void, so startNextActivity returns once that call reaches an
		/// await that has not finished; the timer cleanup below runs at that point, not after the
		/// whole update check.
		/// </summary>
		private void RunSplash()
		{
			try{
				App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "RunSplash");
				DetectNetwork();
				startNextActivity();
				if (splashTimer != null) {
					splashTimer.Enabled = false; //stop the timer
					splashTimer.Dispose();
					splashTimer = null;
				}
			}
			catch(Exception e)
			{
				App.Logger.ReportException (e," SplashView RunSplash ");

			}
		}


		/// <summary>
		/// Stops and disposes splashTimer and unhooks this handler from it before retrying
		/// detection and the next step.
		/// </summary>
		private void SplashTimer_Elapsed(Object sender, System.Timers.ElapsedEventArgs e)
		{

			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "SplashTimerElapsed");
			if (splashTimer != null) {
				splashTimer.Elapsed -= SplashTimer_Elapsed; //remove the event
				splashTimer.Enabled = false; //stop the timer
				splashTimer.Dispose();
				splashTimer = null;
			}
			DetectNetwork();
			startNextActivity();
		}

		void startNextActivity()
		{
			// A false status shows the network error panel instead of contacting the server.
			if (_networkStatus)
			{
				ShowVersionUpdate () ;
			}
			else{
				ShowNetworkError ("Check your internet connection and try again !");
			}
		}
		void ShowNetworkError(string message)
		{
			LLDisplayNetworkMessage.Visibility = ViewStates.Visible;
			Animation anim = AnimationUtils.LoadAnimation(this, Resource.Animation.slide_in_left);
			// Setting Duration overrides the value in the animation resource, so the slide-in
			// always takes 500 ms.
			anim.Duration = 500;
			txtNetworkResult.Text = message;
			txtNetworkResult.StartAnimation(anim);
		}
		/// <summary>
		/// Marks the network usable when the active connection reports connected or the Wi-Fi
		/// network reports connected.
		/// </summary>
		public  void DetectNetwork()
		{
			ConnectivityManager connectivityManager = (ConnectivityManager)GetSystemService(Context.ConnectivityService);
			NetworkInfo activeConnection = connectivityManager.ActiveNetworkInfo;
			if ((activeConnection != null) && activeConnection.IsConnected)
				_networkStatus = true;
			if (connectivityManager.GetNetworkInfo(ConnectivityType.Wifi).GetState() == NetworkInfo.State.Connected)
				_networkStatus = true;
		}
		/// <summary>
		/// On Android 6.0 and later with storage permission missing, shows a dialog that cannot be
		/// dismissed and whose Continue button makes the system request with code 100; otherwise it
		/// proceeds straight to RunSplash.
		/// </summary>
		private void GetWritePermission(string msg)
		{
			try{
				App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "GetWritePermission");
				// An empty message gets the default wording; OnRequestPermissionsResult passes a
				// stronger one after a denial.
				if(string.IsNullOrEmpty(msg))
				{
					msg = "App requires additional permissions to operate smoothly. Kindly click on Allow in next screen to give permissions. App will not collect any personal data without your consent.";
				}
				CheckPermissionIsGranted();
				// Below API 23 permissions are granted at install time, so no runtime request is
				// needed.
				if ((int) Build.VERSION.SdkInt >= 23)  {
					if (listPermissionsNeeded.Count > 0) {
						AlertDialog.Builder alert = new AlertDialog.Builder(this);
						alert.SetCancelable(false);
						alert.SetMessage(msg);
						alert.SetPositiveButton("Continue",(senderAlert, args) => {
							ActivityCompat.RequestPermissions(this, listPermissionsNeeded.ToArray(), 100);
						});
						alert.SetNegativeButton("Exit",(senderAlert, args) => {
							ExitApp();
						});

						RunOnUiThread(() => {
							alert.Show();
						});
					} else {
						RunSplash();
					}
				} else {
					RunSplash();
				}
			}catch{
			}
		}
		/// <summary>
		/// Adds each permission from the permissions array that is not yet granted to
		/// listPermissionsNeeded.
		/// </summary>
		private void CheckPermissionIsGranted()
		{
			foreach (string permission in permissions){
				if (ContextCompat.CheckSelfPermission (this, permission) != Permission.Granted) {
					this.listPermissionsNeeded.Add(permission);
				}
			}
		}
		/// <summary>
		/// For request 100 every result must equal 0, which is Permission.Granted; for example [0,
		/// -1] marks success and then failure, shows the dialog again and stops. When all are
		/// granted, the old APK is deleted and the update dialog shown.
		/// </summary>
		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
		{

			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "OnRequestPermissionResult");
			bool per = false;
			if (requestCode == 100 ) {
				foreach (var result in grantResults) {
					if ((int)result == 0) {
						per = true;
					} else {
						per = false;
						GetWritePermission("App can not proceed until the requisite permissions are given. Kindly Allow all permissions for uninterrupted game play.");
						break;
					}
				}
				// An empty result array leaves per false, so nothing happens until the user acts
				// again.
				if (per) {
					ResetUpdates();
					ShowDownloadPopUp ();
				}
			} else {
				// Results for any other request code continue to the splash.
				RunSplash ();
			}
		}
			   
		/// <summary>
		/// Shows the update dialog only when the server version is newer; is_supported "true" (any
		/// case) allows Remind Later, which continues to the splash, while "false" offers only
		/// Exit, and any other value shows nothing.
		/// </summary>
		void ShowDownloadPopUp()
		{
			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "ShowDownloadPopUp");
			PackageInfo pInfo = this.PackageManager.GetPackageInfo(this.PackageName, 0);
			if (IsUpdateNeeded (pInfo.VersionName, this.versionInfo.version.Replace("M","").Trim()))
			{
				if (versionInfo.is_supported.ToLower ().Equals ("true")) {
					builder = new AlertDialog.Builder (this);
					builder.SetMessage ("Newer version of this app is available, Would you like to upgrade?")
						.SetPositiveButton("OK",(sender, args) => {
							// Release notes are saved with IsSeen false before the download so the
							// next launch can show them; with no link, UpdateFailed runs instead.
							if (!string.IsNullOrEmpty(versionInfo.link)) {
								if (!string.IsNullOrEmpty(versionInfo.release_note)) {
									ISharedPreferencesEditor editor = prefs.Edit();
									editor.PutString("ReleaseNotes", versionInfo.release_note);
									editor.PutBoolean("IsSeen", false);
									editor.Apply();
								}
								postLaunchData.is_install = false;
								downloadUpdates (versionInfo.link);
							} else {
								UpdateFailed ();
							}
						});
					builder.SetNegativeButton ("Remind Later", (sender, args) => {
						postLaunchData.is_install = true;
						ShowSplashView (networkEntity);
										
					});
					builder.SetCancelable (false);
					builder.Create ().Show ();
				} else if (versionInfo.is_supported.ToLower ().Equals ("false")) {
					builder = new AlertDialog.Builder (this);
					builder.SetMessage ("Newer version of this app is available, Would you like to upgrade?")
						.SetPositiveButton("OK",(sender, args) => {
							if (!string.IsNullOrEmpty(versionInfo.link)) {
								if (!string.IsNullOrEmpty(versionInfo.release_note)) {
									ISharedPreferencesEditor editor = prefs.Edit();
									editor.PutString("ReleaseNotes", versionInfo.release_note);
									editor.PutBoolean("IsSeen", false);
									editor.Apply();
								}
								postLaunchData.is_install = false;
								downloadUpdates (versionInfo.link);
							} else {
								UpdateFailed ();
							}
						});
					builder.SetNegativeButton ("Exit", (sender, args) => {
						ExitApp();
					});
					builder.SetCancelable (false);
					builder.Create ().Show ();
				}
			}
		}
		/// <summary>
		/// Yes opens the location settings screen and continues the splash straight away; No exits
		/// the app.
		/// </summary>
		void buildAlertMessageNoGps() {
			AlertDialog alert  = new AlertDialog.Builder(this).Create();
			alert.SetTitle("Title");
			alert.SetMessage("It seems device location off. Do you want to enable it?");
			alert.SetButton("Yes",(c,ev)=>{
				Intent intent = new Intent(global::Android.Provider.Settings.ActionLocationSourceSettings);
				StartActivity(intent);
				RunSplash();
			});
			alert.SetButton2("No",(c,ev)=>{
				ExitApp();
			});
			alert.Show();
		}
		/// <summary>
		/// Runs a full collection on both runtimes, then kills this process; the launcher intent
		/// below targets the home screen and carries an "EXIT" extra.
		/// </summary>
		public void ExitApp()
		{
			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "ExitApp");
			// Clear up everything to minimise memory leaks
			System.GC.Collect(System.GC.MaxGeneration);
			Java.Lang.Runtime.GetRuntime().Gc();
			global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
			Intent intent = new Intent(Intent.ActionMain);
			intent.AddCategory(Intent.CategoryHome);
			intent.AddCategory(Intent.CategoryLauncher);
			intent.AddFlags(ActivityFlags.NewTask|ActivityFlags.ExcludeFromRecents| ActivityFlags.ClearTask);
			intent.AddFlags(ActivityFlags.SingleTop);
			intent.AddFlags(ActivityFlags.ClearTop);
			intent.PutExtra ("EXIT", true);
			StartActivity (intent);
			Finish();
		}
		/// <summary>
		/// The first press arms the flag and shows a toast; a second press within 2000 ms kills the
		/// process and sends the user home.
		/// </summary>
		public override void OnBackPressed()
		{
			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "OnBackPressed");
			if (doubleBackToExitPressedOnce)
			{
				global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());//Get currect App Process and kill it.
				Intent intent = new Intent (Intent.ActionMain);
				intent.AddCategory (Intent.CategoryHome);
				intent.AddCategory (Intent.CategoryLauncher);
				intent.AddFlags (ActivityFlags.NewTask);
				intent.AddFlags (ActivityFlags.SingleTop);
				intent.AddFlags (ActivityFlags.ClearTop) ;
				intent.PutExtra ("EXIT", true);
				StartActivity (intent);
				Finish ();
			}

			this.doubleBackToExitPressedOnce = true;
			Toast.MakeText(this, "Press again to exit!", ToastLength.Short).Show();
			new Handler().PostDelayed(()=>{ doubleBackToExitPressedOnce = false;},2000);
		}

		/// <summary>
		/// Parses the server time in "yyyy-MM-dd HH:mm:ss" form with en-US culture, adds 15
		/// seconds, and starts a global timer that ticks every 1000 ms from now.
		/// </summary>
		async void GetServerTime()
		{
			try
			{
				App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "GetSserverTime");
				System.Threading.AutoResetEvent resetEvent = new System.Threading.AutoResetEvent (false);
				var result = await _phpService.GetAsyncServerDate ();
				// An empty reply leaves ServerDateTime and the server timer unchanged; a badly
				// formatted reply throws and is reported below.
				if (!string.IsNullOrEmpty (result)) {
					GlobalApp.Current.ServerDateTime = DateTime.ParseExact (result.Trim (), "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));	
					GlobalApp.Current.ServerDateTime = GlobalApp.Current.ServerDateTime.AddSeconds ( 15);
					GlobalApp.Current.serverTimer = new System.Threading.Timer (GlobalApp.Current.OnServerTimerTick, resetEvent, 0, 1000);
				}
				resetEvent = null;
			}
			catch(Exception exception)
			{
				App.Logger.ReportException (exception,"SplashView GetSErverTimer");
				Console.WriteLine (exception.StackTrace);

			}
		}
			
		/// <summary>
		/// Fallback identity used only when the secure Android ID is empty.
		/// </summary>
		private string GetDeviceId(){
			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "GetDEviceID");
			string androidId = string.Empty;
			var telephonyManager = (TelephonyManager)this.GetSystemService(Context.TelephonyService);
			return telephonyManager.DeviceId;
		}

		/// <summary>
		/// Needs the splash layout in place. The installed version name is sent with an "M" prefix,
		/// the reply is stored in versionInfo, and the result leads to the update dialog, the
		/// permission dialog, the timed splash, or UpdateFailed; any exception also ends in
		/// UpdateFailed.
		/// </summary>
		async void ShowVersionUpdate()
		{
			try
			{
				App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "ShowVersionUpdate");
				LLDisplayNetworkMessage.Visibility = ViewStates.Gone;
				txtAutoUpdateMessage.Visibility = ViewStates.Visible;
				txtAutoUpdateMessage.Text = "Checking For Update... ";
				if (networkEntity == null) {
					networkEntity =  AppManager.GetDeviceNetwork (this);
				}
				DetectNetwork();
				// With no network the check stops here, and the retry button re-enters this
				// method.
				if (networkEntity.IsNetworkAvailable) {
					var appManager = new AppManager ();
					PackageInfo pInfo =this.PackageManager.GetPackageInfo(this.PackageName, 0);
					var result = await appManager.GetAsyncVersionInfo("M"+ pInfo.VersionName);

					this.versionInfo = result;
					if (versionInfo != null && !string.IsNullOrEmpty (versionInfo.version)) {
						if(builder != null){
							builder.Dispose();
							builder = null;
						}
						// The server version loses its "M" before the comparison, so a reply of
						// "M1.3.0" against installed "1.2.9" means an update is needed.
						if (IsUpdateNeeded (pInfo.VersionName,this.versionInfo.version.Replace("M","").Trim())) {
							if(!string.IsNullOrEmpty(versionInfo.is_supported))
							{
								// In the free-roll build the update goes through the store, so no
								// storage permission is requested first.
								if(GlobalApp.Current.IsFreeRoll)
								{
									ShowDownloadPopUp ();
								}
								else{
									CheckPermissionIsGranted();
									if ((int) Build.VERSION.SdkInt >= 23)  {
										if (listPermissionsNeeded.Count > 0) {
											GetWritePermission (string.Empty);
										} else {
											// With permission already granted, any old downloaded
											// APK is deleted before the dialog offers a fresh
											// download.
											ResetUpdates();
											ShowDownloadPopUp ();
										}
									} else {
										ResetUpdates();
										ShowDownloadPopUp ();
									}
								}

							}
							else{
								// A newer version with no is_supported value is treated like no
								// update, and the splash continues.
								postLaunchData.is_install = true;
								ShowSplashView (networkEntity);
							}
						} else {
							postLaunchData.is_install = true;
							ShowSplashView (networkEntity);
						}
						return;
					}
					if (versionInfo != null && !string.IsNullOrEmpty (versionInfo.msg)) {
						// These two server messages mean no update applies, so launch continues
						// normally.
						if (versionInfo.msg.Equals ("No Update Available") || versionInfo.msg.Equals ("Name Not Found")) {
							postLaunchData.is_install = true;
							ShowSplashView (networkEntity);
							return;
						}
					}
					// A null reply or a timeout also lets launch continue; any other message ends
					// in UpdateFailed.
					if (versionInfo == null || versionInfo.msg == "The request timed out") {
						postLaunchData.is_install = true;
						ShowSplashView (networkEntity);
					} else {
						UpdateFailed ();
					}
				} else {
					txtAutoUpdateMessage.Text = "Network Not Available, Please Retry...";
					imgNetworkRetry.Visibility = ViewStates.Visible;
				}
			} catch(Exception e) {
				Console.WriteLine (e.StackTrace);
				UpdateFailed ();
			}
		}
		/// <summary>
		/// Compares dot-separated numeric parts from left to right; the first unequal pair decides,
		/// so "1.2.10" against "1.3.0" is true at the second part, and "2.0" against "1.9.9" is
		/// false at the first.
		/// </summary>
		bool IsUpdateNeeded(string currentVersion ,string updatedVersion)
		{		
			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "IsUpdateNeeded");
			if (string.IsNullOrEmpty (currentVersion) || string.IsNullOrEmpty (updatedVersion))
			{
				return false;
			}
			try{
				var v1 = currentVersion.Split ('.');
				var v2 = updatedVersion.Split ('.');
				// Only the parts both strings have are compared, so "1.2" against "1.2.1" returns
				// false.
				for (var i = 0; i < v1.Length && i < v2.Length; i++) {
					if(v1[i] != null && v2[i] != null){
						// A non-numeric part such as "3b" makes Convert.ToInt32 throw a
						// FormatException; that is not a Java.Lang.Exception, so it reaches the
						// caller, where ShowVersionUpdate turns it into UpdateFailed.
						if(Convert.ToInt32(v1[i]) < Convert.ToInt32(v2[i])){
							return true;
						}else if(Convert.ToInt32(v1[i]) > Convert.ToInt32(v2[i])){
							return false;
						}
					}
				}
				return false;
			}catch(Java.Lang.Exception e) {
				Console.WriteLine (e.StackTrace);
				return false;
			}
		}

		/// <summary>
		/// In the free-roll build it opens the store listing, falling back to the web listing if no
		/// app handles the market URI; otherwise it downloads the file at url with on-screen
		/// progress and installs it on success.
		/// </summary>
		public async void downloadUpdates(string url)
		{
			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "DownLoadUpdates");
			if(GlobalApp.Current.IsFreeRoll)
			{
				try {
					this.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("market://details?id=" + this.PackageName)));
				} catch (System.Exception) {
					this.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + this.PackageName)));
				}
			}
			else{
				LLProgressContainer.Visibility = ViewStates.Visible;
				txtAutoUpdateMessage.Text = "Downloading Updates...";
				txtProgress.Text ="0 %";
				// Progress<T> raises ProgressChanged on the context it was created on, here the UI
				// thread, so the handler can update the text views directly.
				var progress = new Progress<DownloadBytesProgress>();

				progress.ProgressChanged += (s, args) => {
					txtAutoUpdateMessage.Text = "Downloading Updates...";
					// PercentComplete is a fraction: 0.456 becomes 45.6, is cast down to 45, and
					// is shown as "45 %".
					txtProgress.Text = ((int)(100f * args.PercentComplete)) +" %";
				};
				var appManager =new AppManager();
				var retDownload = await appManager.CreateDownloadTask(url, progress, this.PackageName, this);
				if (retDownload.IsFileDownloadSucces) {
					InstallApk ();
				} else {
					txtAutoUpdateMessage.Text = "Downloading Updates Failed...";
					// A failed download leaves the retry button visible, and tapping it restarts
					// the version check.
					imgNetworkRetry.Visibility = ViewStates.Visible;
				}
			}

		}
		/// <summary>
		/// Looks for the downloaded APK on external storage when writable, otherwise in the app's
		/// files folder, and opens it with the package installer; ResetUpdates builds the same
		/// path, so the two must change together.
		/// </summary>
		public void InstallApk()
		{
			RunOnUiThread (() => {

				App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "InstallAPK");
				string path = "";
				if(StorageHelper.isExternalStorageAvailableAndWriteable())
				{
					path =   global::Android.OS.Environment.ExternalStorageDirectory.Path + "/";
				}
				else{
					path = "/data/data/" + this.PackageName + "/files/";
				}
				var file = "monorummy-update.apk";

				var filePath = System.IO.Path.Combine(path , file);
				if (System.IO.File.Exists(filePath)) {
					try {
						Intent intent = new Intent (Intent.ActionView);
						intent.SetDataAndType (global::Android.Net.Uri.FromFile (new Java.IO.File (filePath)), "application/vnd.android.package-archive");
						// Activity will have to be started again after the installation is finished
						this.StartActivity (intent);
						// This activity finishes once the installer is launched; a missing file or
						// a launch error shows UpdateFailed.
						Finish();
					} catch (Java.Lang.Exception e) {
						Console.WriteLine (e.StackTrace);
						UpdateFailed ();
					}
				} else {
					UpdateFailed ();
				}
			});
		}

		/// <summary>
		/// Shows a dialog that cannot be dismissed on the UI thread; Try Again repeats detection
		/// and the next step, and Exit ends the app.
		/// </summary>
		public void UpdateFailed()
		{
			RunOnUiThread(()=> {
				try
				{
					App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "UpdateFailed");
					builder = new AlertDialog.Builder(this);
					builder.SetMessage("Unable to process your request. Please try later")
						.SetPositiveButton("Try Again",(sender, args) => {
							DetectNetwork();
							startNextActivity();
						});
					builder.SetNegativeButton("Exit",(sender, args) => {
						ExitApp();
					});

					builder.SetCancelable(false);
					builder.Create().Show();
				}
				catch(Exception e)
				{
					Console.WriteLine(e.StackTrace);
				}
			});
		}
		/// <summary>
		/// Initialises Firebase and tries again only if no instance exists afterwards;
		/// firebaseAnalytics is assigned only in that retry branch.
		/// </summary>
		void InitializeInsights()
		{
			FirebaseApp.InitializeApp (this);
			if(null == FirebaseApp.Instance)
			{
				FirebaseApp.InitializeApp(this);
				firebaseAnalytics = FirebaseAnalytics.GetInstance(this);
			}
			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "IntializeInsights");
		}
		/// <summary>
		/// Resets the progress UI and starts a 5000 ms timer whose first tick stops and disposes
		/// it, so it fires once. Elapsed arrives on a thread-pool thread, so the work is marshalled
		/// to the UI thread.
		/// </summary>
		public void ShowSplashView (NetworkEntity networkEntity)
		{
			try{ 
				App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "ShowSplashView");
                txtAutoUpdateMessage.Text = "Loading Game";
				txtProgress.Text ="0 %";
				LLProgressContainer.Visibility = ViewStates.Invisible;
				LLDisplayNetworkMessage.Visibility = ViewStates.Gone;
					
				var splashDuration = 5000;
				splashTimer = new  System.Timers.Timer(splashDuration);
				splashTimer.Enabled =true;
				splashTimer.Elapsed+= (object sender, System.Timers.ElapsedEventArgs e) =>{
				RunOnUiThread (() => {
				if (splashTimer != null) {
						splashTimer.Enabled = false; //stop the timer
						splashTimer.Dispose();
						splashTimer = null;
					}
				GlobalApp.Current.ReconnectionFailed = ReconnectionFailure.AUTO;
				// In the foreground with no launch post sent yet, it posts launch data, opens
				// LoginView with any deep-link tourney extras, and finishes one second later;
				// otherwise it leaves the move to OnStart.
				if (!GameApplication.Current.IsAppInBackground && !IsPostLaunchDataInProgress) {
						Log.Verbose (GlobalApp.Current.LogTag,"ShowSplashView login called");
							FillPostData ();
							if (!string.IsNullOrEmpty(GlobalApp.Current.DeepLinkID) && !string.IsNullOrEmpty(GlobalApp.Current.DeepLinkName))
							{
								var intent = new Intent (this, typeof (LoginView));
								intent.PutExtra ("TOURNEY_ID", GlobalApp.Current.DeepLinkID);
								intent.PutExtra ("TOURNEY_NAME", GlobalApp.Current.DeepLinkName) ;
								 
								Log.Verbose (GlobalApp.Current.LogTag,"SplashView FRomINTETN start login ");
								StartActivity (intent);
							} else {
								StartActivity (typeof (LoginView));
							}
								
						    handler.PostDelayed (() => {
								RunOnUiThread (() => {
									Finish ();
								});
								}, 1000);
						} else {
							isLobbyActivityNotOpened = true;
					}
				});
				};
			}catch(Exception e) {
					App.Logger.ReportException (e," SplashView ShowSplashView ");
					// Failure to set up the timer restarts the whole app.
					AppManager.RestartApp (this,"SplashView ShowSplashView");
			}

		}
		/// <summary>
		/// Does the same work as the timer handler in ShowSplashView, but without the launch-post
		/// check, and it unhooks both named handlers before disposing the timer.
		/// </summary>
		private void Timer_Elapsed(Object sender, System.Timers.ElapsedEventArgs e)
		{

			RunOnUiThread (() => {
				try{
					App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "Timer_Elpased");
					if (splashTimer != null) {
						splashTimer.Elapsed -= SplashTimer_Elapsed; //remove the event
						splashTimer.Elapsed -= Timer_Elapsed; //remove the event
						splashTimer.Enabled = false; //stop the timer
						splashTimer.Dispose();
						splashTimer = null;
					}
					GlobalApp.Current.ReconnectionFailed = ReconnectionFailure.AUTO;
					if (!GameApplication.Current.IsAppInBackground) {
						FillPostData (); 
						if (!string.IsNullOrEmpty(GlobalApp.Current.DeepLinkID) && !string.IsNullOrEmpty(GlobalApp.Current.DeepLinkName))
						{
							var intent = new Intent (this, typeof (LoginView));
							intent.PutExtra ("TOURNEY_ID", GlobalApp.Current.DeepLinkID);
							intent.PutExtra ("TOURNEY_NAME", GlobalApp.Current.DeepLinkName) ;
							Log.Verbose (GlobalApp.Current.LogTag,"SplashView FRomINTETN start login ");
							StartActivity (intent);
						} else {
							StartActivity (typeof (LoginView));
						}
					
						handler.PostDelayed (() => {
							RunOnUiThread (() => {
								Finish ();
							});
						}, 1000);
					} else {
						isLobbyActivityNotOpened = true;
					}
				}
				catch(Exception ex)
				{
					App.Logger.ReportException (ex," SplashView TimerElpased ");
					AppManager.RestartApp (this , "SplashView TimerElpased");
				}
			});
		}
		/// <summary>
		/// Fills device, OS, token and version fields, then starts the launch post;
		/// PostDataAtLaunch is async void, so the Firebase event below is logged without waiting
		/// for the reply.
		/// </summary>
		private void FillPostData()
		{
			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "FillPostData");
			var model = Build.Model;
			var release = Convert.ToString(Build.VERSION.Release);
			postLaunchData.device_id = GlobalApp.Current.DeviceId;
			postLaunchData.device_name = model;
			postLaunchData.os_version = release;
			postLaunchData.firebase_token = GlobalApp.Current.GCMTOKEN;
			postLaunchData.app_version = App.Logger.GetAppVersion();
			PostDataAtLaunch ();
			Dictionary<string ,string> dict = new Dictionary<string, string>();
			dict.Add("device_id",GlobalApp.Current.DeviceId);
			dict.Add("device_name", model);
			dict.Add("os_version",release);
			dict.Add("app_version", App.Logger.GetAppVersion());
			App.Logger.RegisterFirebaseEvent("SplashView_Timer_Elapsed",dict);
		}
		/// <summary>
		/// The first reported launch sends is_install as the update path left it; once
		/// PackageInfoSent is true, later launches send is_install false. A reply of "1" stores the
		/// sent flag in preferences and in GlobalApp.
		/// </summary>
		private async void PostDataAtLaunch()
		{	
			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "PostLaunchDAta");
			if (!GlobalApp.Current.PackageInfoSent) {
				if (!IsPostLaunchDataInProgress) {
					var postRet = await _phpService.PostAppLaunchData (postLaunchData);
					if (postRet.Trim () == "1") {
						ISharedPreferencesEditor editor = prefs.Edit ();
						editor.PutBoolean ("PackageInfoSent", true);
						editor.Apply ();
						GlobalApp.Current.PackageInfoSent = true;
					}
					// Set after the reply returns whatever its value, so this instance posts at
					// most once after a completed request.
					IsPostLaunchDataInProgress = true;
				}
			} else { //send only install flag to 0
				postLaunchData.is_install = false;
				if (!IsPostLaunchDataInProgress) {
					var postRet = await _phpService.PostAppLaunchData (postLaunchData);
					if (postRet.Trim () == "1") {
						ISharedPreferencesEditor editor = prefs.Edit ();
						editor.PutBoolean ("PackageInfoSent", true);
						editor.Apply ();
						GlobalApp.Current.PackageInfoSent = true;
					}
					IsPostLaunchDataInProgress = true;
				}
			}
		}

		/// <summary>
		/// Deletes any previously downloaded APK at the path InstallApk checks, so a stale file
		/// cannot be installed in place of a new download.
		/// </summary>
		public void ResetUpdates()
		{
			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "ResetUpdates");
			string path = "";
			if(StorageHelper.isExternalStorageAvailableAndWriteable())
			{
				path =   global::Android.OS.Environment.ExternalStorageDirectory.Path + "/";
			}
			else{
				path = "/data/data/" + this.PackageName + "/files/";
			}
			var file = "monorummy-update.apk";
			var filePath = System.IO.Path.Combine(path , file);
			if (System.IO.File.Exists(filePath)) {
				System.IO.File.Delete(filePath);
			}	
		}

		/// <summary>
		/// True only when the Play services check returns ConnectionResult.Success; any other
		/// status counts as unavailable.
		/// </summary>
		public bool IsPlayServicesAvailable()
		{
			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "IsPlayServiceAvailable");
			int resultCode = global::Android.Gms.Common.GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable (this);
			if (resultCode != global::Android.Gms.Common.ConnectionResult.Success) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds the splash layout, looks up the view fields every later step uses, hides the
		/// progress, retry and status views, hooks the retry buttons, and loads the UTM parameters
		/// into GlobalApp.
		/// </summary>
		private  void SetSpalshLayout()
		{
			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "SetSplashLayout");
			SetContentView(Resource.Layout.SplashScreen);
			LLDisplayNetworkMessage = FindViewById<LinearLayout>(Resource.Id.LLNetworkMessage);
			LLProgressContainer = FindViewById<LinearLayout>(Resource.Id.LLProgressContainer);
			imgRetry = FindViewById<Button>(Resource.Id.imgRetry);
			txtProgress = FindViewById<TextView>(Resource.Id.txtProgress);
			txtNetworkResult = FindViewById<TextView>(Resource.Id.txtResult);
			txtAutoUpdateMessage = FindViewById<TextView>(Resource.Id.txtAutoUpdateMessage);
			imgNetworkRetry = FindViewById<Button>(Resource.Id.imgNetworkRetry);
			imgNetworkRetry.Visibility = ViewStates.Gone;
			LLProgressContainer.Visibility = ViewStates.Invisible;
			txtAutoUpdateMessage.Visibility = ViewStates.Gone;
			imgNetworkRetry.Click += imgNetworkRetry_Click;
			imgRetry.Click += imgRetry_Click;
			txtAutoUpdateMessage.SetTypeface(typefaceUbuntu, TypefaceStyle.Normal);
			txtProgress.SetTypeface(typefaceOswald,TypefaceStyle.Normal);
			var dict = GetPackageInfo();
			GlobalApp.Current.UtmParameters = new Dictionary<string,string>();
			// The empty map assigned on the previous line is replaced at once, so the global ends
			// up holding the parsed result.
			GlobalApp.Current.UtmParameters = dict;
		}

		/// <summary>
		/// Every route out of InitSplashScreen other than resuming a remembered screen comes here,
		/// with null sender and args, so the layout exists before RunSplash touches the views.
		/// </summary>
		void RunSplash_Click (object sender, EventArgs e)
		{
			App.Logger.WriteToFile (GlobalApp.LogTags.LIFECYCLE.ToString (), "RunSplash_Click");
			SetSpalshLayout();
			RunSplash();
		}
		#endregion
	}
}
