// Stand-in for the configurator companion app the app queries for its servers: installed on the
// stand-in phone under the names the app itself asks for, signed like the app, its query activity
// answers this machine's game server stand-in.
using Android.App;
using Android.Content;
using Android.OS;

namespace Device
{
    public class ConfiguratorQueryActivity : Activity
    {
        internal static int HttpPort;
        internal static int SfsPort;

        /// <summary>Another app's process: its screen reports to none of the app's lifecycle callbacks.</summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            var config = new Intent();
            config.PutExtra("api-server", "127.0.0.1:" + HttpPort);
            config.PutExtra("sfs-server", "127.0.0.1");
            config.PutExtra("sfs-port", SfsPort);
            config.PutExtra("ssl-enabled", false);
            SetResult(Result.Ok, config);
            Finish();
        }

        protected override void OnDestroy()
        {
        }
    }
}
