// Stand-in for the Firebase SDK parts the app calls (App, Analytics, Crash, Iid). Nothing is sent
// anywhere: each records what it is given. The instance id token is made once per data folder;
// when it is made, the app's instance id service hears of it (OnTokenRefresh), as from the SDK.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;

namespace Firebase
{
    public class FirebaseApp : Java.Lang.Object
    {
        public static FirebaseApp Instance { get; private set; }

        public static FirebaseApp InitializeApp(Context context)
        {
            return Instance ?? (Instance = new FirebaseApp());
        }
    }
}

namespace Firebase.Analytics
{
    public class FirebaseAnalytics : Java.Lang.Object
    {
        private static readonly FirebaseAnalytics instance = new FirebaseAnalytics();

        /// <summary>The events logged, in order: (name, parameters).</summary>
        public List<(string Name, Bundle Parameters)> Events { get; } = new List<(string, Bundle)>();
        public string UserId { get; private set; }
        public Dictionary<string, string> UserProperties { get; } = new Dictionary<string, string>();

        public static FirebaseAnalytics GetInstance(Context context) { return instance; }

        public void LogEvent(string name, Bundle parameters)
        {
            lock (Events)
                Events.Add((name, parameters));
        }

        public void SetUserId(string id) { UserId = id; }

        public void SetUserProperty(string name, string value)
        {
            lock (UserProperties)
                UserProperties[name] = value;
        }
    }
}

namespace Firebase.Crash
{
    public static class FirebaseCrash
    {
        /// <summary>The exceptions and log lines reported, in order.</summary>
        public static List<string> Reports { get; } = new List<string>();

        public static void Report(Exception e) { Add("report: " + e); }

        public static void Logcat(LogPriority priority, string tag, string message) { Add(tag + ": " + message); }

        private static void Add(string line)
        {
            lock (Reports)
                Reports.Add(line);
        }
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public const string TokenRefreshAction = "com.google.firebase.INSTANCE_ID_EVENT";

        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        /// <summary>This install's token, kept in the data folder.</summary>
        public string Token
        {
            get
            {
                string path = Path.Combine(ActivityThread.DataDir, "firebase_token");
                lock (this)
                {
                    if (!File.Exists(path))
                    {
                        Directory.CreateDirectory(ActivityThread.DataDir);
                        File.WriteAllText(path, "fcm-" + Guid.NewGuid().ToString("N"));
                        Application.Context.StartService(new Intent(TokenRefreshAction).SetPackage(Application.Context.PackageName));
                    }
                    return File.ReadAllText(path).Trim();
                }
            }
        }
    }

    public class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh()
        {
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            if (intent?.Action == FirebaseInstanceId.TokenRefreshAction)
                OnTokenRefresh();
            return StartCommandResult.NotSticky;
        }
    }
}
