using MonoRummy.Global;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Java.Lang;
using Math = System.Math;
using Object = Java.Lang.Object;
using Process = Android.OS.Process;
using Thread = Java.Lang.Thread;

namespace Velvolor.Android.Pushwoosh {
    /// <summary>
    /// Example of triggering a local notification
    /// </summary>
    public class TriggerNotification {
        private static Context sContext;

        private static NotificationManager sNotificationManager;

        /// <summary>
        /// Trigger a local notification based on received push
        /// </summary>
        /// <param name="title">notification title</param>
        /// <param name="message">notification text</param>
        public static void trigger(Activity activity, string title, string message) {
            // The application context is kept rather than the activity, so the static field does
            // not hold the activity alive.
            sContext = activity.ApplicationContext;
            sNotificationManager = (NotificationManager)sContext.GetSystemService(Context.NotificationService);
            var friendlyName = getFriendlyName(activity);
            // All request codes and the notification id derive from this base: 100 gives the
            // content intent 100, the action buttons 101 and 102, and notification id 110.
            var baseNumber = getBase(friendlyName);
            var intent = new Intent(sContext, typeof(SplashView));
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.PutExtra("launch-from-notification", true);
            // OneShot lets the content intent fire once; the distinct request code keeps it from
            // being merged with the action intents.
            var pIntent = PendingIntent.GetActivity(sContext, baseNumber, intent, PendingIntentFlags.OneShot);

            var nb = getNotificationBuilder(friendlyName);
            nb.SetSmallIcon(getSmallIcon(friendlyName));
            nb.SetLargeIcon(BitmapFactory.DecodeResource(sContext.Resources, getLargeIcon(friendlyName)));
            nb.SetContentTitle(title);
            nb.SetContentText(message);
            nb.SetAutoCancel(true);
            nb.SetContentIntent(pIntent);
            //Handle actions

            //First Action
            if ((int)Build.VERSION.SdkInt >= 21) {
                // The extra is added to the same intent the content PendingIntent already
                // captured, so it affects only the action intents made after this point.
                intent.PutExtra("launch-from-notification-first", true);
                var first_btnPending = PendingIntent.GetActivity(sContext, baseNumber + 1, intent, PendingIntentFlags.UpdateCurrent);
                nb.AddAction(new Notification.Action.Builder(0, "FIRST", first_btnPending).Build());
            }

            //Second Action
            if ((int)Build.VERSION.SdkInt >= 21) {
                // The intent now carries both the first and last extras, so the LAST action's
                // intent holds both flags.
                intent.PutExtra("launch-from-notification-last", true);
                var last_btnPending = PendingIntent.GetActivity(sContext, baseNumber + 2, intent, PendingIntentFlags.UpdateCurrent);
                nb.AddAction(new Notification.Action.Builder(0, "LAST", last_btnPending).Build());
            }
            //end handle actions

            if ((int)Build.VERSION.SdkInt >= 21) {
                nb.SetColor(getColour(friendlyName));
            }
            var notification = buildNotification(nb);

            // Send the notification.
            sNotificationManager.Notify(baseNumber + 10, notification);
        }

        /// <summary>
        /// Always returns "Lite" whatever the activity, so every lookup below takes its "Lite"
        /// branch.
        /// </summary>
        private static string getFriendlyName(Activity activity) {
            return "Lite";
        }

        /// <summary>
        /// Create a notification builder
        /// </summary>
        /// <param name="friendlyName">the friendly name</param>
        /// <returns>the notification builder object</returns>
        public static Notification.Builder getNotificationBuilder(string friendlyName) {
            Notification.Builder builder = null;

            //The following code is needed to support android 8 notification channels

            if ((int)Build.VERSION.SdkInt >= 26) {
                // With "Lite" the channel id is "lite-channel"; creating a channel that already
                // exists again is allowed.
                var channelID = friendlyName.ToLower() + "-channel";
                var channelName = "Talrodor Rummy " + friendlyName;
                var channelDescription = "Channel for Talrodor Rummy " + friendlyName + " App";

                var mNotificationChannel = new NotificationChannel(channelID, channelName, NotificationImportance.Default);

                mNotificationChannel.Description = channelDescription;

                // The channel must exist before a builder on Android 8+ can post to it, so this
                // runs before the builder is made.
                sNotificationManager.CreateNotificationChannel(mNotificationChannel);

                builder = new Notification.Builder(TriggerNotification.sContext, channelID);
            } else {
                builder = new Notification.Builder(TriggerNotification.sContext);
            }

            return builder;
        }

        /// <summary>
        /// Any other name returns -1, which is not a valid resource id.
        /// </summary>
        private static int getSmallIcon(string friendlyName) {
            switch (friendlyName) {
                case "Lite":
                    return Resource.Drawable.rummy_status;
                default:
                    return -1;
            }
        }

        private static int getLargeIcon(string friendlyName) {
            switch (friendlyName) {
                case "Lite":
                    return Resource.Drawable.rummy_icon;
                default:
                    return -1;
            }
        }

        private static int getColour(string friendlyName) {
            switch (friendlyName) {
                case "Lite":
                    return Color.Argb(255, 110, 110, 110);
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Build the notification
        /// </summary>
        /// <param name="nb"></param>
        /// <returns></returns>
        public static Notification buildNotification(Notification.Builder nb) {
            // Build() needs API 16; older versions read the Notification property instead.
            if ((int)Build.VERSION.SdkInt >= 16) {
                return nb.Build();
            } else {
                return nb.Notification;
            }
        }

        private static int getBase(string friendlyName) {
            switch (friendlyName) {
                case "Lite":
                    return 100;
                default:
                    return -1;
            }
        }
    }
}
