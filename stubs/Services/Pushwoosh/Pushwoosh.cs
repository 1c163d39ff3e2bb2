// Stand-in for the Pushwoosh push SDK: registration answers with this install's token, the
// badge, in-app user and events are recorded. No push arrives from anywhere; a host may hand a
// PushMessage to the app's notification extension or factory, which keep their SDK base here.
using System.Collections.Generic;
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
        public PushMessage(string message)
        {
            Message = message;
        }

        public string Message { get; }
        public string Header { get; set; }
        public string BigPictureUrl { get; set; }
        public string CustomData { get; set; }
        public bool Vibration { get; set; }

        /// <summary>The push's payload as JSON, with the SDK's key names.</summary>
        public Java.Lang.Object ToJson()
        {
            var payload = new Dictionary<string, string> { ["title"] = Message, ["header"] = Header, ["b"] = BigPictureUrl, ["u"] = CustomData, ["vib"] = Vibration ? "1" : "0" };
            return System.Text.Json.JsonSerializer.Serialize(payload);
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
