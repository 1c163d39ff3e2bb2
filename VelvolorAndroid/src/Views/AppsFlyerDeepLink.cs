/*
 * Receives HTTPS app links for the activity declared below, passes them to the AppsFlyer SDK, and
 * turns the attribution data the SDK later returns into navigation. OnCreate makes this instance
 * reachable from the application object and attaches a nested conversion listener. The SDK's
 * callbacks into that listener pull an id and a name out of the data dictionary, store them on
 * GlobalApp.Current and call GoToSplash. After a one-second delay, GoToSplash starts SplashView
 * or, when GlobalApp.Current.MinimizedActivity names a screen, reopens that screen with the stored
 * id and name. Every route that starts a screen also finishes this activity through the listener's
 * saved context.
 */
namespace Velvolor.Android.Views
{
    using System;

    using Com.Appsflyer;
    using Newtonsoft.Json;

    using global::Android.App;
    using global::Android.Content;
    using global::Android.OS;
    using global::Android.Provider;
    using global::Android.Runtime;
    using global::Android.Util;
    using global::Android.Widget;
    using global::Android.Net;
    using System.Collections.Generic;
    using System.Linq;

    using MonoRummy.Global;
    using MonoRummy;
    using MonoRummy.Services;


    /// <summary>
    /// SingleInstance keeps this activity alone in its own task. The intent filter accepts only
    /// https VIEW links to the declared host whose path begins with the declared prefix, and
    /// AutoVerify asks Android to verify that host for app-link handling.
    /// </summary>
    [Activity(
     Label = "Talrodor Rummy",
            Theme = "@android:style/Theme.NoTitleBar",
            Icon = "@drawable/ic_lite",
            ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait,
            ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Keyboard | global::Android.Content.PM.ConfigChanges.KeyboardHidden | global::Android.Content.PM.ConfigChanges.Orientation,
            ClearTaskOnLaunch = true,
          LaunchMode = global::Android.Content.PM.LaunchMode.SingleInstance)]
    [IntentFilter(new[] { global::Android.Content.Intent.ActionView },
     AutoVerify = true,
        Categories = new[] { Intent.CategoryDefault, global::Android.Content.Intent.CategoryBrowsable },
        Label = "Talrodor Rummy",
        DataHost = "deeplink.example",
        DataScheme = "https",
        DataPathPrefix = "/ONELINK_ID")]
    public class AppsFlyerDeepLink : Activity
    {
        Handler handler;

        // Registration order matters: the SDK gets the link first and the listener second, so
        // attribution results arrive later through the listener's callbacks rather than as a
        // return value here.
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The field is overwritten on each OnCreate, so it always points at the most recently
            // created instance.
            GameApplication.Current.deepLink = this;
            AppsFlyerLib.Instance.SendDeepLinkData(this);

            // The listener keeps this activity as its context, so its navigation code can start
            // screens from it and later finish it.
            AppsFlyerLib.Instance.RegisterConversionListener(this, new DeepLinkConversionDelegate(this));

            AppsFlyerLib.Instance.SendPushNotificationData(this);
             handler = new Handler();
            Log.Verbose(GlobalApp.Current.LogTag, "Oncreate deeplink");
        }

        // Deriving from Java.Lang.Object lets Xamarin hand this listener to the Java SDK. Its
        // Handler is created on the thread that constructs it, here the activity's UI thread
        // inside OnCreate, so GoToSplash's delayed work runs on that thread.
        class DeepLinkConversionDelegate : Java.Lang.Object, IAppsFlyerConversionListener
        {
            /// <summary>
            /// Typed as Context but always an AppsFlyerDeepLink, since the only constructor takes
            /// one; the casts before each Finish call rely on that.
            /// </summary>
            Context _context;
            Handler handler;
            string Tag = "AFConvnDelegate";

            public DeepLinkConversionDelegate(AppsFlyerDeepLink context)
            {
                Log.Verbose(Tag, "AppsFlyerConversionDelegate constructor");
                _context = context;
                handler = new Handler();
            }

