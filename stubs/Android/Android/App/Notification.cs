// Stand-in for Android's notifications, pending intents, the activity manager, the alarm
// manager and services. A posted notification is recorded for the screen (ActivityThread.Shown)
// and kept by id; sending its pending intent starts what it names.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;

namespace Android.App
{
    public enum NotificationImportance
    {
        Low = 2,
        Default = 3,
        High = 4,
    }

    public enum NotificationVisibility
    {
        Private = 0,
        Public = 1,
    }

    [Flags]
    public enum NotificationDefaults
    {
        Sound = 1,
        Vibrate = 2,
        Lights = 4,
        All = -1,
    }

    [Flags]
    public enum NotificationFlags
    {
        AutoCancel = 16,
    }

    public enum NotificationPriority
    {
        Default = 0,
        High = 1,
        Max = 2,
    }

    public class Notification : Java.Lang.Object
    {
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
        public NotificationFlags Flags { get; set; }
        public NotificationDefaults Defaults { get; set; }

        public class Builder : Java.Lang.Object
        {
            private readonly Notification n = new Notification();

            public Builder(Context context)
            {
            }

            public Builder(Context context, string channelId)
            {
            }

            public Builder SetContentTitle(string title) { n.Title = title; return this; }
            public Builder SetContentText(string text) { n.Text = text; return this; }
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            public Builder SetAutoCancel(bool autoCancel) { n.Flags = autoCancel ? n.Flags | NotificationFlags.AutoCancel : n.Flags & ~NotificationFlags.AutoCancel; return this; }
            public Builder SetDefaults(NotificationDefaults defaults) { n.Defaults = defaults; return this; }
            public Builder SetSmallIcon(int icon) { return this; }
            public Builder SetLargeIcon(Bitmap icon) { return this; }
            public Builder SetColor(int argb) { return this; }
            public Builder SetPriority(int pri) { return this; }
            public Builder SetVibrate(long[] pattern) { return this; }
            public Builder SetStyle(Style style) { return this; }
            public Builder AddAction(Action action) { return this; }
            public Notification Build() { return n; }
            public Notification Notification { get { return n; } }
        }

        public abstract class Style : Java.Lang.Object
        {
        }

        public class BigPictureStyle : Style
        {
            public BigPictureStyle BigPicture(Bitmap b) { return this; }
        }

        public class Action : Java.Lang.Object
        {
            public class Builder : Java.Lang.Object
            {
                public Builder(int icon, string title, PendingIntent intent)
                {
                }

                public Action Build() { return new Action(); }
            }
        }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
        }

        public string Id { get; }
        public string Description { get; set; }
        public int LightColor { get; set; }
        public NotificationVisibility LockscreenVisibility { get; set; }
        public void EnableVibration(bool vibration) { }
        public void EnableLights(bool lights) { }
    }

    public class NotificationManager : Java.Lang.Object
    {
        private readonly Dictionary<int, Notification> active = new Dictionary<int, Notification>();

        /// <summary>The notifications on show, by id.</summary>
        public IReadOnlyDictionary<int, Notification> Active { get { lock (active) return new Dictionary<int, Notification>(active); } }

        public void CreateNotificationChannel(NotificationChannel channel) { }

        public void Notify(int id, Notification notification)
        {
            lock (active)
                active[id] = notification;
            ActivityThread.Show("notification", notification.Title + ": " + notification.Text);
        }

        public void Cancel(int id)
        {
            lock (active)
                active.Remove(id);
        }

        public void CancelAll()
        {
            lock (active)
                active.Clear();
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        NoCreate = 0x20000000,
        CancelCurrent = 0x10000000,
        UpdateCurrent = 0x08000000,
    }

    public class PendingIntent : Java.Lang.Object
    {
        private readonly Context context;
        private readonly Intent intent;

        private PendingIntent(Context context, Intent intent)
        {
            this.context = context;
            this.intent = intent;
        }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(context, new Intent(intent));
        }

        /// <summary>Starts the activity, as tapping the notification does.</summary>
        public void Send()
        {
            Intent i = new Intent(intent).AddFlags(ActivityFlags.NewTask);
            Application.Context.StartActivity(i);
        }
    }

    public class ActivityManager : Java.Lang.Object
    {
        /// <summary>The app's task, topped by the app in front or by another app in front of it.</summary>
        public IList<RunningTaskInfo> GetRunningTasks(int maxNum)
        {
            Activity front = ActivityThread.Front;
            var top = ActivityThread.External != null ? new ComponentName("com.android.launcher", "Launcher")
                : front != null ? new ComponentName(front, front.GetType()) : null;
            return top == null ? new List<RunningTaskInfo>() : new List<RunningTaskInfo> { new RunningTaskInfo { TopActivity = top } };
        }

        public IList<RunningAppProcessInfo> RunningAppProcesses
        {
            get { return new List<RunningAppProcessInfo> { new RunningAppProcessInfo { ProcessName = ActivityThread.PackageName } }; }
        }

        public class RunningTaskInfo : Java.Lang.Object
        {
            public ComponentName TopActivity { get; set; }
        }

        public class RunningAppProcessInfo : Java.Lang.Object
        {
            public string ProcessName { get; set; }
        }
    }

    public enum AlarmType
    {
        RtcWakeup = 0,
        Rtc = 1,
    }

    /// <summary>An alarm sends its pending intent at its time (while the process lives).</summary>
    public class AlarmManager : Java.Lang.Object
    {
        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            long delay = triggerAtMillis - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            new Handler(Looper.MainLooper).PostDelayed(operation.Send, Math.Max(0, delay));
        }
    }

    public enum StartCommandFlags
    {
        None = 0,
    }

    public enum StartCommandResult
    {
        NotSticky = 2,
    }

    public abstract class Service : ContextWrapper
    {
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) { return StartCommandResult.NotSticky; }
        public virtual void OnDestroy() { }
        public void StopSelf() { }
    }

    public class FragmentManager : Java.Lang.Object
    {
        public interface IOnBackStackChangedListener
        {
            void OnBackStackChanged();
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
        public string Name { get; set; }
        public bool MainLauncher { get; set; }
        public bool Exported { get; set; }
        public bool ClearTaskOnLaunch { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Exported { get; set; }
        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string Value { get; set; }
        public string Resource { get; set; }
    }
}

namespace Android.Content
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public bool AutoVerify { get; set; }
        public string Label { get; set; }
        public string DataHost { get; set; }
        public string DataScheme { get; set; }
        public string DataPathPrefix { get; set; }
        public int Priority { get; set; }
    }
}
