/*
 * Holds the messenger and SmartFox service for the bonus-code screen and lets it cancel the
 * app-wide request token source.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MonoRummy.Model.Cashier;
using System.Threading;
using MvvmCross.Plugins.Messenger;
using MonoRummy.Services;
using MonoRummy.Global;
using MonoRummy.Helpers;
using MonoRummy.Messanger;

namespace MonoRummy.ViewModels.Cashier
{
    public class BonusCodeViewModel : MvxViewModel
    {
        public CancellationTokenSource tokenSource;

        private IMvxMessenger _messenger;

        private static ISmartfoxService _smarfoxservice = null;
        public BonusCodeViewModel(ISmartfoxService smartfoxservice, IMvxMessenger Messenger)
        {
            this._messenger = Messenger;
            _smarfoxservice = smartfoxservice;
        }

        /// <summary>
        /// Cancels and clears GlobalApp.Current.TokenSource only when it exists and has not been
        /// cancelled. A second call right after therefore does nothing.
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
