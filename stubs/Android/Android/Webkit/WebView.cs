// Stand-in for Android's WebView: it keeps the page it is given (a URL or HTML data) and its
// JavaScript interfaces, and tells its client that the page started and finished loading. A URL
// is not fetched. With JavaScript on, a page's script does only what the payment pages need: a
// form the script submits is posted (HTTP, to this machine only) and the page answered is loaded;
// a call NAME.METHOD('text') on a JavaScript interface runs its [JavascriptInterface]/[Export]
// method on a background thread, as Android's JavaScript bridge does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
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

        /// <summary>The HTML given to LoadData or LoadDataWithBaseURL, or null for a URL.</summary>
        public string Data { get; private set; }

        public IReadOnlyDictionary<string, Java.Lang.Object> JavascriptInterfaces { get { return interfaces; } }

        public void SetWebViewClient(WebViewClient client) { this.client = client ?? new WebViewClient(); }
        public void SetWebChromeClient(WebChromeClient client) { }
        public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) { interfaces[interfaceName] = obj; }

        public void LoadUrl(string url) { Load(url, null); }

        public void LoadData(string data, string mimeType, string encoding) { Load("data:" + mimeType + "," , data); }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) { Load(baseUrl ?? "about:blank", data); }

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
                if (Settings.JavaScriptEnabled && data != null)
                    RunScripts(url, data);
            });
        }

        /// <summary>Submits the forms the page's scripts submit and makes their calls on the interfaces.</summary>
        private void RunScripts(string url, string html)
        {
            foreach (Match script in Regex.Matches(html, @"<script[^>]*>(.*?)</script>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                string code = script.Groups[1].Value;
                foreach (Match call in Regex.Matches(code, @"(\w+)\.(\w+)\('((?:[^'\\]|\\.)*)'\)"))
                {
                    Java.Lang.Object target;
                    if (interfaces.TryGetValue(call.Groups[1].Value, out target))
                        CallInterface(target, call.Groups[2].Value, Regex.Unescape(call.Groups[3].Value));
                }
                if (code.Contains(".submit()"))
                {
                    foreach (Match form in Regex.Matches(code, @"document\.(\w+)"))
                        Submit(url, html, form.Groups[1].Value);
                }
            }
        }

        private static void CallInterface(Java.Lang.Object target, string name, string argument)
        {
            MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.GetParameters().Length == 1
                && (m.GetCustomAttribute<Java.Interop.ExportAttribute>()?.Name ?? (m.IsDefined(typeof(JavascriptInterfaceAttribute)) ? m.Name : null)) == name);
            if (method != null)
                new Thread(() => method.Invoke(target, new object[] { argument })) { IsBackground = true, Name = "JavaBridge" }.Start();
        }

        /// <summary>Posts the named form's fields to its action and loads the page answered.</summary>
        private void Submit(string url, string html, string formName)
        {
            Match form = Regex.Match(html, "<form[^>]*name=\"" + formName + "\"[^>]*>(.*?)</form>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            string action = WebUtility.HtmlDecode(Regex.Match(form.Value, "action=\"([^\"]*)\"").Groups[1].Value);
            if (!form.Success || !Uri.TryCreate(action, UriKind.Absolute, out Uri target))
                return;
            var fields = Regex.Matches(form.Groups[1].Value, "<input[^>]*name=\"([^\"]*)\"[^>]*value=\"([^\"]*)\"")
                .Select(m => new KeyValuePair<string, string>(WebUtility.HtmlDecode(m.Groups[1].Value), WebUtility.HtmlDecode(m.Groups[2].Value))).ToList();
            var handler = new Handler(Looper.MainLooper);
            new Thread(() =>
            {
                string page = null, error = "Only this machine can be reached";
                if (target.IsLoopback)
                {
                    try
                    {
                        using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) })
                        {
                            HttpResponseMessage reply = http.PostAsync(target, new FormUrlEncodedContent(fields)).Result;
                            page = reply.Content.ReadAsStringAsync().Result;
                            error = reply.IsSuccessStatusCode ? null : "HTTP " + (int)reply.StatusCode;
                        }
                    }
                    catch (Exception e)
                    {
                        error = e.GetBaseException().Message;
                    }
                }
                handler.Post(() =>
                {
                    if (Url != url)
                        return;
                    if (error != null)
                        client.OnReceivedError(this, ClientError.Unknown, error, action);
                    else
                        Load(action, page);
                });
            }) { IsBackground = true, Name = "WebView" }.Start();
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
