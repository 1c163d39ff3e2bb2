// Stand-in for Android's Intent, ComponentName, IntentFilter and BroadcastReceiver.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
        ExcludeFromRecents = 0x00800000,
        BroughtToFront = 0x00400000,
        ReorderToFront = 0x00020000,
        NoAnimation = 0x00010000,
        ClearTask = 0x00008000,
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string packageName, string className)
        {
            PackageName = packageName;
            ClassName = className;
        }

        public ComponentName(Context context, Type type) : this(context.PackageName, type.FullName)
        {
            Type = type;
        }

        public string PackageName { get; }
        public string ClassName { get; }

        /// <summary>The activity class when it lives in this app.</summary>
        internal Type Type { get; }

        public override string ToString() { return PackageName + "/" + ClassName; }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionSend = "android.intent.action.SEND";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryHome = "android.intent.category.HOME";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        private readonly List<string> categories = new List<string>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext ?? Application.Context, type);
        }

        public Intent(Intent other)
        {
            Action = other.Action;
            Data = other.Data;
            Component = other.Component;
            Flags = other.Flags;
            categories.AddRange(other.categories);
            if (other.Extras != null)
                Extras = new Bundle(other.Extras);
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public ComponentName Component { get; set; }
        public ActivityFlags Flags { get; set; }
        public string Package { get; set; }
        public string Type { get; set; }
        public ICollection<string> Categories { get { return categories; } }

        /// <summary>Null until an extra is put, as on a phone.</summary>
        public Bundle Extras { get; private set; }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetPackage(string packageName) { Package = packageName; return this; }
        public Intent SetComponent(ComponentName component) { Component = component; return this; }
        public Intent SetClass(Context packageContext, Type type) { Component = new ComponentName(packageContext, type); return this; }
        public Intent SetClassName(string packageName, string className) { Component = new ComponentName(packageName, className); return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public void RemoveExtra(string name) { Extras?.Remove(name); }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent AddCategory(string category) { categories.Add(category); return this; }

        public bool HasExtra(string name) { return Extras != null && Extras.ContainsKey(name); }
        public Intent PutExtras(Bundle extras) { Put(null, null); Extras.PutAll(extras); return this; }
        public Intent PutExtra(string name, string value) { return Put(name, value); }
        public Intent PutExtra(string name, int value) { return Put(name, value); }
        public Intent PutExtra(string name, long value) { return Put(name, value); }
        public Intent PutExtra(string name, double value) { return Put(name, value); }
        public Intent PutExtra(string name, float value) { return Put(name, value); }
        public Intent PutExtra(string name, bool value) { return Put(name, value); }
        public Intent PutExtra(string name, Bundle value) { return Put(name, value); }
        public string GetStringExtra(string name) { return Extras?.GetString(name); }
        public int GetIntExtra(string name, int defaultValue) { return Extras == null ? defaultValue : Extras.GetInt(name, defaultValue); }
        public long GetLongExtra(string name, long defaultValue) { return Extras == null ? defaultValue : Extras.GetLong(name, defaultValue); }
        public bool GetBooleanExtra(string name, bool defaultValue) { return Extras == null ? defaultValue : Extras.GetBoolean(name, defaultValue); }
        public Bundle GetBundleExtra(string name) { return Extras?.GetBundle(name); }

        private Intent Put(string name, object value)
        {
            if (Extras == null)
                Extras = new Bundle();
            if (name == null)
                return this;
            switch (value)
            {
                case string s: Extras.PutString(name, s); break;
                case int i: Extras.PutInt(name, i); break;
                case long l: Extras.PutLong(name, l); break;
                case double d: Extras.PutDouble(name, d); break;
                case float f: Extras.PutFloat(name, f); break;
                case bool b: Extras.PutBoolean(name, b); break;
                case Bundle bundle: Extras.PutBundle(name, bundle); break;
            }
            return this;
        }

        public ComponentName ResolveActivity(Android.Content.PM.PackageManager pm)
        {
            return pm.QueryIntentActivities(this, 0).Count > 0 ? Component : null;
        }

        public static Intent CreateChooser(Intent target, string title) { return target; }

        /// <summary>What a person would see launched: the action, data, target and what it is handed.</summary>
        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null)
                parts.Add(Action.Substring(Action.LastIndexOf('.') + 1));
            parts.AddRange(categories.Select(c => c.Substring(c.LastIndexOf('.') + 1)));
            if (Data != null)
                parts.Add(Data.ToString());
            if (Component != null)
                parts.Add(Component.ToString());
            if (Extras != null)
                parts.AddRange(Extras.KeySet().Select(k => k + "=" + Extras.Get(k)));
            return string.Join(" ", parts);
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> actions = new List<string>();

        public IntentFilter()
        {
        }

        public IntentFilter(string action)
        {
            actions.Add(action);
        }

        public void AddAction(string action) { actions.Add(action); }
        public bool HasAction(string action) { return actions.Contains(action); }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public interface IDialogInterface
    {
        void Cancel();
        void Dismiss();
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public enum FileCreationMode
    {
        Private = 0,
    }
}
