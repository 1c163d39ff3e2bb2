// Stand-in for Android's shared preferences: named key/value files kept under the data folder's
// shared_prefs/, written in Android's XML form on Commit/Apply and read back on the next run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;

namespace Android.Content
{
    public interface ISharedPreferences
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        string GetString(string key, string defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        float GetFloat(string key, float defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor Remove(string key);
        ISharedPreferencesEditor Clear();
        bool Commit();
        void Apply();
    }

    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        private static readonly Dictionary<string, SharedPreferences> opened = new Dictionary<string, SharedPreferences>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly string path;

        private SharedPreferences(string path)
        {
            this.path = path;
            if (!File.Exists(path))
                return;
            foreach (XElement e in XDocument.Load(path).Root.Elements())
            {
                string key = (string)e.Attribute("name");
                string v = (string)e.Attribute("value");
                switch (e.Name.LocalName)
                {
                    case "string": values[key] = e.Value; break;
                    case "int": values[key] = int.Parse(v, CultureInfo.InvariantCulture); break;
                    case "long": values[key] = long.Parse(v, CultureInfo.InvariantCulture); break;
                    case "float": values[key] = float.Parse(v, CultureInfo.InvariantCulture); break;
                    case "boolean": values[key] = v == "true"; break;
                }
            }
        }

        /// <summary>One instance per name, as on a phone.</summary>
        internal static SharedPreferences Get(string name)
        {
            string path = Path.Combine(ActivityThread.DataDir, "shared_prefs", name + ".xml");
            lock (opened)
            {
                if (!opened.TryGetValue(path, out var prefs))
                    opened[path] = prefs = new SharedPreferences(path);
                return prefs;
            }
        }

        internal static void Forget()
        {
            lock (opened)
                opened.Clear();
        }

        public IDictionary<string, object> All { get { lock (values) return new Dictionary<string, object>(values); } }

        public bool Contains(string key) { lock (values) return values.ContainsKey(key); }
        public string GetString(string key, string defValue) { return Read(key, defValue); }
        public int GetInt(string key, int defValue) { return Read(key, defValue); }
        public long GetLong(string key, long defValue) { return Read(key, defValue); }
        public float GetFloat(string key, float defValue) { return Read(key, defValue); }
        public bool GetBoolean(string key, bool defValue) { return Read(key, defValue); }
        public ISharedPreferencesEditor Edit() { return new Editor(this); }

        /// <summary>A value stored under another type throws, as on a phone.</summary>
        private T Read<T>(string key, T defValue)
        {
            lock (values)
                return values.TryGetValue(key, out var v) ? (T)v : defValue;
        }

        private void Save(Dictionary<string, object> changes, bool clear)
        {
            lock (values)
            {
                if (clear)
                    values.Clear();
                foreach (var kv in changes)
                {
                    if (kv.Value == null)
                        values.Remove(kv.Key);
                    else
                        values[kv.Key] = kv.Value;
                }
                var root = new XElement("map", values.Select(kv => Element(kv.Key, kv.Value)));
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                new XDocument(root).Save(path);
            }
        }

        private static XElement Element(string key, object value)
        {
            switch (value)
            {
                case string s: return new XElement("string", new XAttribute("name", key), s);
                case bool b: return new XElement("boolean", new XAttribute("name", key), new XAttribute("value", b ? "true" : "false"));
                default:
                    string kind = value is int ? "int" : value is long ? "long" : "float";
                    return new XElement(kind, new XAttribute("name", key), new XAttribute("value", Convert.ToString(value, CultureInfo.InvariantCulture)));
            }
        }

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferences owner;
            private readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            private bool clear;

            public Editor(SharedPreferences owner)
            {
                this.owner = owner;
            }

            public ISharedPreferencesEditor PutString(string key, string value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutInt(string key, int value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutLong(string key, long value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutFloat(string key, float value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor Remove(string key) { changes[key] = null; return this; }
            public ISharedPreferencesEditor Clear() { clear = true; return this; }

            public bool Commit()
            {
                owner.Save(changes, clear);
                return true;
            }

            public void Apply() { Commit(); }
        }
    }
}
