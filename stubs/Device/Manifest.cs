// Stand-in for the phone's package installer reading the app's AndroidManifest.xml: the package
// name, version, application class and launcher activity it installs the app with, and the
// activities that open links (a VIEW intent filter with a scheme, host and path prefix), and the
// components other apps and the phone hand things to: activities (exported or not), receivers and
// services (the actions their filters take) and the application's meta-data.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Device
{
    public sealed class Manifest
    {
        private static readonly XNamespace Android = "http://schemas.android.com/apk/res/android";

        public string Package { get; private set; }
        public string VersionName { get; private set; }
        public int VersionCode { get; private set; }

        /// <summary>The application class, or null for a plain Application.</summary>
        public string ApplicationClass { get; private set; }

        /// <summary>The activity with the MAIN action and the LAUNCHER category.</summary>
        public string LauncherActivity { get; private set; }

        /// <summary>The activities that open a link: (activity, scheme, host, path prefix).</summary>
        public List<(string Activity, string Scheme, string Host, string PathPrefix)> Links { get; private set; }

        /// <summary>The activity whose VIEW filter matches the link, or null.</summary>
        public string LinkActivity(System.Uri link)
        {
            return Links.FirstOrDefault(l => l.Scheme == link.Scheme && l.Host == link.Host && link.AbsolutePath.StartsWith(l.PathPrefix ?? "")).Activity;
        }

        public List<Component> Activities { get; private set; }
        public List<Component> Receivers { get; private set; }
        public List<Component> Services { get; private set; }
        public Dictionary<string, string> MetaData { get; private set; }

        public sealed class Component
        {
            public string Name;
            public bool Exported;
            public List<string> Actions;
        }

        public static Manifest Read(string path)
        {
            XElement root = XDocument.Load(path).Root;
            XElement application = root.Element("application");
            XElement launcher = application.Elements("activity").FirstOrDefault(a => a.Elements("intent-filter").Any(f =>
                f.Elements("action").Any(e => (string)e.Attribute(Android + "name") == "android.intent.action.MAIN")
                && f.Elements("category").Any(e => (string)e.Attribute(Android + "name") == "android.intent.category.LAUNCHER")));
            return new Manifest
            {
                Package = (string)root.Attribute("package"),
                VersionName = (string)root.Attribute(Android + "versionName"),
                VersionCode = (int?)root.Attribute(Android + "versionCode") ?? 0,
                ApplicationClass = (string)application.Attribute(Android + "name"),
                LauncherActivity = (string)launcher?.Attribute(Android + "name"),
                Links = application.Elements("activity").SelectMany(a => a.Elements("intent-filter")
                    .Where(f => f.Elements("action").Any(e => (string)e.Attribute(Android + "name") == "android.intent.action.VIEW"))
                    .SelectMany(f => f.Elements("data")).Select(d => ((string)a.Attribute(Android + "name"), (string)d.Attribute(Android + "scheme"),
                        (string)d.Attribute(Android + "host"), (string)d.Attribute(Android + "pathPrefix")))).ToList(),
                Activities = Components(application, "activity"),
                Receivers = Components(application, "receiver"),
                Services = Components(application, "service"),
                MetaData = application.Elements("meta-data").ToDictionary(e => (string)e.Attribute(Android + "name"), e => (string)e.Attribute(Android + "value")),
            };
        }

        /// <summary>A component is exported when it says so, else when it has an intent filter.</summary>
        private static List<Component> Components(XElement application, string kind)
        {
            return application.Elements(kind).Select(e => new Component
            {
                Name = (string)e.Attribute(Android + "name"),
                Exported = (bool?)e.Attribute(Android + "exported") ?? e.Elements("intent-filter").Any(),
                Actions = e.Elements("intent-filter").Elements("action").Select(a => (string)a.Attribute(Android + "name")).ToList(),
            }).ToList();
        }
    }
}
