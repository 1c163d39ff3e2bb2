// Stand-in for Android's Resources, AssetManager and Configuration. Ids come from the app's
// generated Resource class (read by reflection); strings and dimensions from the app's
// Resources/values/*.xml; layouts, raw files and assets from the app's output folder. Missing art
// is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();
        private Dictionary<string, string> values;

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
        public Configuration Configuration { get; } = new Configuration();

        public string GetString(int id)
        {
            string name = ResourceTable.Name("String", id) ?? throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
            return GetValue("string", name) ?? throw new NotFoundException("String resource " + name);
        }

        public string GetString(int id, params Java.Lang.Object[] formatArgs)
        {
            return string.Format(CultureInfo.InvariantCulture, JavaFormat(GetString(id)), formatArgs.Select(a => (object)a?.ToString()).ToArray());
        }

        /// <summary>A dimension from values/dimens.xml in pixels; one the app doesn't hold is 0.</summary>
        public float GetDimension(int id)
        {
            string name = ResourceTable.Name("Dimension", id);
            string v = name == null ? null : GetValue("dimen", name);
            return v == null ? 0 : ToPixels(v);
        }

        public int GetDimensionPixelSize(int id) { return (int)(GetDimension(id) + 0.5f); }

        public Drawable GetDrawable(int id) { return Drawable.FromResource(id); }

        /// <summary>0 when the app's Resource class has no such name, as on a phone.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            return ResourceTable.Value(defType, name);
        }

        /// <summary>The name of an id, drawable or layout, for a screen dump.</summary>
        public string GetResourceEntryName(int resid)
        {
            return ResourceTable.NameOfAny(resid) ?? throw new NotFoundException("Unable to find resource ID #0x" + resid.ToString("x"));
        }

        public Stream OpenRawResource(int id)
        {
            string name = ResourceTable.Name("Raw", id);
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "raw");
            string file = name == null || !Directory.Exists(dir) ? null
                : Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
            return file == null ? new MemoryStream() : File.OpenRead(file);
        }

        internal float ToPixels(string dimension)
        {
            string number = new string(dimension.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            float v = float.Parse(number, CultureInfo.InvariantCulture);
            string unit = dimension.Substring(number.Length);
            return unit == "px" ? v : unit == "sp" ? v * DisplayMetrics.ScaledDensity : v * DisplayMetrics.Density;
        }

        /// <summary>A value from Resources/values/*.xml, by kind (string, dimen, color...) and name.</summary>
        internal string GetValue(string kind, string name)
        {
            if (values == null)
                values = LoadValues();
            return values.TryGetValue(kind + "/" + name, out var v) ? v : null;
        }

        private static Dictionary<string, string> LoadValues()
        {
            var result = new Dictionary<string, string>();
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "values");
            if (!Directory.Exists(dir))
                return result;
            foreach (string file in Directory.GetFiles(dir, "*.xml"))
            {
                foreach (XElement e in XDocument.Load(file).Root.Elements())
                {
                    string name = (string)e.Attribute("name");
                    if (name != null)
                        result[e.Name.LocalName + "/" + name] = e.Name.LocalName == "string" ? Unescape(e.Value) : e.Value.Trim();
                }
            }
            return result;
        }

        internal static string Unescape(string s)
        {
            s = s.Trim();
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"')
                s = s.Substring(1, s.Length - 2);
            return s.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\t", "\t");
        }

        private static string JavaFormat(string format)
        {
            int n = 0;
            return System.Text.RegularExpressions.Regex.Replace(format, @"%(?:(\d+)\$)?[sd]", m => "{" + (m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : n++) + "}");
        }

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }

    /// <summary>The app's generated Resource class, read once by reflection, plus ids made up for layout names it lacks.</summary>
    internal static class ResourceTable
    {
        private static Dictionary<string, Dictionary<string, int>> byName;
        private static Dictionary<int, string> names;
        private static int nextId = 0x7F3F0000;

        private static void Load()
        {
            if (byName != null)
                return;
            byName = new Dictionary<string, Dictionary<string, int>>(StringComparer.OrdinalIgnoreCase);
            names = new Dictionary<int, string> { [Android.Views.Window.ContentId] = "content" };
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type resource in types.Where(t => t.Name == "Resource" && t.GetNestedType("Layout") != null))
                {
                    foreach (Type kind in resource.GetNestedTypes())
                    {
                        if (!byName.TryGetValue(kind.Name, out var map))
                            byName[kind.Name] = map = new Dictionary<string, int>();
                        foreach (FieldInfo f in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                        {
                            int v = (int)f.GetValue(null);
                            map[f.Name] = v;
                            names.TryAdd(v, f.Name);
                        }
                    }
                }
            }
        }

        internal static string Name(string kind, int value)
        {
            lock (typeof(ResourceTable))
            {
                Load();
                return byName.TryGetValue(kind, out var map) ? map.FirstOrDefault(kv => kv.Value == value).Key : null;
            }
        }

        internal static string NameOfAny(int value)
        {
            lock (typeof(ResourceTable))
            {
                Load();
                return names.TryGetValue(value, out var name) ? name : null;
            }
        }

        /// <summary>The value of a name; kind is the class (Id, Layout) or the XML type (id, drawable).</summary>
        internal static int Value(string kind, string name)
        {
            kind = kind == "dimen" ? "Dimension" : kind == "anim" ? "Animation" : kind;
            lock (typeof(ResourceTable))
            {
                Load();
                return byName.TryGetValue(kind, out var map) && map.TryGetValue(name, out int v) ? v : 0;
            }
        }

        /// <summary>The id of "@+id/name": the app's Resource.Id value, or one made up once.</summary>
        internal static int Id(string name)
        {
            lock (typeof(ResourceTable))
            {
                Load();
                if (!byName.TryGetValue("Id", out var map))
                    byName["Id"] = map = new Dictionary<string, int>();
                if (!map.TryGetValue(name, out int v))
                {
                    map[name] = v = nextId++;
                    names[v] = name;
                }
                return v;
            }
        }
    }

    public sealed class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        /// <summary>The file under the app's Assets/ folder, or an empty stream for missing art.</summary>
        public Stream Open(string fileName)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Assets", fileName);
            return File.Exists(path) ? File.OpenRead(path) : new MemoryStream();
        }
    }

    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2,
    }

    public enum HardKeyboardHidden
    {
        Undefined = 0,
        No = 1,
        Yes = 2,
    }

    public class Configuration : Java.Lang.Object
    {
        public Orientation Orientation { get; set; } = Orientation.Portrait;
        public HardKeyboardHidden HardKeyboardHidden { get; set; } = HardKeyboardHidden.Yes;
    }
}

namespace Android.Util
{
    /// <summary>The stand-in phone's screen: 1080 x 1920 pixels at density 3.</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 3f;
        public float ScaledDensity { get; set; } = 3f;
        public int DensityDpi { get; set; } = 480;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
    }
}
