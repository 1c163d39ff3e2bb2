// Stand-in for the AppsFlyer attribution SDK: it records the settings and events it is given and
// sends nothing. No install conversion data ever reaches the listeners; a link that opened an
// activity (SendDeepLinkData) is told to the conversion listener registered next, as its
// app-open attribution ("link").
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;

namespace Com.Appsflyer
{
    public interface IAppsFlyerConversionListener
    {
        void OnAppOpenAttribution(IDictionary<string, string> p0);
        void OnAttributionFailure(string p0);
        void OnInstallConversionDataLoaded(IDictionary<string, string> p0);
        void OnInstallConversionFailure(string p0);
    }

    public class AppsFlyerLib : Java.Lang.Object
    {
        public static AppsFlyerLib Instance { get; } = new AppsFlyerLib();

        /// <summary>The events tracked, in order: (name, values).</summary>
        public List<(string Name, IDictionary<string, Java.Lang.Object> Values)> Events { get; } = new List<(string, IDictionary<string, Java.Lang.Object>)>();
        public string DevKey { get; private set; }
        public string CustomerUserId { get; private set; }
        public string AndroidId { get; private set; }
        public string UninstallToken { get; private set; }
        public bool Tracking { get; private set; }

        public AppsFlyerLib Init(string key, IAppsFlyerConversionListener conversionListener, Context context)
        {
            DevKey = key;
            return this;
        }

        public void StartTracking(Application application, string key)
        {
            DevKey = key;
            Tracking = true;
        }

        public void TrackEvent(Context context, string eventName, IDictionary<string, Java.Lang.Object> eventValues)
        {
            lock (Events)
                Events.Add((eventName, eventValues));
        }

        public void SetGCMProjectNumber(Context context, string projectNumber) { }
        public void EnableUninstallTracking(string senderId) { }
        public void SetDebugLog(bool shouldEnable) { }
        private string openedLink;

        public void SendDeepLinkData(Activity activity)
        {
            openedLink = activity.Intent?.Action == Intent.ActionView ? activity.Intent.Data?.ToString() : null;
        }

        public void SendPushNotificationData(Activity activity) { }
        public void RegisterConversionListener(Context context, IAppsFlyerConversionListener conversionDataListener)
        {
            string link = openedLink;
            openedLink = null;
            if (link != null && conversionDataListener != null)
                new Handler(Looper.MainLooper).Post(() => conversionDataListener.OnAppOpenAttribution(new Dictionary<string, string> { ["link"] = link }));
        }
        public void UpdateServerUninstallToken(Context context, string token) { UninstallToken = token; }
        public void SetAndroidIdData(string androidId) { AndroidId = androidId; }
        public void SetCustomerUserId(string id) { CustomerUserId = id; }
    }
}
