// Stand-in for the Google Play services parts the app calls: Analytics (trackers record the hits
// they are sent), Common (services are available), Common.Apis (API clients connect at once),
// Location (settings are satisfied: location is on), Gcm and Iid (this install's token).
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Gms.Common.Apis;

namespace Android.Gms.Analytics
{
    public static class LogLevel
    {
        public const int Verbose = 0;
        public const int Info = 1;
        public const int Warning = 2;
        public const int Error = 3;
    }

    public class GoogleAnalytics : Java.Lang.Object
    {
        private static readonly GoogleAnalytics instance = new GoogleAnalytics();
        private readonly Dictionary<string, Tracker> trackers = new Dictionary<string, Tracker>();

        public static GoogleAnalytics GetInstance(Context context) { return instance; }

        public AnalyticsLogger Logger { get; } = new AnalyticsLogger();
        public bool DryRun { get; private set; }

        public void SetDryRun(bool dryRun) { DryRun = dryRun; }
        public void SetLocalDispatchPeriod(int dispatchPeriodInSeconds) { }
        public void DispatchLocalHits() { }

        public Tracker NewTracker(string trackingId)
        {
            lock (trackers)
            {
                if (!trackers.TryGetValue(trackingId, out var t))
                    trackers[trackingId] = t = new Tracker();
                return t;
            }
        }

        public class AnalyticsLogger : Java.Lang.Object
        {
            public int LogLevel { get; set; }
        }
    }

    public class Tracker : Java.Lang.Object
    {
        /// <summary>The hits sent, in order.</summary>
        public List<IDictionary<string, string>> Hits { get; } = new List<IDictionary<string, string>>();
        public Dictionary<string, string> Fields { get; } = new Dictionary<string, string>();

        public void Send(IDictionary<string, string> hit)
        {
            lock (Hits)
                Hits.Add(hit);
        }

        public void Set(string key, string value) { Fields[key] = value; }
        public void SetAppName(string appName) { Set("&an", appName); }
        public void SetAppInstallerId(string appInstallerId) { Set("&aiid", appInstallerId); }
        public void SetScreenName(string screenName) { Set("&cd", screenName); }
        public void EnableAutoActivityTracking(bool enabled) { }
        public void EnableExceptionReporting(bool enable) { }
        public void SetSessionTimeout(long sessionTimeout) { }
    }
}

namespace Android.Gms.Analytics
{
    /// <summary>Builders of the hits a tracker sends: each hit is its field map.</summary>
    public class HitBuilders : Java.Lang.Object
    {
        public class HitBuilder<T> : Java.Lang.Object where T : HitBuilder<T>
        {
            private readonly Dictionary<string, string> fields = new Dictionary<string, string>();

            protected T Put(string key, string value)
            {
                fields[key] = value;
                return (T)this;
            }

            public IDictionary<string, string> Build() { return new Dictionary<string, string>(fields); }
        }

        public class EventBuilder : HitBuilder<EventBuilder>
        {
            public EventBuilder()
            {
                Put("&t", "event");
            }

            public EventBuilder SetCategory(string category) { return Put("&ec", category); }
            public EventBuilder SetAction(string action) { return Put("&ea", action); }
            public EventBuilder SetLabel(string label) { return Put("&el", label); }
        }

        public class ExceptionBuilder : HitBuilder<ExceptionBuilder>
        {
            public ExceptionBuilder()
            {
                Put("&t", "exception");
            }

            public ExceptionBuilder SetDescription(string description) { return Put("&exd", description); }
            public ExceptionBuilder SetFatal(bool fatal) { return Put("&exf", fatal ? "1" : "0"); }
        }

        public class AppViewBuilder : HitBuilder<AppViewBuilder>
        {
            public AppViewBuilder()
            {
                Put("&t", "screenview");
            }
        }
    }
}

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        public int IsGooglePlayServicesAvailable(Context context) { return ConnectionResult.Success; }
    }
}

namespace Android.Gms.Common.Apis
{
    public static class CommonStatusCodes
    {
        public const int Success = 0;
        public const int ResolutionRequired = 6;
    }

    public class Api : Java.Lang.Object
    {
    }

    public class Statuses : Java.Lang.Object
    {
        public Statuses(int statusCode)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
        public bool IsSuccess { get { return StatusCode == CommonStatusCodes.Success; } }

        public void StartResolutionForResult(Activity activity, int requestCode) { }
    }

