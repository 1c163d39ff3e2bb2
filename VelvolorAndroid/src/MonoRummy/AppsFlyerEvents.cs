namespace MonoRummy
{
    /// <summary>
    /// The AppsFlyer keys the app starts tracking with, and the media source of the install
    /// once a deep link has told it.
    /// </summary>
    public class AppsFlyerEvents
    {
        private static readonly AppsFlyerEvents current = new AppsFlyerEvents();

        public static AppsFlyerEvents Current
        {
            get { return current; }
        }

        public string AppsFlyerId { get; } = "YOUR_APPSFLYER_DEV_KEY";

        /// <summary>
        /// The cloud messaging sender id, used for uninstall tracking.
        /// </summary>
        public string AppsFlyerProjectNo { get; } = "YOUR_GCM_SENDER_ID";

        public string MediaSource { get; set; }
    }
}
