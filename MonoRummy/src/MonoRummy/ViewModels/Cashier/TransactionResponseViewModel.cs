/*
 * Transaction-response view model that can ask the SmartFox service for the player's account data.
 * It stores the injected service in a static field shared by all instances.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MonoRummy.Services;
using System.Collections.Generic;
using MvvmCross.Plugins.Messenger;
using MonoRummy.Helpers;

namespace MonoRummy.ViewModels.Cashier
{
    public class TransactionResponseViewModel : MvxViewModel
    {
        private IMvxMessenger _messenger;

        private static ISmartfoxService _smarfoxservice = null;
        public TransactionResponseViewModel(ISmartfoxService smartfoxservice, IMvxMessenger Messenger)
        {
            this._messenger = Messenger;
            _smarfoxservice = smartfoxservice;
        }

        /// <summary>
        /// Sends "game.account" with an empty, non-null parameter list. Any reply comes back
        /// through the SmartFox service rather than through this method.
        /// </summary>
        public void SendAccountInfoRequest()
        {
            List<string> sfsRequestParams = new List<string>();
            _smarfoxservice.SendSfsRequest("game.account", sfsRequestParams, null, null, null, null);
        }
        
    }
}
