/*
 * Nested shapes for a promotions response. Promotions carries a status flag, an error string and a
 * Data object whose list holds each Promotion. Each promotion's Fields group CSS text, content
 * text and per-device URLs for Android phone, Android tablet and iPhone.
 */
using System.Collections.Generic;

namespace MonoRummy
{
    public class AppCss
    {
        public string text { get; set; }
    }

    public class AppContent
    {
        public string text { get; set; }
    }

    public class AndroidMobile
    {
        public string url { get; set; }
    }

    public class AndroidTab
    {
        public string url { get; set; }
    }

    public class Iphone
    {
        public string url { get; set; }
    }

    /// <summary>
    /// Each device target has its own one-property wrapper class, so an iPhone URL is read as
    /// fields.iphone.url.
    /// </summary>
    public class Fields
    {
        public AppCss app_css { get; set; }
        public AppContent app_content { get; set; }
        public AndroidMobile android_mobile { get; set; }
        public AndroidTab android_tab { get; set; }
        public Iphone iphone { get; set; }
    }

    public class Promotion
    {
        public string id { get; set; }
        public string name { get; set; }
        public string url { get; set; }
        public Fields fields { get; set; }
    }

    public class Data
    {
        public List<Promotion> promotions { get; set; }
    }

    public class Promotions
    {
        public bool status { get; set; }
        public string error { get; set; }
        public Data data { get; set; }
    }
}
