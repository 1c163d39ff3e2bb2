/*
 * Scratch-card success view model holding only the injected messenger and SmartFox service. The
 * service is kept in a static field common to all instances.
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
    public class ScratchCardSuccessViewModel : MvxViewModel
    {
        private IMvxMessenger _messenger;

        private static ISmartfoxService _smarfoxservice = null;
        public ScratchCardSuccessViewModel(ISmartfoxService smartfoxservice, IMvxMessenger Messenger)
        {
            this._messenger = Messenger;
            _smarfoxservice = smartfoxservice;
        }

        
    }
}