            public void OnAppOpenAttribution(System.Collections.Generic.IDictionary<string, string> p0)
            {
                try
                {
                    var id = string.Empty;
                    var name = string.Empty;
                    var LinkValue = string.Empty;
                    var tourneyname = string.Empty;
                    // TryGetValue leaves LinkValue null when the key is absent; the ContainsKey
                    // check below keeps Uri.Parse from ever seeing that null.
                    p0.TryGetValue("link", out LinkValue);
                    if (p0.ContainsKey("link"))
                    {
                        var LinkValueUri = global::Android.Net.Uri.Parse(LinkValue);
                        // GetQueryParameter returns null for a missing parameter, which the
                        // IsNullOrEmpty checks below treat the same as empty.
                        id = LinkValueUri.GetQueryParameter("id");
                        name = LinkValueUri.GetQueryParameter("name");
                        tourneyname = LinkValueUri.GetQueryParameter("tourneyname");
                    }
                    // Even after this fallback, the ContainsKey blocks that follow still override
                    // the values with any top-level id, name or tourneyname key that is present.
                    if (string.IsNullOrEmpty(id) && string.IsNullOrEmpty(name))
                    {
                        p0.TryGetValue("id", out id);
                        p0.TryGetValue("name", out name);
                        p0.TryGetValue("tourneyname", out tourneyname);
                    }

                    if (p0.ContainsKey("id"))
                    {
                        var item = p0.FirstOrDefault((p) => p.Key == "id");
                        id = item.Value;
                    }
                    if (p0.ContainsKey("name"))
                    {
                        var item1 = p0.FirstOrDefault((p) => p.Key == "name");
                        name = item1.Value;
                    }
                    if (p0.ContainsKey("tourneyname"))
                    {
                        tourneyname = p0.FirstOrDefault((p) => p.Key == "tourneyname").Value;
                    }

                    // Campaign sub-parameters beat every other source for id and name; tourneyname
                    // has no such override and is only logged.
                    if (p0.ContainsKey("af_sub1"))
                    {
                        var item = p0.FirstOrDefault((p) => p.Key == "af_sub1");
                        id = item.Value;
                    }
                    if (p0.ContainsKey("af_sub2"))
                    {
                        var item1 = p0.FirstOrDefault((p) => p.Key == "af_sub2");
                        name = item1.Value;
                    }

                    Log.Verbose(Tag, " OnAppOpenAttribution id " + id + " name " + name + " tourney name "+tourneyname);


                    // A partial match, such as an id with no name, leaves the globals untouched
                    // and starts no screen.
                    if (!string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(name))
                    {
                        Log.Verbose(GlobalApp.Current.LogTag, "OnAppOpenAttribution id name  set");

                        // StartExistingActivity reads these globals rather than GoToSplash's
                        // arguments, so they must be set before GoToSplash runs.
                        GlobalApp.Current.DeepLinkID = id;
                        GlobalApp.Current.DeepLinkName = name;
                        GoToSplash(id, name);
                    }

                    foreach (var item in p0)
                    {
                        Log.Verbose(Tag, "OnAppOpenAttribution null  Key " + item.Key + " value " + item.Value);
                    }


                }
                catch (Exception ex)
                {
                    Log.Verbose(Tag, ex.StackTrace);
                }
            }

            public void OnAttributionFailure(string p0)
            {
                Log.Verbose(Tag, "OnInstallConversionDataLoaded " + p0);
            }

            /// <summary>
            /// Parses the same sources with the same precedence as OnAppOpenAttribution. Unlike
            /// that method, it stores id and name and calls GoToSplash unconditionally, even when
            /// both are empty, and leaves GoToSplash to decide whether a screen starts. It also
            /// copies a media_source value, if one is present, into
            /// AppsFlyerEvents.Current.MediaSource.
            /// </summary>
            public void OnInstallConversionDataLoaded(System.Collections.Generic.IDictionary<string, string> p0)
            {
                try
                {
                    var id = string.Empty;
                    var name = string.Empty;
                    var LinkValue = string.Empty;
                    string ismediasource = string.Empty;

                    var tourneyname = string.Empty;
                    p0.TryGetValue("link", out LinkValue);
                    if (p0.ContainsKey("link"))
                    {
                        var LinkValueUri = global::Android.Net.Uri.Parse(LinkValue);
                        id = LinkValueUri.GetQueryParameter("id");
                        name = LinkValueUri.GetQueryParameter("name");
                        tourneyname = LinkValueUri.GetQueryParameter("tourneyname");
                    }
                    if (string.IsNullOrEmpty(id) && string.IsNullOrEmpty(name))
                    {
                        p0.TryGetValue("id", out id);
                        p0.TryGetValue("name", out name);
                        p0.TryGetValue("tourneyname", out tourneyname);
                    }
                    if (p0.ContainsKey("id"))
                    {
                        var item = p0.FirstOrDefault((p) => p.Key == "id");
                        id = item.Value;
                    }
                    if (p0.ContainsKey("name"))
                    {
                        var item1 = p0.FirstOrDefault((p) => p.Key == "name");
                        name = item1.Value;
                    }
                    if (p0.ContainsKey("tourneyname"))
                    {
                        tourneyname = p0.FirstOrDefault((p) => p.Key == "tourneyname").Value;
                    }

                    if (p0.ContainsKey("is_first_launch"))
                    {
                        var item2 = p0.FirstOrDefault((p) => p.Key == "is_first_launch");
                        ismediasource = item2.Value;
                    }

                    if (p0.ContainsKey("af_sub1"))
                    {
                        var item = p0.FirstOrDefault((p) => p.Key == "af_sub1");
                        id = item.Value;
                    }
                    if (p0.ContainsKey("af_sub2"))
                    {
                        var item1 = p0.FirstOrDefault((p) => p.Key == "af_sub2");
                        name = item1.Value;
                    }

                    Log.Verbose(Tag, " OnInstallConversionDataLoaded id " + id + " name " + name + " tourney name "+tourneyname);

                    Log.Verbose(GlobalApp.Current.LogTag, "OnInstallConversionDataLoaded id name  set");

                    // Null or empty values are stored too, which replaces any id and name that an
                    // earlier callback left in GlobalApp.Current.
                    GlobalApp.Current.DeepLinkID = id;
                    GlobalApp.Current.DeepLinkName = name;
                    GoToSplash(id, name);





                    foreach (var item in p0)
                    {
                        Log.Verbose(Tag, "OnInstallConversionDataLoaded null  Key " + item.Key + " value " + item.Value);
                    }

                    // This second pass over the dictionary has only one effect besides logging:
                    // capturing media_source.
                    foreach (var item in p0)
                    {
                        if (item.Key == "media_source")
                        {
                            AppsFlyerEvents.Current.MediaSource = item.Value;
                        }
                        Log.Verbose(Tag, "OnInstallConversionDataLoaded  Key " + item.Key + " value " + item.Value);
                    }



                }
                catch (Exception ex)
                {
                    Log.Verbose(Tag, ex.StackTrace);
                }
            }

