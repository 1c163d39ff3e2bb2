/*
 * Decides at startup whether to prompt for an app update by comparing the installed version string
 * with a latest-version field, as an Android AsyncTask whose background step only logs and returns
 * that field. OnPostExecute either continues the SplashView flow or shows a non-cancelable dialog
 * whose buttons depend on versionInfo.is_supported. Both dialog variants open the Play Store
 * listing for the current package and record the user's choice in postLaunchData.is_install. A
 * separate routine downloads a Play Store page and pulls a version out of its HTML with two
 * chained regex matches.
 */
using System;
using Android.App;
using Android.OS;
using Java.IO;
using Java.Util.Regex;
using Android.Util;
using Android.Content;
using Android.Net;
using Android.Webkit;
using MonoRummy;

namespace Velvolor.Android
{
    public class ForceUpdateAsync : AsyncTask
    {
        /// <summary>
        /// Read by DoInBackground and OnPostExecute, and compared against currentVersion to decide
        /// whether an update is offered.
        /// </summary>
        private string latestVersion;
        private string currentVersion;
        private Context context;
        private VersionInfo versionInfo;
        private AlertDialog.Builder builder;
        /// <summary>
        /// Shared with the caller; the dialog buttons set is_install to false when the user goes to
        /// the store and to true on "Remind Later".
        /// </summary>
        private PostLaunchData postLaunchData;

        public ForceUpdateAsync(string currentVersion, Context context, VersionInfo versionInfo, PostLaunchData postLaunchData)
        {
            this.currentVersion = currentVersion;
            this.context = context;
            this.versionInfo = versionInfo;
            this.postLaunchData = postLaunchData;
        }

        /// <summary>
        /// The value returned here reaches OnPostExecute as result, but OnPostExecute reads the
        /// latestVersion field instead.
        /// </summary>
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            try
            {
                Log.Verbose("latestversion", "---" + latestVersion);
            }
            catch (IOException e)
            {
                e.PrintStackTrace();
            }
            return latestVersion;
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            // A null or empty latestVersion shows no dialog and does not call DetectNetwork or
            // ShowSplashView.
            if (!string.IsNullOrEmpty(latestVersion))
            {
                // Any difference counts as an update, not only a higher version: "1.2.0" against
                // "1.2.0" (or "1.2.0" against "1.2.0" in other casing) continues the splash, while
                // "1.2.0" against "1.1.9" shows the dialog.
                if (!currentVersion.Equals(latestVersion, StringComparison.OrdinalIgnoreCase))//when version update available
                {
                    ShowUpdateDialoge();
                }
                else
                {
                    (context as SplashView).DetectNetwork();
                    (context as SplashView).ShowSplashView((context as SplashView).networkEntity);
                }
            }
        }

        public void showForceUpdateDialog()
        {
            try
            {
                // The listing is found by this app's own PackageName, so versionInfo.link decides
                // only whether the store is opened, not where.
                context.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("market://details?id=" + context.PackageName)));
            }
            catch (Exception anfe)//google play app not available
            {
                context.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + context.PackageName)));
            }
        }

        private void ShowUpdateDialoge()
        {
            // The lowercase comparison makes "TRUE" and "True" match too; any value other than
            // true or false shows no dialog and leaves the splash flow waiting.
            if (versionInfo.is_supported.ToLower().Equals("true"))
            {
                builder = new AlertDialog.Builder(context);
                builder.SetMessage("Newer version of this app is available, Would you like to upgrade?")
                    .SetPositiveButton("OK", (sender, args) =>
                    {
                        if (!string.IsNullOrEmpty(versionInfo.link))
                        {
                            postLaunchData.is_install = false;
                            showForceUpdateDialog();
                        }
                        else
                        {
                            (context as SplashView).UpdateFailed();
                        }
                    })
                    .SetNegativeButton("Remind Later", (sender, args) =>
                    {
                        postLaunchData.is_install = true;
                        (context as SplashView).DetectNetwork();
                        (context as SplashView).ShowSplashView((context as SplashView).networkEntity);
                    });
                // With cancel disabled, back or outside taps do nothing, so the user must choose
                // one of the two buttons.
                builder.SetCancelable(false);
                builder.Create().Show();
            }
            else if (versionInfo.is_supported.ToLower().Equals("false"))
            {
                builder = new AlertDialog.Builder(context);
                builder.SetMessage("Newer version of this app is available, Would you like to upgrade?")
                    .SetPositiveButton("OK", (sender, args) =>
                    {
                        if (!string.IsNullOrEmpty(versionInfo.link))
                        {
                            postLaunchData.is_install = false;
                            showForceUpdateDialog();
                        }
                        else
                        {
                            (context as SplashView).UpdateFailed();
                        }
                    })
                    .SetNegativeButton("Exit", (sender, args) =>
                    {
                        (context as SplashView).ExitApp();
                    });
                builder.SetCancelable(false);
                builder.Create().Show();
            }
        }

        /// <summary>
        /// The page URL is fixed and requests hl=en so the English "Current Version" label in the
        /// first pattern can match.
        /// </summary>
        private async void CheckPlayStoreVersion()
        {
            string currentVersion_PatternSeq = "<div[^>]*?>Current\\sVersion</div><span[^>]*?>(.*?)><div[^>]*?>(.*?)><span[^>]*?>(.*?)</span>";
            string appVersion_PatternSeq = "htlgb\">([^<]*)</s";

            AppManager appManager = new AppManager();
            var playStore = await appManager.AppStoreVersionString("https://play.google.com/store/apps/details?id=com.example.client&hl=en");

            if (!string.IsNullOrEmpty(playStore))
            {
                // The first match narrows the HTML to group 1 of the block following the "Current
                // Version" label; the second pattern is then run only on that fragment to capture
                // the text after htlgb">.
                var currentVersionString = matchPattern(currentVersion_PatternSeq, playStore);

                if (currentVersionString != null)
                {
                    var matchPatterns = matchPattern(appVersion_PatternSeq, currentVersionString);
                }
            }
        }


        /**
     * Returns the first group of the first match of the pattern, otherwise an empty string
     */
        private string matchPattern(string pattern, string version)
        {
            // Example: pattern "v(\d+)" on "app v42 v7" finds "v42" first and returns "42"; with
            // no match the empty string is returned.
            string returnStr = string.Empty;
            Pattern p = null;

            p = Pattern.Compile(pattern);
            if (p == null)
            {
                return null;
            }

            Matcher m = p.Matcher(version);
            if (m.Find())
            {
                return m.Group(1);
            }
            return returnStr;
        }
    }
}
