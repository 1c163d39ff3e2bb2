// Stand-in for Android's PackageManager: the packages installed on the stand-in phone. The app
// itself is installed under ActivityThread.PackageName; a host installs others (each with its
// signature and the activity classes that play its screens; a null class: that app's own screen,
// shown as another app).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;

namespace Android.Content.PM
{
    public enum Permission
    {
        Granted = 0,
        Denied = -1,
    }

    public enum SignatureResult
    {
        Match = 0,
        NoMatch = -3,
        UnknownPackage = -4,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1,
        MetaData = 128,
        Signatures = 64,
        MatchDefaultOnly = 0x10000,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        SensorLandscape = 6,
    }

    [Flags]
    public enum ConfigChanges
    {
        Keyboard = 0x10,
        KeyboardHidden = 0x20,
        Orientation = 0x80,
        ScreenLayout = 0x100,
        ScreenSize = 0x400,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
    }

    public class ResolveInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string Name { get; set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();
        private readonly Dictionary<string, (PackageInfo Info, string Signature, Dictionary<string, Type> Activities)> others = new Dictionary<string, (PackageInfo, string, Dictionary<string, Type>)>();

        /// <summary>The signature the app itself is signed with.</summary>
        public static string AppSignature { get; set; } = "app";

        /// <summary>Installs another package: its signature and its activities by class name.</summary>
        public static void Install(PackageInfo info, string signature, IDictionary<string, Type> activities)
        {
            lock (Instance.others)
                Instance.others[info.PackageName] = (info, signature, new Dictionary<string, Type>(activities));
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName == ActivityThread.PackageName)
                return new PackageInfo { PackageName = packageName, VersionName = ActivityThread.VersionName, VersionCode = ActivityThread.VersionCode };
            lock (others)
                return others.TryGetValue(packageName, out var p) ? p.Info : throw new NameNotFoundException(packageName);
        }

        public IList<ApplicationInfo> GetInstalledApplications(PackageInfoFlags flags)
        {
            lock (others)
                return new[] { ActivityThread.PackageName }.Concat(others.Keys).Select(n => new ApplicationInfo { PackageName = n }).ToList();
        }

        /// <summary>A new phone: no other package installed.</summary>
        internal static void Forget()
        {
            lock (Instance.others)
                Instance.others.Clear();
        }

        internal bool HasActivity(string packageName, string className)
        {
            lock (others)
                return others.TryGetValue(packageName, out var p) && p.Activities.ContainsKey(className);
        }

        /// <summary>The explicit activities the intent names that are installed.</summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            ComponentName c = intent.Component;
            if (c == null)
                return new List<ResolveInfo>();
            bool found = c.Type != null || HasActivity(c.PackageName, c.ClassName);
            return found ? new List<ResolveInfo> { new ResolveInfo { PackageName = c.PackageName, Name = c.ClassName } } : new List<ResolveInfo>();
        }

        public SignatureResult CheckSignatures(string pkg1, string pkg2)
        {
            string s1 = Signature(pkg1);
            string s2 = Signature(pkg2);
            if (s1 == null || s2 == null)
                return SignatureResult.UnknownPackage;
            return s1 == s2 ? SignatureResult.Match : SignatureResult.NoMatch;
        }

        /// <summary>Another package's main activity, or null when it isn't installed.</summary>
        public Intent GetLaunchIntentForPackage(string packageName)
        {
            lock (others)
            {
                if (!others.TryGetValue(packageName, out var p) || p.Activities.Count == 0)
                    return null;
                return new Intent(Intent.ActionMain).SetComponent(new ComponentName(packageName, p.Activities.Keys.First()));
            }
        }

        internal Type FindActivity(string packageName, string className)
        {
            lock (others)
                return others.TryGetValue(packageName, out var p) && p.Activities.TryGetValue(className, out var t) ? t : null;
        }

        private string Signature(string packageName)
        {
            if (packageName == ActivityThread.PackageName)
                return AppSignature;
            lock (others)
                return others.TryGetValue(packageName, out var p) ? p.Signature : null;
        }

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}
