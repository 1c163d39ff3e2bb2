// Stand-in for the phone the app runs on. It does the host's part: starts the game server
// stand-in on loopback ports, installs the app (from its manifest) and the configurator companion
// app, starts the app's process (its [Application] class, then the launcher activity). Then it
// shows a person's view of the screen and passes on their taps and typing (Run), and what the
// phone receives from outside: a push, a link opened, another app's broadcast or call.
//
// One phone at a time per process: the Android runtime is process-wide. Each Start is a fresh app
// process: ActivityThread.Reset() and MvxAndroidSetup.Reset(), and every lazily made singleton of
// the app and its libraries (a static field of its own class, such as GlobalApp's current) is
// forgotten, so the next use makes a new one, as in a new process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using GameServers;
using MvvmCross.Droid.Platform;

namespace Device
{
    public sealed class Phone : IDisposable
    {
        /// <summary>A UI action that takes longer: the app isn't responding.</summary>
        private static readonly TimeSpan Bound = TimeSpan.FromSeconds(10);
        private static Phone current;
        private static readonly ManualResetEventSlim dead = new ManualResetEventSlim();
        private readonly List<string> events = new List<string>();
        private bool stopTold;
        private TextWriter log;
        private TextWriter oldOut;
        private TextWriter oldError;

        private Phone()
        {
        }

        public sealed class Options
        {
            /// <summary>Where shared preferences and files live (and the app's log, logcat.txt); null: a fresh temp folder.</summary>
            public string Data;

            /// <summary>"LAT,LONG,STATE", or null for no known location.</summary>
            public string Location;

            /// <summary>The game server's seed file; null: the stand-in's own seed.json.</summary>
            public string Seed;

            /// <summary>Other apps' packages installed on the phone (each opens as another app).</summary>
            public List<string> Install = new List<string>();

            /// <summary>Real seconds per game second of the game server's clocks (turns, start
            /// timers, robots); below 1 the game runs faster.</summary>
            public double TimeScale = 1;
        }

        public GameServer Server { get; private set; }
        public Manifest Manifest { get; private set; }
        public string DataDir { get; private set; }

        /// <summary>The app's process is alive.</summary>
        public bool Running { get; private set; }

        public static Phone Start(Options options)
        {
            current?.Dispose();
            var phone = new Phone();
            current = phone;
            try
            {
                phone.Boot(options ?? new Options());
            }
            catch
            {
                phone.Dispose();
                throw;
            }
            return phone;
        }

