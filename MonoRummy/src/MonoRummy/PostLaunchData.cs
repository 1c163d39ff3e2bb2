/*
 * Describes the device and app at launch: device id and name, OS version, install flag, Firebase
 * token and app version.
 */
namespace MonoRummy
{
    public class PostLaunchData
    {
        public string device_id { get; set; }
        public string device_name { get; set; }
        public string os_version { get; set; }
        public bool is_install { get; set; }
        public string firebase_token { get; set; }
        public string app_version { get; set; }
    }
}