    public interface IResult
    {
        Statuses Status { get; }
    }

    public interface IResultCallback
    {
        void OnResult(Java.Lang.Object result);
    }

    public class ResultCallback<T> : Java.Lang.Object, IResultCallback where T : Java.Lang.Object, IResult
    {
        private readonly Action<T> onResult;

        public ResultCallback(Action<T> onResult)
        {
            this.onResult = onResult;
        }

        public void OnResult(Java.Lang.Object result) { onResult((T)result); }
    }

    /// <summary>A result that is already there: the callback gets it as a UI message.</summary>
    public class PendingResult : Java.Lang.Object
    {
        private readonly Java.Lang.Object result;

        internal PendingResult(Java.Lang.Object result)
        {
            this.result = result;
        }

        public void SetResultCallback(IResultCallback callback)
        {
            new Handler(Looper.MainLooper).Post(() => callback.OnResult(result));
        }
    }

    public class GoogleApiClient : Java.Lang.Object
    {
        private readonly List<IConnectionCallbacks> callbacks;

        private GoogleApiClient(List<IConnectionCallbacks> callbacks)
        {
            this.callbacks = callbacks;
        }

        public bool IsConnected { get; private set; }

        /// <summary>Connects at once; the callbacks hear of it as a UI message.</summary>
        public void Connect()
        {
            IsConnected = true;
            new Handler(Looper.MainLooper).Post(() =>
            {
                foreach (IConnectionCallbacks c in callbacks)
                    c.OnConnected(null);
            });
        }

        public void Disconnect() { IsConnected = false; }

        public interface IConnectionCallbacks
        {
            void OnConnected(Bundle connectionHint);
            void OnConnectionSuspended(int cause);
        }

        public class Builder : Java.Lang.Object
        {
            private readonly List<IConnectionCallbacks> callbacks = new List<IConnectionCallbacks>();

            public Builder(Context context)
            {
            }

            public Builder AddApi(Api api) { return this; }

            public Builder AddConnectionCallbacks(IConnectionCallbacks listener)
            {
                callbacks.Add(listener);
                return this;
            }

            public GoogleApiClient Build() { return new GoogleApiClient(callbacks); }
        }
    }
}

namespace Android.Gms.Location
{
    public class LocationRequest : Java.Lang.Object
    {
        public const int PriorityHighAccuracy = 100;

        public int Priority { get; private set; }
        public long Interval { get; private set; }
        public long FastestInterval { get; private set; }

        public static LocationRequest Create() { return new LocationRequest(); }

        public LocationRequest SetPriority(int priority) { Priority = priority; return this; }
        public LocationRequest SetInterval(long millis) { Interval = millis; return this; }
        public LocationRequest SetFastestInterval(long millis) { FastestInterval = millis; return this; }
    }

    public class LocationSettingsRequest : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public Builder AddLocationRequest(LocationRequest request) { return this; }
            public Builder SetAlwaysShow(bool show) { return this; }
            public LocationSettingsRequest Build() { return new LocationSettingsRequest(); }
        }
    }

    public class LocationSettingsResult : Java.Lang.Object, IResult
    {
        public Statuses Status { get; } = new Statuses(CommonStatusCodes.Success);
    }

    public class SettingsApi : Java.Lang.Object
    {
        /// <summary>Location is on on the stand-in phone, so the settings are satisfied.</summary>
        public PendingResult CheckLocationSettings(GoogleApiClient client, LocationSettingsRequest request)
        {
            return new PendingResult(new LocationSettingsResult());
        }
    }

    public static class LocationServices
    {
        public static Api API { get; } = new Api();
        public static SettingsApi SettingsApi { get; } = new SettingsApi();
    }
}

namespace Android.Gms.Iid
{
    public class InstanceID : Java.Lang.Object
    {
        public static InstanceID GetInstance(Context context) { return new InstanceID(); }

        /// <summary>This install's token (the same one Firebase hands out).</summary>
        public string GetToken(string authorizedEntity, string scope, Bundle options) { return Firebase.Iid.FirebaseInstanceId.Instance.Token; }
    }
}

namespace Android.Gms.Gcm
{
    public static class GoogleCloudMessaging
    {
        public const string InstanceIdScope = "GCM";
    }

    public class GcmPubSub : Java.Lang.Object
    {
        public static GcmPubSub GetInstance(Context context) { return new GcmPubSub(); }

        public void Subscribe(string registrationToken, string topic, Bundle extras) { }
    }
}
