// Stand-in for the phone's side of an Android app process: the task's activity stack and its
// lifecycle transitions, the shown windows (dialogs, toasts, notifications, other apps), system
// services, services and broadcasts. Everything runs as messages on the UI thread. A host (the
// stand-in device) reads this state to show the screen and calls Back() for the back key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public static class ActivityThread
    {
        private static readonly List<Activity> stack = new List<Activity>();
        private static readonly List<Dialog> dialogs = new List<Dialog>();
        private static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();
        private static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();
        private static readonly List<(string Name, Type Type, string[] Actions)> declaredReceivers = new List<(string, Type, string[])>();
        private static readonly List<(string Name, Type Type, string[] Actions)> declaredServices = new List<(string, Type, string[])>();

        /// <summary>The app's package name and version, set by the host from the manifest.</summary>
        public static string PackageName { get; set; } = "app";
        public static string VersionName { get; set; } = "1.0";
        public static int VersionCode { get; set; } = 1;

        /// <summary>Where shared preferences and files live, so a second run remembers them.</summary>
        public static string DataDir { get; set; } = Path.Combine(AppContext.BaseDirectory, "data");

        /// <summary>The last known location, handed to location listeners (set by the host).</summary>
        public static Android.Locations.Location Location { get; set; }

        public static Application Application { get; internal set; }

        /// <summary>The application's meta-data in its manifest (set by the host).</summary>
        public static IDictionary<string, string> MetaData { get; } = new Dictionary<string, string>();

        /// <summary>A receiver the app's manifest declares: its name there, its class and its filter's actions (told by the host).</summary>
        public static void DeclareReceiver(string name, Type type, IEnumerable<string> actions)
        {
            lock (declaredReceivers)
                declaredReceivers.Add((name, type, actions.ToArray()));
        }

        /// <summary>A service the app's manifest declares: its name there, its class and its filter's actions (told by the host).</summary>
        public static void DeclareService(string name, Type type, IEnumerable<string> actions)
        {
            lock (declaredServices)
                declaredServices.Add((name, type, actions.ToArray()));
        }

        /// <summary>Another app's screen in front of this app (a browser, the home screen), or null.</summary>
        public static string External { get; private set; }

        /// <summary>A toast, notification, vibration or other app shown to the person: (kind, text).</summary>
        public static event Action<string, string> Shown;

        /// <summary>The app's process was killed (Process.KillProcess).</summary>
        public static event Action Killed;

        public static IReadOnlyList<Activity> Activities { get { lock (stack) return stack.ToArray(); } }

        public static IReadOnlyList<Dialog> Dialogs { get { lock (dialogs) return dialogs.ToArray(); } }

        /// <summary>The activity in front: the top one that is not finishing.</summary>
        public static Activity Front { get { lock (stack) return stack.LastOrDefault(a => !a.IsFinishing); } }

        /// <summary>The UI thread of the caller's process: what an ended process posts is dropped.</summary>
        private static Handler Main { get { return new Handler(Looper.MainLooper); } }

        /// <summary>Forgets every activity, window, service and installed package and restarts the UI thread.</summary>
        public static void Reset()
        {
            Looper.Restart();
            lock (stack)
                stack.Clear();
            lock (dialogs)
                dialogs.Clear();
            lock (receivers)
                receivers.Clear();
            lock (services)
                services.Clear();
            lock (declaredReceivers)
                declaredReceivers.Clear();
            lock (declaredServices)
                declaredServices.Clear();
            MetaData.Clear();
            PackageManager.Forget();
            Application = null;
            External = null;
            SharedPreferences.Forget();
            Android.Runtime.AndroidEnvironment.Forget();
        }

        /// <summary>The options menu the activity shows (its items can be chosen through OnOptionsItemSelected), or null.</summary>
        public static IMenu OptionsMenu(Activity activity) { return activity.OptionsMenu; }

        /// <summary>The back key: cancels the front dialog, leaves another app, or goes to the activity.</summary>
        public static void Back()
        {
            Main.Post(() =>
            {
                Dialog dialog = Dialogs.LastOrDefault();
                if (dialog != null)
                {
                    dialog.OnBackPressed();
                    return;
                }
                if (External != null)
                {
                    External = null;
                    Activity a = Front;
                    if (a != null)
                    {
                        a.PerformRestart();
                        a.PerformResume();
                    }
                    return;
                }
                Front?.DispatchBackKey();
            });
        }

        internal static void Show(string kind, string text)
        {
            Shown?.Invoke(kind, text);
        }

        /// <summary>An exception no handler took: shown as the app's crash, then its process dies.</summary>
        internal static void Crash(Exception e)
        {
            Show("crash", e.ToString());
            Kill();
        }

        internal static void Kill()
        {
            Looper.MainLooper.Quit();
            lock (stack)
                stack.Clear();
            lock (dialogs)
                dialogs.Clear();
            Killed?.Invoke();
        }

        internal static void AddDialog(Dialog d)
        {
            lock (dialogs)
            {
                dialogs.Remove(d);
                dialogs.Add(d);
            }
        }

        internal static void RemoveDialog(Dialog d)
        {
            lock (dialogs)
                dialogs.Remove(d);
        }

        internal static Java.Lang.Object GetSystemService(Context context, string name)
        {
            lock (services)
            {
                if (!services.TryGetValue(name, out var service))
                {
                    service = CreateService(name);
                    if (service != null)
                        services[name] = service;
                }
                if (name == Context.LayoutInflaterService)
                    return new Android.Views.LayoutInflater(context);
                return service;
            }
        }

        private static Java.Lang.Object CreateService(string name)
        {
            switch (name)
            {
                case Context.ActivityService: return new ActivityManager();
                case Context.AlarmService: return new AlarmManager();
                case Context.ConnectivityService: return new Android.Net.ConnectivityManager();
                case Context.InputMethodService: return new Android.Views.InputMethods.InputMethodManager();
                case Context.LocationService: return new Android.Locations.LocationManager();
                case Context.NotificationService: return new NotificationManager();
                case Context.TelephonyService: return new Android.Telephony.TelephonyManager();
                case Context.VibratorService: return new Vibrator();
                case Context.WindowService: return new Android.Views.WindowManager();
                default: return null;
            }
        }

        /// <summary>
        /// Resolves the intent now (an unknown component throws, as on a phone) and runs the
        /// launch as a message, so the caller's code carries on first.
        /// </summary>
        internal static void StartActivity(Context from, Intent intent, int requestCode)
        {
            Type type = Resolve(intent);
            Activity caller = from as Activity;
            intent = new Intent(intent);
            if (type == null)
            {
                // The other app opens whatever this process does next (even if it ends).
                string what = intent.ToString();
                Show("app", what);
                Main.Post(() => ShowExternal(what, false));
                return;
            }
            Main.Post(() => Launch(type, intent, requestCode >= 0 ? caller : null, requestCode));
        }

        /// <summary>The activity class an intent names: this app's, or an installed package's.</summary>
        private static Type Resolve(Intent intent)
        {
            ComponentName c = intent.Component;
            if (c == null)
                return null;
            if (c.Type != null)
                return c.Type;
            Type type = PackageManager.Instance.FindActivity(c.PackageName, c.ClassName);
            if (type == null && !PackageManager.Instance.HasActivity(c.PackageName, c.ClassName))
                throw new ActivityNotFoundException("Unable to find explicit activity class {" + c + "}");
            return type;
        }

        /// <summary>Another app starts the app's activity for a result, which is handed to onResult when the activity goes.</summary>
        public static void StartActivityForResult(Intent intent, Action<Result, Intent> onResult)
        {
            Type type = Resolve(intent) ?? throw new ActivityNotFoundException("No activity for " + intent);
            intent = new Intent(intent);
            Main.Post(() => Launch(type, intent, null, -1, onResult));
        }

        /// <summary>The home key: the app goes to the background behind the home screen.</summary>
        public static void Home()
        {
            Main.Post(() => ShowExternal("home screen"));
        }

        private static void ShowExternal(string what, bool show = true)
        {
            Activity front = Front;
            if (External == null && front != null)
            {
                front.PerformPause();
                front.PerformStop();
            }
            External = what;
            if (show)
                Show("app", what);
        }

        private static void Launch(Type type, Intent intent, Activity resultTo, int requestCode, Action<Result, Intent> outsideCaller = null)
        {
            ActivityAttribute info = type.GetCustomAttribute<ActivityAttribute>();
            LaunchMode mode = info?.LaunchMode ?? LaunchMode.Multiple;
            ActivityFlags flags = intent.Flags;
            Activity previous;
            Activity existing;
            lock (stack)
                previous = stack.LastOrDefault(a => a.State == ActivityState.Resumed);
            lock (stack)
                existing = stack.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
            bool clearTask = flags.HasFlag(ActivityFlags.NewTask) && flags.HasFlag(ActivityFlags.ClearTask);
            bool reuse = existing != null && !clearTask && (mode == LaunchMode.SingleTask || mode == LaunchMode.SingleInstance
                || flags.HasFlag(ActivityFlags.ClearTop) || flags.HasFlag(ActivityFlags.ReorderToFront)
                || ((mode == LaunchMode.SingleTop || flags.HasFlag(ActivityFlags.SingleTop)) && existing == previous));
            var cleared = new List<Activity>();
            lock (stack)
            {
                if (clearTask)
                    cleared.AddRange(stack);
                else if (reuse && !flags.HasFlag(ActivityFlags.ReorderToFront))
                    cleared.AddRange(stack.Skip(stack.IndexOf(existing) + 1));
            }
            foreach (Activity a in cleared)
                a.IsFinishing = true;
            bool fromExternal = External != null;
            External = null;
            if (previous != null && !fromExternal)
                previous.PerformPause();
            Activity next;
            if (reuse)
            {
                next = existing;
                lock (stack)
                {
                    stack.Remove(next);
                    stack.Add(next);
                }
                next.Intent = intent;
                next.NewIntent(intent);
            }
            else
            {
                next = (Activity)Activator.CreateInstance(type);
                next.Attach(intent, resultTo, requestCode);
                next.OutsideCaller = outsideCaller;
                lock (stack)
                    stack.Add(next);
                next.PerformCreate(null);
                if (!next.IsFinishing)
                    next.PerformStart();
                if (!next.IsFinishing)
                    next.PerformResume();
            }
            if (previous != null && previous != next && next.State == ActivityState.Resumed)
                previous.PerformStop();
            foreach (Activity a in cleared)
                Destroy(a);
            if (previous != null && previous.IsFinishing && !cleared.Contains(previous))
                Destroy(previous);
        }

        /// <summary>Runs the finish as a message: the activity below comes back, then this one goes.</summary>
        internal static void Finish(Activity activity)
        {
            Main.Post(() =>
            {
                bool wasFront;
                lock (stack)
                {
                    if (!stack.Contains(activity))
                        return;
                    wasFront = stack.LastOrDefault(a => a.State != ActivityState.Destroyed) == activity && External == null;
                }
                activity.SendResult();
                if (wasFront)
                {
                    activity.PerformPause();
                    Activity below = Front;
                    if (below != null)
                    {
                        below.PerformRestart();
                        below.PerformResume();
                    }
                }
                Destroy(activity);
            });
        }

        private static void Destroy(Activity activity)
        {
            activity.SendResult();
            activity.PerformPause();
            activity.PerformStop();
            activity.PerformDestroy();
            lock (stack)
                stack.Remove(activity);
            foreach (Dialog d in Dialogs.Where(d => d.Context == activity))
                RemoveDialog(d);
        }

        internal static void StartService(Context from, Intent intent)
        {
            Type type = intent.Component?.Type;
            if (type == null && intent.Component == null)
            {
                lock (declaredServices)
                    type = declaredServices.FirstOrDefault(d => d.Actions.Contains(intent.Action)).Type;
            }
            if (type == null)
                return;
            Main.Post(() =>
            {
                var service = (Service)Activator.CreateInstance(type, true);
                service.OnCreate();
                service.OnStartCommand(intent, StartCommandFlags.None, 1);
            });
        }

        internal static void RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers)
                receivers.Add((receiver, filter, context));
        }

        internal static void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
            {
                if (receivers.RemoveAll(r => r.Receiver == receiver) == 0)
                    throw new ArgumentException("Receiver not registered: " + receiver);
            }
        }

        /// <summary>
        /// An explicit broadcast (a component named) goes to that receiver of the manifest; another
        /// goes to the registered receivers and the manifest's whose filter takes its action. A
        /// manifest receiver is made anew for each broadcast.
        /// </summary>
        internal static void SendBroadcast(Context from, Intent intent)
        {
            ComponentName c = intent.Component;
            var matching = new List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)>();
            if (c == null)
            {
                lock (receivers)
                    matching.AddRange(receivers.Where(r => r.Filter.HasAction(intent.Action)));
            }
            List<Type> declared;
            lock (declaredReceivers)
                declared = declaredReceivers.Where(d => c == null ? d.Actions.Contains(intent.Action)
                    : c.PackageName == PackageName && (d.Name == c.ClassName || d.Type.FullName == c.ClassName)).Select(d => d.Type).ToList();
            foreach (var r in matching)
                Main.Post(() => r.Receiver.OnReceive(r.Context, intent));
            foreach (Type type in declared)
                Main.Post(() => ((BroadcastReceiver)Activator.CreateInstance(type)).OnReceive(Application, intent));
        }
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }
}
