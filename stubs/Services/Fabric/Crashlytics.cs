// Stand-in for Fabric and Crashlytics: crash reporting that records what it is given.
using System.Collections.Generic;
using Android.Content;

namespace Fabric
{
    public static class Fabric
    {
        public static void With(Context context, params Java.Lang.Object[] kits)
        {
        }
    }
}

namespace Crashlytics
{
    public class Crashlytics : Java.Lang.Object
    {
        /// <summary>The log lines and exceptions given, in order.</summary>
        public static List<string> Logged { get; } = new List<string>();
        public static Dictionary<string, string> Keys { get; } = new Dictionary<string, string>();
        public static string UserName { get; private set; }
        public static string UserIdentifier { get; private set; }

        public static void HandleManagedExceptions(bool handle)
        {
        }

        public static void SetUserName(string name) { UserName = name; }
        public static void SetUserIdentifier(string identifier) { UserIdentifier = identifier; }
        public static void LogException(Java.Lang.Throwable throwable) { Add("exception: " + throwable.Message); }
        public static void Log(int priority, string tag, string msg) { Add(tag + ": " + msg); }

        public static void SetString(string key, string value)
        {
            lock (Keys)
                Keys[key] = value;
        }

        private static void Add(string line)
        {
            lock (Logged)
                Logged.Add(line);
        }
    }
}
