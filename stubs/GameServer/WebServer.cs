// Stand-in for the game's web API: an HTTP listener on 127.0.0.1 at a free port (HttpPort),
// started with the game server. It answers the paths the app's PHPService and BankingService
// call (WebPhp.cs, WebBanking.cs) and the payment gateway's pages (WebGateway.cs), each worked
// out from the request and the shared store. Requests are form posts, query strings or plain
// GETs; a reply is JSON, XML or text, as the path's caller reads it. An unknown path is a 404.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace GameServers
{
    /// <summary>The keys of a request, from its query string and its form; a missing key reads "".</summary>
    public class WebForm
    {
        private readonly NameValueCollection values;

        public WebForm(string path, NameValueCollection values)
        {
            Path = path;
            this.values = values;
        }

        /// <summary>The path without the slashes around it, e.g. api/register.</summary>
        public string Path { get; }

        public string this[string key]
        {
            get { return values[key] ?? ""; }
        }

        public bool Has(string key)
        {
            return values[key] != null;
        }
    }

    public partial class GameServer
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        /// <summary>Path to answer; a path "x/*" answers every path under x.</summary>
        private readonly Dictionary<string, Func<WebForm, object>> routes = new Dictionary<string, Func<WebForm, object>>();
        private readonly Random random = new Random();
        private HttpListener http;
        private bool gatewayPaid;

        /// <summary>An SMS the web API sends (mobile number, text), e.g. an OTP. Raised on a web
        /// thread while the store is locked.</summary>
        public event Action<string, string> SmsSent;

        /// <summary>An e-mail the web API sends (address, text), raised as SmsSent is.</summary>
        public event Action<string, string> MailSent;

        /// <summary>The web API's address, ending in a slash: the app's base_url.</summary>
        public string BaseUrl
        {
            get { return "http://127.0.0.1:" + HttpPort + "/"; }
        }

        /// <summary>The payment gateway stand-in answers unpaid; only a test may make it pay.</summary>
        public void SetGatewayPaid(bool paid)
        {
            lock (Store.Sync)
                gatewayPaid = paid;
        }

        partial void StartWeb()
        {
            AddPhpRoutes();
            AddBankingRoutes();
            AddGatewayRoutes();
            for (int attempt = 0; http == null; attempt++)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                var listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try
                {
                    listener.Start();
                    http = listener;
                    HttpPort = port;
                }
                catch (HttpListenerException) when (attempt < 5)
                {
                    // Another program took the port in between: try another.
                    listener.Close();
                }
            }
            new Thread(Listen) { IsBackground = true, Name = "GameServer web" }.Start();
        }

        partial void StopWeb()
        {
            http.Close();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = http.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            string path = request.Url.AbsolutePath.Trim('/');
            var values = HttpUtility.ParseQueryString(request.Url.Query);
            int status = 200;
            object reply = null;
            try
            {
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    values.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
                Func<WebForm, object> answer;
                if (routes.TryGetValue(path, out answer) || routes.TryGetValue(path.Split('/')[0] + "/*", out answer))
                    lock (Store.Sync)
                        reply = answer(new WebForm(path, values));
                if (reply == null)
                    status = 404;
            }
            catch (Exception e)
            {
                status = 500;
                reply = e.Message;
            }
            string body, type;
            if (reply is XElement)
            {
                body = reply.ToString();
                type = "application/xml";
            }
            else if (reply is string || reply == null)
            {
                body = (string)reply ?? "Not found";
                type = body.StartsWith("<") ? "text/html" : "text/plain";
            }
            else
            {
                body = JsonConvert.SerializeObject(reply);
                type = "application/json";
            }
            var bytes = Encoding.UTF8.GetBytes(body);
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = type + "; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // The caller went away (a cancelled request), or the server stopped while answering.
            }
        }

        // ---- helpers for the answers ----

        /// <summary>An element holding one child element per name and value pair.</summary>
        private static XElement Xml(string name, params object[] namesAndValues)
        {
            var element = new XElement(name);
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
                element.Add(new XElement((string)namesAndValues[i], Convert.ToString(namesAndValues[i + 1], Invariant)));
            return element;
        }

        private static string Money(double amount)
        {
            return amount.ToString("0.##", Invariant);
        }

        private static bool TryNumber(string text, out double number)
        {
            return double.TryParse(text, NumberStyles.Float, Invariant, out number) && !double.IsNaN(number) && !double.IsInfinity(number);
        }

        private static string Day(DateTime time)
        {
            return time.ToString("dd MMM yyyy", Invariant);
        }

        /// <summary>A 10-digit Indian mobile number.</summary>
        private static bool IsMobile(string text)
        {
            return text.Length == 10 && text.All(char.IsDigit) && text[0] >= '6';
        }

        private string Page(string name)
        {
            string page;
            return Store.Pages.TryGetValue(name, out page) ? page : "";
        }

        /// <summary>The player named by the request's user_id, or null.</summary>
        private Player PlayerOf(WebForm form)
        {
            int id;
            var player = int.TryParse(form["user_id"], out id) ? Store.FindPlayer(id) : null;
            return player == null || player.Robot ? null : player;
        }

        /// <summary>A player other than this one already uses the e-mail or mobile number.</summary>
        private bool TakenByOther(Player player, string email, string mobile)
        {
            return Store.Players.Any(p => p != player && (email != null && string.Equals(p.Email, email, StringComparison.OrdinalIgnoreCase)
                || mobile != null && p.Mobile == mobile));
        }
    }
}
