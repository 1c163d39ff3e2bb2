/*
 * Scratch-card view model that keeps its injected messenger and SmartFox service and can cancel
 * the app-wide request token source.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MonoRummy.Services;
using MvvmCross.Plugins.Messenger;
using MonoRummy.Helpers;
using MonoRummy.Global;

namespace MonoRummy.ViewModels.Cashier
{
    public class ScratchCardViewModel : MvxViewModel
    {
        private IMvxMessenger _messenger;

        private static ISmartfoxService _smarfoxservice = null;
        public ScratchCardViewModel(ISmartfoxService smartfoxservice, IMvxMessenger Messenger)
        {
            this._messenger = Messenger;
            _smarfoxservice = smartfoxservice;
        }

        /// <summary>
        /// Cancels GlobalApp.Current.TokenSource and sets it to null only if it exists and is not
        /// yet cancelled. This also stops requests started by other cashier view models.
        /// </summary>
        public void CancelPendingRequests()
        {
            if (GlobalApp.Current.TokenSource != null && !GlobalApp.Current.TokenSource.IsCancellationRequested)
            {
                GlobalApp.Current.TokenSource.Cancel();
                GlobalApp.Current.TokenSource = null;
            }
        }
    }
}
