using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using MonoRummy.Global;
using Newtonsoft.Json;

namespace MonoRummy.Services
{
    /// <summary>
    /// The web API's transport: paths are appended to GlobalApp.base_url, requests are form posts
    /// (or plain GETs when they carry nothing), replies are JSON, XML or plain text. A call that
    /// fails or is cancelled gives null (default), which the callers treat as "no reply".
    /// </summary>
    internal static class WebApi
    {
        private static readonly HttpClient client = new HttpClient();

        public static string Url(string path)
        {
            return GlobalApp.Current.base_url + path;
        }

        public static List<KeyValuePair<string, string>> Form(params string[] keysAndValues)
        {
            var form = new List<KeyValuePair<string, string>>();
            for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
            {
                form.Add(new KeyValuePair<string, string>(keysAndValues[i], keysAndValues[i + 1]));
            }
            return form;
        }

        /// <summary>
        /// Posts the form, or GETs the url when form is null, and returns the reply's body.
        /// </summary>
        public static async Task<string> SendAsync(string url, List<KeyValuePair<string, string>> form, CancellationToken token)
        {
            try
            {
                HttpResponseMessage response = form == null
                    ? await client.GetAsync(url, token)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form), token);
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync(token);
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                App.Logger?.ReportException(ex, "WebApi " + url);
                return null;
            }
        }

        public static async Task<T> JsonAsync<T>(string url, List<KeyValuePair<string, string>> form, CancellationToken token)
        {
            string body = await SendAsync(url, form, token);
            if (string.IsNullOrEmpty(body))
            {
                return default(T);
            }
            try
            {
                return JsonConvert.DeserializeObject<T>(body);
            }
            catch (JsonException ex)
            {
                App.Logger?.ReportException(ex, "WebApi " + url);
                return default(T);
            }
        }

        public static async Task<T> XmlAsync<T>(string url, List<KeyValuePair<string, string>> form, CancellationToken token) where T : class
        {
            string body = await SendAsync(url, form, token);
            if (string.IsNullOrEmpty(body))
            {
                return null;
            }
            try
            {
                using (var reader = new StringReader(body))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                }
            }
            catch (InvalidOperationException ex)
            {
                App.Logger?.ReportException(ex, "WebApi " + url);
                return null;
            }
        }

        /// <summary>
        /// Posts without waiting for, or looking at, the reply.
        /// </summary>
        public static void Post(string url, List<KeyValuePair<string, string>> form)
        {
            _ = SendAsync(url, form, CancellationToken.None);
        }
    }
}
