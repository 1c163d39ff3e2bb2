using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

using Pushwoosh.Notification;
using Newtonsoft.Json;
using Android.Graphics;
using MonoRummy.Model.rummy;
using Android.Support.V4.App;
using Android.Net;
using Android.Support.V4.Content;
using Uri = System.Uri;
using MonoRummy.Global;

namespace Velvolor.Android.PushWooshh {
    /// <summary>
    /// Custom FCM notification factory, will create notification on background with scheduled time.
    /// </summary>
    [Register("com/talrodor/rummyapp/free/NotificationFactory")]
    public class NotificationFactory : PushwooshNotificationFactory {
        /// <summary>
        /// Always returns null, so Pushwoosh itself never posts a notification; display is handled
        /// here instead.
        /// </summary>
        public override Notification OnGenerateNotification(PushMessage p0) {
            PushwooshJsonEntity jsonObj = null;
            // Background pushes go through SendNotification, which may download a picture before
            // posting a system notification.
            if (GameApplication.Current.IsAppInBackground) {
                new SendNotification(p0, base.ApplicationContext).Execute();
            } else {
                jsonObj = new PushwooshJsonEntity();
                jsonObj.title = p0.Message;
                jsonObj.header = p0.Header;
                jsonObj.b = p0.BigPictureUrl;
                jsonObj.vib = p0.Vibration ? "1" : "0";

                // This null check comes after GameApplication.Current was already read on the
                // condition above, so it guards only this branch.
                if (GameApplication.Current != null) {
                    GameApplication.Current.ShowNotification(jsonObj);
                }
            }
            return null;
        }

        /// <summary>
        /// Adds only a console trace; the intent itself comes from the base class unchanged.
        /// </summary>
        public override Intent GetNotificationIntent(PushMessage p0) {
            System.Console.WriteLine("NotificationFactory GetNotificationIntent");
            return base.GetNotificationIntent(p0);
        }
    }
}
