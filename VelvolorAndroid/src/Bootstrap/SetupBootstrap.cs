using Android.Content;
using Android.Widget;
using MvvmCross;
using MvvmCross.Platform.Converters;
using MvvmCross.Plugins.Json;
using MvvmCross.Plugins.Messenger;
using static Android.Views.View;

namespace Velvolor.Android.Bootstrap
{
    /// <summary>
    /// Declaring the bootstrap type tells MvvmCross to load the Messenger plugin at startup.
    /// </summary>
    public class MessengerPluginBootstrap : MvvmCross.Platform.Plugins.MvxPluginBootstrapAction<MvvmCross.Plugins.Messenger.PluginLoader>
    {
    }

    /// <summary>
    /// Same for the Json plugin, which supplies JSON serialisation through MvvmCross.
    /// </summary>
    public class JsonPluginBootstrap : MvvmCross.Platform.Plugins.MvxPluginBootstrapAction<MvvmCross.Plugins.Json.PluginLoader>
    {
    }
}
