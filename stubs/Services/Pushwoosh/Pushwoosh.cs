// Stand-in for the Pushwoosh push SDK: registration answers with this install's token, the
// badge, in-app user and events are recorded. A push arrives only when a host hands one in
// (Notification.PushReceiver.Receive, as the push service would); it goes to the app's notification service
// extension and factory that the manifest's meta-data names, as the SDK routes it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Android.App;
using Android.Content;
using Android.OS;
using Pushwoosh.Function;
using Pushwoosh.Tags;

namespace Pushwoosh
{
    public class PushNotificationsManager : Java.Lang.Object
    {
        public static PushNotificationsManager Instance { get; } = new PushNotificationsManager();

        /// <summary>Answers on the UI thread with the install's push token.</summary>
        public void RegisterForPushNotifications(ICallback callback)
        {
            string token = Firebase.Iid.FirebaseInstanceId.Instance.Token;
            new Handler(Looper.MainLooper).Post(() => callback?.Process(new Function.Result(true, token, null)));
        }
    }
}

namespace Pushwoosh.Function
{
    public interface ICallback
    {
        void Process(Result result);
    }

    public class Result : Java.Lang.Object
    {
        public Result(bool isSuccess, Java.Lang.Object data, Java.Lang.Exception exception)
        {
            IsSuccess = isSuccess;
            Data = data;
            Exception = exception;
        }

        public bool IsSuccess { get; }
        public Java.Lang.Object Data { get; }
        public Java.Lang.Exception Exception { get; }
    }
}

namespace Pushwoosh.Badge
{
    public static class PushwooshBadge
    {
        public static int BadgeNumber { get; set; }
    }
}

namespace Pushwoosh.InApp
{
    public class PushwooshInApp : Java.Lang.Object
    {
        public static PushwooshInApp Instance { get; } = new PushwooshInApp();

        public string UserId { get; set; }

        /// <summary>The events posted, in order: (name, attributes).</summary>
        public List<(string Event, TagsBundle Attributes)> Events { get; } = new List<(string, TagsBundle)>();

        public void PostEvent(string @event, TagsBundle attributes)
        {
            lock (Events)
                Events.Add((@event, attributes));
        }
    }
}

namespace Pushwoosh.Tags
{
    public class TagsBundle : Java.Lang.Object
    {
        private TagsBundle(Dictionary<string, string> values)
        {
            Values = values;
        }

        public IReadOnlyDictionary<string, string> Values { get; }

        public class Builder : Java.Lang.Object
        {
            private readonly Dictionary<string, string> values = new Dictionary<string, string>();

            public Builder PutString(string key, string value)
            {
                values[key] = value;
                return this;
            }

            public TagsBundle Build() { return new TagsBundle(new Dictionary<string, string>(values)); }
        }
    }
}

namespace Pushwoosh.Notification
{
    public class PushMessage : Java.Lang.Object
    {
        private readonly Dictionary<string, string> payload;

        /// <summary>A push as the push service delivers it: its payload's keys (title, header, b, l, u, vib...) and values.</summary>
        public PushMessage(IDictionary<string, string> payload)
        {
            this.payload = new Dictionary<string, string>(payload);
        }

        public string Message { get { return Get("title"); } }
        public string Header { get { return Get("header"); } }
        public string BigPictureUrl { get { return Get("b"); } }
        public string CustomData { get { return Get("u"); } }
        public bool Vibration { get { return Get("vib") == "1"; } }

        /// <summary>The push's payload as JSON, with the SDK's key names.</summary>
        public Java.Lang.Object ToJson()
        {
            return JsonSerializer.Serialize(payload);
        }

        private string Get(string key) { return payload.TryGetValue(key, out string v) ? v : null; }
    }

    /// <summary>
    /// The SDK's receiving end, on the thread the push arrives on: the app's notification service
    /// extension (meta-data com.pushwoosh.notification_service_extension) may take the push in the
    /// app; else the app's notification factory (com.pushwoosh.notification_factory) makes the
    /// notification, which is posted when it makes one.
    /// </summary>
    public static class PushReceiver
    {
        public const string ExtensionKey = "com.pushwoosh.notification_service_extension";
        public const string FactoryKey = "com.pushwoosh.notification_factory";
        private static int lastId;

        /// <summary>A push with this JSON payload (an object of strings) arrives.</summary>
        public static void Receive(string json)
        {
            var payload = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(json)
                .ToDictionary(p => p.Key, p => p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText());
            var message = new PushMessage(payload);
            var extension = Create<NotificationServiceExtension>(ExtensionKey);
            if (extension != null && extension.Receive(message))
                return;
            Android.App.Notification notification = Create<PushwooshNotificationFactory>(FactoryKey)?.OnGenerateNotification(message);
            if (notification != null)
                ((NotificationManager)Application.Context.GetSystemService(Context.NotificationService)).Notify(++lastId, notification);
        }

        private static T Create<T>(string key) where T : class
        {
            if (!ActivityThread.MetaData.TryGetValue(key, out string name))
                return null;
            Type type = ActivityThread.Application.GetType().Assembly.GetType(name)
                ?? throw new InvalidOperationException("No class " + name + " for " + key);
            return (T)Activator.CreateInstance(type);
        }
    }

    public class NotificationServiceExtension : Java.Lang.Object
    {
        protected Context ApplicationContext { get { return Application.Context; } }

        /// <summary>An activity of the app is in front of the person.</summary>
        protected bool IsAppOnForeground { get { return ActivityThread.Front != null && ActivityThread.External == null; } }

        protected virtual void OnMessageOpened(PushMessage p0)
        {
        }

        protected virtual bool OnMessageReceived(PushMessage p0) { return false; }

        internal bool Receive(PushMessage p0) { return OnMessageReceived(p0); }

        protected virtual void StartActivityForPushMessage(PushMessage p0)
        {
        }
    }

    public class PushwooshNotificationFactory : Java.Lang.Object
    {
        protected Context ApplicationContext { get { return Application.Context; } }

        public virtual Android.App.Notification OnGenerateNotification(PushMessage p0) { return null; }

        /// <summary>The app's launch activity, as the SDK opens it.</summary>
        public virtual Intent GetNotificationIntent(PushMessage p0)
        {
            return new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).SetPackage(ApplicationContext.PackageName);
        }
    }
}
