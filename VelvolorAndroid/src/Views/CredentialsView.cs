/*
 * Runs as an exported MAIN-action activity that reads saved login details from the private MYPREF
 * preferences and returns them to its caller as an activity result. When RememberMe is set and
 * both user name and password are non-empty, the result carries them with the timestamp as
 * UserCredentials JSON under USERCREDENTIALS; otherwise that extra is an empty string. It then
 * checks the running processes for the free app's package name and finishes itself, choosing the
 * finish call by API level.
 */
namespace Velvolor.Android.Views
{
    using System;
    using MonoRummy;
    using MonoRummy.Global;

    using Newtonsoft.Json;

    using global::Android.App;
    using global::Android.Content;
    using global::Android.Content.PM;
    using global::Android.Graphics;
    using global::Android.OS;
    using global::Android.Runtime;
    using global::Android.Views;
    using global::Android.Widget;
    using global::Android.Util;
    using System.Collections.Generic;
    using Hashing = PCLCrypto;

    [Activity(
    Label = "Talrodor Rummy",
           Theme = "@android:style/Theme.NoTitleBar",
           Icon = "@drawable/ic_lite",
           ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait,
           ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Keyboard | global::Android.Content.PM.ConfigChanges.KeyboardHidden | global::Android.Content.PM.ConfigChanges.Orientation,
           Name = "com.talrodor.rummyapp.free.CredentialsView",
           Exported = true)]
    [IntentFilter(new[] { Intent.ActionMain })]
    public class CredentialsView : Activity
    {
        private const string MYPREFERENCES = "MYPREF";
        public ISharedPreferences prefs;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            prefs = GetSharedPreferences(MYPREFERENCES, FileCreationMode.Private);
            string username = prefs.GetString("UserName", string.Empty);
            string p = prefs.GetString("Password", string.Empty);
            bool remember = prefs.GetBoolean("RememberMe", false);
            string timestamp = prefs.GetString("TimeStamp", string.Empty);
            System.Console.WriteLine("SPLASHVIEW freeroll app CredentialsView " + username + "is" + remember.ToString() + "time" + timestamp);
            Intent backIntent = new Intent();

            if (remember && !string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(p))
            {
                string CredentailsJson = JsonConvert.SerializeObject(new UserCredentials()
                {
                    userName = username,
                    password = p,
                    timeStamp = timestamp
                });
                backIntent.PutExtra("USERCREDENTIALS", CredentailsJson);
            }
            else
            {
                backIntent.PutExtra("USERCREDENTIALS", string.Empty);
            }

            // The result must be set before finishing, since the caller receives it only when this
            // activity finishes.
            SetResult(Result.Ok, backIntent);
            KillFreerollPid();
            // FinishAffinity exists from API 16 and FinishAndRemoveTask from API 21; below 16
            // neither branch runs, and the activity is not finished here.
            if ((int)global::Android.OS.Build.VERSION.SdkInt >= 16 && (int)global::Android.OS.Build.VERSION.SdkInt < 21)
            {
                FinishAffinity();
            }
            else if ((int)global::Android.OS.Build.VERSION.SdkInt >= 21)
            {
                FinishAndRemoveTask();
            }

        }

        // Acts only on a non-null, non-empty process list. A process named after the free app
        // package leads to a KillProcess call with that package's uid. If no process matches, the
        // call targets this app's own pid, which ends the current process.
        void KillFreerollPid()
        {
            bool found_freerollapp = false;
            IList<ActivityManager.RunningAppProcessInfo> pids = (ApplicationContext.GetSystemService(Context.ActivityService) as ActivityManager).RunningAppProcesses;
            if (pids != null)
            {
                if (pids.Count > 0)
                {
                    foreach (var runningAppProcess in pids)
                    {
                        if (runningAppProcess.ProcessName == "com.talrodor.rummyapp.free")
                        {
                            found_freerollapp = true;
                            int uid = global::Android.OS.Process.GetUidForName("com.talrodor.rummyapp.free");
                            App.Logger.WriteToFile("PROCESSID ", "FREEROLLAPP " + global::Android.OS.Process.MyPid());
                            global::Android.OS.Process.KillProcess(uid);

                        }
                    }
                    if (!found_freerollapp)
                        global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
                }
            }
        }

    }

}