        private void Boot(Options options)
        {
            DataDir = Path.GetFullPath(options.Data ?? Path.Combine(Path.GetTempPath(), "device-" + Guid.NewGuid().ToString("N")));
            Directory.CreateDirectory(DataDir);
            // The app's console and log go to the phone's log, not to the screen.
            log = TextWriter.Synchronized(new StreamWriter(Path.Combine(DataDir, "logcat.txt"), true) { AutoFlush = true });
            oldOut = Console.Out;
            oldError = Console.Error;
            Console.SetOut(log);
            Console.SetError(log);

            ActivityThread.Reset();
            MvxAndroidSetup.Reset();
            Manifest = Manifest.Read(Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml"));
            Type launcher = FindType(Manifest.LauncherActivity) ?? throw new InvalidOperationException("No launcher activity " + Manifest.LauncherActivity);
            Type application = Manifest.ApplicationClass == null ? typeof(Application) : FindType(Manifest.ApplicationClass)
                ?? throw new InvalidOperationException("No application class " + Manifest.ApplicationClass);
            ForgetSingletons(launcher.Assembly);
            ActivityThread.PackageName = Manifest.Package;
            ActivityThread.VersionName = Manifest.VersionName;
            ActivityThread.VersionCode = Manifest.VersionCode;
            ActivityThread.DataDir = DataDir;
            ActivityThread.Location = ParseLocation(options.Location);
            Declare(launcher.Assembly);
            ActivityThread.Shown += OnShown;
            ActivityThread.Killed += OnKilled;

            Server = GameServer.Start(options.Seed, options.TimeScale);
            Server.SmsSent += OnSms;
            Server.MailSent += OnMail;
            InstallConfigurator(launcher.Assembly);
            foreach (string package in options.Install)
                PackageManager.Install(new PackageInfo { PackageName = package, VersionName = "1.0", VersionCode = 1 }, "other",
                    new Dictionary<string, Type> { [package + ".MainActivity"] = null });

            dead.Reset();
            Running = true;
            bool started = OnUi(() =>
            {
                var app = (Application)Activator.CreateInstance(application, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                app.OnCreate();
                var intent = new Intent(app, launcher).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).AddFlags(ActivityFlags.NewTask);
                app.StartActivity(intent);
            });
            if (!started && Running)
                throw new InvalidOperationException("The app did not start in " + Bound.TotalSeconds + " s");
            Settle();
        }

        /// <summary>The configurator, under the package and query activity names the app's IntermediateView asks for, signed like the app.</summary>
        private void InstallConfigurator(Assembly app)
        {
            Type asker = app.GetTypes().FirstOrDefault(t => t.Name == "IntermediateView");
            const BindingFlags Static = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            string package = asker?.GetField("CONFIGURATOR_PACKAGE_NAME", Static)?.GetValue(null) as string;
            string activity = asker?.GetField("CONFIGURATOR_QUERY_ACTIVITY", Static)?.GetValue(null) as string;
            if (package == null || activity == null)
                throw new InvalidOperationException("The app names no configurator: it cannot be pointed at this machine");
            ConfiguratorQueryActivity.HttpPort = Server.HttpPort;
            ConfiguratorQueryActivity.SfsPort = Server.SfsPort;
            PackageManager.Install(new PackageInfo { PackageName = package, VersionName = "1.0", VersionCode = 1 }, PackageManager.AppSignature,
                new Dictionary<string, Type> { [activity] = typeof(ConfiguratorQueryActivity) });
        }

        /// <summary>The phone learns the app's receivers, services and meta-data from its manifest.</summary>
        private void Declare(Assembly app)
        {
            foreach (Manifest.Component c in Manifest.Receivers)
                ActivityThread.DeclareReceiver(c.Name, app.GetType(c.Name, true), c.Actions);
            foreach (Manifest.Component c in Manifest.Services)
                ActivityThread.DeclareService(c.Name, app.GetType(c.Name, true), c.Actions);
            foreach (var m in Manifest.MetaData)
                ActivityThread.MetaData[m.Key] = m.Value;
        }

        private static Location ParseLocation(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            string[] parts = text.Split(new[] { ',' }, 3);
            if (parts.Length < 2)
                throw new ArgumentException("Location is LAT,LONG,STATE: " + text);
            return new Location(LocationManager.GpsProvider)
            {
                Latitude = double.Parse(parts[0], CultureInfo.InvariantCulture),
                Longitude = double.Parse(parts[1], CultureInfo.InvariantCulture),
                AdminArea = parts.Length > 2 ? parts[2].Trim() : null,
            };
        }

        /// <summary>A class by full name, from the loaded assemblies or those beside this program (first those named like its namespace).</summary>
        private static Type FindType(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name);
                if (t != null)
                    return t;
            }
            var files = new List<string>();
            for (int dot = name.LastIndexOf('.'); dot > 0; dot = name.LastIndexOf('.', dot - 1))
                files.Add(Path.Combine(AppContext.BaseDirectory, name.Substring(0, dot) + ".dll"));
            files.AddRange(Directory.GetFiles(AppContext.BaseDirectory, "*.dll"));
            foreach (string file in files.Where(File.Exists))
            {
                try
                {
                    Type t = Assembly.Load(AssemblyName.GetAssemblyName(file)).GetType(name);
                    if (t != null)
                        return t;
                }
                catch (Exception e) when (e is BadImageFormatException || e is IOException)
                {
                }
            }
            return null;
        }

