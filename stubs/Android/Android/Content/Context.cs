// Stand-in for Android's Context and ContextWrapper: the app's resources, assets, packages,
// system services, preferences, and the starting of activities, services and broadcasts.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string AlarmService = "alarm";
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";
        public const string VibratorService = "vibrator";
        public const string WindowService = "window";

        public virtual Resources Resources { get { return Resources.Instance; } }
        public virtual AssetManager Assets { get { return AssetManager.Instance; } }
        public virtual string PackageName { get { return ActivityThread.PackageName; } }
        public virtual PackageManager PackageManager { get { return PackageManager.Instance; } }
        public virtual Context ApplicationContext { get { return Application.Context; } }
        public virtual ContentResolver ContentResolver { get { return ContentResolver.Instance; } }
        public virtual Looper MainLooper { get { return Looper.MainLooper; } }
        public virtual Java.IO.File FilesDir { get { return new Java.IO.File(System.IO.Path.Combine(ActivityThread.DataDir, "files")); } }
        public virtual Java.IO.File CacheDir { get { return new Java.IO.File(System.IO.Path.Combine(ActivityThread.DataDir, "cache")); } }

        public string GetString(int resId) { return Resources.GetString(resId); }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            return ActivityThread.GetSystemService(this, name);
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return SharedPreferences.Get(name);
        }

        public virtual void StartActivity(Intent intent)
        {
            ActivityThread.StartActivity(this, intent, -1);
        }

        public virtual void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public virtual ComponentName StartService(Intent service)
        {
            ActivityThread.StartService(this, service);
            return service.Component;
        }

        public virtual void SendBroadcast(Intent intent)
        {
            ActivityThread.SendBroadcast(this, intent);
        }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            ActivityThread.RegisterReceiver(this, receiver, filter);
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            ActivityThread.UnregisterReceiver(receiver);
        }

        public virtual Permission CheckSelfPermission(string permission) { return Permission.Granted; }
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        public ContextWrapper(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
        }
    }

    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();
    }
}