            public void OnInstallConversionFailure(string p0)
            {
                Log.Verbose(Tag, "OnInstallConversionFailure = " + p0);
            }

            /// <summary>
            /// Defers navigation by one second on the listener's handler, with id and name captured
            /// by the lambda. With no minimized screen recorded, SplashView starts with id and name
            /// as extras when both are set, or with no extras if splash has not started yet. If
            /// both are missing and splash has already started, nothing runs and this activity
            /// stays open. A recorded minimized screen goes to StartExistingActivity instead.
            /// </summary>
            private void GoToSplash(string id, string name)
            {

                handler.PostDelayed(() =>
                {
                    Log.Verbose(GlobalApp.Current.LogTag, "setAttributionText deeplink data " + id + " name " + name);

                    if (string.IsNullOrEmpty(GlobalApp.Current.MinimizedActivity))
                    {
                        if (!string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(name))
                        {
                            Intent deepLink = new Intent(_context, typeof(SplashView));
                            deepLink.PutExtra("id", id);
                            deepLink.PutExtra("name", name);
                            Log.Verbose(GlobalApp.Current.LogTag, "DeepLink FRomINTETN start Splash ");
                            // Here Finish follows StartActivity at once, whereas the tourney
                            // branches of StartExistingActivity wait a further second before
                            // finishing.
                            _context.StartActivity(deepLink);
                            ((AppsFlyerDeepLink)_context).Finish();
                        }
                        else if (!GlobalApp.Current.IsSplashStarted)
                        {
                            Intent deepLink = new Intent(_context, typeof(SplashView));
                            Log.Verbose(GlobalApp.Current.LogTag, "DeepLink FRomINTETN start Splash ");
                            _context.StartActivity(deepLink);
                            ((AppsFlyerDeepLink)_context).Finish();
                        }
                    }
                    else
                    {
                        StartExistingActivity();
                    }
                    
                }, 1000);
                
            }


