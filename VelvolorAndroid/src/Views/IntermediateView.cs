/*
 * Picks the server endpoints for the app before it starts. OnCreate first looks for a separate
 * configurator activity, which must resolve and be signed with this app's certificate. If it is
 * there, OnCreate starts it and waits; if not, it writes the default SFS host, port, base URL and
 * promotion URL into GlobalApp.Current. OnActivityResult reads the returned extras, or falls back
 * to the same defaults. Every exit path shown reports Result.Ok and finishes, so the activity that
 * launched this one always gets Ok, whichever source set the values.
 */
using Firebase;

namespace Velvolor.Android.Views
{
    using global::Android.App;
	using global::Android.Content;
	using global::Android.Content.PM;
	using global::Android.Graphics;
	using global::Android.OS;
	using global::Android.Views;
	using global::Android.Widget;
	using Firebase.Iid;
	using MonoRummy;
	using MonoRummy.Global;
	using Newtonsoft.Json;

	[Activity(Label = "Talrodor Rummy", Theme = "@android:style/Theme.NoTitleBar", Icon = "@drawable/ic_lite", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = (ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.ScreenSize))]
	public class IntermediateView : Activity
	{
		private bool activityFound = true;
		const int Request_Code_Fetch_Active_Config = 1;
		static string CONFIGURATOR_PACKAGE_NAME = "com.adda52rummy.configurator";
		static string CONFIGURATOR_QUERY_ACTIVITY = $"{CONFIGURATOR_PACKAGE_NAME}.ActiveConfigQueryActivity";
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			FirebaseApp.InitializeApp(this);
			Intent configQueryIntent = new Intent(Intent.ActionMain);
			configQueryIntent.AddCategory(Intent.CategoryLauncher);
			configQueryIntent.SetComponent(new ComponentName(CONFIGURATOR_PACKAGE_NAME, CONFIGURATOR_QUERY_ACTIVITY));
			configQueryIntent.SetFlags(ActivityFlags.SingleTop);

			// Both checks must pass: an activity has to resolve for the explicit component, and
			// the configurator package has to share this app's signing certificate. If either
			// fails, no configuration is asked for from it.
			if (this.PackageManager.QueryIntentActivities(configQueryIntent, 0).Count > 0
				&& this.PackageManager.CheckSignatures(this.PackageName, CONFIGURATOR_PACKAGE_NAME) == SignatureResult.Match)
			{
				//ActiveConfigQueryActivity activity found
				this.StartActivityForResult(configQueryIntent, Request_Code_Fetch_Active_Config);
			}
			else
			{
				//ActiveConfigQueryActivity activity not found
				//DefaultActiveConfig
				GlobalApp.Current.SfsIP = "sfs.gamehost.example";
				GlobalApp.Current.base_url = "https://www.gamehost.example/";
				GlobalApp.Current.PromotionUrl = "https://m.bannerhost.example:3336/provide_banners";
				GlobalApp.Current.SfsPort = 9933;
				// Ok is returned even though only defaults were applied, so the caller cannot tell
				// the two cases apart.
				SetResult(Result.Ok, null);
				Finish();
			}
		}



		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			// Any result other than Ok, a cancelled configurator included, takes the defaults;
			// protocol and ApiIP are left as they were on this path.
			if (resultCode != Result.Ok)
			{
				GlobalApp.Current.SfsIP = "sfs.gamehost.example";
				GlobalApp.Current.base_url = "https://www.gamehost.example/";
				GlobalApp.Current.PromotionUrl = "https://m.bannerhost.example:3336/provide_banners";
				GlobalApp.Current.SfsPort = 9933;
				//ActiveConfigQueryActivity  went wrong
			}
			else if (requestCode == Request_Code_Fetch_Active_Config)
			{
				//ConfigQueryActivityFound
				if (data != null)
				{
					Bundle extras = data.Extras;
					bool isSSLRequired = extras.GetBoolean("ssl-enabled");
					if (isSSLRequired)
					{
						GlobalApp.Current.protocol = "https://";
					}
					else
					{
						GlobalApp.Current.protocol = "http://";
					}
					string apiServer = extras.GetString("api-server");
					string sfsServer = extras.GetString("sfs-server");
					// GetInt gives 0 when "sfs-port" is missing, and that 0 is stored as the port
					// if an api server is present.
					int sfsPort = extras.GetInt("sfs-port");
					// Only the api server decides between the returned values and the defaults;
					// sfsServer is assigned even if it is null or empty.
					if (!string.IsNullOrEmpty(apiServer))
					{

						GlobalApp.Current.SfsIP = sfsServer;
						GlobalApp.Current.ApiIP = apiServer;
						if (sfsServer == "sfs.gamehost.example")
						{
							GlobalApp.Current.base_url = "https://www.gamehost.example/";
							GlobalApp.Current.PromotionUrl = "https://m.bannerhost.example:3336/provide_banners";
						}
						else
						{
							GlobalApp.Current.base_url = GlobalApp.Current.protocol + GlobalApp.Current.ApiIP + "/";
							GlobalApp.Current.PromotionUrl = "http://203.0.113.71:3000/provide_banners";
						}
						GlobalApp.Current.SfsPort = sfsPort;
					}
					else
					{
						//Default Active Config
						GlobalApp.Current.SfsIP = "sfs.gamehost.example";
						GlobalApp.Current.base_url = "https://www.gamehost.example/";
						GlobalApp.Current.PromotionUrl = "https://m.bannerhost.example:3336/provide_banners";
						GlobalApp.Current.SfsPort = 9933;
					}
				}
				else
				{
					//Default Active Config
					GlobalApp.Current.SfsIP = "sfs.gamehost.example";
					GlobalApp.Current.base_url = "https://www.gamehost.example/";
					GlobalApp.Current.PromotionUrl = "https://m.bannerhost.example:3336/provide_banners";
					GlobalApp.Current.SfsPort = 9933;
				}
			}
			// Every branch above ends here, so the result is always Ok.
			SetResult(Result.Ok, null);
			Finish();
		}

	}
}
