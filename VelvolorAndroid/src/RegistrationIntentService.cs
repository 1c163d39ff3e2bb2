using Android.App;
using Android.Content;
using Android.Gms.Gcm;
using Android.Gms.Iid;
using Android.Util;
using Android.Support.V4.App;

using System;
using MonoRummy.Global;

namespace Velvolor.Android {
    /// <summary>
    /// Not exported, so it can only be started within the app.
    /// </summary>
    [Service(Exported = false)]
    class RegistrationIntentService : JobIntentService {
        static readonly string[] Topics = new string[] { "global" };

        public RegistrationIntentService() : base() {
        }

        protected override void OnHandleWork(Intent p0) {
            try {
                Log.Info("RegistrationIntentService", "Calling InstanceID.GetToken");

                // Serialises token fetches that run at the same time on this instance.
                lock (this) {
                    var instanceID = InstanceID.GetInstance(this);
                    // GetToken blocks on the network, which is why it runs in background work.
                    var token = instanceID.GetToken("YOUR_GCM_SENDER_ID",
                        GoogleCloudMessaging.InstanceIdScope, null);
                    GlobalApp.Current.GCMTOKEN = token;
                }

            } catch (Exception e) {
                Log.Debug("RegistrationIntentService", "Failed to get a registration token");
                return;
            }
        }

        void SendRegistrationToAppServer(string token) {
            // Add custom implementation, as needed.
        }

        // Subscribe to any GCM topics of interest, as defined by the TOPICS constant.
        void SubscribeToTopics(string token, string[] topics) {
            // The topic path is "/topics/" plus the name, such as "/topics/global".
            foreach (string topic in topics) {
                var pubSub = GcmPubSub.GetInstance(this);
                pubSub.Subscribe(token, "/topics/" + topic, null);
            }
        }
    }

    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    class MyInstanceIDListenerService : Firebase.Iid.FirebaseInstanceIdService {

        // Passes the refreshed Firebase token to AppsFlyer for uninstall tracking.
        public override void OnTokenRefresh() {
            var refreshedToken = Firebase.Iid.FirebaseInstanceId.Instance;
            // Instance is checked but Token itself may still be null here.
            if (refreshedToken != null) {
                string token = refreshedToken.Token;
                Com.Appsflyer.AppsFlyerLib.Instance.UpdateServerUninstallToken(this.ApplicationContext, token);
            }
        }
    }
}
