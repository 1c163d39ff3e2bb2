using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using MonoRummy.Global;
using MonoRummy.Model.rummy;
using Newtonsoft.Json;
using Pushwoosh.Notification;
using System;
using System.Net;
using Uri = Android.Net.Uri;

namespace Velvolor.Android.PushWooshh
{
    /// <summary>
    /// Downloads the optional big picture off the UI thread, then builds and posts the notification
    /// on it in OnPostExecute.
    /// </summary>
    public class SendNotification : AsyncTask<string, string, Bitmap>
    {
        PushMessage message;
        global::Android.Content.Context applicationContext;
        /// <summary>
        /// Static, so it is shared across instances and reassigned on every run.
        /// </summary>
        private static global::Android.App.NotificationManager sNotificationManager;

        public SendNotification(PushMessage p0, global::Android.Content.Context context)
        {
            this.message = p0;
            this.applicationContext = context;
        }

        protected override Bitmap RunInBackground(params string[] @params)
        {
            Bitmap imageBitmap = null;
            if (!string.IsNullOrEmpty(message.BigPictureUrl))
            {
                // Network failures are not caught here, so they propagate out of the background
                // step.
                imageBitmap = GetImageBitmapFromUrl(message.BigPictureUrl);
            }
            return imageBitmap;
        }

        protected override void OnPostExecute(Bitmap result)
        {
            try
            {
                var title = message.Header;
                var text = message.Message;
                // The whole message is serialised and read back only to get the link field l.
                PushwooshJsonEntity pushData = JsonConvert.DeserializeObject<PushwooshJsonEntity>(message.ToJson().ToString());


                sNotificationManager = (global::Android.App.NotificationManager)applicationContext.GetSystemService(global::Android.Content.Context.NotificationService);

                var friendlyName = "Lite";
                var baseNumber = getBase(friendlyName);
                var intent = new global::Android.Content.Intent(applicationContext, typeof(SplashView));
                Bundle extras = new Bundle();
                intent.AddFlags(global::Android.Content.ActivityFlags.ClearTop);
                intent.PutExtra("launch-from-notification", true);

                // With a link the intent gets that URI as data and browsable categories, while
                // still targeting SplashView explicitly.
                if (!string.IsNullOrEmpty(pushData.l))
                {
                    Uri uri = Uri.Parse(pushData.l);
                    intent.AddCategory(global::Android.Content.Intent.CategoryDefault);
                    intent.AddCategory(global::Android.Content.Intent.CategoryBrowsable);
                    intent.SetData(uri);
                }

                // OneShot with request code 100 (base 100); the action intent below uses 101.
                var pIntent = global::Android.App.PendingIntent.GetActivity(applicationContext, baseNumber, intent, global::Android.App.PendingIntentFlags.OneShot);

                var nb = getNotificationBuilder(friendlyName);
                nb.SetSmallIcon(getSmallIcon(friendlyName));
                nb.SetLargeIcon(BitmapFactory.DecodeResource(applicationContext.Resources, getLargeIcon(friendlyName)));
                nb.SetContentTitle(title);
                nb.SetContentText(text);
                // A null picture (no URL or decode failure) falls back to a plain notification.
                if (result != null)
                {
                    nb.SetStyle(new global::Android.App.Notification.BigPictureStyle().BigPicture(result));
                }
                nb.SetAutoCancel(true);
                nb.SetContentIntent(pIntent);
                //Handle actions

                //First Action
                if ((int)global::Android.OS.Build.VERSION.SdkInt >= 21)
                {
                    intent.PutExtra("launch-from-notification", true);
                    // This PendingIntent is created but not attached to any action.
                    var first_btnPending = global::Android.App.PendingIntent.GetActivity(applicationContext, baseNumber + 1, intent, global::Android.App.PendingIntentFlags.UpdateCurrent);
                }
                //end handle actions

                if ((int)global::Android.OS.Build.VERSION.SdkInt >= 21)
                {
                    nb.SetColor(getColour(friendlyName));
                    // On API 21 and up this icon replaces the one set above.
                    nb.SetSmallIcon(Resource.Drawable.notification_icon_white);
                }
                var notification = buildNotification(nb);
                // AutoCancel is set again as a flag on the built notification, so a tap dismisses
                // it.
                notification.Flags |= global::Android.App.NotificationFlags.AutoCancel;

                // Send the notification.
                sNotificationManager.Notify(baseNumber + 10, notification);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Trigger Exception " + ex.StackTrace + " " + ex.Message);
            }
        }

        public void trigger(PushMessage p0)
        {
        }

        public Bitmap GetImageBitmapFromUrl(string url)
        {
            using (WebClient webClient = new WebClient())
            {
                var bytes = webClient.DownloadData(url);
                // An empty or null download returns null instead of attempting to decode.
                if (bytes?.Length > 0)
                {
                    return BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
                }
            }
            return null;
        }

        private static string getFriendlyName(global::Android.App.Activity activity)
        {
            return "Lite";
        }

        /// <summary>
        /// Create a notification builder
        /// </summary>
        /// <param name="friendlyName">the friendly name</param>
        /// <returns>the notification builder object</returns>
        public global::Android.App.Notification.Builder getNotificationBuilder(string friendlyName)
        {
            global::Android.App.Notification.Builder builder = null;

            //The following code is needed to support android 8 notification channels

            if ((int)global::Android.OS.Build.VERSION.SdkInt >= 26)
            {
                // Same channel id as TriggerNotification, so whichever code creates "lite-channel"
                // first fixes its name and description.
                var channelID = friendlyName.ToLower() + "-channel";
                var channelName = "Promotions";
                var channelDescription = "Customised promotions exclusively for you ";

                var mNotificationChannel = new global::Android.App.NotificationChannel(channelID, channelName, global::Android.App.NotificationImportance.Default);


                mNotificationChannel.Description = channelDescription;

                sNotificationManager.CreateNotificationChannel(mNotificationChannel);

                builder = new global::Android.App.Notification.Builder(applicationContext, channelID);
            }
            else
            {
                builder = new global::Android.App.Notification.Builder(applicationContext);
            }

            return builder;
        }

        private static int getSmallIcon(string friendlyName)
        {
            switch (friendlyName)
            {
                case "Lite":
                    return Resource.Drawable.rummy_status;
                default:
                    return -1;
            }
        }

        private static int getLargeIcon(string friendlyName)
        {
            switch (friendlyName)
            {
                case "Lite":
                    return Resource.Drawable.rummy_icon;
                default:
                    return -1;
            }
        }

        private static int getColour(string friendlyName)
        {
            switch (friendlyName)
            {
                case "Lite":
                    return global::Android.Graphics.Color.Argb(255, 110, 110, 110);
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Build the notification
        /// </summary>
        /// <param name="nb"></param>
        /// <returns></returns>
        public static global::Android.App.Notification buildNotification(global::Android.App.Notification.Builder nb)
        {
            if ((int)global::Android.OS.Build.VERSION.SdkInt >= 16)
            {
                return nb.Build();
            }
            else
            {
                return nb.Notification;
            }
        }

        private static int getBase(string friendlyName)
        {
            switch (friendlyName)
            {
                case "Lite":
                    return 100;
                default:
                    return -1;
            }
        }
    }
}
