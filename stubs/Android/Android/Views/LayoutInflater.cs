// Stand-in for Android's LayoutInflater: builds a view tree from the app's
// Resources/layout/<name>.xml. Element names are Android widget names or full .NET type names;
// each view reads its own attributes (id, text, visibility...) from the attribute set, as on a
// phone. <include layout="@layout/x"/> and <merge> work as on a phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        /// <summary>Asked first for each element; a null answer leaves the view to the inflater.</summary>
        public IFactory Factory { get; set; }

        public static LayoutInflater From(Context context) { return new LayoutInflater(context); }

        public LayoutInflater CloneInContext(Context newContext) { return new LayoutInflater(newContext) { Factory = Factory }; }

        public View Inflate(int resource, ViewGroup root) { return Inflate(resource, root, root != null); }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            XElement top = Load(resource);
            if (top.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                AddChildren(top, root);
                return root;
            }
            View view = CreateTree(top, root);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        /// <summary>Creates one view by type name with its attributes, as the inflater does for an element.</summary>
        public View CreateView(string name, string prefix, IAttributeSet attrs)
        {
            Type type = FindType((prefix ?? "") + name) ?? throw new InflateException("Binary XML file: Error inflating class " + name);
            ConstructorInfo withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            if (withAttrs != null)
                return (View)withAttrs.Invoke(new object[] { Context, attrs });
            View view = (View)Activator.CreateInstance(type, Context);
            view.ReadAttributes(attrs);
            return view;
        }

        private static XElement Load(int resource)
        {
            string name = ResourceTable.Name("Layout", resource) ?? throw new Resources.NotFoundException("Resource ID #0x" + resource.ToString("x"));
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "layout");
            string file = Path.Combine(dir, name + ".xml");
            if (!File.Exists(file) && Directory.Exists(dir))
                file = Directory.GetFiles(dir, "*.xml").FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
            if (file == null || !File.Exists(file))
                throw new Resources.NotFoundException("Layout resource " + name + " (Resources/layout/" + name + ".xml) not found");
            return XDocument.Load(file).Root;
        }

        private View CreateTree(XElement element, ViewGroup parent)
        {
            var attrs = new XmlAttributeSet(element);
            View view = Factory?.OnCreateView(element.Name.LocalName, Context, attrs) ?? CreateView(element.Name.LocalName, null, attrs);
            view.LayoutParameters = LayoutParamsFor(parent, attrs);
            if (view is ViewGroup group)
                AddChildren(element, group);
            return view;
        }

        private void AddChildren(XElement element, ViewGroup group)
        {
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                if (name == "include")
                {
                    string layout = (string)child.Attribute("layout");
                    View included = Inflate(ResourceTable.Value("Layout", layout.Substring(layout.IndexOf('/') + 1)), group, false);
                    var attrs = new XmlAttributeSet(child);
                    string id = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "id");
                    if (id != null)
                        included.Id = XmlAttributeSet.ResolveId(id);
                    group.AddView(included);
                }
                else if (name == "requestFocus")
                    group.RequestFocus();
                else
                    group.AddView(CreateTree(child, group));
            }
        }

        private ViewGroup.LayoutParams LayoutParamsFor(ViewGroup parent, XmlAttributeSet attrs)
        {
            int width = Size(attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "layout_width"));
            int height = Size(attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "layout_height"));
            var p = new ViewGroup.MarginLayoutParams(width, height);
            return parent == null ? p : parent.Adapt(p);
        }

        private int Size(string value)
        {
            switch (value)
            {
                case null:
                case "wrap_content": return ViewGroup.LayoutParams.WrapContent;
                case "match_parent":
                case "fill_parent": return ViewGroup.LayoutParams.MatchParent;
                default: return (int)Context.Resources.ToPixels(value);
            }
        }

        /// <summary>Android widget names are looked up in the platform's view namespaces, others by full name.</summary>
        private static Type FindType(string name)
        {
            lock (types)
            {
                if (types.TryGetValue(name, out var cached))
                    return cached;
                Type type = null;
                if (name.IndexOf('.') < 0)
                {
                    Assembly platform = typeof(View).Assembly;
                    type = new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select(ns => platform.GetType(ns + name)).FirstOrDefault(t => t != null);
                }
                else
                {
                    type = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
                }
                if (type != null && !typeof(View).IsAssignableFrom(type))
                    type = null;
                types[name] = type;
                return type;
            }
        }

        public interface IFactory
        {
            View OnCreateView(string name, Context context, IAttributeSet attrs);
        }
    }

    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message)
        {
        }
    }

    /// <summary>A layout element's attributes. A null namespace matches an attribute in any namespace.</summary>
    internal sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        internal const string AndroidNs = "http://schemas.android.com/apk/res/android";
        private readonly XAttribute[] attributes;

        public XmlAttributeSet(XElement element)
        {
            attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray();
        }

        public int AttributeCount { get { return attributes.Length; } }
        public string GetAttributeName(int index) { return attributes[index].Name.LocalName; }
        public string GetAttributeValue(int index) { return attributes[index].Value; }

        public string GetAttributeValue(string namespaceURI, string name)
        {
            return attributes.FirstOrDefault(a => a.Name.LocalName == name && (namespaceURI == null || a.Name.NamespaceName == namespaceURI))?.Value;
        }

        /// <summary>"@+id/x" or "@id/x" to the app's Resource.Id value.</summary>
        internal static int ResolveId(string value)
        {
            return ResourceTable.Id(value.Substring(value.IndexOf('/') + 1));
        }

        /// <summary>A literal, or "@string/x" read from the app's strings.</summary>
        internal static string ResolveText(Context context, string value)
        {
            if (value != null && value.StartsWith("@string/", StringComparison.Ordinal))
                return context.Resources.GetValue("string", value.Substring(8)) ?? value;
            return value == null ? null : Resources.Unescape(value);
        }
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
        string GetAttributeValue(string namespaceURI, string name);
    }
}
