using MonoRummy.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace MonoRummy
{
    /// <summary>
    /// The core's MvvmCross application object. Initialize registers the game server connection
    /// that the view models resolve; the platform sets Logger before any view model runs.
    /// </summary>
    public class App : MvxApplication
    {
        public static ILogger Logger { get; set; }

        public override void Initialize()
        {
            // One connection for the whole app, built on first use.
            Mvx.LazyConstructAndRegisterSingleton<ISmartfoxService, VelvoLor.Services.SmartfoxService>();
        }
    }
}
