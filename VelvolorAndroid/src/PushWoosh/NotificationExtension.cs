using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

using Pushwoosh.Notification;
using System;
using MonoRummy.Model.rummy;
using Newtonsoft.Json.Linq;
using Newtonsoft;
using Java.Lang;
using Newtonsoft.Json;
using MonoRummy.Global;
using static MonoRummy.App;
using Object = Java.Lang.Object;

namespace Velvolor.Android.PushWoosh {
    /// <summary>
    /// Custom notification service that shows a notification when message notification is received.
    /// </summary>
    [Register("com/talrodor/rummyapp/free/NotificationExtension")]
    public class NotificationExtension : NotificationServiceExtension {
        /// <summary>
        /// Assigned from outside; a non-null value is what lets HandlePush show a push in the app.
        /// </summary>
        public static Activity CurrentActivity { get; set; }

        protected override void OnMessageOpened(PushMessage p0) {
            base.OnMessageOpened(p0);
        }

        /// <summary>
        /// Returning true tells Pushwoosh the push was handled in the app and no system
        /// notification is needed; false lets the default flow continue.
        /// </summary>
        protected override bool OnMessageReceived(PushMessage p0) {
            Logger.WriteToFile(GlobalApp.LogTags.PUSHWOOSH.ToString(), "IsAppOnForeground " + IsAppOnForeground.ToString());
            if (IsAppOnForeground) {
                Logger.WriteToFile(GlobalApp.LogTags.PUSHWOOSH.ToString(), "NotificationServiceExtension OnMessageReceived");
                // Posted to the main looper because HandlePush shows UI and carries the MainThread
                // attribute.
                new Handler(ApplicationContext.MainLooper).Post(() => {
                    HandlePush(p0);
                });
                return true;
            } else {
                return false;
            }
        }

        protected override void StartActivityForPushMessage(PushMessage p0) {
            Logger.WriteToFile(GlobalApp.LogTags.PUSHWOOSH.ToString(), "NotificationServiceExtension StartActivityForPushMessage");
            // Falls through to starting an activity only when no activity is available to display
            // the push in the app.
            if (!HandlePush(p0)) {
                Logger.WriteToFile(GlobalApp.LogTags.PUSHWOOSH.ToString(), "NotificationServiceExtension StartActivityForPushMessage start activity");
                //start the launch activity
                if (GlobalApp.Current != null && !string.IsNullOrEmpty(GlobalApp.Current.MinimizedActivity)) {
                    string MinimizedActivity = GlobalApp.Current.MinimizedActivity;
                    // Unknown names start nothing.
                    switch (MinimizedActivity) {
                        case "LOBBYVIEW":
                            // Started from the application context, not an activity.
                            ApplicationContext.StartActivity(typeof(Views.LobbyView));
                            break;
                        case "LOGINVIEW":
                            ApplicationContext.StartActivity(typeof(Views.LoginView));
                            break;
                        case "GAMEVIEW":
                            ApplicationContext.StartActivity(typeof(Views.GameView));
                            break;
                    }
                } else {
                    var launchIntent = new Intent(ApplicationContext, typeof(SplashView));

                    // The "crash" extra is read by SplashView; its meaning is defined there.
                    launchIntent.PutExtra("crash", true);
                    // NewTask is required to start an activity from a non-activity context;
                    // ClearTask drops any existing task first.
                    launchIntent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.ClearTask | ActivityFlags.NewTask);

                    PendingIntent pendingIntent = PendingIntent.GetActivity(ApplicationContext, 0, launchIntent, PendingIntentFlags.OneShot);

                    AlarmManager alm = (AlarmManager)ApplicationContext.GetSystemService(Context.AlarmService);
                    // An alarm 100 ms from now fires the same OneShot intent, also started
                    // directly on the next line.
                    alm.Set(AlarmType.Rtc, JavaSystem.CurrentTimeMillis() + 100, pendingIntent);
                    ApplicationContext.StartActivity(launchIntent); // starting the activity from which you want to restart the application

                }
            }
        }

        [global::Android.Support.Annotation.MainThread]
        bool HandlePush(PushMessage message) {
            try {
                Logger.WriteToFile(GlobalApp.LogTags.PUSHWOOSH.ToString(), "NotificationServiceExtension HandlePush");
                var title = string.Empty;
                PushwooshJsonEntity pushData = null;

                // CustomData is parsed only for a title, which is then not used below; the display
                // copies message fields instead.
                if (!string.IsNullOrEmpty(message.CustomData)) {
                    // Malformed CustomData throws here and is reported by the catch, which then
                    // returns false.
                    pushData = JsonConvert.DeserializeObject<PushwooshJsonEntity>(message.CustomData);
                    title = pushData.title;
                } else {
                    title = message.Message;
                }

                if (CurrentActivity != null) {

                    var jsonObj = new PushwooshJsonEntity();
                    jsonObj.title = message.Message;
                    jsonObj.header = message.Header;
                    jsonObj.b = message.BigPictureUrl;
                    jsonObj.vib = message.Vibration ? "1" : "0";

                    if (GameApplication.Current != null) {
                        GameApplication.Current.ShowNotification(jsonObj);
                    }

                    return true;
                } else {
                    return false;
                }
            } catch (System.Exception ex) {
                Logger.ReportException(ex, "Logger Exception");
            }
            return false;
        }

        /// <summary>
        /// Cheap bracket check first, then a full parse; empty, plain-text or unbalanced input
        /// returns false without parsing.
        /// </summary>
        static bool IsValidJson(string strInput) {
            // A null argument throws here.
            strInput = strInput.Trim();
            if ((strInput.StartsWith("{", StringComparison.InvariantCultureIgnoreCase) && strInput.EndsWith("}", StringComparison.InvariantCultureIgnoreCase)) || //For object
                (strInput.StartsWith("[", StringComparison.InvariantCultureIgnoreCase) && strInput.EndsWith("]", StringComparison.InvariantCultureIgnoreCase))) //For array
            {
                try {
                    JToken.Parse(strInput);
                    return true;
                } catch (JsonReaderException jex) {
                    //Exception in parsing json
                    Console.WriteLine(jex.Message);
                    return false;
                } catch (System.Exception ex) //some other exception
                  {
                    Console.WriteLine(ex.ToString());
                    return false;
                }
            } else {
                return false;
            }
        }
    }
}
