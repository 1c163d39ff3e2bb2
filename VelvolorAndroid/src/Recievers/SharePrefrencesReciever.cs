/*
 * Handles two broadcast actions. One carries user credentials as JSON and stores them in the app's
 * private preferences with remember-me turned on. The other ends the whole process. The intent
 * filter declares only the credentials action, so the kill action reaches this receiver only
 * through another registration or an explicit intent.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using MonoRummy;
using Newtonsoft.Json;

namespace Velvolor.Android.Recievers
{
    [BroadcastReceiver(Enabled = true, Name = "com.talrodor.rummyapp.free.SharePrefrencesReciever")]
    [IntentFilter(new[] { "com.talrodor.rummyapp.free" })]
    public class SharePrefrencesReciever : BroadcastReceiver
    {
        const String MYPREFERENCES = "MYPREF";
        // Reassigned on each credentials broadcast, and null until the first one arrives.
        public ISharedPreferences prefs;
        public override void OnReceive(Context context, Intent intent)
        {
            MonoRummy.App.Logger.WriteToFile(nameof(SharePrefrencesReciever), "OnReceive action "+intent.Action);
            if (intent.Action == "com.talrodor.rummyapp.free")
            {
                prefs = context.GetSharedPreferences(MYPREFERENCES, FileCreationMode.Private);
                string credentialsJsonString = intent.GetStringExtra("USERCREDENTIALS");
                // A missing or empty extra becomes null without calling the deserializer.
                UserCredentials credentialsJsonObj = String.IsNullOrEmpty(credentialsJsonString) ? null : JsonConvert.DeserializeObject<UserCredentials>(credentialsJsonString);
                // All three fields must be non-empty. Otherwise nothing is written, so a partial
                // payload never overwrites stored values.
                if (credentialsJsonObj != null && !String.IsNullOrEmpty(credentialsJsonObj.userName) && !String.IsNullOrEmpty(credentialsJsonObj.password) && !String.IsNullOrEmpty(credentialsJsonObj.timeStamp))
                {
                    ISharedPreferencesEditor editor = prefs.Edit();
                    editor.PutString("UserName", credentialsJsonObj.userName);
                    editor.PutString("Password", credentialsJsonObj.password);
                    editor.PutString("TimeStamp", credentialsJsonObj.timeStamp);
                    editor.PutBoolean("RememberMe", true);
                    // Apply writes to disk asynchronously, so OnReceive returns without waiting
                    // for the save.
                    editor.Apply();
                }
            }
            else if (intent.Action == "KILLPROCESS")
            {
                // Kills the current process by its own pid, then calls Exit(0) as a second way to
                // end it.
                global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
                System.Environment.Exit(0);
            }
        }
    }
}