        /// <summary>A new process: the app's and its libraries' lazily made singletons start over.</summary>
        private static void ForgetSingletons(Assembly app)
        {
            var seen = new HashSet<string>();
            var queue = new Queue<Assembly>(new[] { app });
            while (queue.Count > 0)
            {
                Assembly a = queue.Dequeue();
                string name = a.GetName().Name;
                if (!seen.Add(name) || a == typeof(Activity).Assembly || name.StartsWith("System", StringComparison.Ordinal)
                    || name.StartsWith("Microsoft", StringComparison.Ordinal) || name.StartsWith("Newtonsoft", StringComparison.Ordinal) || name == "netstandard")
                    continue;
                foreach (AssemblyName r in a.GetReferencedAssemblies())
                {
                    try
                    {
                        queue.Enqueue(Assembly.Load(r));
                    }
                    catch (IOException)
                    {
                    }
                }
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type t in types.Where(t => !t.ContainsGenericParameters))
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.FieldType == t && !f.IsLiteral && !f.IsInitOnly)
                            f.SetValue(null, null);
                    }
                }
            }
        }

        private void OnShown(string kind, string text) { Add(kind + ": " + text); }

        /// <summary>Told after what led to it (a crash is reported once the app's own handlers ran).</summary>
        private void OnKilled()
        {
            Running = false;
            dead.Set();
        }

        private void OnSms(string to, string text) { Add("sms: to " + to + ": " + text); }

        private void OnMail(string to, string text) { Add("mail: to " + to + ": " + text); }

        private void Add(string line)
        {
            lock (events)
                events.Add(line);
        }

        /// <summary>Runs one typed command; answers what a person sees (then what popped up since the last command).</summary>
        public string Run(string command)
        {
            var output = new StringBuilder();
            string line = (command ?? "").Trim();
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            try
            {
                switch (verb)
                {
                    case "":
                        break;
                    case "screen":
                        if (Running)
                            OnUiOrFail(() => Screen(output));
                        else
                            output.AppendLine("home screen (the app is not running)");
                        break;
                    case "tap":
                        if (rest == "notification")
                            TapNotification();
                        else
                            Act(rest, v => Tap(v), item => ((Activity)ActivityThread.Front).OnOptionsItemSelected(item));
                        break;
                    case "type":
                        {
                            string[] parts = rest.Split(new[] { ' ' }, 2);
                            string text = parts.Length > 1 ? parts[1] : "";
                            Act(parts[0], v =>
                            {
                                var field = v as TextView ?? throw new DeviceException(parts[0] + " is not a text field");
                                field.RequestFocus();
                                field.Text = text;
                            });
                            break;
                        }
                    case "check":
                        Act(rest, v => (v as CompoundButton ?? throw new DeviceException(rest + " is not a check box")).PerformClick());
                        break;
                    case "slide":
                        {
                            string[] parts = rest.Split(' ');
                            if (parts.Length != 2 || !int.TryParse(parts[1], out int n))
                                throw new DeviceException("usage: slide SEEKBARID N");
                            Act(parts[0], v => (v as SeekBar ?? throw new DeviceException(parts[0] + " is not a seek bar")).Progress = n);
                            break;
                        }
                    case "item":
                        {
                            string[] parts = rest.Split(' ');
                            if (parts.Length != 2 || !int.TryParse(parts[1], out int n))
                                throw new DeviceException("usage: item LISTID N");
                            Act(parts[0], v => Item(v as AdapterView ?? throw new DeviceException(parts[0] + " is not a list"), n));
                            break;
                        }
                    case "home":
                        if (!Running)
                            throw new DeviceException("the app is not running");
                        ActivityThread.Home();
                        Settle();
                        break;
                    case "push":
                        Push(rest);
                        break;
                    case "broadcast":
                        Broadcast(rest);
                        break;
                    case "call":
                        Call(rest);
                        break;
                    case "back":
                        if (!Running)
                            throw new DeviceException("the app is not running");
                        ActivityThread.Back();
                        Settle();
                        break;
                    case "open":
                        Open(rest);
                        break;
                    case "wait":
                        if (!int.TryParse(rest, out int ms) || ms < 0)
                            throw new DeviceException("usage: wait MS");
                        Thread.Sleep(ms);
                        Settle();
                        break;
                    case "quit":
                        Dispose();
                        break;
                    default:
                        throw new DeviceException("unknown command: " + verb + " (screen, tap ID, type ID TEXT, check ID, slide ID N, item LISTID N, back, open URL, wait MS, "
                            + "home, push JSON, broadcast ACTION [RECEIVER] [KEY=VALUE...], call ACTIVITY [KEY=VALUE...], quit)");
                }
            }
            catch (DeviceException e)
            {
                output.AppendLine("error: " + e.Message);
            }
            lock (events)
            {
                foreach (string e in events)
                    output.AppendLine(e);
                events.Clear();
            }
            if (!Running && Server != null && !stopTold)
            {
                stopTold = true;
                output.AppendLine("the app has stopped");
            }
            return output.ToString();
        }

        /// <summary>A link the user taps (in a message or a browser): the app's activity whose VIEW
        /// filter matches it opens with the link as its data.</summary>
        private void Open(string url)
        {
            if (!Running)
                throw new DeviceException("the app is not running");
            if (!System.Uri.TryCreate(url, UriKind.Absolute, out System.Uri link))
                throw new DeviceException("usage: open URL");
            string name = Manifest.LinkActivity(link) ?? throw new DeviceException("no app opens " + url);
            Type activity = FindType(name) ?? throw new DeviceException("no activity " + name);
            OnUiOrFail(() => Application.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url))
                .SetClass(Application.Context, activity).AddFlags(ActivityFlags.NewTask)));
            Settle();
        }

        /// <summary>The status bar's latest notification is tapped: what it opens starts, an auto-cancel one goes.</summary>
        private void TapNotification()
        {
            bool none = false;
            OnUiOrFail(() =>
            {
                var manager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);
                var last = manager.Active.LastOrDefault();
                none = last.Value == null;
                if (none)
                    return;
                if (last.Value.Flags.HasFlag(NotificationFlags.AutoCancel))
                    manager.Cancel(last.Key);
                last.Value.ContentIntent?.Send();
            });
            if (none)
                throw new DeviceException("no notification");
            Settle();
        }

        /// <summary>A push arrives (its payload's JSON), on the push service's thread.</summary>
        private void Push(string json)
        {
            if (!Running)
                throw new DeviceException("the app is not running");
            try
            {
                Pushwoosh.Notification.PushReceiver.Receive(json);
            }
            catch (System.Text.Json.JsonException e)
            {
                throw new DeviceException("usage: push JSON (an object of strings): " + e.Message);
            }
            Settle();
        }

        /// <summary>Another app's broadcast: to the app's receivers that take the action, or to the one named.</summary>
        private void Broadcast(string rest)
        {
            string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                throw new DeviceException("usage: broadcast ACTION [RECEIVER] [KEY=VALUE...]");
            var intent = Extras(new Intent(words[0]), words.Skip(1));
            string receiver = words.Skip(1).FirstOrDefault(w => !w.Contains('='));
            if (receiver != null)
                intent.SetClassName(Manifest.Package, Named(Manifest.Receivers, receiver).Name);
            OnUiOrFail(() => Application.Context.SendBroadcast(intent));
            Settle();
        }

        /// <summary>Another app starts the app's exported activity for a result; the result is shown when it comes.</summary>
        private void Call(string rest)
        {
            string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                throw new DeviceException("usage: call ACTIVITY [KEY=VALUE...]");
            Manifest.Component activity = Named(Manifest.Activities, words[0]);
            if (!activity.Exported)
                throw new DeviceException(words[0] + " is not exported");
            var intent = Extras(new Intent(Application.Context, FindType(activity.Name)), words.Skip(1));
            OnUiOrFail(() => ActivityThread.StartActivityForResult(intent, (code, data) =>
                Add("result: " + code + (data?.Extras == null ? "" : " " + string.Join(" ", data.Extras.KeySet().Select(k => k + "=" + data.Extras.Get(k)))))));
            Settle();
        }

        private static Intent Extras(Intent intent, IEnumerable<string> words)
        {
            foreach (string w in words.Where(w => w.Contains('=')))
            {
                string[] kv = w.Split('=', 2);
                intent.PutExtra(kv[0], kv[1]);
            }
            return intent;
        }

        /// <summary>The manifest's component by its full or short class name.</summary>
        private static Manifest.Component Named(List<Manifest.Component> components, string name)
        {
            return components.FirstOrDefault(c => c.Name == name || c.Name.EndsWith("." + name, StringComparison.Ordinal))
                ?? throw new DeviceException("the app has no " + name);
        }

        /// <summary>Finds the visible view (or options-menu item) by id name and acts on it on the UI thread, then lets the app settle.</summary>
        private void Act(string id, Action<View> onView, Action<IMenuItem> onMenuItem = null)
        {
            if (string.IsNullOrEmpty(id))
                throw new DeviceException("which view? (an id from the screen)");
            DeviceException failed = null;
            OnUiOrFail(() =>
            {
                View view = FindNamed(Top(), id);
                IMenuItem item = view == null && onMenuItem != null && ActivityThread.Dialogs.Count == 0 ? MenuItems().FirstOrDefault(i => MenuName(i) == id) : null;
                try
                {
                    if (view != null && !view.Enabled)
                        throw new DeviceException(id + " is disabled");
                    if (view != null)
                        onView(view);
                    else if (item != null)
                        onMenuItem(item);
                    else
                        throw new DeviceException("no " + id + " on the screen");
                }
                catch (DeviceException e)
                {
                    failed = e;
                }
            });
            if (failed != null)
                throw failed;
            Settle();
        }

        /// <summary>A finger down and up on the view: its touch listener takes it, else it is a click.</summary>
        private static void Tap(View view)
        {
            view.DispatchTouchEvent(new MotionEvent { Action = MotionEventActions.Down });
            view.DispatchTouchEvent(new MotionEvent { Action = MotionEventActions.Up });
        }

        /// <summary>A row of a list is tapped; a spinner's item is chosen.</summary>
        private static void Item(AdapterView list, int n)
        {
            if (n < 0 || n >= list.Count)
                throw new DeviceException("the list has no item " + n + " (it has " + list.Count + ")");
            if (list is Spinner spinner)
                spinner.SetSelection(n);
            else
                list.PerformItemClick(list.GetChildAt(n), n, list is ListView l ? l.Adapter.GetItemId(n) : n);
        }

        /// <summary>The window in front: the top dialog, else the front activity's.</summary>
        private static View Top()
        {
            Dialog dialog = ActivityThread.Dialogs.LastOrDefault();
            if (dialog != null)
                return dialog.Window.DecorView;
            if (ActivityThread.External != null)
                return null;
            return ActivityThread.Front?.Window.DecorView;
        }

        private static IEnumerable<IMenuItem> MenuItems()
        {
            Activity front = ActivityThread.Front;
            IMenu menu = front == null || ActivityThread.External != null ? null : ActivityThread.OptionsMenu(front);
            if (menu == null)
                yield break;
            for (int i = 0; i < menu.Size(); i++)
            {
                IMenuItem item = menu.GetItem(i);
                if (item.IsVisible)
                    yield return item;
            }
        }

        /// <summary>A menu item is named by its id, or by its title when it has none.</summary>
        private static string MenuName(IMenuItem item)
        {
            return (item.ItemId == 0 ? null : Name(item.ItemId)) ?? item.TitleFormatted?.ToString();
        }

        /// <summary>A view by id name; one without an id as ID/N: the Nth (from 0) of the views the
        /// screen lists under the view ID.</summary>
        private static View FindNamed(View top, string id)
        {
            int slash = id.LastIndexOf('/');
            if (slash <= 0 || !int.TryParse(id.Substring(slash + 1), out int n))
                return Find(top, id);
            var under = new List<View>();
            Listed(Find(top, id.Substring(0, slash)), under);
            return n >= 0 && n < under.Count ? under[n] : null;
        }

        private static void Listed(View view, List<View> into)
        {
            foreach (View child in view is ViewGroup group ? Shown(group) : Enumerable.Empty<View>())
            {
                if (child.Visibility != ViewStates.Visible)
                    continue;
                if (IsListed(child))
                    into.Add(child);
                Listed(child, into);
            }
        }

        /// <summary>The screen lists a view with an id or text, and every check box.</summary>
        private static bool IsListed(View view)
        {
            return view.Id != View.NoId || !string.IsNullOrEmpty((view as TextView)?.Text) || view is CompoundButton;
        }

        private static View Find(View view, string id)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return null;
            if (view.Id != View.NoId && (Name(view.Id) ?? "#" + view.Id) == id)
                return view;
            if (view is ViewGroup group)
            {
                foreach (View child in Shown(group))
                {
                    View found = Find(child, id);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        /// <summary>The children a person sees: a view pager shows only its current page.</summary>
        private static IEnumerable<View> Shown(ViewGroup group)
        {
            return group is ViewPager pager ? group.Children.Where(pager.IsCurrentPage) : group.Children;
        }

        private static string Name(int id)
        {
            try
            {
                return Application.Context.Resources.GetResourceEntryName(id);
            }
            catch (Android.Content.Res.Resources.NotFoundException)
            {
                return null;
            }
        }

        private static void Screen(StringBuilder output)
        {
            Dialog dialog = ActivityThread.Dialogs.LastOrDefault();
            Activity front = ActivityThread.Front;
            if (dialog != null)
                output.AppendLine("dialog" + (dialog.Context is Activity owner ? " over " + owner.GetType().Name : ""));
            else if (ActivityThread.External != null)
            {
                output.AppendLine("other app: " + ActivityThread.External);
                return;
            }
            else if (front == null)
            {
                output.AppendLine("home screen");
                return;
            }
            else
                output.AppendLine(front.GetType().Name);
            // The window's decor holds the content frame, which holds what the app set.
            foreach (ViewGroup frame in ((ViewGroup)Top()).Children.OfType<ViewGroup>())
            {
                foreach (View view in Shown(frame))
                    Dump(view, 1, output);
            }
            if (dialog == null)
            {
                List<IMenuItem> items = MenuItems().ToList();
                if (items.Count > 0)
                {
                    output.AppendLine("  menu");
                    foreach (IMenuItem item in items)
                        output.AppendLine("    " + (Name(item.ItemId) ?? "-") + " MenuItem \"" + item.TitleFormatted + "\"");
                }
            }
        }

        /// <summary>Each visible view with an id or text, in tree order, indented under the shown views that hold it.</summary>
        private static void Dump(View view, int depth, StringBuilder output)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return;
            // A view given a plain number for its id (no resource name) shows as #N.
            string name = view.Id == View.NoId ? null : Name(view.Id) ?? "#" + view.Id;
            string text = (view as TextView)?.Text;
            bool shown = IsListed(view);
            if (shown)
            {
                var line = new StringBuilder(new string(' ', depth * 2)).Append(name ?? "-").Append(' ').Append(view.GetType().Name);
                if (view is TextView t)
                {
                    bool secret = (t.InputType & Android.Text.InputTypes.TextVariationPassword) != 0;
                    line.Append(" \"").Append(secret ? new string('•', text.Length) : OneLine(text)).Append('"');
                    if (string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(t.Hint))
                        line.Append(" hint \"").Append(OneLine(t.Hint)).Append('"');
                    if (t is EditText e && !string.IsNullOrEmpty(e.Error))
                        line.Append(" error \"").Append(OneLine(e.Error)).Append('"');
                }
                if (view is CompoundButton c)
                    line.Append(c.Checked ? " [x]" : " [ ]");
                if (view is Android.Webkit.WebView web && web.Data != null)
                    line.Append(" page \"").Append(PageText(web.Data)).Append('"');
                if (view.Tag is Java.Lang.String tag)
                    line.Append(" tag \"").Append(OneLine(tag.ToString())).Append('"');
                if (!view.Enabled)
                    line.Append(" (disabled)");
                output.AppendLine(line.ToString());
            }
            if (view is ViewGroup group)
            {
                foreach (View child in Shown(group))
                    Dump(child, shown ? depth + 1 : depth, output);
            }
        }

        /// <summary>The words a loaded page shows: its markup, styles and scripts left out.</summary>
        private static string PageText(string html)
        {
            string text = Regex.Replace(html, @"<(style|script)[^>]*>.*?</\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            return Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", " ")), @"\s+", " ").Trim();
        }

        private static string OneLine(string text)
        {
            return text.Replace("\r", "").Replace("\n", "\\n");
        }

        private void OnUiOrFail(Action action)
        {
            if (!Running)
                throw new DeviceException("the app is not running");
            if (!OnUi(action) && Running)
                throw new DeviceException("the app is not responding");
        }

        /// <summary>Runs the action as a UI message and waits for it (false: the app is gone or stuck).</summary>
        private static bool OnUi(Action action)
        {
            using (var done = new ManualResetEventSlim())
            {
                if (!new Handler(Looper.MainLooper).Post(() =>
                {
                    try
                    {
                        action();
                    }
                    finally
                    {
                        done.Set();
                    }
                }))
                {
                    // Refused: the process is being killed, and the host is told of it just after.
                    dead.Wait(Bound);
                    return false;
                }
                // An action that ends the app's process never comes back.
                return WaitHandle.WaitAny(new[] { done.WaitHandle, dead.WaitHandle }, Bound) == 0;
            }
        }

        /// <summary>Lets the UI thread run what is due (not delayed messages), for up to two seconds.</summary>
        private void Settle()
        {
            DateTime end = DateTime.UtcNow.AddSeconds(2);
            while (Running && DateTime.UtcNow < end)
            {
                if (!OnUi(() => { }))
                    return;
                if (Looper.MainLooper.IsIdle)
                    return;
                Thread.Sleep(10);
            }
        }

        /// <summary>Turns the phone off: the app's process and the game server end.</summary>
        public void Dispose()
        {
            bool on = current == this;
            if (on)
                current = null;
            ActivityThread.Shown -= OnShown;
            ActivityThread.Killed -= OnKilled;
            if (on)
                ActivityThread.Reset();
            Running = false;
            if (Server != null)
            {
                Server.SmsSent -= OnSms;
                Server.MailSent -= OnMail;
                Server.Stop();
                Server = null;
            }
            if (log != null)
            {
                Console.SetOut(oldOut);
                Console.SetError(oldError);
                log.Dispose();
                log = null;
            }
        }
    }

    public class DeviceException : Exception
    {
        public DeviceException(string message) : base(message)
        {
        }
    }
}
