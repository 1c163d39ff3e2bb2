/*
 * Acts as the Android application object: it hands out one shared instance, sets up crash
 * reporting, analytics and install attribution at startup, and watches activity lifecycle events.
 * Each lifecycle callback records the current activity in CrossCurrentActivity and toggles the
 * IsMeInBackground flag. IsApplicationInBackground and ShowNotification read that state. Unhandled
 * managed and Java-side exceptions are logged, reported and followed by an app restart. A nested
 * conversion listener copies install deep-link values into GlobalApp, but only on a first launch.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using MonoRummy.Global;

using static Android.App.Application;

using MonoRummy.Model.rummy;
using static MonoRummy.Global.GlobalApp;
using Plugin.CurrentActivity;
using common;
using Square.Picasso;
using App = MonoRummy.App;
using Android.Gms.Analytics;
using Com.Appsflyer;
using static Android.Gms.Analytics.HitBuilders;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Firebase.Analytics;
using Velvolor.Android.Views;

namespace Velvolor.Android
{
    #region Custom Application
    [Application]
    public sealed class GameApplication : Application, IActivityLifecycleCallbacks
    {
        /// <summary>
        /// Shared instance returned by Current. The JNI constructor assigns it when Android creates
        /// the application, so the lazy path in Current only runs if nothing has been assigned yet.
        /// </summary>
        private static GameApplication current = null;
        /// <summary>
        /// Lock object for Current, so that two threads hitting a null instance cannot each build
        /// one.
        /// </summary>
        private static readonly object padlock = new object();
        /// <summary>
        /// Assigned only when the Current getter builds the instance itself. GetContext returns
        /// whatever is stored here.
        /// </summary>
        public static Context mContext;
        public IMvxMessenger messenger = null;
        private MvxSubscriptionToken RemoveSameIpRoomToken;
        public int cardclickcount = 0;
        public List<List<Card>> gestureCardsCollection = null;
        public GameView GameActivity { get; set; }
        public SplashView SplashActivity { get; set; }
        public LobbyView MainActivity { get; set; }
        public AppsFlyerDeepLink deepLink { get; set; }
        public bool ShowLogin = false;
        public bool IsAppInBackground
        {
            get
            {
                return IsApplicationInBackground();
            }
        }

        /// <summary>
        /// Set to true on pause and to false on start and resume. Stop and destroy leave it
        /// unchanged, so it reflects the most recent pause or resume.
        /// </summary>
        public bool IsMeInBackground { get; set; } = false;
        public Picasso picasso { get; set; }
        public FirebaseAnalytics analytics { get; set; }
        /// <summary>
        /// One Google Analytics tracker per TrackerName, filled lazily by GetTracker.
        /// </summary>
        private Dictionary<TrackerName, Tracker> mTrackers;
        private const bool turnOnTMA = true;

        /// <summary>
        /// Lazily returns the shared instance under the padlock. If the instance is built here
        /// through the private constructor, mContext is captured from it at the same time.
        /// </summary>
        public static GameApplication Current

        {
            get
            {
                lock (padlock)
                {
                    if (current == null)
                    {
                        current = new GameApplication();
                        mContext = current.ApplicationContext;
                    }
                    return current;
                }

            }
        }

        public static Context GetContext()
        {
            return mContext;
        }

        /// <summary>
        /// Android creates the application through this constructor. It publishes the instance for
        /// Current and creates the tracker dictionary, which GetTracker needs.
        /// gestureCardsCollection is created only by the private constructor.
        /// </summary>
        public GameApplication(IntPtr handle, JniHandleOwnership ownerShip) : base(handle, ownerShip)
        {
            current = this;
            mTrackers = new Dictionary<TrackerName, Tracker>();
        }
        private GameApplication() : base()
        {
            gestureCardsCollection = new List<List<Card>>();
        }

        /// <summary>
        /// Initialization order matters: App.Logger is assigned before the exception handlers are
        /// attached, because both handlers and the final log line write through it.
        /// </summary>
        public override void OnCreate()
        {
            base.OnCreate();
            Firebase.FirebaseApp.InitializeApp(this);
            Fabric.Fabric.With(this, new Crashlytics.Crashlytics());
            Crashlytics.Crashlytics.HandleManagedExceptions(true);
            MonoRummy.App.Logger = new Utility.Logger();
            analytics = FirebaseAnalytics.GetInstance(this);

            // Lifecycle callbacks are registered only on SDK 14 and above. Without them, the
            // current activity and IsMeInBackground are never updated.
            if ((int)global::Android.OS.Build.VERSION.SdkInt >= 14)
            {
                //note - this line need is required for running project in api level 14…
                RegisterActivityLifecycleCallbacks(this);
            }
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;

            //Actual code for google analytics
            GoogleAnalytics.GetInstance(this).Logger.LogLevel = LogLevel.Verbose;
            GoogleAnalytics.GetInstance(this).SetDryRun(false);
            // Local hits are dispatched every second.
            GoogleAnalytics.GetInstance(this).SetLocalDispatchPeriod(1);
            Tracker t = GetTracker(TrackerName.APP_TRACKER);
            t.EnableAutoActivityTracking(true);
            t.EnableExceptionReporting(true);
            // A session ends after 300 seconds of inactivity.
            t.SetSessionTimeout(300);
            DispatchLocalHits();

            // Attribution setup is wrapped in a try block so that a failure is traced and the rest
            // of startup continues.
            try
            {
                IAppsFlyerConversionListener listener = new ApplicationAppsFlyerListner();
                AppsFlyerLib.Instance.Init(MonoRummy.AppsFlyerEvents.Current.AppsFlyerId, listener, ApplicationContext);
                AppsFlyerLib.Instance.SetGCMProjectNumber(ApplicationContext, MonoRummy.AppsFlyerEvents.Current.AppsFlyerProjectNo);
                AppsFlyerLib.Instance.EnableUninstallTracking(MonoRummy.AppsFlyerEvents.Current.AppsFlyerProjectNo);
                AppsFlyerLib.Instance.StartTracking(this, MonoRummy.AppsFlyerEvents.Current.AppsFlyerId);
                AppsFlyerLib.Instance.SetDebugLog(true);
            }
            catch (Exception exception)
            {
                Mvx.Trace(exception.Message, "OnCreate");
            }
            MonoRummy.App.Logger.WriteToFile(LogTags.test.ToString(), "GameApplication oncreate");
        }

        /// <summary>
        /// Forwards the low-memory signal only to the game and lobby views that are set and not
        /// destroyed, then lets the base class handle it.
        /// </summary>
        public override void OnLowMemory()
        {
            MonoRummy.App.Logger.WriteToFile(LogTags.test.ToString(), "GameApplication OnLowMemory");
            if (GameActivity != null && !GameActivity.IsDestroyed)
            {
                GameActivity.OnLowMemory();
            }
            if (MainActivity != null && !MainActivity.IsDestroyed)
            {
                MainActivity.OnLowMemory();
            }

            base.OnLowMemory();
        }

        public void DispatchLocalHits()
        {
        }

        /// <summary>
        /// Handles managed exceptions that nothing caught. It logs and reports the exception
        /// object, then asks AppManager to restart the app.
        /// </summary>
        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {

            MonoRummy.App.Logger.WriteToFile(LogTags.test.ToString(), "GameApplication CurrentDomain_UnhandledException" + (Exception)e.ExceptionObject);
            MonoRummy.App.Logger.ReportException((Exception)e.ExceptionObject, "Application class UnhandledException");
            MonoRummy.AppManager.RestartApp(null, "GameApplication CurrentDomain_UnhandledException");
        }

        /// <summary>
        /// Synchronized locks on this instance, so concurrent callers cannot both add the same key.
        /// The first call for a TrackerName creates and caches a tracker, and later calls return
        /// that same tracker.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public Tracker GetTracker(TrackerName trackerId)
        {
            if (!mTrackers.ContainsKey(trackerId))
            {

                Tracker t = GoogleAnalytics.GetInstance(this).NewTracker("UA-XXXXXXXX-X");
                mTrackers.Add(trackerId, t);

            }

            return mTrackers[trackerId];
        }
        public FirebaseAnalytics Analytics()
        {
            return analytics;
        }

        /// <summary>
        /// Handles exceptions raised across the Java boundary. The reported description prefers the
        /// inner exception's stack trace, because a wrapped exception carries the original failure
        /// there. The stack trace is sent as a fatal exception hit before the restart.
        /// </summary>
        void AndroidEnvironment_UnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
            MonoRummy.App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.test.ToString(), "GameApplication AndroidEnvironment_UnhandledExceptionRaiser");
            string StackTrace = string.Empty;
            if (e.Exception.InnerException != null)
            {
                StackTrace = e.Exception.InnerException.StackTrace.ToString();
            }
            else
            {
                StackTrace = e.Exception.StackTrace.ToString();
            }
            App.Logger.ReportException(e.Exception, "Game Application UnhandledExceptionRaiser");
            GetTracker(TrackerName.APP_TRACKER).Send(new ExceptionBuilder()
                .SetDescription(StackTrace)
                .SetFatal(true)
                .Build());
            DispatchLocalHits();
            MonoRummy.AppManager.RestartApp(null, "GameApplication AndroidEnvironment_UnhandledExceptionRaiser");
        }


        /// <summary>
        /// Delivery depends on which activity is current. In the lobby, the notification is shown
        /// immediately if MainActivity is set. In the game, it is stored in pendingPushwooshData
        /// for later. For any other activity, nothing happens.
        /// </summary>
        public void ShowNotification(PushwooshJsonEntity pushWooshJsonEntity)
        {
            try
            {

                MonoRummy.App.Logger.WriteToFile(LogTags.PUSHWOOSH.ToString(), "GameApplication ShowNotification");
                // The name comes from the activity recorded by the lifecycle callbacks below. Any
                // exception thrown here, such as when no activity is recorded, is reported and
                // swallowed by the catch block.
                string currentActivityName = CrossCurrentActivity.Current.Activity.Class.SimpleName;

                if (currentActivityName == "LobbyView")
                {
                    if (Current.MainActivity != null)
                        Current.MainActivity.ShowNotification(pushWooshJsonEntity);
                }
                else if (currentActivityName == "GameView")
                {
                    MonoRummy.Global.GlobalApp.Current.pendingPushwooshData = pushWooshJsonEntity;
                }
            }
            catch (System.Exception exception)
            {
                MonoRummy.App.Logger.ReportException(exception, "Logger Exception");
            }
        }



        /// <summary>
        /// Unregisters the lifecycle callbacks after the base class handles termination.
        /// </summary>
        public override void OnTerminate()
        {
            MonoRummy.App.Logger.WriteToFile(LogTags.test.ToString(), "GameApplication ONTerminate");
            base.OnTerminate();
            UnregisterActivityLifecycleCallbacks(this);
        }

        /// <summary>
        /// Checks the top entry of GetRunningTasks(1). If another package owns the top activity, it
        /// marks GlobalApp as in the background and returns true. If this package owns it, it
        /// returns IsMeInBackground. If the list is empty, it returns false. For example, when a
        /// browser is on top, the result is true; when this app's paused activity is on top, it is
        /// also true.
        /// </summary>
        public bool IsApplicationInBackground()
        {
            MonoRummy.App.Logger.WriteToFile(LogTags.test.ToString(), "GameApplication IsApplicationInBackground");
            ActivityManager am = (ActivityManager)ApplicationContext.GetSystemService(Context.ActivityService);
            var taskInfo = am.GetRunningTasks(1);
            if (taskInfo.Count > 0)
            {
                if (!taskInfo[0].TopActivity.PackageName.Equals(global::Android.App.Application.Context.PackageName))
                {
                    MonoRummy.Global.GlobalApp.Current.IsAppInBackground = true;
                    return true;

                }
                else
                    return IsMeInBackground;
            }
            return false;
        }

        /// <summary>
        /// Records the newly created activity so that ShowNotification and other
        /// CrossCurrentActivity users see it.
        /// </summary>
        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            MonoRummy.App.Logger.WriteToFile(LogTags.test.ToString(), "GameApplication OnActivityCreated name " + activity.Class.CanonicalName);
            CrossCurrentActivity.Current.Activity = activity;
            Mvx.Trace(" tops current activity is activity created " + activity.Class.CanonicalName);
        }

        public void OnActivityDestroyed(Activity activity)
        {
            MonoRummy.App.Logger.WriteToFile(LogTags.test.ToString(), "GameApplication OnActivityDetroyed name " + activity.Class.CanonicalName);
            Mvx.Trace(" tops current activity is destroyed " + activity.Class.CanonicalName);
        }

        /// <summary>
        /// Marks the app as not in the foreground. A following start or resume clears the flag
        /// again.
        /// </summary>
        public void OnActivityPaused(Activity activity)
        {
            IsMeInBackground = true;
            Mvx.Trace(" tops current activity is paused " + activity.Class.CanonicalName + " Name " + activity.Class.SimpleName + " Simplae name " + activity.Class.SimpleName);
        }

        /// <summary>
        /// Clears the background flag and re-records the activity, because a resumed activity may
        /// differ from the last one recorded.
        /// </summary>
        public void OnActivityResumed(Activity activity)
        {
            MonoRummy.App.Logger.WriteToFile(LogTags.test.ToString(), "GameApplication OnActivityPaused name " + activity.Class.CanonicalName);
            IsMeInBackground = false;
            Mvx.Trace(" tops current activity is resumed " + activity.Class.CanonicalName + " Name " + activity.Class.SimpleName + " Simplae name " + activity.Class.SimpleName);
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {   
        }

        /// <summary>
        /// Same bookkeeping as resume, so state is correct even before OnActivityResumed fires.
        /// </summary>
        public void OnActivityStarted(Activity activity)
        {
            MonoRummy.App.Logger.WriteToFile(LogTags.test.ToString(), "GameApplication OnActivityStarted name " + activity.Class.CanonicalName);
            IsMeInBackground = false;
            CrossCurrentActivity.Current.Activity = activity;
            Mvx.Trace(" tops current activity is started " + activity.Class.CanonicalName + " Name " + activity.Class.SimpleName + " Simplae name " + activity.Class.SimpleName);
        }

        public void OnActivityStopped(Activity activity)
        {
            MonoRummy.App.Logger.WriteToFile(LogTags.test.ToString(), "GameApplication OnActivityStopped name " + activity.Class.CanonicalName);
            Mvx.Trace(" tops current activity is stopped " + activity.Class.CanonicalName + " Name " + activity.Class.SimpleName + " Simplae name " + activity.Class.SimpleName);
        }

        /// <summary>
        /// Receives install and app-open attribution callbacks. The id, name and isFirstlaunch
        /// fields live on the listener instance, so a key missing from a later callback leaves the
        /// earlier value in place.
        /// </summary>
        private class ApplicationAppsFlyerListner : Java.Lang.Object, IAppsFlyerConversionListener
        {
            bool isFirstlaunch = false;
            string id = string.Empty, name = string.Empty;

            public ApplicationAppsFlyerListner()
            {
                Log.Verbose(GlobalApp.Current.LogTag, "GameApplication ApplicationAppsFlyerListner Constructor");
            }

            /// <summary>
            /// Only logs each attribution key and value. No state changes.
            /// </summary>
            public void OnAppOpenAttribution(IDictionary<string, string> p0)
            {
                Log.Verbose(GlobalApp.Current.LogTag, "GameApplication ApplicationAppsFlyerListner OnAppOpenAttribution");
                foreach (KeyValuePair<string, string> dictionary_item in p0)
                {
                    Log.Verbose(GlobalApp.Current.LogTag, "GameApplication ApplicationAppsFlyerListner OnAppOpenAttribution Key " + dictionary_item.Key + " value " + dictionary_item.Value);
                }
            }

            public void OnAttributionFailure(string p0)
            {
            }

            /// <summary>
            /// Reads af_sub1 into id, af_sub2 into name and is_first_launch into isFirstlaunch. For
            /// example, with {af_sub1: "42", af_sub2: "promo", is_first_launch: "true"}, DeepLinkID
            /// becomes "42" and DeepLinkName becomes "promo". With is_first_launch "false",
            /// GlobalApp is left untouched.
            /// </summary>
            public void OnInstallConversionDataLoaded(IDictionary<string, string> p0)
            {
                Log.Verbose(GlobalApp.Current.LogTag, "GameApplication ApplicationAppsFlyerListner OnInstallConversionDataLoaded");
                foreach (KeyValuePair<string, string> dictionary_item in p0)
                {
                    Log.Verbose(GlobalApp.Current.LogTag, "GameApplication ApplicationAppsFlyerListner OnInstallConversionDataLoaded Key " + dictionary_item.Key + " value " + dictionary_item.Value);
                }
                if (p0.ContainsKey("af_sub1"))
                {
                    id = p0.FirstOrDefault(p => p.Key == "af_sub1").Value;
                }
                if (p0.ContainsKey("af_sub2"))
                {
                    name = p0.FirstOrDefault(p => p.Key == "af_sub2").Value;
                }
                if (p0.ContainsKey("is_first_launch"))
                {
                    // Convert.ToBoolean accepts "true" or "false" in any letter case and returns
                    // false for null. Any other text throws a FormatException.
                    isFirstlaunch = Convert.ToBoolean(p0.FirstOrDefault(p => p.Key == "is_first_launch").Value);
                }
                Log.Verbose(GlobalApp.Current.LogTag, " id " + id + " name " + name + " isfirstlaunch " + isFirstlaunch);
                // Deep-link values reach GlobalApp only on the first launch. Later conversion
                // callbacks just log.
                if (isFirstlaunch)
                {
                    GlobalApp.Current.DeepLinkID = id;
                    GlobalApp.Current.DeepLinkName = name;
                    Log.Verbose(GlobalApp.Current.LogTag, " id " + id + " name " + name);
                }
            }

            public void OnInstallConversionFailure(string p0)
            {
            }
        }
    }
    #endregion

}
