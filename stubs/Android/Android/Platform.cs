// Stand-in for the smaller Android namespaces the app calls: Util (log), Media (sounds), Net
// (URIs, connectivity: always connected), Telephony, Preferences, Provider settings (a device id
// kept in the data folder), Accounts (none) and Manifest permission names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;

namespace Android.Util
{
    public enum LogPriority
    {
        Verbose = 2,
        Debug = 3,
        Info = 4,
        Warn = 5,
        Error = 6,
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
    }

    /// <summary>The device log goes to the standard error stream; an ended process logs nothing.</summary>
    public static class Log
    {
        public static int Verbose(string tag, string msg) { return Write("V", tag, msg); }
        public static int Debug(string tag, string msg) { return Write("D", tag, msg); }
        public static int Debug(string tag, string format, params object[] args) { return Write("D", tag, string.Format(format, args)); }
        public static int Info(string tag, string msg) { return Write("I", tag, msg); }
        public static int Warn(string tag, string msg) { return Write("W", tag, msg); }
        public static int Error(string tag, string msg) { return Write("E", tag, msg); }

        private static int Write(string level, string tag, string msg)
        {
            if (Android.OS.Looper.InEndedProcess)
                return 0;
            Console.Error.WriteLine(level + "/" + tag + ": " + msg);
            return 0;
        }
    }

    public class NoSuchPropertyException : Java.Lang.RuntimeException
    {
        public NoSuchPropertyException(string message) : base(message)
        {
        }
    }
}

namespace Android.Media
{
    public enum MediaError
    {
        Unknown = 1,
        ServerDied = 100,
    }

    /// <summary>Sounds are not played: a player keeps its state.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
        public bool IsPlaying { get; private set; }
        public bool Looping { get; set; }

        public static MediaPlayer Create(Context context, int resid) { return new MediaPlayer(); }

        public void Start() { IsPlaying = true; }
        public void Pause() { IsPlaying = false; }
        public void Stop() { IsPlaying = false; }
        public void Reset() { IsPlaying = false; }
        public void Release() { IsPlaying = false; }
        public void SetVolume(float left, float right) { }
        public void SetOnErrorListener(IOnErrorListener listener) { }

        public interface IOnErrorListener
        {
            bool OnError(MediaPlayer mp, MediaError what, int extra);
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string text;

        private Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString) { return new Uri(uriString); }
        public static Uri FromFile(Java.IO.File file) { return new Uri("file://" + file.AbsolutePath); }

        public string Scheme { get { int i = text.IndexOf(':'); return i < 0 ? null : text.Substring(0, i); } }

        /// <summary>The decoded value of the first parameter with that name in the query, or null.</summary>
        public string GetQueryParameter(string key)
        {
            int q = text.IndexOf('?');
            if (q < 0)
                return null;
            string query = text.Substring(q + 1).Split('#')[0];
            foreach (string pair in query.Split('&'))
            {
                int eq = pair.IndexOf('=');
                string name = System.Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
                if (name == key)
                    return eq < 0 ? "" : System.Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            return null;
        }

        public override string ToString() { return text; }
    }

    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1,
    }

    /// <summary>The stand-in phone is always on Wi-Fi.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo { get { return new NetworkInfo(ConnectivityType.Wifi, true); } }
        public NetworkInfo GetNetworkInfo(ConnectivityType networkType) { return new NetworkInfo(networkType, networkType == ConnectivityType.Wifi); }
    }

    public class NetworkInfo : Java.Lang.Object
    {
        private readonly bool connected;

        internal NetworkInfo(ConnectivityType type, bool connected)
        {
            Type = type;
            this.connected = connected;
        }

        public ConnectivityType Type { get; }
        public string TypeName { get { return Type == ConnectivityType.Wifi ? "WIFI" : "MOBILE"; } }
        public bool IsConnected { get { return connected; } }
        public bool IsConnectedOrConnecting { get { return connected; } }
        public bool IsAvailable { get { return true; } }
        public State GetState() { return connected ? State.Connected : State.Disconnected; }

        public enum State
        {
            Connecting = 0,
            Connected = 1,
            Disconnected = 3,
        }
    }
}

namespace Android.Net.Http
{
    public class SslError : Java.Lang.Object
    {
    }
}

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        public string DeviceId { get { return Android.Provider.Settings.Secure.GetString(null, Android.Provider.Settings.Secure.AndroidId); } }
        public string NetworkOperatorName { get { return ""; } }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            return context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";

        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>android_id is made once per data folder and kept there.</summary>
            public static string GetString(ContentResolver resolver, string name)
            {
                if (name != AndroidId)
                    return null;
                string path = Path.Combine(ActivityThread.DataDir, "android_id");
                lock (typeof(Secure))
                {
                    if (!File.Exists(path))
                    {
                        Directory.CreateDirectory(ActivityThread.DataDir);
                        File.WriteAllText(path, Guid.NewGuid().ToString("N").Substring(0, 16));
                    }
                    return File.ReadAllText(path).Trim();
                }
            }
        }
    }
}

namespace Android.Accounts
{
    public class Account : Java.Lang.Object
    {
        public Account(string name, string type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }
        public string Type { get; }
    }

    /// <summary>The stand-in phone has no accounts.</summary>
    public class AccountManager : Java.Lang.Object
    {
        public static AccountManager Get(Context context) { return new AccountManager(); }
        public Account[] GetAccountsByType(string type) { return new Account[0]; }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string GetAccounts = "android.permission.GET_ACCOUNTS";
            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}
