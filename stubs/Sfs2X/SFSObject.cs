// Stand-in for the SmartFox client API (Sfs2X): the typed data containers SFSObject and SFSArray.
// Each value keeps its SmartFox type; ToJson/FromTypedJson carry the types over the wire as
// {"t": type, "v": value}, so the stand-in server and the client read back what was put.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Sfs2X.Entities.Data
{
    public interface ISFSObject
    {
        bool ContainsKey(string key);
        bool IsNull(string key);
        int Size();
        string ToJson();
        bool GetBool(string key);
        int GetInt(string key);
        long GetLong(string key);
        float GetFloat(string key);
        double GetDouble(string key);
        string GetUtfString(string key);
        string[] GetUtfStringArray(string key);
        int[] GetIntArray(string key);
        ISFSObject GetSFSObject(string key);
        ISFSArray GetSFSArray(string key);
        object GetClass(string key);
        void PutBool(string key, bool value);
        void PutInt(string key, int value);
        void PutLong(string key, long value);
        void PutFloat(string key, float value);
        void PutDouble(string key, double value);
        void PutUtfString(string key, string value);
        void PutUtfStringArray(string key, string[] value);
        void PutIntArray(string key, int[] value);
        void PutSFSObject(string key, ISFSObject value);
        void PutSFSArray(string key, ISFSArray value);
        void PutClass(string key, object value);
        void PutNull(string key);
        ICollection<string> GetKeys();
    }

    public interface ISFSArray : IEnumerable
    {
        int Size();
        object GetElementAt(int index);
        void Add(object value);
    }

    /// <summary>Wire codec shared by SFSObject and SFSArray: "t" names the type, "v" holds the value.</summary>
    internal static class SFSCodec
    {
        public static JToken Encode(object value)
        {
            switch (value)
            {
                case null: return new JObject { ["t"] = "null" };
                case bool b: return new JObject { ["t"] = "bool", ["v"] = b };
                case int i: return new JObject { ["t"] = "int", ["v"] = i };
                case long l: return new JObject { ["t"] = "long", ["v"] = l };
                case float f: return new JObject { ["t"] = "float", ["v"] = f };
                case double d: return new JObject { ["t"] = "double", ["v"] = d };
                case string s: return new JObject { ["t"] = "utf", ["v"] = s };
                case string[] sa: return new JObject { ["t"] = "utfArray", ["v"] = new JArray(sa) };
                case int[] ia: return new JObject { ["t"] = "intArray", ["v"] = new JArray(ia) };
                case SFSObject o: return new JObject { ["t"] = "object", ["v"] = o.ToJObject() };
                case SFSArray a: return new JObject { ["t"] = "array", ["v"] = a.ToJArray() };
                default: throw new ArgumentException("not a SmartFox value: " + value.GetType());
            }
        }

        public static object Decode(JToken token)
        {
            JToken v = token["v"];
            switch ((string)token["t"])
            {
                case "null": return null;
                case "bool": return (bool)v;
                case "int": return (int)v;
                case "long": return (long)v;
                case "float": return (float)v;
                case "double": return (double)v;
                case "utf": return (string)v;
                case "utfArray": return v.Select(x => (string)x).ToArray();
                case "intArray": return v.Select(x => (int)x).ToArray();
                case "object": return SFSObject.FromJObject((JObject)v);
                case "array": return SFSArray.FromJArray((JArray)v);
                default: throw new FormatException("unknown SmartFox type " + token["t"]);
            }
        }
    }

    public class SFSObject : ISFSObject
    {
        private readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public static SFSObject NewInstance() { return new SFSObject(); }

        public static SFSObject NewFromJsonData(string json) { return FromJObject(JObject.Parse(json)); }

        public static SFSObject FromJObject(JObject json)
        {
            var obj = new SFSObject();
            foreach (var p in json.Properties())
                obj.data[p.Name] = SFSCodec.Decode(p.Value);
            return obj;
        }

        public JObject ToJObject()
        {
            var json = new JObject();
            foreach (var kv in data)
                json[kv.Key] = SFSCodec.Encode(kv.Value);
            return json;
        }

        public string ToJson() { return ToJObject().ToString(Newtonsoft.Json.Formatting.None); }

        public bool ContainsKey(string key) { return data.ContainsKey(key); }
        public bool IsNull(string key) { return !data.TryGetValue(key, out var v) || v == null; }
        public int Size() { return data.Count; }
        public ICollection<string> GetKeys() { return data.Keys; }
        public object Get(string key) { return data.TryGetValue(key, out var v) ? v : null; }

        private T Value<T>(string key)
        {
            object v = Get(key);
            if (v == null) return default(T);
            return (T)Convert.ChangeType(v, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }

        public bool GetBool(string key) { return Value<bool>(key); }
        public int GetInt(string key) { return Value<int>(key); }
        public long GetLong(string key) { return Value<long>(key); }
        public float GetFloat(string key) { return Value<float>(key); }
        public double GetDouble(string key) { return Value<double>(key); }
        public string GetUtfString(string key) { return (string)Get(key); }
        public string[] GetUtfStringArray(string key) { return (string[])Get(key); }
        public int[] GetIntArray(string key) { return (int[])Get(key); }
        public ISFSObject GetSFSObject(string key) { return (ISFSObject)Get(key); }
        public ISFSArray GetSFSArray(string key) { return (ISFSArray)Get(key); }
        public object GetClass(string key)
        {
            return Get(key) is SFSObject o ? Sfs2X.Protocol.Serialization.DefaultSFSDataSerializer.Instance.Sfs2Cs(o) : null;
        }

        public void PutBool(string key, bool value) { data[key] = value; }
        public void PutInt(string key, int value) { data[key] = value; }
        public void PutLong(string key, long value) { data[key] = value; }
        public void PutFloat(string key, float value) { data[key] = value; }
        public void PutDouble(string key, double value) { data[key] = value; }
        public void PutUtfString(string key, string value) { data[key] = value; }
        public void PutUtfStringArray(string key, string[] value) { data[key] = value; }
        public void PutIntArray(string key, int[] value) { data[key] = value; }
        public void PutSFSObject(string key, ISFSObject value) { data[key] = value; }
        public void PutSFSArray(string key, ISFSArray value) { data[key] = value; }
        public void PutNull(string key) { data[key] = null; }
        public void PutClass(string key, object value)
        {
            data[key] = value == null ? null : Sfs2X.Protocol.Serialization.DefaultSFSDataSerializer.Instance.Cs2Sfs(value);
        }
    }

    public class SFSArray : ISFSArray
    {
        private readonly List<object> items = new List<object>();

        public static SFSArray NewInstance() { return new SFSArray(); }

        internal static SFSArray FromJArray(JArray json)
        {
            var array = new SFSArray();
            foreach (var item in json)
                array.items.Add(SFSCodec.Decode(item));
            return array;
        }

        internal JArray ToJArray() { return new JArray(items.Select(SFSCodec.Encode)); }

        public int Size() { return items.Count; }
        public object GetElementAt(int index) { return items[index]; }
        public void Add(object value) { items.Add(value); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }
}