            /// <summary>
            /// Reopens the screen named by GlobalApp.Current.MinimizedActivity, using the stored
            /// DeepLinkID and DeepLinkName. Without both values, it starts the plain screen and
            /// finishes at once. With both, it passes them as TOURNEY_ID and TOURNEY_NAME, clears
            /// IsLoginVisible, and finishes after another one-second delay. A value other than the
            /// four cases matches nothing, so no screen starts and this activity is not finished.
            /// </summary>
            private void StartExistingActivity()
            {
                Log.Verbose(GlobalApp.Current.LogTag, "SplashView StartExistingActivity " + GlobalApp.Current.MinimizedActivity);
                App.Logger.WriteToFile(GlobalApp.LogTags.AppflyerDeeplink.ToString(), "StartExistingActivity " + GlobalApp.Current.MinimizedActivity);



                switch (GlobalApp.Current.MinimizedActivity)
                {

                    case "LOBBYVIEW":
                        {

                            if (string.IsNullOrEmpty(GlobalApp.Current.DeepLinkID) || string.IsNullOrEmpty(GlobalApp.Current.DeepLinkName))
                            {
                                _context.StartActivity(typeof(LobbyView));
                                ((AppsFlyerDeepLink)_context).Finish();
                            }
                            else
                            {
                                Intent startLobby = new Intent(_context, typeof(LobbyView));
                                startLobby.PutExtra("TOURNEY_ID", GlobalApp.Current.DeepLinkID);
                                startLobby.PutExtra("TOURNEY_NAME", GlobalApp.Current.DeepLinkName);
                                GlobalApp.Current.IsLoginVisible = false;
                                // ClearTask only takes effect together with NewTask; the pair
                                // makes LobbyView the only activity in its task.
                                startLobby.AddFlags(ActivityFlags.NewTask | ActivityFlags.BroughtToFront | ActivityFlags.ClearTask);
                                Log.Verbose(GlobalApp.Current.LogTag, "SplashView FRomINTETN start Lobby  activity");
                                 _context.StartActivity(startLobby);
                                handler.PostDelayed(() =>
                                {

                                    ((AppsFlyerDeepLink)_context).Finish();

                                }, 1000);
                            }
                        }
                        break;
                    case "LOGINVIEW":
                        {
                            if (string.IsNullOrEmpty(GlobalApp.Current.DeepLinkID) || string.IsNullOrEmpty(GlobalApp.Current.DeepLinkName))
                            {
                                _context.StartActivity(typeof(LoginView));
                                ((AppsFlyerDeepLink)_context).Finish();

                            }
                            else
                            {
                                Intent startLogin = new Intent(_context, typeof(LoginView));
                                startLogin.PutExtra("TOURNEY_ID", GlobalApp.Current.DeepLinkID);
                                startLogin.PutExtra("TOURNEY_NAME", GlobalApp.Current.DeepLinkName);
                                GlobalApp.Current.IsLoginVisible = false;
                                startLogin.AddFlags(ActivityFlags.NewTask | ActivityFlags.BroughtToFront | ActivityFlags.ClearTask);
                                Log.Verbose(GlobalApp.Current.LogTag, "SplashView FRomINTETN start login  activity id " + GlobalApp.Current.DeepLinkID + " name " + GlobalApp.Current.DeepLinkName);
                                _context.StartActivity(startLogin);
                                handler.PostDelayed(() =>
                                {

                                    ((AppsFlyerDeepLink)_context).Finish();

                                }, 1000);
                            }
                        }
                        break;
                    // With link data, a minimized game routes to LobbyView rather than GameView,
                    // carrying the tourney extras; only the path without link data reopens
                    // GameView.
                    case "GAMEVIEW":
                        {
                            if (string.IsNullOrEmpty(GlobalApp.Current.DeepLinkID) || string.IsNullOrEmpty(GlobalApp.Current.DeepLinkName))
                            {
                                _context.StartActivity(typeof(GameView));
                                ((AppsFlyerDeepLink)_context).Finish();

                            }
                            else
                            {

                                Intent startLogin = new Intent(_context, typeof(LobbyView));
                                startLogin.PutExtra("TOURNEY_ID", GlobalApp.Current.DeepLinkID);
                                startLogin.PutExtra("TOURNEY_NAME", GlobalApp.Current.DeepLinkName);
                                startLogin.AddFlags(ActivityFlags.NewTask | ActivityFlags.BroughtToFront | ActivityFlags.ClearTask);
                                GlobalApp.Current.IsLoginVisible = false;
                                Log.Verbose(GlobalApp.Current.LogTag, "SplashView FRomINTETN start GAMEVIEW  activity");
                                _context.StartActivity(startLogin);
                                handler.PostDelayed(() =>
                                {

                                    ((AppsFlyerDeepLink)_context).Finish();

                                }, 1000);

                            }
                        }

                        break;

                    // Both branches of this case lead to LoginView, with or without the tourney
                    // extras.
                    case "NOACTIVITY":
                        {

                            if (string.IsNullOrEmpty(GlobalApp.Current.DeepLinkID) || string.IsNullOrEmpty(GlobalApp.Current.DeepLinkName))
                            {
                                _context.StartActivity(typeof(LoginView));
                                ((AppsFlyerDeepLink)_context).Finish();

                            }
                            else
                            {
                                GlobalApp.Current.IsLoginVisible = false;
                                Intent startLogin = new Intent(_context, typeof(LoginView));
                                startLogin.PutExtra("TOURNEY_ID", GlobalApp.Current.DeepLinkID);
                                startLogin.PutExtra("TOURNEY_NAME", GlobalApp.Current.DeepLinkName);
                                startLogin.AddFlags(ActivityFlags.NewTask | ActivityFlags.BroughtToFront | ActivityFlags.ClearTask);
                                Log.Verbose(GlobalApp.Current.LogTag, "SplashView FRomINTETN start login No activity");
                                _context.StartActivity(startLogin);
                                handler.PostDelayed(() =>
                                {

                                    ((AppsFlyerDeepLink)_context).Finish();

                                }, 1000);
                            }
                        }
                        break;
                }
            }
        }
    }

}
