// Stand-in for Android's WebView: it keeps the page it is given (a URL or HTML data) and its
// JavaScript interfaces, and tells its client that the page started and finished loading. No
// page is fetched or run; a host may play a page's part through PageFinished and the interfaces.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Net.Http;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class JavascriptInterfaceAttribute : Attribute
    {
    }

    public enum CacheModes
    {
        Default = -1,
        NoCache = 2,
    }

    public enum MixedContentHandling
    {
        AlwaysAllow = 0,
        NeverAllow = 1,
    }

    public enum ClientError
    {
        Unknown = -1,
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool UseWideViewPort { get; set; }
        public CacheModes CacheMode { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool SaveFormData { get; set; }
        public bool AllowFileAccess { get; set; }
        public bool AllowFileAccessFromFileURLs { get; set; }
        public bool AllowUniversalAccessFromFileURLs { get; set; }
        public MixedContentHandling MixedContentMode { get; set; }

        public void SetSupportMultipleWindows(bool support) { }
        public void SetAppCacheEnabled(bool flag) { }
        public void SetAppCachePath(string appCachePath) { }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl) { }
        public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, SslError error) { }
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) { return false; }
    }

    public class WebChromeClient : Java.Lang.Object
    {
    }

    public class SslErrorHandler : Java.Lang.Object
    {
        public void Cancel() { }
        public void Proceed() { }
    }

    public class WebView : ViewGroup
    {
        private readonly Dictionary<string, Java.Lang.Object> interfaces = new Dictionary<string, Java.Lang.Object>();
        private WebViewClient client = new WebViewClient();

        public WebView(Context context) : base(context)
        {
        }

        public WebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>A page finished loading in some web view (for a host playing the page's part).</summary>
        public static event Action<WebView> PageFinished;

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }

        /// <summary>The HTML given to LoadData, or null for a URL.</summary>
        public string Data { get; private set; }

        public IReadOnlyDictionary<string, Java.Lang.Object> JavascriptInterfaces { get { return interfaces; } }

        public void SetWebViewClient(WebViewClient client) { this.client = client ?? new WebViewClient(); }
        public void SetWebChromeClient(WebChromeClient client) { }
        public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) { interfaces[interfaceName] = obj; }

        public void LoadUrl(string url) { Load(url, null); }

        public void LoadData(string data, string mimeType, string encoding) { Load("data:" + mimeType + "," , data); }

        public void StopLoading() { }

        private void Load(string url, string data)
        {
            Url = url;
            Data = data;
            var handler = new Handler(Looper.MainLooper);
            handler.Post(() =>
            {
                if (Url != url)
                    return;
                client.OnPageStarted(this, url, null);
                client.OnPageFinished(this, url);
                PageFinished?.Invoke(this);
            });
        }
    }

    public class CookieManager : Java.Lang.Object
    {
        public static CookieManager Instance { get; } = new CookieManager();

        public void SetAcceptCookie(bool accept) { }
        public void SetAcceptThirdPartyCookies(WebView webview, bool accept) { }
        public void RemoveSessionCookie() { }
        public void RemoveSessionCookies(Java.Lang.Object callback) { }
    }
}
