/*
 * MvvmCross view model for a game area. It gets the Smartfox service and messenger either from the
 * Mvx container or through its three-argument constructor, which also supplies the room name
 * exposed as RoomName. Its commands call the service to restore joined rooms or send a
 * "game.userJoinedList" request, navigate to LobbyViewModel, or close the view. Closing goes
 * through an IViewModelCloser resolved at the moment of the call.
 */
using MvvmCross.Core.ViewModels;
using MonoRummy.Messenger;
using MonoRummy.Services;
using MvvmCross.Plugins.Messenger;
using System.Windows.Input;
using MvvmCross.Platform;
using MonoRummy.Global;
using MonoRummy.Messanger;
using MonoRummy.Helpers;

namespace MonoRummy.ViewModels
{
    public class GameViewModel : MvxViewModel
    {
       
        /// <summary>
        /// Static, so every instance shares one service, and the most recently constructed
        /// GameViewModel sets it for all of them.
        /// </summary>
        private static ISmartfoxService _smarfoxservice;
        private string roomToJoin;
        int _TimerTick = 0;

        private IMvxMessenger _Messenger = null;
        public GameViewModel()
        {
            _smarfoxservice = Mvx.Resolve<ISmartfoxService>(); 
            _Messenger = Mvx.Resolve<IMvxMessenger>(); 
          
        }


        public string RoomName
        {
            get { return roomToJoin; }
            set { SetProperty(ref roomToJoin, value); }
        }

        /// <summary>
        /// The service, messenger and room name arguments are kept; the service is stored in the
        /// shared static field.
        /// </summary>
        public GameViewModel(ISmartfoxService smartfoxservice, IMvxMessenger Messanger, string _roomName)
        {
            _smarfoxservice = smartfoxservice;
            _Messenger = Messanger;
            roomToJoin = _roomName;
        }

        private void OnReconnectionFailure(CloseGameAreaOnReconnectionFailure obj)
        {
            Close(this);
           
        }
        public ICommand CloseGameViewModel
        {
            get
            {
                return new MvxCommand(() => { Close(this); }
                );
            }
        }

       
        public ICommand RestoreJoinedRoomsCommand
        {
            get
            {
                return new MvxCommand(() => {

                    _smarfoxservice.RestoreJoinedRooms();
                   
                });
            }
        }
        public ICommand ShowLobbyModel
        {
            get
            {
                return new MvxCommand(() => {
                    
                    ShowViewModel<LobbyViewModel>();
                    
                    
                });
            }
        }
        /// <summary>
        /// The viewModel argument is ignored; this instance is always the one closed, and the
        /// closer is resolved from the container on each call.
        /// </summary>
        protected void Close(IMvxViewModel viewModel)
        {            
           var _closer = Mvx.Resolve<IViewModelCloser>();
            _closer.RequestClose(this);
        }

        public ICommand SendUserJoinedListRequest
        {
            get
            {
                return new MvxCommand(() => {
                    // Only the command name is meaningful here; the remaining five arguments are
                    // passed as null.
                    _smarfoxservice.SendSfsRequest("game.userJoinedList", null, null, null, null, null);

                });
            }
        }
    }
}
