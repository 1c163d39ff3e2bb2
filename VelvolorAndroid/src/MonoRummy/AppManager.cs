using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Java.Lang;
using MonoRummy.Global;
using Newtonsoft.Json;
using Velvolor.Android;

namespace MonoRummy
{
    /// <summary>
    /// Device facts the screens size themselves by, the network check, the restart after a crash,
    /// and the version check and update download of the splash screen.
    /// </summary>
    public class AppManager
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>
        /// The first word of the model name, "MI" on an MI tablet.
        /// </summary>
        public static string DeviceInfo
        {
            get { return Build.Model.Split(' ')[0]; }
        }

        /// <summary>
        /// "TABLET" when the short side of the screen is at least 600 dp, else "PHONE".
        /// </summary>
        public static string DeviceType
        {
            get
            {
                var metrics = Application.Context.Resources.DisplayMetrics;
                return System.Math.Min(metrics.WidthPixels, metrics.HeightPixels) / metrics.Density >= 600 ? "TABLET" : "PHONE";
            }
        }

        public static int DeviceDensityDpi
        {
            get { return (int)Application.Context.Resources.DisplayMetrics.DensityDpi; }
        }

        public static NetworkEntity GetDeviceNetwork(Context context)
        {
            var connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
            NetworkInfo activeConnection = connectivityManager.ActiveNetworkInfo;
            return new NetworkEntity { IsNetworkAvailable = activeConnection != null && activeConnection.IsConnected };
        }

        /// <summary>
        /// Starts the app afresh from the splash screen: the launch is set on an alarm a moment
        /// ahead and this process ends. A null context means the application's.
        /// </summary>
        public static void RestartApp(Context context, string from)
        {
            App.Logger?.WriteToFile(GlobalApp.LogTags.APPMANAGER.ToString(), "RestartApp " + from);
            Context appContext = (context ?? Application.Context).ApplicationContext ?? Application.Context;
            var launchIntent = new Intent(appContext, typeof(SplashView));
            launchIntent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.ClearTask | ActivityFlags.NewTask);
            PendingIntent pendingIntent = PendingIntent.GetActivity(appContext, 0, launchIntent, PendingIntentFlags.OneShot);
            var alarmManager = (AlarmManager)appContext.GetSystemService(Context.AlarmService);
            alarmManager.Set(AlarmType.Rtc, JavaSystem.CurrentTimeMillis() + 100, pendingIntent);
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }

        /// <summary>
        /// The newest version the web API offers this app. A request that times out gives a
        /// VersionInfo whose msg says so; any other failure gives null.
        /// </summary>
        public async Task<VersionInfo> GetAsyncVersionInfo(string appVersion)
        {
            string url = string.Format(GlobalApp.Current.versioninfo_url_path, System.Uri.EscapeDataString(Application.Context.PackageName), System.Uri.EscapeDataString(appVersion));
            try
            {
                string reply = await client.GetStringAsync(url);
                return JsonConvert.DeserializeObject<VersionInfo>(reply);
            }
            catch (TaskCanceledException)
            {
                return new VersionInfo { msg = "The request timed out" };
            }
            catch (System.Exception ex)
            {
                App.Logger?.WriteToFile(GlobalApp.LogTags.APPMANAGER.ToString(), "GetAsyncVersionInfo " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Downloads the update to monorummy-update.apk, in shared storage when it can be written
        /// and else in the app's files folder (where InstallApk looks for it), reporting progress
        /// as it goes.
        /// </summary>
        public async Task<DownloadResult> CreateDownloadTask(string url, IProgress<DownloadBytesProgress> progress, string packageName, Context context)
        {
            string folder = StorageHelper.isExternalStorageAvailableAndWriteable()
                ? global::Android.OS.Environment.ExternalStorageDirectory.Path + "/"
                : "/data/data/" + packageName + "/files/";
            string filePath = System.IO.Path.Combine(folder, "monorummy-update.apk");
            try
            {
                Directory.CreateDirectory(folder);
                using (HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
                {
                    response.EnsureSuccessStatusCode();
                    long total = response.Content.Headers.ContentLength ?? -1;
                    using (Stream source = await response.Content.ReadAsStreamAsync())
                    using (FileStream target = File.Create(filePath))
                    {
                        var buffer = new byte[8192];
                        long received = 0;
                        int read;
                        while ((read = await source.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            await target.WriteAsync(buffer, 0, read);
                            received += read;
                            progress?.Report(new DownloadBytesProgress(received, total));
                        }
                    }
                }
                return new DownloadResult { IsFileDownloadSucces = true };
            }
            catch (System.Exception ex)
            {
                App.Logger?.WriteToFile(GlobalApp.LogTags.APPMANAGER.ToString(), "CreateDownloadTask " + ex.Message);
                return new DownloadResult { IsFileDownloadSucces = false };
            }
        }

        /// <summary>
        /// The text of a store page, or null when it cannot be read.
        /// </summary>
        public async Task<string> AppStoreVersionString(string url)
        {
            try
            {
                return await client.GetStringAsync(url);
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        public class DownloadResult
        {
            public bool IsFileDownloadSucces { get; set; }
        }
    }
}
