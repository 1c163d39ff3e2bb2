// Stand-in for the HockeyApp SDK: crash and usage reporting that keeps the listener it is given.
namespace HockeyApp.Android
{
    public class CrashManagerListener : Java.Lang.Object
    {
        public virtual string UserID { get { return null; } }
        public virtual bool ShouldAutoUploadCrashes() { return false; }
        public virtual bool IncludeDeviceData() { return false; }
        public virtual bool IncludeThreadDetails() { return false; }
        public virtual bool IncludeDeviceIdentifier() { return false; }
    }

    public static class CrashManager
    {
        public static CrashManagerListener Listener { get; private set; }

        public static void Register(global::Android.Content.Context context, string appIdentifier, CrashManagerListener listener)
        {
            Listener = listener;
        }
    }
}

namespace HockeyApp.Android.Utils
{
    public static class HockeyLog
    {
        public static int LogLevel { get; set; }
    }
}

namespace HockeyApp.Android.Metrics
{
    public static class MetricsManager
    {
        public static void Register(global::Android.App.Application application, string appIdentifier)
        {
        }
    }
}
