/*
 * Connects the app to a SmartFox server, sends its game requests and turns the server's replies
 * into updates for tables, tourney lobbies and UI messages. ConnectToSfsServer builds a new client
 * with every listener attached. OnConnection then logs in with the stored credentials, and OnLogin
 * starts the heartbeat and asks for the joined-room lists and account balances. Outgoing calls go
 * through SendSfsRequest, which packs positional string parameters into a SmartFox payload.
 * Incoming extension replies pass through one switch in OnExtensionResponse, which finds the table
 * or tourney by room name in the global OpenGames and TourneyGames lists. Two timers share the
 * reconnect state: the heartbeat starts a reconnect after four unanswered requests, and the
 * reconnect timer makes up to three connect attempts before the session is cleared.
 */
using System;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using MvvmCross.Plugins.Messenger;
using Sfs2X.Entities;
using Sfs2X.Requests;
using Sfs2X.Util;
using Sfs2X.Entities.Variables;
using Sfs2X.Logging;
using MonoRummy;
using MonoRummy.Converter;
using MonoRummy.Messenger;
using System.Linq;
using MonoRummy.ViewModels;
using Sfs2X.Protocol.Serialization;
using System.Threading;
using Newtonsoft.Json;
using MonoRummy.Model;
using MonoRummy.Helpers;
using MonoRummy.Model.common;
using System.Reflection;
using MvvmCross.Binding.ExtensionMethods;
using rummy;
using mtt;
using Global = MonoRummy.Global;

namespace VelvoLor.Services
{
    public class SmartfoxService : MonoRummy.Services.ISmartfoxService
    {
        /// <summary>
        /// The live SmartFox client. InitSFSListeners replaces it with a new instance on every
        /// connect, and RemoveSFSListeners sets it to null. SendSfsRequest, GetMyPlayerId, the
        /// heartbeat tick and OnExtensionResponse all check for null first, so once the client is
        /// torn down they send or handle nothing until a new connect builds a fresh instance.
        /// </summary>
        SmartFox smartfox;
        /// <summary>
        /// Set in InitSFSListeners to the library's shared serializer instance each time a client
        /// is built.
        /// </summary>
        DefaultSFSDataSerializer _serializer;
        /// <summary>
        /// Carries every notification from this service to the UI and view models. Table view
        /// models created in the ROOMDATARESPONSE handler also receive it, so their messages use
        /// the same channel.
        /// </summary>
        IMvxMessenger _messenger;
        /// <summary>
        /// Number of reconnect attempts before giving up, checked at the start of each reconnect
        /// tick.
        /// </summary>
        int MAX_RECONNECT_ATTEMPT = 3;
        /// <summary>
        /// Period of the reconnect timer after its first 5000 ms delay. Attempts are therefore 15
        /// seconds apart once the cycle has started.
        /// </summary>
        int RECONNECTION_INTERVAL = 15000;//milliseconds
        /// <summary>
        /// Heartbeat timer. It is null whenever no heartbeat is running: ResetKeepAliveTimer
        /// disposes it and sets it to null, and InitKeepAliveTimer builds a new one.
        /// </summary>
        Timer keepAliveTimer;
        /// <summary>
        /// Filled by JoinedRoom with the client's own joined-room list. That list is then walked to
        /// remove rooms the client is already in from the join candidates.
        /// </summary>
        List<Room> alreadyJoinedRoom;
        List<Room> roomSfsArr;
        /// <summary>
        /// Unanswered heartbeats allowed. The fourth one starts a reconnect.
        /// </summary>
        private int repeatCount = 3;
        /// <summary>
        /// Local player id cached from the PlayerId user variable on each RUMMYUSERTURN reply. It
        /// starts at -1. GetMyPlayerId reads the variable afresh each time and does not use or
        /// update this field.
        /// </summary>
        private int MyPlayerId = -1;
        /// <summary>
        /// Queue of room names to rejoin. The GETJOINEDROOMS handler builds it from the server's
        /// list, and RestoreJoinedRooms consumes it from the front, one room per call.
        /// OnRoomJoinError reads its count to decide whether to show a join error.
        /// </summary>
        public List<string> JoinedRooms;
        /// <summary>
        /// Payload object shared by the SendSfsRequest cases. Every case assigns a new object
        /// before filling it, so no field carries over from one request to the next.
        /// </summary>
        SFSObject sfso;
        /// <summary>
        /// Target room of the last room-scoped request built in SendSfsRequest. It is null when the
        /// named room is not known to the client.
        /// </summary>
        Room RequestRoom;
        /// <summary>
        /// True after a kick, ban or manual disconnect reported by OnConnectionLost.
        /// ToReconnectOnConnectionLost reads it to choose between reconnecting and wiping the
        /// session. The heartbeat path clears it before handing over, so a silent server always
        /// leads to a reconnect attempt.
        /// </summary>
        bool forcedLoggedOut = false;
        List<Room> alreadyJoinedRooms;
        /// <summary>
        /// Connect attempts made in the current reconnect cycle. OnReconnectTimer raises it after
        /// each ConnectToSfsServer call, and ResetReconnectionData sets it back to 0.
        /// </summary>
        int reconnectTimerCounter = 0;
        /// <summary>
        /// Timer that drives reconnect attempts. It is null when no cycle is running:
        /// InitReconnectTimer creates it and ResetReconnectTimer disposes it.
        /// </summary>
        Timer reconnectTimer;
        bool abruptDisconnection = false;
        /// <summary>
        /// Heartbeat requests sent since the last KEEPALIVERESPONSE. OnKeepAliveTimer raises it on
        /// each tick that actually sends, and ResetKeepAliveData sets it to 0.
        /// </summary>
        int currentCount;
        /// <summary>
        /// Set by OnConnection when a connect succeeds while a reconnect cycle is running. The
        /// GETJOINEDROOMS handler reads it once, to keep the tables the server still holds and to
        /// rejoin them, and then clears it.
        /// </summary>
        public  bool isloggedInfromReconnection;
        /// <summary>
        /// True while a reconnect cycle is running. StartReconnect sets it and
        /// ResetReconnectionData clears it. OnLogin, OnConnection, OnLoginError and the heartbeat
        /// read it to tell a reconnect from a fresh login and to avoid starting a second cycle.
        /// </summary>
        public bool isReconnecting;
        /// <summary>
        /// Marks a pending tourney lobby re-entry. JoinedRoom sets it just before leaving the
        /// lobby, and the next exit event in OnUserExitRoom joins RoomNameToJoin again and clears
        /// it.
        /// </summary>
        bool IsOpenAnyRoom = false;
        /// <summary>
        /// No client exists after construction. ConnectToSfsServer must run first, and until a
        /// login completes, SendSfsRequest sends nothing.
        /// </summary>
        public SmartfoxService(IMvxMessenger Messenger)
        {
            _messenger = Messenger;
        }

        /// <summary>
        /// Starts one connection attempt. The result arrives later through the CONNECTION event in
        /// OnConnection, which logs in when credentials are stored. Each reconnect attempt from
        /// OnReconnectTimer also comes through here, so every attempt gets a brand-new client.
        /// </summary>
        public void ConnectToSfsServer()
        {
            App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "ConnectToSfsServer");
            ConfigData cfg = new ConfigData();
            // Host, port and zone are read from the global app state at call time, so they must be
            // set before connecting. The same zone name is used again by LoginUser.
            cfg.Host = Global.GlobalApp.Current.SfsIP;
            cfg.Port = Global.GlobalApp.Current.SfsPort;
            cfg.Zone = Global.GlobalApp.Current.ZoneName;
            // With BlueBox enabled, the SmartFox client can fall back to an HTTP tunnel on this
            // port when a socket connection cannot be made. onHttpAttempt logs when that fallback
            // starts.
            cfg.HttpPort = 8080;
            cfg.UseBlueBox = true;
            cfg.Debug = true;
            // The client and its listeners are created before Connect, so the CONNECTION event
            // that answers this call has a handler to reach.
            InitSFSListeners();
            try
            {
                smartfox.Connect(cfg);
            }
            catch (Exception ex)
            {
                // A synchronous failure from Connect is only reported. No failure message is
                // published and no retry is scheduled from this path. An asynchronous failure
                // comes back as a CONNECTION event with success false instead.
                App.Logger.ReportException(ex, "SmartfoxService ConnectToSfsServer");
            }
        }

        /// <summary>
        /// Builds a new client and attaches every handler. ConnectToSfsServer calls it before each
        /// connection attempt, so the previous client, if any, is replaced rather than reused.
        /// </summary>
        public void InitSFSListeners()
        {
            App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "InitSfsListener");
            // A new instance on every connect. The previous client is not reused.
            smartfox = new SmartFox(true);
            // With thread-safe mode off, SmartFox raises events on its own thread, so these
            // handlers do not run on the UI thread.
            smartfox.ThreadSafeMode = false;
            // Makes the SmartFox logger raise its messages as events. These events are what the
            // ERROR and WARN log listeners added below receive.
            smartfox.Logger.EnableEventDispatching = true;
            // These connection-state events feed the connect, login and reconnect flow near the
            // end of this class: OnConnection, OnConnectionLost, OnConnectionRetry, OnLogin and
            // OnLoginError.
            smartfox.AddEventListener(SFSEvent.CONNECTION, OnConnection);
            smartfox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
            smartfox.AddEventListener(SFSEvent.CONNECTION_RESUME, OnConnectionResume);
            smartfox.AddEventListener(SFSEvent.CONNECTION_RETRY, OnConnectionRetry);
            smartfox.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
            smartfox.AddEventListener(SFSEvent.LOGIN, OnLogin);
            smartfox.AddEventListener(SFSEvent.LOGOUT, OnLogout);
            smartfox.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnRoomJoinError);
            smartfox.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
            smartfox.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
            // Every server extension reply, whether for the lobby, a table or a tourney, arrives
            // through this one listener and is dispatched by command name.
            smartfox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
            smartfox.AddEventListener(SFSEvent.SOCKET_ERROR, OnSocketError);
            // Log listeners receive the client's own log messages at the given level, as opposed
            // to the protocol events above.
            smartfox.AddLogListener(LogLevel.ERROR, OnSmartfoxError);
            smartfox.AddLogListener(LogLevel.WARN, OnSmartfoxWarning);
            smartfox.AddEventListener(SFSEvent.CONNECTION_ATTEMPT_HTTP, onHttpAttempt);
            smartfox.Logger.LoggingLevel = LogLevel.ERROR;
            // The shared serializer is fetched on each rebuild. The assembly line below is what
            // class mapping in PutClass and GetClass depends on.
            _serializer = DefaultSFSDataSerializer.Instance;
            // Lets SFS class serialization (PutClass/GetClass) find the mtt model types in this
            // assembly.
            DefaultSFSDataSerializer.RunningAssembly = typeof(SmartfoxService).GetTypeInfo().Assembly;
        }

        /// <summary>
        /// Logs that the client has switched to an HTTP connection attempt. Nothing else is done
        /// with the event.
        /// </summary>
        private void onHttpAttempt(BaseEvent evt)
        {       
           
            App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "OnhttpAttempt");
            string message = (string)evt.Params["message"];
        }

        /// <summary>
        /// Writes a log line for a warning raised by the SmartFox logger.
        /// </summary>
        private void OnSmartfoxWarning(BaseEvent evt)
        {
           
            App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "OnSmartfoxWarning");
            string message = (string)evt.Params["message"];
        }

        /// <summary>
        /// Logs a SmartFox error with its message appended. No recovery is started from here.
        /// </summary>
        private void OnSmartfoxError(BaseEvent evt)
        {
            string message = (string)evt.Params["message"];
            App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "ONSmartfoxerror"+message);
        }

        /// <summary>
        /// Logs a socket error. Recovery after a dropped socket is left to OnConnectionLost,
        /// CONNECTION_RETRY and the heartbeat.
        /// </summary>
        private void OnSocketError(BaseEvent evt)
        {
          
            App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "OnSocketError");
            string message = (string)evt.Params["message"];
        }

        /// <summary>
        /// Sends one game request. Each case reads positional string parameters, and the order has
        /// to match the caller. Nothing is sent unless the client is connected and logged in.
        /// Missing parameters or room names throw, and the exception is caught, reported and the
        /// request dropped.
        /// </summary>
        public void SendSfsRequest(String RequestName, List<String> _Params, common.Card c, List<common.Card> handCards,mtt.EntryChip entryChip=null,mtt.RebuyPreRequest rebuyreq=null)
        {
            // One try block covers every case. An exception in any single request, such as text
            // that will not parse as a number or an unknown room, is reported, and only that
            // request is lost.
            try
            {
                MonoRummy.App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "SendSfsRequest requestname " + RequestName);
                // MySelf is null until login completes. Requests made before then, or after
                // RemoveSFSListeners, are skipped without notice.
                if (smartfox != null && smartfox.IsConnected && smartfox.MySelf!=null)
                {
                    MonoRummy.App.Logger.WriteToFile("SendSfsRequest",RequestName);
                    // Request names with no case below fall through the switch and send nothing,
                    // without logging anything beyond the two lines above.
                    switch (RequestName)
                    {
                        case Constants.JOINROOM:
                            // Parameter layout: [0] lobby config id, [1] watch flag, [2] room
                            // name, [3] "Lobby" or "Game", [4] play-another-opponent flag.
                            // Anything but the exact string "false" in [1] means watch.
                            string eventType = _Params.ElementAt(3);
                            int Id = 0;
                            // Example: "False" in [1] gives isWatch true, because only the
                            // lower-case "false" matches.
                            bool isWatch = Convert.ToBoolean(_Params.ElementAt(1) == "false" ? false : true);
                            String roomName = _Params.ElementAt(2);
                            var sfsO = SFSObject.NewInstance();
                            sfsO.PutBool("watch", isWatch);
                            sfsO.PutUtfString("roomName", roomName);
                            // Both branches send isRegistered as false.
                            if (_Params.Count>=5)
                            {
                                sfsO.PutBool("isRegistered", false);
                            }
                            else
                            {
                                sfsO.PutBool("isRegistered",false);
                            }

                            // From the lobby the config id comes from the caller. Otherwise it is
                            // read from the room's configId variable, which needs the room to be
                            // known to the client.
                            if (eventType == "Lobby")
                            {
                                // Convert.ToInt32 throws on text that is not a number, and the
                                // outer catch then drops the join.
                                Id = Convert.ToInt32(_Params.ElementAt(0));
                            }
                            else
                            {
                                // The variable is cast to UserVariable and read as an int. For a
                                // room the client does not know, GetRoomByName gives null, and the
                                // resulting exception drops the join.
                                Id = ((UserVariable)smartfox.GetRoomByName(roomName).GetVariable("configId")).GetIntValue();
                            }
                            // A fifth parameter marks a tourney join. The lobby name
                            // TourneyLobby#<id>, for example TourneyLobby#42, is stored so that
                            // JoinedRoom can recognise the tourney lobby when the response
                            // arrives.
                            if (_Params.Count>=5)
                            {
                                String joinedRoom = "TourneyLobby#" + Convert.ToString(Id);
                                Global.GlobalApp.Current.RoomNameToJoin = joinedRoom;
                            }
                            // Id carries the config id resolved above, from the caller for lobby
                            // joins or from the room's variable for game joins.
                            sfsO.PutInt("Id", Id);
                            // The app version string from the logger is sent with every join, in
                            // the same way as with client-ready and login.
                            sfsO.PutUtfString("androidAppVersion", App.Logger.GetAppVersion());
                            bool playAnotherOpponent = false;
                            // Only "Game" joins read [4]. A "Lobby" join with five parameters
                            // still sends false here.
                            if (eventType == "Game")
                            {
                                // Convert.ToBoolean on a string accepts "True" or "false" in any
                                // case and throws on other text. A Game join therefore needs a
                                // valid fifth entry. A four-entry Game join throws from ElementAt
                                // and is dropped.
                                playAnotherOpponent = Convert.ToBoolean(_Params.ElementAt(4));
                            }
                            sfsO.PutBool("playAnotherOpponent", playAnotherOpponent);
                            // Sent without a room, so the request goes to the zone-level extension
                            // rather than a table.
                            smartfox.Send(new ExtensionRequest(RequestName, sfsO));
                            break;
                        // Parameter layout: [0] table room name, [1] reconnect flag as text.
                        case Constants.CLIENTREADY:
                            var objReady = SFSObject.NewInstance();
                            string roomNameToJoin = _Params.ElementAt(0);
                            // An unknown name gives null here, and the request then goes out with
                            // no room attached.
                            Room RoomToJoin = smartfox.GetRoomByName(roomNameToJoin);
                            // Matches the exact string "True", which is what bool.ToString
                            // produces. Any other text, including "true", sends reCon false.
                            bool recon = _Params.ElementAt(1) == "True" ? true : false;
                            objReady.PutBool("reCon", recon);
                            objReady.PutUtfString("androidAppVersion", App.Logger.GetAppVersion());
                            // Client-ready is sent to the table room so the server starts
                            // delivering that table's state.
                            smartfox.Send(new ExtensionRequest(RequestName, objReady, RoomToJoin));
                            break;
                        // Parameter layout: [0] seat id, [1] buy-in amount, [2] auto-rebuy flag as
                        // text, [3] room name. Both numbers must parse as Int32, or the request is
                        // dropped.
                        case Constants.TAKESEAT:

                            sfso = SFSObject.NewInstance();
                            sfso.PutInt("seatid", Convert.ToInt32(_Params.ElementAt(0)));
                            sfso.PutInt("amt", Convert.ToInt32(_Params.ElementAt(1)));
                            // Exact match on "True", in the same way as reCon.
                            var autoRebuy = (_Params.ElementAt(2) == "True" ? true : false);
                            sfso.PutBool("autoRebuy",autoRebuy);
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(3));
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                        // Parameter layout: [0] action code, [1] amount, [2] game state key, [3]
                        // room name, all numbers parsed as Int32.
                        case Constants.USERTURN:
                            sfso = SFSObject.NewInstance();
                            sfso.PutInt("action", Convert.ToInt32(_Params.ElementAt(0)));
                            sfso.PutInt("amount", Convert.ToInt32(_Params.ElementAt(1)));
                            // gameStateKey is sent back so the server can link the action to the
                            // game state the client saw.
                            sfso.PutInt("gameStateKey", Convert.ToInt32(_Params.ElementAt(2)));
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(3));
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                        // Parameter layout: [0] action code, [1] game state key, [2] room name.
                        // The card comes separately in c and not in the list.
                        case Constants.RUMMYUSERTURN:
                            sfso = SFSObject.NewInstance();
                            sfso.PutInt("action", Convert.ToInt32(_Params.ElementAt(0)));
                            sfso.PutInt("gameStateKey", Convert.ToInt32(_Params.ElementAt(1)));
                            // The card is optional. Actions without a card send only action and
                            // gameStateKey.
                            if (c != null)
                            {
                                sfso.PutUtfString("Card", SFSConverter.CardToString(c));
                            }
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(2));
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                        // Parameter layout: [0] room name. The payload is empty, so the command
                        // name and the target room carry the whole request.
                        case Constants.LEAVESEATREQ:
                            sfso = new SFSObject();
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(0));
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                        // Parameter layout: [0] set lengths text, [1] game state key, [2]
                        // timed-out flag, [3] room name. The cards come from handCards, and a null
                        // list leaves the HandCards key out of the payload.
                        case Constants.MELD:
                            sfso = SFSObject.NewInstance();
                            if (handCards != null)
                            {
                                sfso.PutUtfString("HandCards", SFSConverter.HandCardsToString(handCards));
                            }
                            // SetLengths is passed through as given. The server uses it to split
                            // HandCards into groups.
                            sfso.PutUtfString("SetLengths", Convert.ToString(_Params.ElementAt(0)));
                            sfso.PutInt("gameStateKey", Convert.ToInt32(_Params.ElementAt(1)));
                            sfso.PutBool("isTimedOutMeld", Convert.ToBoolean(_Params.ElementAt(2)));
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(3));
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                        // Parameter layout: [0] seat id, [1] reserve flag, [2] waiting flag, [3]
                        // room name. The flags go through Convert.ToBoolean, which throws on text
                        // other than true or false in any case.
                        case Constants.RESERVESEAT:
                            sfso = SFSObject.NewInstance();
                            sfso.PutInt("seatId", Convert.ToInt32(_Params.ElementAt(0)));
                            sfso.PutBool("reserve", Convert.ToBoolean(_Params.ElementAt(1)));
                            sfso.PutBool("isWaiting", Convert.ToBoolean(_Params.ElementAt(2)));
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(3));
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                        // Parameter layout: [0] wait-list flag, [1] room name.
                        case Constants.WAITLIST:
                            sfso = new SFSObject();
                            sfso.PutBool("waitlist", Convert.ToBoolean(_Params.ElementAt(0)));
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(1));
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                        // Parameter layout: [0] room name, with an empty payload.
                        case Constants.POSTBB:
                            sfso = new SFSObject();
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(0));
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                        case Constants.SITTINGOUT:
                            sfso = SFSObject.NewInstance();
                            // A null or empty list sends nothing. A non-empty one must hold three
                            // entries: sit-out flag, auto-expire flag and room name.
                            if (_Params != null && _Params.Count > 0)
                            {
                                sfso.PutBool("isSitout", Convert.ToBoolean(_Params.ElementAt(0)));
                                sfso.PutBool("autoSitoutExpire", Convert.ToBoolean(_Params.ElementAt(1)));
                                RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(2));
                                smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            }
                            break;
                        case Constants.GetAccount:
                            sfso = SFSObject.NewInstance();
                            // With no parameters the request asks for the whole account. With chip
                            // type and room name it asks for one table's balance, which the
                            // ACCOUNT handler sends on to that table.
                            if (_Params != null && _Params.Count > 0)
                            {
                                sfso.PutUtfString("chipType", _Params.ElementAt(0));
                                sfso.PutUtfString("roomName", _Params.ElementAt(1));
                                smartfox.Send(new ExtensionRequest(RequestName, sfso));
                            }
                            else
                            {
                                smartfox.Send(new ExtensionRequest(RequestName, sfso));
                            }
                            break;
                        case Constants.LEAVEROOM:
                            sfso = SFSObject.NewInstance();
                            // Leaving without a room name sends nothing.
                            if (_Params != null && _Params.Count > 0)
                            {
                                sfso.PutUtfString("roomName", _Params.ElementAt(0));
                                // The room goes in the payload and not as the request's target, so
                                // no room lookup is needed, and the name can refer to a room the
                                // client does not know.
                                smartfox.Send(new ExtensionRequest(RequestName, sfso));
                            }
                            break;
                        // Parameter layout: [0] top-up amount as Int32, [1] room name.
                        case Constants.BUYINTOPUPREQ:
                            sfso = SFSObject.NewInstance();
                            sfso.PutInt("topupAmount", Convert.ToInt32(_Params.ElementAt(0)));
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(1));
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                        // RELOAD, USERJOINEDLIST and GetAccessToken send an empty payload at zone
                        // level and never read _Params. Callers may therefore pass null, as
                        // joinRoom, OnRoomJoin and OnLogin do for USERJOINEDLIST.
                        case Constants.RELOAD:
                            sfso = SFSObject.NewInstance();
                            smartfox.Send(new ExtensionRequest(RequestName, sfso));
                            break;
                        case Constants.USERJOINEDLIST:
                            sfso = SFSObject.NewInstance();
                            smartfox.Send(new ExtensionRequest(RequestName, sfso));
                            break;
                        case Constants.GetAccessToken:
                            sfso = SFSObject.NewInstance();
                            smartfox.Send(new ExtensionRequest(RequestName, sfso));
                            break;
                        // Parameter layout: [0] register flag, [1] tourney room name. The
                        // entry-chip details come from the entryChip argument.
                        case Constants.MTTREGISTRATION:
                            sfso = SFSObject.NewInstance();
                            sfso.PutBool("reg", Convert.ToBoolean(_Params.ElementAt(0)));
                            // The entry-chip object is serialized through SFS class mapping. This
                            // relies on RunningAssembly, set in InitSFSListeners, to resolve
                            // types.
                            sfso.PutClass("EntryChip", entryChip);
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(1));
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                        // Same layout and payload as MTTREGISTRATION. Only the command name
                        // differs.
                        case Constants.MTTLATEREGISTRATION:
                            sfso = SFSObject.NewInstance();
                            sfso.PutBool("reg", Convert.ToBoolean(_Params.ElementAt(0)));
                            sfso.PutClass("EntryChip", entryChip);
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(1));
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                        // Takes no parameters. The values come from the stored preferences, which
                        // the USERPREFERENCES handler sets. If the stored object is null, the
                        // property access throws and the request is dropped.
                        case Constants.SENDUSERPREFERENSES:
                            sfso = SFSObject.NewInstance();
                            sfso.PutBool("soundMute", Global.GlobalApp.Current._userPrefrences.soundMute);
                            sfso.PutBool("vibrateMode", Global.GlobalApp.Current._userPrefrences.vibrateMode);
                            smartfox.Send(new ExtensionRequest(RequestName, sfso));
                            break;
                        // Parameter layout: [0] room name.
                        case Constants.RebuyChipInfoRequest:
                            sfso = SFSObject.NewInstance();
                            // Always asks for the regular rebuy info, never the final-rebuy
                            // variant.
                            sfso.PutBool("isFinalRebuy", false);
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(0));
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                        // Parameter layout: [0] room name. The rebuy details come from rebuyreq
                        // and are serialized by class mapping, in the same way as EntryChip.
                        case Constants.RebuyRequest:
                            sfso = SFSObject.NewInstance();
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(0));
                            sfso.PutClass("RebuyPreRequest",rebuyreq);
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                        // Parameter layout: [0] room name, [1] user id as Int32, [2] accepted
                        // flag.
                        case Constants.RematchAccepted:
                            sfso = SFSObject.NewInstance();
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(0));
                            var userId = Convert.ToInt32(_Params.ElementAt(1));
                            var isAccepted = Convert.ToBoolean(_Params.ElementAt(2));
                            sfso.PutInt("userid",userId);
                            sfso.PutBool("isRematchAccepted",isAccepted);
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                        // PLAYANOTHEROPPONENT, QUIT, SPLIT, SPLITREMATCHACCEPT, ACCEPTSPLIT,
                        // DECLINE and CONCEDE share one layout: [0] room name, with an empty
                        // payload.
                        case Constants.PLAYANOTHEROPPONENT:
                            sfso = SFSObject.NewInstance();
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(0));
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                        case Constants.QUIT:
                            sfso = SFSObject.NewInstance();
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(0));
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                        case Constants.SPLIT:
                            sfso = SFSObject.NewInstance();
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(0));
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                        case Constants.SPLITREMATCHACCEPT:
                            sfso = SFSObject.NewInstance();
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(0));
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                        case Constants.ACCEPTSPLIT:
                            sfso = SFSObject.NewInstance();
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(0));
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                        case Constants.DECLINE:
                            sfso = SFSObject.NewInstance();
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(0));
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                        case Constants.CONCEDE:
                            sfso = SFSObject.NewInstance();
                            RequestRoom = smartfox.GetRoomByName(_Params.ElementAt(0));
                            smartfox.Send(new ExtensionRequest(RequestName, sfso, RequestRoom));
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // RequestName is appended to the label with no separator between them.
                MonoRummy.App.Logger.ReportException(ex, "SmartFoxSendRequest Exception"+RequestName);
            }
        }

       
        /// <summary>
        /// The switch is on the raw command string. Replies with a command not listed are logged
        /// with their payload and otherwise ignored.
        /// </summary>
        void OnExtensionResponse(Sfs2X.Core.BaseEvent evt)
        {
            // Routes every server extension response by command name. Table messages go to the
            // handler for the room named in the payload. Messages for rooms not in OpenGames or
            // TourneyGames are dropped without notice.
            string cmd = (string)evt.Params["cmd"];

            // After RemoveSFSListeners has set the client to null, any reply still delivered is
            // dropped here without being logged.
            if (smartfox != null)
            {
                
                // The whole payload is logged as JSON for every command before dispatch.
                string response = ((SFSObject)evt.Params["params"]).ToJson();
                App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(),"OnExtensionResponse  Command " + cmd +" response "+ response);
                switch (cmd) 
                {
                    // USERPREFERENCES: the preferences arrive as a JSON string inside the payload
                    // and are parsed with Json.NET.
                    case Constants.USERPREFERENCES:
                        SFSObject jsonObj = (SFSObject)evt.Params["params"];
                        Global.GlobalApp.Current._userPrefrences = new rummy.UserPreferences();
                        var userPreferences = jsonObj.GetUtfString("userPreferences");
                        // The placeholder created above is replaced by the deserialized
                        // preferences. If the JSON is null, the preferences become null.
                        Global.GlobalApp.Current._userPrefrences = JsonConvert.DeserializeObject<rummy.UserPreferences>(userPreferences);
                        break;

                    // JOINROOM replies choose the next room to enter through JoinedRoom.
                    case Constants.JOINROOM:
                        SFSObject response1 = (SFSObject)evt.Params["params"];
                        JoinedRoom(response1);
                        break;

                    // GETJOINEDROOMS compares the rooms the server says the user is in with the
                    // tables open on this device, closes the stale tables and queues the rest in
                    // JoinedRooms.
                    case Constants.GETJOINEDROOMS:

                        // Telemetry fields only. They go to the Game_Joined event at the end of
                        // this case.
                        Dictionary<string, string> id = new Dictionary<string, string>();

                        SFSObject res = (SFSObject)evt.Params["params"];
                        // Rebuilt on every response. RestoreJoinedRooms then works through this
                        // list one room at a time.
                        JoinedRooms = new List<string>();
                        String[] roomNames = res.GetUtfStringArray("rooms");
                        id.Add("JoinedRoom_Count", roomNames.Length.ToString());

                        var allCurrentRooms = new List<string>();
                        var myGames = string.Empty;
                        var roomsToJoin = string.Empty;
                        // allCurrentRooms starts with every open table. Rooms the server still has
                        // are removed from it, and what remains is sent to RemoveAllGameArea to be
                        // closed.
                        foreach (var game in Global.GlobalApp.Current.OpenGames)
                        {
                            // myGames and roomsToJoin join the names with no separator. They are
                            // used only as telemetry values.
                            myGames += game.RoomName;
                            allCurrentRooms.Add(game.RoomName);
                        }
                        foreach (String room in roomNames)
                        {
                            // Tourney lobbies are left out. Only game tables are kept or rejoined
                            // here.
                            if (!room.Trim().ToUpper().Contains("TOURNEYLOBBY"))
                            {
                                // Only on a reconnect are tables the server still holds kept open.
                                // On a normal login every open table stays in the removal list.
                                // Example: open tables A and B, server returns A. After a
                                // reconnect only B is removed; otherwise both are.
                                if (isloggedInfromReconnection && Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == room))
                                {
                                    allCurrentRooms.Remove(room);
                                }
                                // Every non-lobby room is queued, whether or not a table for it is
                                // open on this device.
                                roomsToJoin += room;
                                JoinedRooms.Add(room);
                            }
                        }
                        // With no game rooms on the server, every local table is closed. A null
                        // list is passed for that case.
                        if (JoinedRooms.Count <= 0)
                        {
                            _messenger.Publish<MonoRummy.RemoveAllGameArea>(new MonoRummy.RemoveAllGameArea(this, null));
                        }
                        else
                        {
                            id.Add("NotJoined_Name","Removed");
                            _messenger.Publish<MonoRummy.RemoveAllGameArea>(new MonoRummy.RemoveAllGameArea(this,allCurrentRooms));
                        }
                        
                        // The reconnect flag is cleared before JoinedRoom runs, so only this first
                        // response after a reconnect triggers the rejoin.
                        if (isloggedInfromReconnection)
                        {
                            id.Add("Is_Reccon","True");
                            isloggedInfromReconnection = false;
                            // Unless this payload also carries watch set to false, JoinedRoom
                            // takes its watch branch and calls RestoreJoinedRooms, which joins the
                            // first queued room.
                            JoinedRoom(res);
                        }
                        id.Add("My_Games",myGames);
                        id.Add("To_Join",roomsToJoin);
                        App.Logger.RegisterFirebaseEvent("Game_Joined",id);
                        break;
                    case Constants.KEEPALIVERESPONSE:
                        // A heartbeat answer resets the missed counter and restarts the 5-second
                        // timer.
                        SendKeepAlive();
                        break;


                    // ROOMDATARESPONSE describes a table the client has entered. There are three
                    // outcomes: an already open table is resumed, a table beyond the limit is left
                    // at once, or a new table view is created.
                    case Constants.ROOMDATARESPONSE:
                        Dictionary<string, string> gameRoomDataParams = new Dictionary<string, string>();
                        // A room left over from an opponent change is left as soon as new room
                        // data arrives. Both globals are cleared after the request is sent, so the
                        // telemetry records the cleared values.
                        if(!string.IsNullOrEmpty(Global.GlobalApp.Current.RoomToLeave) && Global.GlobalApp.Current.IsOpponent) {
                            List<string> _Params=new List<string>();
                            _Params.Add(Global.GlobalApp.Current.RoomToLeave);
                            // Uses the LEAVEROOM layout, with the room name as the only parameter.
                            SendSfsRequest(Constants.LEAVEROOM, _Params, null,null);
                            Global.GlobalApp.Current.RoomToLeave = string.Empty;
                            Global.GlobalApp.Current.IsOpponent = false;
                            gameRoomDataParams.Add("Is_Opponent",Global.GlobalApp.Current.IsOpponent.ToString());
                            gameRoomDataParams.Add("Leave_Room",Global.GlobalApp.Current.RoomToLeave);
                        }
                        SFSObject roomDataResponse = (SFSObject)evt.Params["params"];
                        String roomName = roomDataResponse.GetUtfString("roomName");
                        gameRoomDataParams.Add("Room_Name",roomName);
                        // Entering a table leaves every joined tourney lobby.
                        if (Global.GlobalApp.Current.TourneyGames != null && Global.GlobalApp.Current.TourneyGames.Count > 0)
                        {
                            // LEAVEROOM is sent for each lobby, but TourneyGames itself is not
                            // changed here.
                            foreach(var tourney in Global.GlobalApp.Current.TourneyGames)
                            {
                                var _params = new List<string>();
                                _params.Add(tourney.RoomName);
                                SendSfsRequest(Constants.LEAVEROOM, _params, null, null);
                            }
                        }
                        // The full table description is copied field by field into a GameRoomData.
                        // Only the new-table branch below keeps it, on the new view model.
                        GameRoomData roomData = new GameRoomData();

                        roomData.RoomName = roomDataResponse.GetUtfString("roomName");
                        roomData.GameType = roomDataResponse.GetUtfString("gameType");
                        roomData.MinPlayers = roomDataResponse.GetInt("minPlayers");
                        roomData.Players = roomDataResponse.GetInt("players");
                        roomData.BuyInHigh = roomDataResponse.GetInt("buyInHigh");
                        roomData.BuyInLow = roomDataResponse.GetInt("buyInLow");
                        roomData.ChipType = roomDataResponse.GetUtfString("chipType");
                        roomData.TurnTime = roomDataResponse.GetInt("turnTime");
                        roomData.RakeNonHeadsUp = roomDataResponse.GetFloat("rakeNonHeadsUp");
                        roomData.PointsVariant = roomDataResponse.GetUtfString("pointsVariant");
                        roomData.IsCoolOff = roomDataResponse.GetBool("isCoolOff");
                        roomData.InitDropPoints = roomDataResponse.GetInt("initDropPoints");
                        roomData.Multiplier = roomDataResponse.GetFloat("multiplier");
                        roomData.IsRebuy = roomDataResponse.GetBool("isRebuy");
                        roomData.CoolOffTime = roomDataResponse.GetInt("coolOffTime");
                        roomData.MidDropPoints = roomDataResponse.GetInt("midDropPoints");
                        roomData.Amount = roomDataResponse.GetUtfString("amount");
                        // A table already open is being rejoined after a reconnect. It is marked
                        // as such and sends client-ready, and then the next saved room is
                        // rejoined. This keeps RestoreJoinedRooms going one room per
                        // ROOMDATARESPONSE.
                        if (Global.GlobalApp.Current.OpenGames.Exists(a=>a.RoomName==roomName))
                        {
                            gameRoomDataParams.Add("Is_Exists","True");
                            // Find runs once per line. Both calls find the same view, because the
                            // Exists check above has matched it.
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == roomName).Model.IsJoinedFromReconnection = true;
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == roomName).Model.SendClientReady.Execute(null);
                            RestoreJoinedRooms();
                        }
                        else if (Global.GlobalApp.Current != null && Global.GlobalApp.Current.OpenGames != null && Global.GlobalApp.Current.OpenGames.Count >=3)
                        {
                            gameRoomDataParams.Add("Max_Join","True");
                            var _params = new List<string>();
                            _params.Add(roomName);
                            SendSfsRequest(Constants.LEAVEROOM, _params, null, null);
                        }
                        else
                        {
                            gameRoomDataParams.Add("Is_Exists","FALSE");
                            // A new table gets its own view model and response handler, keyed by
                            // room name. Every per-room handler in this switch looks tables up by
                            // that key.
                            GameFragmentViewModel gameFragmentModel = new GameFragmentViewModel(this, _messenger);
                            gameFragmentModel.GameRoomData = roomData;
                            gameFragmentModel.RoomName = roomName;
                            // The local player id is fixed on the model when it is created. Before
                            // login GetMyPlayerId would give -1 here.
                            gameFragmentModel.MyPlayerId = GetMyPlayerId();
                            MonoRummy.Handler.GameResponseHandler sfsResponseHandlerGame = new MonoRummy.Handler.GameResponseHandler(roomName, gameFragmentModel);
                            sfsResponseHandlerGame.roomName = roomName;
                            MonoRummy.Global.GameViews gameView = new Global.GameViews() { RoomName = roomName, IsTourney = false, Model = gameFragmentModel, SFSResponseHandler = sfsResponseHandlerGame };
                            Global.GlobalApp.Current.OpenGames.Add(gameView);
                            // RoomToJoin is set to this table's name before
                            // AddNewGameRoomFromLobby is published for it.
                            MonoRummy.Global.GlobalApp.Current.RoomToJoin = roomName;
                            _messenger.Publish<MonoRummy.AddNewGameRoomFromLobby>(new MonoRummy.AddNewGameRoomFromLobby(this, roomName));
                        }
                        App.Logger.RegisterFirebaseEvent("GAMEROOM_DATA",gameRoomDataParams);
                        break;

                    // ACCOUNT answers both forms of the GetAccount request. The reply's optional
                    // chipType and roomName keys tell the two forms apart.
                    case Constants.ACCOUNT:
                        SFSObject accountResponse = (SFSObject)evt.Params["params"];
                        rummy.AccountEntity accountEntity = new rummy.AccountEntity();

                        var chipType=string.Empty;
                        if (accountResponse.ContainsKey("chipType"))
                        {
                            chipType = accountResponse.GetUtfString("chipType");
                        }
                        var AccountRoomName = string.Empty;
                        if (accountResponse.ContainsKey("roomName"))
                        {
                            AccountRoomName = accountResponse.GetUtfString("roomName");
                        }

                        // No chip type means a reply to the whole-account request, which carries
                        // every balance. A chip-typed reply carries one table's balances, and
                        // optional fields are read only when present.
                        if (string.IsNullOrEmpty(chipType) || chipType == "")
                        {
                            // In the whole-account form every field is read without a key check.
                            accountEntity.DummyChips = accountResponse.GetDouble("dummyChips");
                            accountEntity.RealChips = accountResponse.GetDouble("realChips");
                            accountEntity.Freeroll = accountResponse.GetDouble("Freeroll");
                            accountEntity.VipChips = accountResponse.GetDouble("vipChips");
                            accountEntity.VipChipsInPlay = accountResponse.GetDouble("vipChipsInPlay");
                            accountEntity.LoyaltyPoints = accountResponse.GetInt("points");
                            accountEntity.LeftPromoChips = accountResponse.GetInt("promoChips");
                            accountEntity.LoyaltyLevel = accountResponse.GetUtfString("level");
                        }
                        else
                        {
                            if (accountResponse.ContainsKey("dummyChips"))
                            {
                                accountEntity.DummyChips = accountResponse.GetDouble("dummyChips");
                            }
                            if (accountResponse.ContainsKey("level"))
                            {
                                accountEntity.LoyaltyLevel = accountResponse.GetUtfString("level");
                            }
                            accountEntity.ChipType = chipType;
                            // chips, realChips and vipChips are read without a key check in the
                            // table form. Only dummyChips and level are optional.
                            accountEntity.Chips = accountResponse.GetDouble("chips");
                            accountEntity.RealChips = accountResponse.GetDouble("realChips");
                            accountEntity.VipChips = accountResponse.GetDouble("vipChips");
                        }
                        // The global message is published for both forms, so account views update
                        // even after a table-scoped reply.
                        _messenger.Publish<MonoRummy.Messenger.OnAccountInfo>(new MonoRummy.Messenger.OnAccountInfo(this, accountEntity));
                        // A table-scoped reply is also sent to that table's handler, in addition
                        // to the global message.
                        if (!string.IsNullOrEmpty(AccountRoomName))
                        {
                            if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == AccountRoomName))
                            {
                                Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == AccountRoomName).SFSResponseHandler.AccountInfo(accountEntity);
                            }
                        }
                        break;
                    
                    // USERCOUNT: missing keys leave the strings empty, and the message is
                    // published either way.
                    case Constants.USERCOUNT:
                        SFSObject usercountResponse = (SFSObject)evt.Params["params"];
                        string usercountstr = string.Empty;
                        string bestCountStr = string.Empty;
                        if (usercountResponse.ContainsKey("usercountstr"))
                        {
                            usercountstr = usercountResponse.GetUtfString("usercountstr");
                        }

                        if (usercountResponse.ContainsKey("bestcountstr"))
                        {
                            bestCountStr = usercountResponse.GetUtfString("bestcountstr");
                        }
                        _messenger.Publish<MonoRummy.Messenger.OnUserCount>(new MonoRummy.Messenger.OnUserCount(this, usercountstr, bestCountStr));
                        break;

                    // TAKESEAT reply: its only effect is IsSitHereVisible set to true on that
                    // table's model.
                    case Constants.TAKESEAT:
                        SFSObject takeSeatResponse = (SFSObject)evt.Params["params"];
                        String TakeSeatRoomName = takeSeatResponse.GetUtfString("roomName");
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == TakeSeatRoomName))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == TakeSeatRoomName).Model.IsSitHereVisible = true;
                        }
                        break;

                    // GAMESTARTTIMER: the round id and countdown value go to the table's response
                    // handler.
                    case Constants.GAMESTARTTIMER:
                        SFSObject gameStartTimerResponse = (SFSObject)evt.Params["params"];
                        String StartTimerRoomName = gameStartTimerResponse.GetUtfString("roomName");
                        GameStartTimer startGameTimer = new GameStartTimer();
                        startGameTimer.RoundId = gameStartTimerResponse.GetInt("roundId");
                        startGameTimer.StartTime = gameStartTimerResponse.GetInt("gamestart_timer");
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == StartTimerRoomName))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == StartTimerRoomName).SFSResponseHandler.GameStartTimer(startGameTimer);
                        }
                        break;
                    
                    // SEATINFO: the seat list is parsed from a string. When the local player is
                    // seated, it is renumbered before it reaches the handler.
                    case Constants.SEATINFO:
                        SFSObject serverResponse = (SFSObject)evt.Params["params"];
                        String SeatInfoRoomName = serverResponse.GetUtfString("roomName");
                        List<Seat> seatSfs = SFSConverter.seats(serverResponse.GetUtfString("seatinfo"));
                        List<Seat> seatSfs1 = new List<Seat>();
                        List<Seat> seatSfs2 = new List<Seat>();
                        // seatSfs1 is the same list as seatSfs and not a copy. The loop below
                        // renumbers the seats in place.
                        seatSfs1 = seatSfs;
                        // When the local player is seated, seat numbers are rotated so that the
                        // local seat becomes seat 1. The UI can then always draw the player in the
                        // same place. Spectators get the server numbering unchanged.
                        if(seatSfs.Exists(a=>a._occupied && a._playerId == GetMyPlayerId() && GetMyPlayerId() > 0))
                        {
                            // Find returns the same seat the Exists check matched. seatinfoindex
                            // is its server seat number.
                            var seatinfoindex = seatSfs.Find(a => a._occupied && a._playerId == GetMyPlayerId() && GetMyPlayerId() > 0)._seatId;
                            if(Global.GlobalApp.Current.OpenGames.Exists(a=>a.RoomName==SeatInfoRoomName)){
                                // The seat the server actually assigned is stored on the table
                                // model before renumbering.
                                Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == SeatInfoRoomName).Model.TakeSeatId = seatinfoindex;
                            }
                                // The offset that moves the local seat onto 1. Example: seated at
                                // 3 at a 6-seat table gives an offset of -2. Seat 1 becomes
                                // -1+6=5, seat 2 becomes 6, seat 3 becomes 1, and seat 6 becomes
                                // 4.
                                int skipcount = 1 - seatinfoindex;
                                // An offset of 0 means the player is already at seat 1, so the
                                // list is kept as it is.
                                if (skipcount == 0)
                                {
                                    seatSfs2 = seatSfs;
                                }
                                else
                                {
                                    // This relies on the list being ordered by seat, so that
                                    // position i-1 holds server seat i.
                                    for (int i = 1; i <= seatSfs.Count; i++)
                                    {
                                        // skipcount is 0 or below whenever the player's seat id is
                                        // 1 or more. The sum therefore never rises above the seat
                                        // count, and only the low end needs wrapping.
                                        int rotatedSeatId = i + skipcount;
                                        // Numbers below 1 wrap around by the seat count, keeping
                                        // every seat in the range 1 to the count.
                                        if (rotatedSeatId < 1)
                                        {
                                            rotatedSeatId += seatSfs1.Count;
                                        }
                                        seatSfs1[i - 1]._seatId = rotatedSeatId;
                                        // seatSfs2 ends up holding the same seat objects, in
                                        // server order, carrying the new numbers.
                                        seatSfs2.Add(seatSfs1[i - 1]);
                                    }
                                }
                        }
                        else
                        {
                            seatSfs2 = seatSfs;
                        }
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == SeatInfoRoomName))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == SeatInfoRoomName).SFSResponseHandler.SeatInfoExecute(seatSfs2);
                        }
                        break;


                    // GAMEINFO goes straight to the view model rather than through the response
                    // handler, after the local player id and room name are added.
                    case Constants.GAMEINFO:
                        SFSObject gameInfo = (SFSObject)evt.Params["params"];
                        String GameInfoRoomName = gameInfo.GetUtfString("roomName");
                        String gameinfo = gameInfo.GetUtfString("gameinfo");
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == GameInfoRoomName))
                        {
                            MonoRummy.GameFragmentViewModel model = Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == GameInfoRoomName).Model;
                            var info = SFSConverter.gameInfo(gameinfo);
                            info.MyPlayerId = GetMyPlayerId();
                            info.RoomName = GameInfoRoomName;
                            model.OnGameInfo(info);
                        }
                        break;

                    // STARTED: the round and drop-point values go to the handler, with IsFrom set
                    // to "server".
                    case Constants.STARTED:
                        SFSObject started = (SFSObject)evt.Params["params"];
                        String GameStartedroomName = started.GetUtfString("roomName");
                        GameStarted gameStarted = new GameStarted();
                        gameStarted.RoomName = GameStartedroomName;
                        gameStarted.RoundId = started.GetInt("roundId");
                        gameStarted.MidDropPoints = started.GetInt("midDropPoints");
                        gameStarted.InitDropPoints = started.GetInt("initDropPoints");
                        gameStarted.IsFrom = "server";
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == GameStartedroomName))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == GameStartedroomName).SFSResponseHandler.OnStarted(gameStarted);
                        }
                        break;

                    // HANDCARD: the card string is parsed once into cards and read again to be
                    // split on commas into raw tokens.
                    case Constants.HANDCARD:
                        SFSObject handCard = (SFSObject)evt.Params["params"];
                        String HandCardroomName = handCard.GetUtfString("roomName");
                        List<common.Card> handCards = SFSConverter.StringToHandCards(handCard.GetUtfString("HandCards")," game.handcard");
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == HandCardroomName))
                        {
                            // The handler receives both the parsed cards and the raw
                            // comma-separated tokens.
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == HandCardroomName).SFSResponseHandler.OnHandcard(handCards, handCard.GetUtfString("HandCards").Split(new[] { ',' }).ToList());
                        }
                        break;

                    // CUTJOKER: the handler gets the parsed card together with its raw text.
                    // DISCARD below follows the same pattern.
                    case Constants.CUTJOKER:
                        SFSObject cutJoker = (SFSObject)evt.Params["params"];
                        String CutjokerroomName = cutJoker.GetUtfString("roomName");
                        common.Card cutJokerCard = SFSConverter.stringTocard(cutJoker.GetUtfString("Card"));
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == CutjokerroomName))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == CutjokerroomName).SFSResponseHandler.OnCutjoker(cutJokerCard, cutJoker.GetUtfString("Card"));
                        }
                        break;

                    case Constants.DISCARD:
                        SFSObject discard = (SFSObject)evt.Params["params"];
                        String discardCardRoomName = discard.GetUtfString("roomName");
                        common.Card discardCard = SFSConverter.stringTocard(discard.GetUtfString("Card"));
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == discardCardRoomName))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == discardCardRoomName).SFSResponseHandler.OnDiscard(discardCard, discard.GetUtfString("Card"));
                        }
                        break;

                    // USERACTION: builds one action object for the handler and marks whether the
                    // local player made it.
                    case Constants.USERACTION:
                        SFSObject user = (SFSObject)evt.Params["params"];
                        String userActionRoomName = user.GetUtfString("roomName");
                        UserAction userAction = new UserAction();
                        // card starts as an empty card rather than null. Actions without a card
                        // therefore still reach the branch that builds DiscardedCard.
                        common.Card card = new common.Card();
                        if (user.ContainsKey("Card") && user.GetUtfString("Card") != null)
                        {
                            card = SFSConverter.stringTocard(user.GetUtfString("Card"));
                        }
                        userAction.PlayerId = user.GetInt("playerId");
                        userAction.Points = user.GetInt("points");
                        userAction.Action = user.GetInt("action");

                        // With no login GetMyPlayerId is -1, so IsMyAction is true only if the
                        // server sends -1 as the player id.
                        if (userAction.PlayerId == GetMyPlayerId())
                        {
                            userAction.IsMyAction = true;
                        }
                        else
                        {
                            userAction.IsMyAction = false;
                        }

                        // Action code 22 records the discarded card against the player. The
                        // dictionary belongs to this new UserAction, so it holds only this one
                        // entry.
                        if (userAction.Action == 22)
                        {
                            if (userAction.discardCardhistory != null)
                            {
                                userAction.discardCardhistory.Add(userAction.PlayerId, card);

                            }
                            else
                            {
                                userAction.discardCardhistory = new Dictionary<int, common.Card>();
                                userAction.discardCardhistory.Add(userAction.PlayerId, card);

                            }
                        }


                        if (card != null)
                        {
                            userAction.DiscardedCard = card._suit._text + card._face._text;
                            userAction.CardPicked = card;
                        }
                        if(Global.GlobalApp.Current.OpenGames.Exists(a=>a.RoomName==userActionRoomName)){
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == userActionRoomName).SFSResponseHandler.OnUserAction(userAction);
                        }
                        break;

                    // POINTS: the parsed points list and the float multiplier go to the handler
                    // together.
                    case Constants.POINTS:
                        SFSObject points = (SFSObject)evt.Params["params"];
                        String sfsPointsRoomName = points.GetUtfString("roomName");
                        List<Points> pointss = SFSConverter.stringToPoints(points.GetUtfString("PointsInfo"));
                        float pointsMultiplier = points.GetFloat("multiplier");
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == sfsPointsRoomName))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == sfsPointsRoomName).SFSResponseHandler.OnPoint(pointss, pointsMultiplier);
                        }
                        break;

                    // MELD: MeldplayerId is set to the local player id and is not read from the
                    // payload.
                    case Constants.MELD:
                        SFSObject meld = (SFSObject)evt.Params["params"];
                        String meldRoomName = meld.GetUtfString("roomName");
                        MeldEntity meldEntity = new MeldEntity();
                        meldEntity.TurnTime = meld.GetInt("turntime");
                        meldEntity.TimeBank = meld.GetInt("timeBank");
                        meldEntity.IsTimeBank = meld.GetBool("isTimeBank");
                        meldEntity.GameStateKey = meld.GetInt("gameStateKey");
                        meldEntity.MeldplayerId = GetMyPlayerId();
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == meldRoomName))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == meldRoomName).SFSResponseHandler.OnMeld(meldEntity);
                        }
                        break;

                    case Constants.MELDRESPONSE:
                        SFSObject meldResponse = (SFSObject)evt.Params["params"];
                        String meldResRoomName = meldResponse.GetUtfString("roomName");
                        MeldResponseEntity meldResponseEntity = new MeldResponseEntity();

                        meldResponseEntity.IsMeldSuccess = meldResponse.GetBool("success");

                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == meldResRoomName))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == meldResRoomName).SFSResponseHandler.OnMeldResp(meldResponseEntity);
                        }
                        break;

                    // MELDINFO: the meld timer is taken from the turntime key.
                    case Constants.MELDINFO:
                        SFSObject meldInfo = (SFSObject)evt.Params["params"];
                        String meldInfoRoomName = meldInfo.GetUtfString("roomName");
                        MeldInfoEntity meldInfoEntity = new MeldInfoEntity();
                        meldInfoEntity.meldTimer = meldInfo.GetInt("turntime");
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == meldInfoRoomName))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == meldInfoRoomName).SFSResponseHandler.OnMeldInfo(meldInfoEntity);
                        }
                        break;

                    // PICKEDCARD: the parsed card and the game state key go to the handler. The
                    // key is what later USERTURN or MELD requests send back.
                    case Constants.PICKEDCARD:
                        SFSObject pickedCard = (SFSObject)evt.Params["params"];
                        String pickedCardRoomName = pickedCard.GetUtfString("roomName");
                        PickedCardEntity pickedCardEntity = new PickedCardEntity();
                        pickedCardEntity.pickedCard = SFSConverter.stringTocard(pickedCard.GetUtfString("Card"));
                        pickedCardEntity.GameStateKey = pickedCard.GetInt("gameStateKey");
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == pickedCardRoomName))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == pickedCardRoomName).SFSResponseHandler.OnPickedCard(pickedCardEntity);
                        }
                        break;

                    // RUMMYUSERTURN: IsMyTurn and IsMyPlayerId are set together and always hold
                    // the same value.
                    case Constants.RUMMYUSERTURN:
                        SFSObject userTurn = (SFSObject)evt.Params["params"];
                        String userTurnRoomName = userTurn.GetUtfString("roomName");
                        UserTurnEntity userTurnEntity = new UserTurnEntity();
                        userTurnEntity.PlayerId = userTurn.GetInt("playerId");
                        userTurnEntity.TurnTime = userTurn.GetInt("turntime");
                        userTurnEntity.GameStateKey = userTurn.GetInt("gameStateKey");
                        userTurnEntity.TimeBank = userTurn.GetInt("timeBank");
                        userTurnEntity.IsTimeBank = userTurn.GetBool("isTimeBank");
                        userTurnEntity.IsCutJokerPickable = userTurn.GetBool("isCutJokerPickable");
                        // The cached MyPlayerId field is refreshed on each turn. PLAYERAWAY
                        // compares against this cached value, not against GetMyPlayerId.
                        MyPlayerId = smartfox.MySelf.GetVariable("PlayerId").GetIntValue();
                        if (MyPlayerId > 0 && MyPlayerId == userTurnEntity.PlayerId)
                        {
                            userTurnEntity.IsMyTurn = true;
                            userTurnEntity.IsMyPlayerId = true;
                        }
                        else
                        {
                            userTurnEntity.IsMyTurn = false;
                            userTurnEntity.IsMyPlayerId = false;
                        }
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == userTurnRoomName))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == userTurnRoomName).SFSResponseHandler.OnUserTurn(userTurnEntity);
                        }
                        break;
                    case Constants.PLAYERAWAY:
                        SFSObject userAway = (SFSObject)evt.Params["params"];
                        String playerAwayRoomName = userAway.GetUtfString("roomName");
                        PlayerAwayEntity playerAwayEntity = new PlayerAwayEntity();
                        playerAwayEntity.IsAway = userAway.GetBool("isAway");
                        playerAwayEntity.PlayerId = userAway.GetInt("PlayerId");
                        // Uses the id cached at the last turn. Before any turn it is -1, and IsMe
                        // stays false.
                        if (MyPlayerId > 0 && MyPlayerId == userAway.GetInt("PlayerId"))
                        {
                            playerAwayEntity.IsMe = true;
                        }
                        else
                        {
                            playerAwayEntity.IsMe = false;
                        }
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == playerAwayRoomName))
                        {
                           Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == playerAwayRoomName).SFSResponseHandler.OnPlayerAway(playerAwayEntity);
                        }
                        break;
                    // WINNER: the results go to the table if it is open. The account refresh below
                    // is sent whether or not the table is open.
                    case Constants.WINNER:
                        SFSObject winner = (SFSObject)evt.Params["params"];
                        String winnerRoomName = winner.GetUtfString("roomName");
                        Boolean isConceded = winner.GetBool("GameConceded");
                        Boolean showPopup = winner.GetBool("showPopup");
                        List<Winner> winners = SFSConverter.stringTowinner(winner.GetUtfString("WinnerInfo"));
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == winnerRoomName))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == winnerRoomName).SFSResponseHandler.OnWinner(winners, isConceded,showPopup);
                        }
                        // Each game result is followed by a whole-account refresh, so balances
                        // show winnings or losses.
                        var accountParams = new List<string>();
                        SendSfsRequest(Constants.GetAccount, accountParams, null, null);
                        break;

                    case Constants.SHUFFLEDECK:
                        SFSObject shuffleDeck = (SFSObject)evt.Params["params"];
                        String shuffleDeckRoomName = shuffleDeck.GetUtfString("roomName");
                        if (Global.GlobalApp.Current.OpenGames.Exists(a=>a.RoomName==shuffleDeckRoomName)){
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == shuffleDeckRoomName).SFSResponseHandler.OnShuffleDeck();
                        }
                        break;

                    case Constants.SITTINGOUT:
                        SFSObject sittingOut = (SFSObject)evt.Params["params"];
                        String sittingRoomName = sittingOut.GetUtfString("roomName");
                        SitoutEntity sitoutEntity = new SitoutEntity();
                        sitoutEntity.PlayerId = sittingOut.GetInt("playerId");
                        sitoutEntity.IsSitout = sittingOut.GetBool("isSitout");
                        // IsMesitOut is only set to true here. Other players' entries keep the
                        // default.
                        if (sitoutEntity.PlayerId == GetMyPlayerId())
                        {
                            sitoutEntity.IsMesitOut = true;
                        }
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == sittingRoomName))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == sittingRoomName).SFSResponseHandler.OnSittingOut(sitoutEntity);
                        }
                        break;

                    // DECLAREINIT: IsMyTurn marks whether the local player is the one declaring,
                    // together with that player's meld time and time bank.
                    case Constants.DECLAREINIT:
                        SFSObject declareInit = (SFSObject)evt.Params["params"];
                        String declareRoomName = declareInit.GetUtfString("roomName");

                        DeclareInitEntity declareInitEntity = new DeclareInitEntity();
                        declareInitEntity.PlayerId = declareInit.GetInt("playerId");
                        declareInitEntity.MeldTime = declareInit.GetInt("meldtime");
                        declareInitEntity.TimeBankLeft = declareInit.GetInt("timeBank");
                        declareInitEntity.IsTimeBank = declareInit.GetBool("isTimeBank");

                        if (declareInitEntity.PlayerId == GetMyPlayerId())
                        {
                            declareInitEntity.IsMyTurn = true;
                        }
                        else
                        {
                            declareInitEntity.IsMyTurn = false;
                        }

                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == declareRoomName))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == declareRoomName).SFSResponseHandler.OnDeclareInit(declareInitEntity);
                        }

                        break;

                    // MELDRESULT goes to the handler's OnWrongDeclare with the message, the flag
                    // and length arrays and the parsed hand.
                    case Constants.MELDRESULT:
                        SFSObject meldResult = (SFSObject)evt.Params["params"];
                        String meldResultRoomName = meldResult.GetUtfString("roomName");
                        MeldResultEntity meldResultEntity = new MeldResultEntity();
                        meldResultEntity.Message = meldResult.GetUtfString("msg");
                        meldResultEntity.Flags = meldResult.GetIntArray("flags");
                        meldResultEntity.Lengths = meldResult.GetIntArray("lengths");
                        meldResultEntity.HandCards = SFSConverter.StringToHandCards(meldResult.GetUtfString("HandCard"),"game.meldresult");
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == meldResultRoomName))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == meldResultRoomName).SFSResponseHandler.OnWrongDeclare(meldResultEntity);
                        }
                        break;
                    
                    // RebuyChipInfoResponse: the payload, including the class-mapped
                    // RebuyChipInfo, is read only when the table is open.
                    case Constants.RebuyChipInfoResponse:
                        SFSObject rebuyChipInfoRes = (SFSObject)evt.Params["params"];
                        var RebuyRoomName = rebuyChipInfoRes.GetUtfString("roomName");
                        if(Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == RebuyRoomName))
                        {
                            var rebuyResponse = new MonoRummy.Model.RebuyAddOnEntity();
                            
                            rebuyResponse.entryChipInfo = (mtt.RebuyChipInfo) rebuyChipInfoRes.GetClass("RebuyChipInfo");
                            rebuyResponse.IsPopUpOpen = rebuyChipInfoRes.GetBool("openPopup");
                            rebuyResponse.IsRebuyAgain = rebuyChipInfoRes.GetBool("rebuyAgain");
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == RebuyRoomName).SFSResponseHandler.OnRebuyChipInfo(rebuyResponse);

                        }
                        
                        break;

                    case Constants.MESSAGERESPONSE:
                        SFSObject messageResponse = (SFSObject)evt.Params["params"];
                        var messageRoomName = string.Empty;
                        GameMessageEntity gameMessageEntity = new GameMessageEntity();
                        if (messageResponse.ContainsKey("roomName"))
                        {
                            messageRoomName = messageResponse.GetUtfString("roomName");
                        }
                        // The type array holds the message type at [0] and the text at [1]. A
                        // shorter array throws here.
                        gameMessageEntity.Type = messageResponse.GetUtfStringArray("type");
                        gameMessageEntity.MessageType = gameMessageEntity.Type[0];
                        gameMessageEntity.Message = gameMessageEntity.Type[1];
                        gameMessageEntity.ShowBuyChips = messageResponse.GetBool("showBuyChips");

                        if (!String.IsNullOrEmpty(messageRoomName))
                        {
                            gameMessageEntity.RoomName = messageRoomName;
                            if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == messageRoomName))
                            {
                                Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == messageRoomName).SFSResponseHandler.OnGameMessage(gameMessageEntity);
                            }
                            else
                            {
                                // Messages for a table that is not open go to the lobby, except
                                // type "DC", which is dropped.
                                if (gameMessageEntity.MessageType.Trim().ToUpper() != "DC")
                                {
                                    _messenger.Publish<MonoRummy.Messenger.ShowLobbyMessages>(new MonoRummy.Messenger.ShowLobbyMessages(this, gameMessageEntity.Message));
                                }
                            }
                        }
                        else
                        {
                            // With no room name the text always goes to the lobby, "DC" type
                            // included. The DC filter applies only to named rooms that are not
                            // open.
                            _messenger.Publish<MonoRummy.Messenger.ShowLobbyMessages>(new MonoRummy.Messenger.ShowLobbyMessages(this, gameMessageEntity.Message));
                        }
                        break;

                    // ADMINMSGRESPONSE: the message text is published as is, with no room check.
                    case Constants.ADMINMSGRESPONSE:
                        SFSObject AdminMsgResponse = (SFSObject)evt.Params["params"];
                        var adminMsg= AdminMsgResponse.GetUtfString("msg");
                        _messenger.Publish<MonoRummy.OnAdminMsg>(new MonoRummy.OnAdminMsg(this, adminMsg ));
                        break;
                
                    // LEAVEROOMREQ confirms a leave. An open table is told it has exited, and a
                    // tourney lobby sets the flag below.
                    case Constants.LEAVEROOMREQ:
                        SFSObject LeaveRoomRes = (SFSObject)evt.Params["params"];
                        var LeaveRoom = string.Empty;
                        if (LeaveRoomRes.ContainsKey("roomName"))
                        {
                            LeaveRoom = LeaveRoomRes.GetUtfString("roomName");
                        }
                        if (!string.IsNullOrEmpty(LeaveRoom) && Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == LeaveRoom))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == LeaveRoom).SFSResponseHandler.OnRoomExit();
                        }

                        // The flag tells ExitRoomsOnLogout that a tourney lobby leave has been
                        // confirmed, so logout can go ahead.
                        if (!string.IsNullOrEmpty(LeaveRoom) && Global.GlobalApp.Current.TourneyGames.Exists(a=>a.RoomName==LeaveRoom))
                        {
                            //update client that room left on tourney enter and proceed
                            Global.GlobalApp.Current.TourneyLeaveRoomResponse = true;
                        }
                        break;

                    // MttLeave: when the server names a room to leave, a LEAVEROOMREQ is sent with
                    // that name as the only parameter. An empty or missing name sends nothing.
                    case Constants.MttLeave:
                        SFSObject MttLeavesRes = (SFSObject)evt.Params["params"];
                        var leaveRoom = string.Empty;
                        if (MttLeavesRes.ContainsKey("leaveRoom"))
                        {
                            leaveRoom = MttLeavesRes.GetUtfString("leaveRoom");
                        }
                        if (string.IsNullOrEmpty(leaveRoom))
                        {

                        }
                        else
                        {
                            var _params = new List<string>();
                            _params.Add(leaveRoom);
                            SendSfsRequest(Constants.LEAVEROOMREQ, _params, null, null);
                        }
                        break;

                    case Constants.ENDEDRESPONSE:
                        SFSObject endedResponse = (SFSObject)evt.Params["params"];
                        String sfsEndedRoomName = endedResponse.GetUtfString("roomName");
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == sfsEndedRoomName))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == sfsEndedRoomName).SFSResponseHandler.OnGameEnded(sfsEndedRoomName);
                        }
                        break;

                    // PLAYERTIMEOUTRESPONSE: the server's timed-out count goes to the table's
                    // handler.
                    case Constants.PLAYERTIMEOUTRESPONSE:
                        SFSObject timeOutResponse = (SFSObject)evt.Params["params"];
                        String timeOutRoomName = timeOutResponse.GetUtfString("roomName");
                        int count = (int)timeOutResponse.GetInt("timedoutCount");
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == timeOutRoomName))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == timeOutRoomName).SFSResponseHandler.OnPlayerTimedOut(count);
                        }
                        break;

                    // TopUpResponse: status, chips added, new total and info text are passed to
                    // the table as one entity.
                    case Constants.TopUpResponse:
                        SFSObject topUpResponse = (SFSObject)evt.Params["params"];
                        String topUpRoomName = topUpResponse.GetUtfString("roomName");

                        var responses = new MonoRummy.Model.rummy.TopUpResponseEntity();
                        responses.RoomName = topUpRoomName;
                        
                        responses.Status = topUpResponse.GetUtfString("status");
                        responses.ChipsAdded = topUpResponse.GetInt("chipsAdded");
                        responses.TotalChips = topUpResponse.GetInt("totalChips");
                        responses.Message = topUpResponse.GetUtfString("info");
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == topUpRoomName))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == topUpRoomName).SFSResponseHandler.OnTopupResponse(responses);
                        }
                        break;

                    // JOINEDROOMRESPONSE: the two id lists replace the global ones.
                    // UserRoomJoinedList carries no data, so its listeners read the globals.
                    case Constants.JOINEDROOMRESPONSE:
                        SFSObject userjoinedlist = (SFSObject)evt.Params["params"];
                        List<int> joinedGames = userjoinedlist.GetIntArray("joinedGameList").ToList();
                        List<int> joinedTourney = userjoinedlist.GetIntArray("joinedTourneyList").ToList();
                        Global.GlobalApp.Current.gameJoinedList = joinedGames;
                        Global.GlobalApp.Current.tourneyJoinedList = joinedTourney;
                        _messenger.Publish(new UserRoomJoinedList(this));
                        break;

                    // GETACCESSTOKEN: the token and user id are published as they arrive, with no
                    // room involved.
                    case Constants.GETACCESSTOKEN:
                        SFSObject tokenResponse = (SFSObject)evt.Params["params"];
                        var sToken = tokenResponse.GetUtfString("sToken");
                        var userId = tokenResponse.GetInt("userId");
                        _messenger.Publish<MonoRummy.Messanger.ServerAccessTokenMessage>(new MonoRummy.Messanger.ServerAccessTokenMessage(this, sToken, userId));
                        break;

                    // MTTINFO: tourney replies are matched on the view model's room name, not on
                    // TourneyView.RoomName.
                    case Constants.MTTINFO:
                        SFSObject mttInfo = (SFSObject)evt.Params["params"];
                        String sfsMttInfoRoomName = mttInfo.GetUtfString("roomName");
                        MttInfo sfsMttInfo = (MttInfo)mttInfo.GetClass("MttInfo");
                        if (Global.GlobalApp.Current.TourneyGames.Exists(a => a.TourneyViewModel.RoomName == sfsMttInfoRoomName))
                        {
                            var tourneyModel = Global.GlobalApp.Current.TourneyGames.Find(a => a.TourneyViewModel.RoomName == sfsMttInfoRoomName).TourneyViewModel;
                            tourneyModel.MttInfo.mttInfo = sfsMttInfo;
                            tourneyModel.MttInfo.RoomName = sfsMttInfoRoomName;
                            // The server's tourney format is mapped to the client's two names.
                            // Matching ignores case and surrounding spaces. Unknown formats keep
                            // the previous value.
                            if (tourneyModel.MttInfo.mttInfo.tourneyFormat.Trim().ToUpper() == "TOURNEY")
                            {
                                tourneyModel.TourneyFormat = "TIME_BASED";
                            }
                            else if (tourneyModel.MttInfo.mttInfo.tourneyFormat.Trim().ToUpper() == "HANDS TOURNEY" || tourneyModel.MttInfo.mttInfo.tourneyFormat.Trim().ToUpper() == "HANDSTOURNEY")
                            {
                                tourneyModel.TourneyFormat = "HANDS_BASED";
                            }
                            // In a hands-based tourney, late registration closes once the tourney
                            // passes level 1.
                            if (tourneyModel.TourneyFormat == "HANDS_BASED" && sfsMttInfo.tourneyLevel >1)
                            {
                                _messenger.Publish<MonoRummy.Messanger.DisableLateRegistration>(new MonoRummy.Messanger.DisableLateRegistration(this));
                            }
                            // The level list is replaced on every MTTINFO, so levels from an
                            // earlier reply never mix with new ones.
                            tourneyModel.PointsLevel = new List<MonoRummy.ViewModels.TourneyLevelPointInfo>();
                            if (tourneyModel.MttInfo.mttInfo.tourneyLevelInfo != null)
                            {
                                try
                                {
                                    // The level table is "level,threshold,multiplier,hands"
                                    // records separated by ';', for example
                                    // "1,100,1.5,10;2,200,2,10;". Empty segments, such as the one
                                    // after a trailing ';', are skipped. A short record throws and
                                    // ends parsing, leaving the levels read so far.
                                    string[] infos = tourneyModel.MttInfo.mttInfo.tourneyLevelInfo.Split(new char[] { ';' });
                                    for (int i = 0; i < infos.Length; i++)
                                    {
                                        if (infos[i].Length > 0)
                                        {


                                            // Example: "2,200,2,10" gives Level 2, Threshold 200,
                                            // Multiplier 2 and Hands 10, all kept as strings.
                                            string[] sfsOutput = infos[i].Split(new char[] { ',' });
                                            TourneyLevelPointInfo info = new TourneyLevelPointInfo();
                                            info.Level = sfsOutput[0];
                                            info.Threshold = sfsOutput[1];
                                            info.Multiplier = sfsOutput[2];
                                            info.Hands = sfsOutput[3];
                                            tourneyModel.PointsLevel.Add(info);

                                        }
                                    }
                                }
                                catch (Exception ex)
                                {

                                }
                            }

                        }

                        break;

                    // MTTREGISTRATION reply: the result is stored on the tourney view, and
                    // IsAlreadyRegistered follows the reg flag.
                    case Constants.MTTREGISTRATION:
                        SFSObject mttRegisterRes = (SFSObject)evt.Params["params"];
                        String sfsRegisterResRoomName = mttRegisterRes.GetUtfString("roomName");
                        MttRegistration sfsMttReg = new MttRegistration();
                        sfsMttReg.Message = mttRegisterRes.GetUtfString("msg");
                        sfsMttReg.IsReturn = mttRegisterRes.GetBool("reg");
                        sfsMttReg.Code = mttRegisterRes.GetInt("code");
                        if (Global.GlobalApp.Current.TourneyGames.Exists(a => a.TourneyViewModel.RoomName == sfsRegisterResRoomName))
                        {
                            var tourneyModel = Global.GlobalApp.Current.TourneyGames.Find(a => a.TourneyViewModel.RoomName == sfsRegisterResRoomName).TourneyViewModel;
                            tourneyModel.MttReg = sfsMttReg;
                            tourneyModel.MttReg.RoomName = sfsRegisterResRoomName;
                            tourneyModel.IsAlreadyRegistered = mttRegisterRes.GetBool("reg");
                        }

                        // IsTourneyWithdraw is used once: the alert shows the server's message a
                        // single time, and the flag is then cleared.
                        if (Global.GlobalApp.Current.IsTourneyWithdraw)
                        {
                            _messenger.Publish<MonoRummy.Messenger.ShowAlertBox>(new MonoRummy.Messenger.ShowAlertBox(this, "OK", sfsMttReg.Message, "withdraw"));
                            Global.GlobalApp.Current.IsTourneyWithdraw = false;
                        }
                        break;

                    // MTTRANKS: the ranks are copied into a list so that the local player's entry
                    // can be found.
                    case Constants.MTTRANKS:
                        SFSObject mttRanksResponse = (SFSObject)evt.Params["params"];

                        MttRankInfo rankinfo = (MttRankInfo)mttRanksResponse.GetClass("MttRankInfo");
                        String sfsMttRanksRoomName = mttRanksResponse.GetUtfString("roomName");

                        if (Global.GlobalApp.Current.TourneyGames.Exists(a => a.TourneyViewModel.RoomName == sfsMttRanksRoomName))
                        {
                            var tourneyModel = Global.GlobalApp.Current.TourneyGames.Find(a => a.TourneyViewModel.RoomName == sfsMttRanksRoomName).TourneyViewModel;
                            tourneyModel.MttRankInfo.mttRankinfo = rankinfo;
                            tourneyModel.MttRankInfo.RoomName = sfsMttRanksRoomName;

                            List<MttRank> ranks = new List<MttRank>();
                            if (rankinfo.mttRanks.Count() > 0)
                            {

                                foreach (MttRank ran in rankinfo.mttRanks)
                                {
                                    ranks.Add(ran);
                                }
                            }

                            // Rank is updated only when a valid local id appears among the ranked
                            // players.
                            if (ranks.Count > 0 && ranks.Exists(a => a.uid == GetMyPlayerId() && a.uid > 0 && GetMyPlayerId() > 0))
                            {
                                tourneyModel.CurrentRank = ranks.Find(a => a.uid == GetMyPlayerId()&& a.uid > 0 && GetMyPlayerId() > 0).rnk;

                            }
                            // The registered-user count is the number of ranked entries.
                            _messenger.Publish<MonoRummy.Messanger.UpdateRegisteredUser>(new MonoRummy.Messanger.UpdateRegisteredUser(this, rankinfo.mttRanks.Count()));

                        }
                        break;

                    // MTTPRIZES: the tourney's display name is taken from the prize info's
                    // gameDetail.
                    case Constants.MTTPRIZES:
                        SFSObject mttPrizeIfoResponse = (SFSObject)evt.Params["params"];
                        MttPrizeInfo mttPrizeInfo = (MttPrizeInfo)mttPrizeIfoResponse.GetClass("MttPrizeInfo");
                        String sfsMttPrizeInfoRoomName = mttPrizeIfoResponse.GetUtfString("roomName");
                        if (Global.GlobalApp.Current.TourneyGames.Exists(a => a.TourneyViewModel.RoomName == sfsMttPrizeInfoRoomName))
                        {
                            var tourneyModel = Global.GlobalApp.Current.TourneyGames.Find(a => a.TourneyViewModel.RoomName == sfsMttPrizeInfoRoomName).TourneyViewModel;
                            tourneyModel.MttPrizeinfo.mttPrizeinfo = mttPrizeInfo;
                            tourneyModel.MttPrizeinfo.RoomName = sfsMttPrizeInfoRoomName;
                            tourneyModel.TourneyName = mttPrizeInfo.gameDetail;
                        }
                        break;

                    // MTTTABLES stores the table list and, during tourney play, decides whether to
                    // open the player's table or return to the lobby.
                    case Constants.MTTTABLES:
                        SFSObject mttTablesResponse = (SFSObject)evt.Params["params"];
                        MttTableInfo mttTableInfo = (MttTableInfo)mttTablesResponse.GetClass("MttTableInfo");
                        String sfsMttTableInfoRoomName = mttTablesResponse.GetUtfString("roomName");
                        if (Global.GlobalApp.Current.TourneyGames.Exists(a => a.TourneyViewModel.RoomName == sfsMttTableInfoRoomName))
                        {
                            var tourneyModel = Global.GlobalApp.Current.TourneyGames.Find(a => a.TourneyViewModel.RoomName == sfsMttTableInfoRoomName).TourneyViewModel;
                            tourneyModel.MttTableInfo.mttTableinto = mttTableInfo;
                            tourneyModel.MttTableInfo.RoomName = sfsMttTableInfoRoomName;

                            MttTableInfoEntity entity = new MttTableInfoEntity();
                            entity.mttTableinto = mttTableInfo;
                            int myPlayerID = GetMyPlayerId();
                            // Only while the user is heading into tourney play: a table that seats
                            // the player is opened, and if none does, play mode ends and the
                            // tourney lobby is shown.
                            if (Global.GlobalApp.Current.IsTourneyPlay)
                            {
                                // Example outcomes: a player seated at any index with a non-empty
                                // tbl name gets that table opened. A player not seated (-1) gets
                                // the lobby. With no login the id is -1, so the lobby is shown. A
                                // player seated at a later index whose tbl is empty gets neither.
                                if (IsMePlaying(entity, myPlayerID) >= 0 && !string.IsNullOrEmpty(MyplayingRoomName(entity, myPlayerID)))
                                {
                                    _messenger.Publish<MonoRummy.Messanger.JoinTourneyRoomFromLobby>(new MonoRummy.Messanger.JoinTourneyRoomFromLobby(this, MyplayingRoomName(entity, myPlayerID)));
                                }
                                else if(string.IsNullOrEmpty(MyplayingRoomName(entity, myPlayerID)) && IsMePlaying(entity,myPlayerID) <=0)
                                {
                                    Global.GlobalApp.Current.IsTourneyPlay = false;
                                   _messenger.Publish<MonoRummy.Messanger.ShowTourneyLobby>(new MonoRummy.Messanger.ShowTourneyLobby(this,mttTablesResponse.GetUtfString("roomName")));
                                }
                            }
                        }
                        break;

                    // MTTACCOUNT: the reg flag is stored on the account object and also copied to
                    // IsAlreadyRegistered.
                    case Constants.MTTACCOUNT:
                        SFSObject mttAccountResponse = (SFSObject)evt.Params["params"];
                        MttAccount mttACc = new MttAccount();
                        mttACc.RegFlag = mttAccountResponse.GetBool("reg");
                        String sfsMttAccRoomName = mttAccountResponse.GetUtfString("roomName");

                        if (Global.GlobalApp.Current.TourneyGames.Exists(a => a.TourneyViewModel.RoomName == sfsMttAccRoomName))
                        {
                            var tourneyModel = Global.GlobalApp.Current.TourneyGames.Find(a => a.TourneyViewModel.RoomName == sfsMttAccRoomName).TourneyViewModel;
                            tourneyModel.MttAccount = mttACc;
                            tourneyModel.MttAccount.RoomName = sfsMttAccRoomName;
                            tourneyModel.IsAlreadyRegistered = mttAccountResponse.GetBool("reg");

                        }
                        break;

                    // MTTSTATUS: the reg flag here drives enableDisableRegistrationFlag instead of
                    // IsAlreadyRegistered.
                    case Constants.MTTSTATUS:
                        SFSObject mttStatusResponse = (SFSObject)evt.Params["params"];
                        MttStatus mttStatus = new MttStatus();
                        mttStatus.RegFlag = mttStatusResponse.GetBool("reg");
                        mttStatus.Status = mttStatusResponse.GetUtfString("status");

                        String sfsMttStatusRoomName = mttStatusResponse.GetUtfString("roomName");

                        if (Global.GlobalApp.Current.TourneyGames.Exists(a => a.TourneyViewModel.RoomName == sfsMttStatusRoomName))
                        {
                            var tourneyModel = Global.GlobalApp.Current.TourneyGames.Find(a => a.TourneyViewModel.RoomName == sfsMttStatusRoomName).TourneyViewModel;
                            tourneyModel.MttStatus = mttStatus;
                            tourneyModel.MttStatus.RoomName = sfsMttStatusRoomName;
                            tourneyModel.enableDisableRegistrationFlag = mttStatusResponse.GetBool("reg");
                        }
                        break;


                    // MTTREBUYRESPONSE and the tourney cases after it each store one reply object
                    // on the matching tourney view, tagged with its room name.
                    case Constants.MTTREBUYRESPONSE:
                        SFSObject mttRebuyResponse = (SFSObject)evt.Params["params"];
                        MttRebuyResponse mttRebuyRes = new MttRebuyResponse();
                        mttRebuyRes.Message = mttRebuyResponse.GetUtfString("msg");
                        mttRebuyRes.IsReturn = mttRebuyResponse.GetBool("ret");
                        mttRebuyRes.Code = mttRebuyResponse.GetInt("code");
                        String sfsRebuyResRoomName = mttRebuyResponse.GetUtfString("roomName");

                        if (Global.GlobalApp.Current.TourneyGames.Exists(a => a.TourneyViewModel.RoomName == sfsRebuyResRoomName))
                        {
                            var tourneyModel = Global.GlobalApp.Current.TourneyGames.Find(a => a.TourneyViewModel.RoomName == sfsRebuyResRoomName).TourneyViewModel;
                            tourneyModel.MttRebuyResponse = mttRebuyRes;
                            tourneyModel.MttRebuyResponse.RoomName = sfsRebuyResRoomName;
                        }

                        break;

                    case Constants.MTTREBUYINFO:
                        SFSObject mttRebuyInfoResponse = (SFSObject)evt.Params["params"];
                        MttRebuyInfo mttRebuyInfo = new MttRebuyInfo();
                        mttRebuyInfo.RebuyCount = mttRebuyInfoResponse.GetInt("rebuyDone");
                        mttRebuyInfo.AddOnCount = mttRebuyInfoResponse.GetInt("addonDone");
                        String sfsRebuyInfoRoomName = mttRebuyInfoResponse.GetUtfString("roomName");
                        if (Global.GlobalApp.Current.TourneyGames.Exists(a => a.TourneyViewModel.RoomName == sfsRebuyInfoRoomName))
                        {
                            var tourneyModel = Global.GlobalApp.Current.TourneyGames.Find(a => a.TourneyViewModel.RoomName == sfsRebuyInfoRoomName).TourneyViewModel;
                            tourneyModel.MttRebuyInfo = mttRebuyInfo;
                            tourneyModel.MttRebuyInfo.RoomName = sfsRebuyInfoRoomName;
                        }

                        break;

                    case Constants.MTTRESPONSE:
                        SFSObject mttResponse = (SFSObject)evt.Params["params"];
                        MttResponse mttRes = new MttResponse();
                        mttRes.Message = mttResponse.GetUtfString("msg");
                        mttRes.IsReturn = mttResponse.GetBool("ret");
                        mttRes.Code = mttResponse.GetInt("code");
                        String sfsMttResponseRoomName = mttResponse.GetUtfString("roomName");

                        if (Global.GlobalApp.Current.TourneyGames.Exists(a => a.TourneyViewModel.RoomName == sfsMttResponseRoomName))
                        {
                            var tourneyModel = Global.GlobalApp.Current.TourneyGames.Find(a => a.TourneyViewModel.RoomName == sfsMttResponseRoomName).TourneyViewModel;
                            tourneyModel.MttResponse = mttRes;
                            tourneyModel.MttResponse.RoomName = sfsMttResponseRoomName;
                        }
                        break;

                    case Constants.MTTDISABLE:
                        SFSObject mttDisableResponse = (SFSObject)evt.Params["params"];
                        MttDisable mttDis = new MttDisable();
                        mttDis.IsDisable = mttDisableResponse.GetBool("disable");
                        mttDis.Message = mttDisableResponse.GetUtfString("msg");
                        String sfsMttDisableRoomName = mttDisableResponse.GetUtfString("roomName");

                        if (Global.GlobalApp.Current.TourneyGames.Exists(a => a.TourneyViewModel.RoomName == sfsMttDisableRoomName))
                        {
                            var tourneyModel = Global.GlobalApp.Current.TourneyGames.Find(a => a.TourneyViewModel.RoomName == sfsMttDisableRoomName).TourneyViewModel;
                            tourneyModel.MttDisable = mttDis;
                            tourneyModel.MttDisable.RoomName = sfsMttDisableRoomName;
                        }
                        break;

                    case Constants.TOURNEYLEVEL:
                        SFSObject mttLevel = (SFSObject)evt.Params["params"];
                        MttTourneyLevel mttTourneyLevel = new MttTourneyLevel();
                        mttTourneyLevel.TourneyLevel = mttLevel.GetInt("tourneyLevel");
                        String sfsMttLevelRoomName = mttLevel.GetUtfString("roomName");

                        if (Global.GlobalApp.Current.TourneyGames.Exists(a => a.TourneyViewModel.RoomName == sfsMttLevelRoomName))
                        {
                            var tourneyModel = Global.GlobalApp.Current.TourneyGames.Find(a => a.TourneyViewModel.RoomName == sfsMttLevelRoomName).TourneyViewModel;
                            tourneyModel.MttTourneyLevel = mttTourneyLevel;
                            tourneyModel.MttTourneyLevel.RoomName = sfsMttLevelRoomName;

                            // Any level change in a hands-based tourney closes late registration.
                            if (!string.IsNullOrEmpty(tourneyModel.TourneyFormat) && tourneyModel.TourneyFormat == "HANDS_BASED" )
                            {
                                _messenger.Publish<MonoRummy.Messanger.DisableLateRegistration>(new MonoRummy.Messanger.DisableLateRegistration(this));
                            }

                        }
                        break;

                    // USER_DISCONNECT goes to OnUserDisconnect, which ends the session without any
                    // reconnect.
                    case Constants.USER_DISCONNECT:
                        SFSObject UserDisconenctObject=(SFSObject)evt.Params["params"];
                        OnUserDisconnect(UserDisconenctObject);
                        break;
                    // The rematch, split and concede messages from here on are published without
                    // checking OpenGames, except SplitNotAllowed.
                    case Constants.DisplayRematchButton:
                        SFSObject displayRematchButtonObject=(SFSObject)evt.Params["params"];
                        var displayRematchresponse = new RematchButtonEntity();
                        displayRematchresponse.dealsPointInfo = displayRematchButtonObject.GetUtfStringArray("dealsPointInfo");
                        displayRematchresponse.timer = displayRematchButtonObject.GetInt("timer");
                        displayRematchresponse.isReconnected =
                            displayRematchButtonObject.GetBool("isReconnected");
                        displayRematchresponse.roomName = displayRematchButtonObject.GetUtfString("roomName");
                        _messenger.Publish<DisplayRematchButton>(new DisplayRematchButton(this,displayRematchresponse));
                        break;
                    case Constants.RematchAccepted:
                        SFSObject rematchAcceptedObject=(SFSObject)evt.Params["params"];
                        var rematchRoomName = rematchAcceptedObject.GetUtfString("roomName");
                        _messenger.Publish<ResetTableRematchAccepted>(new ResetTableRematchAccepted(this,rematchRoomName));
                        break;
                    case Constants.PlayAnotherOpponent:
                        SFSObject PlayAnotherOpponentObject = (SFSObject)evt.Params["params"];
                        var Opponentroom = PlayAnotherOpponentObject.GetUtfString("roomName");
                        _messenger.Publish<DeclinedOpponentPopUp>(new DeclinedOpponentPopUp(this, Opponentroom));
                        break;
                    case Constants.ShowOptions_AfterConcede:
                        SFSObject showOptionsConcede = (SFSObject)evt.Params["params"];
                        var concedeResponse = new ConcedeOptionEntity();
                        concedeResponse.roomName = showOptionsConcede.GetUtfString("roomName");
                        concedeResponse.dealsPointInfo = showOptionsConcede.GetUtfStringArray("dealsPointInfo");
                        concedeResponse.timer = showOptionsConcede.GetInt("timer");
                        _messenger.Publish<ConcedeOptionResponse>(new ConcedeOptionResponse(this, concedeResponse));
                        break;
                    case Constants.RequestSplit:
                        SFSObject splitObject = (SFSObject)evt.Params["params"];
                        var roomSplit = splitObject.GetUtfString("roomName");
                        var popUpTimer = splitObject.GetInt("popUpTimer");
                        _messenger.Publish<ShowSplitPopUp>(new ShowSplitPopUp(this,roomSplit,popUpTimer ));
                        break;
                    case Constants.SplitAgain:
                        SFSObject splitAgainObject=(SFSObject)evt.Params["params"];
                        var roomNameSplit = splitAgainObject.GetUtfString("roomName");
                        var popuptimer = splitAgainObject.GetInt("popUpTimer");
                        var splitAmount = splitAgainObject.GetDouble("splitAmount");
                        var requesterRematchAllowed = splitAgainObject.GetBool("requesterRematchAllowed");
                        
                        _messenger.Publish<ShowSplitOptionsPopUp>(new ShowSplitOptionsPopUp(this,roomNameSplit,popuptimer,splitAmount, requesterRematchAllowed));
                        break;
                    case Constants.DeclineAfterSplit:
                        SFSObject declineObject=(SFSObject)evt.Params["params"];
                        var roomnameDecline = declineObject.GetUtfString("roomName");
                        var splitActionAgainTimer = declineObject.GetInt("splitActionAgainTimer");
                        _messenger.Publish<ShowSplitDeclinedPopUp>(new ShowSplitDeclinedPopUp(this,roomnameDecline,splitActionAgainTimer));
                        break;
                    case Constants.ConcedeAllow:
                        SFSObject concedeObject = (SFSObject)evt.Params["params"];
                        var roomName1 = concedeObject.GetUtfString("roomName");
                        var isConcedeAllowed = concedeObject.GetBool("concedeAllow");
                        var waitTimer = concedeObject.GetInt("waitTimer");
                        _messenger.Publish<ShowConcedeTimerPopUp>(new ShowConcedeTimerPopUp(this,isConcedeAllowed,waitTimer,roomName1));
                        break;
                    // SplitNotAllowed: both the flag and the message apply only to an open table.
                    case Constants.SplitNotAllowed:
                        SFSObject splitAllowedObject = (SFSObject)evt.Params["params"];
                        var splitAllowedRoomName = splitAllowedObject.GetUtfString("roomName");
                        if (Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == splitAllowedRoomName))
                        {
                            Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == splitAllowedRoomName).Model.IsShowSplitTimerPopUp = true;
                            _messenger.Publish<RemoveSplitTimerMessage>(new RemoveSplitTimerMessage(this,splitAllowedRoomName));
                        }
                        break;
                    case Constants.AcceptRematchAfterSplit:
                        SFSObject acceptRematchSplit=(SFSObject)evt.Params["params"];
                        var acceptRematchSplitRoomName = acceptRematchSplit.GetUtfString("roomName");
                        var isRematchAllowed = acceptRematchSplit.GetBool("isRematchAllow");
                        _messenger.Publish<SendAcceptRematchRequest>(new SendAcceptRematchRequest(this,acceptRematchSplitRoomName,isRematchAllowed));
                        break;
                    case Constants.TourneyClubResponse:
                        SFSObject tourneyClubResponse=(SFSObject)evt.Params["params"];
                        var TlubRoomName = tourneyClubResponse.GetUtfString("roomName");
                        var clubResponse = tourneyClubResponse.GetUtfString("msg");
                        _messenger.Publish<TourneyClubResponse>(new TourneyClubResponse(this,TlubRoomName,clubResponse));
                        break;
                }
            }
        }

        /// <summary>
        /// The server has ended this session, for example because the account logged in on another
        /// device.
        /// </summary>
        public void OnUserDisconnect(SFSObject sfsObject)
        {
            try
            {
                App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "OnUserDisconnect");
                // The new device's name is stored only when the key is present and not null.
                // Otherwise the previous value stays.
                if (sfsObject.ContainsKey("userNewDevice") && !sfsObject.IsNull("userNewDevice"))
                {
                    MonoRummy.Global.GlobalApp.Current.userNewDevice = sfsObject.GetUtfString("userNewDevice");
                }
                // Another session has taken over this account. The name of the new device is kept
                // for the UI. The client and both timers are stopped without going through
                // StartReconnect, so no automatic reconnect follows.
                RemoveSFSListeners();
                // The heartbeat is stopped after the client is gone. A tick in between finds
                // smartfox null and sends nothing.
                ResetKeepAliveTimer();
                ResetKeepAliveData();
                MonoRummy.Global.GlobalApp.Current.IsLogged = false;
                ResetReconnectTimer();
                ResetReconnectionData();
                _messenger.Publish<MonoRummy.Messenger.ShowDisconnectionMessage>(new MonoRummy.Messenger.ShowDisconnectionMessage(this));
                // Set after the disconnection message is published. Code reading the flag sees it
                // only once the message has been sent.
                MonoRummy.Global.GlobalApp.Current.IsUserDisconnectComes = true;

            }
            catch (System.Exception ex)
            {
                App.Logger.ReportException(ex, "smartfoxservice OnuserDisConnect ");
                App.Logger.WriteToFile(" User Discoonect  ", ex.Message);
            }
        }
        public int GetMyPlayerId()
        {
            // Returns -1 when there is no client, it is not connected, or the user has not logged
            // in. Callers compare ids only when they are above 0 to avoid matching a missing id.
            int MyPlayerId = -1;
            try
            {
                // A log line is written on every call, and several handlers call this more than
                // once per message.
                App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "GetMyPlayerId");
                if (smartfox != null)
                {
                    if (smartfox.IsConnected && smartfox.MySelf !=null)
                    {
                        // The player id comes from the PlayerId user variable on the local user.
                        // If the variable is missing, the resulting exception is reported and -1
                        // is returned.
                        MyPlayerId = smartfox.MySelf.GetVariable("PlayerId").GetIntValue();
                    }
                    else {
                        MyPlayerId = -1;
                    }
                }
            }
            catch (Exception e)
            {
                App.Logger.ReportException(e, "SmarfoxService GetMyPlayerId");
            }

            return MyPlayerId;
        }

        public void RemoveSFSListeners()
        {
            App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "RemoveSFSListener");
            // Tears down the current client. Listeners are detached first so that events caused by
            // KillConnection do not reach this service. Setting smartfox to null is what the null
            // checks elsewhere rely on.
            if (smartfox != null)
            {
                smartfox.RemoveEventListener(SFSEvent.CONNECTION, OnConnection);
                smartfox.RemoveEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
                smartfox.RemoveEventListener(SFSEvent.CONNECTION_RESUME, OnConnectionResume);
                smartfox.RemoveEventListener(SFSEvent.CONNECTION_RETRY, OnConnectionRetry);
                smartfox.RemoveEventListener(SFSEvent.LOGIN, OnLogin);
                smartfox.RemoveEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
                smartfox.RemoveEventListener(SFSEvent.LOGOUT, OnLogout);
                smartfox.RemoveEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
                smartfox.RemoveEventListener(SFSEvent.ROOM_JOIN_ERROR, OnRoomJoinError);
                smartfox.RemoveEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
                smartfox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
                
                try
                {
                    // Any exception from KillConnection is swallowed, so that the reference below
                    // is still cleared.
                    smartfox.KillConnection();
                }
                catch(Exception e) { }

                smartfox = null;
            }
        }

        #region Room Methods

        /// <summary>
        /// Picks the next room after a join reply. Spectator replies only continue restoring saved
        /// rooms. Playing replies join the busiest room the user is not already in.
        /// </summary>
        void JoinedRoom(SFSObject sfsoJoinroom)
        {
            App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "JoinedRoom");
            // A reply without the watch key is handled as a watch reply.
            if (sfsoJoinroom.ContainsKey("watch") && !sfsoJoinroom.GetBool("watch"))
            {
                // The rooms array is used as the list of candidates to join.
                List<String> roomList = sfsoJoinroom.GetUtfStringArray("rooms").ToList();
                List<String> alreadyJoinedRoomNames = new List<String>();

                List<Room> roomSfsArr = new List<Room>();
                if (roomList.Count > 0)
                {
                    var roomType = roomList[0].Split(new char[]{'#'});
                }

                else if (roomList.Count <= 0)
                {
                    // An empty list publishes a join error. The code then goes on with no
                    // candidates and reaches the else branch below.
                    _messenger.Publish<MonoRummy.Messenger.OnRoomJoinError>(new MonoRummy.Messenger.OnRoomJoinError(this));
                }

                // Rooms the client is already in are taken out of the candidates and remembered,
                // so a tourney lobby already joined can be detected below.
                alreadyJoinedRoom = smartfox.JoinedRooms;

                foreach (var room in alreadyJoinedRoom)
                {
                    MonoRummy.App.Logger.WriteToFile("smartfox JoinedRoom method alreadyjoinedroom ", room.Name);
                    if (roomList.Contains(room.Name))
                    {

                        roomList.Remove(room.Name);
                        alreadyJoinedRoomNames.Add(room.Name);

                    }

                }

                foreach (String roomName in roomList)
                {
                    MonoRummy.App.Logger.WriteToFile("smartfox JoinedRoom method remaining ", roomName);
                    // Rooms whose name contains SPRINT are never joined from here.
                    if (!roomName.Trim().ToUpper().Contains("SPRINT"))
                        roomSfsArr.Add(smartfox.GetRoomByName(roomName));

                }
                // Sorted by user count, busiest first, and only the first is joined.
                roomSfsArr.Sort((a, b) => b.UserCount.CompareTo(a.UserCount));
                if (roomSfsArr.Count > 0)
                {

                    // Example: candidates with 2, 5 and 3 users lead to a join of the 5-user room.
                    joinRoom(roomSfsArr[0].Name);
                }
                else
                {
                    // No game room is left to join, but a tourney lobby was asked for and is
                    // already joined. The lobby is left and IsOpenAnyRoom is set, so that
                    // OnUserExitRoom joins it again.
                    if (!String.IsNullOrEmpty(MonoRummy.Global.GlobalApp.Current.RoomNameToJoin) && MonoRummy.Global.GlobalApp.Current.RoomNameToJoin.ToUpper().Contains("TOURNEYLOBBY"))
                    {
                       
                        // Only a lobby found among the candidates already joined starts the leave
                        // and re-entry. Otherwise nothing is sent.
                        if (alreadyJoinedRoomNames.Exists(a => a == MonoRummy.Global.GlobalApp.Current.RoomNameToJoin))
                        {
                            App.Logger.WriteToFile("smartfox JoinedRoom method openAnyRoom ", MonoRummy.Global.GlobalApp.Current.RoomNameToJoin);
                            IsOpenAnyRoom = true;
                            var _params = new List<string>();
                            _params.Add(Global.GlobalApp.Current.RoomNameToJoin);
                            SendSfsRequest(Constants.LEAVEROOM, _params, null, null);
                        }
                    }
                    else
                    {
                        MonoRummy.App.Logger.WriteToFile("smartfox JoinedRoom method openAnyRoom ", "openAnyRoom");
                        // "openAnyRoom" is a marker name. joinRoom never sends a join for it.
                        joinRoom("openAnyRoom");
                      
                    }
                }
            }
            else
            {

                RestoreJoinedRooms();
            }
        }
        /// <summary>
        /// Joins the first saved room and removes it from the list. Callers must call again, from
        /// ROOMDATARESPONSE or a join error, to go on to the next one. A leading tourney lobby is
        /// skipped.
        /// </summary>
        public void RestoreJoinedRooms()
        {
            App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "RestoreJoinedRooms");
            if (JoinedRooms != null && JoinedRooms.Count > 0)
            {
                // Example: the queue [TourneyLobby#4, A, B] drops the lobby, joins A, removes A
                // and leaves [B] for the next call.
                String roomName = JoinedRooms[0];
                // Contains is case-sensitive here, unlike the upper-cased checks in the
                // GETJOINEDROOMS handler.
                if (roomName.Contains("TourneyLobby"))
                {
                    roomName = string.Empty;
                    JoinedRooms.RemoveAt(0);
                    if (JoinedRooms.Count > 0)
                    {
                        roomName = JoinedRooms[0];
                    }
                }
                if (Global.GlobalApp.Current.OpenGames != null && !string.IsNullOrEmpty(roomName) && smartfox!=null)
                {
                    joinRoom(roomName);
                    if (JoinedRooms.Count >0)
                    {
                        JoinedRooms.RemoveAt(0);
                    }
                }
                else
                {
                    // If nothing can be joined, because there is no name, no open-games list or no
                    // client, the remaining saved rooms are dropped.
                    JoinedRooms.Clear();
                }
            }
        }

        public void joinRoom(string roomName)
        {
            Dictionary<string, string> id = new Dictionary<string, string>();
            id.Add("To_Join",roomName);
            MonoRummy.App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "JoinRoom " + roomName);
            // Log only: the client's joined rooms are listed before the match below.
            List<Room> joinedRooms = smartfox.JoinedRooms;
            if (joinedRooms.Count > 0)
            {
                foreach (var room in joinedRooms)
                {
                    MonoRummy.App.Logger.WriteToFile("smartfox.JoinedRooms count ", joinedRooms.Count() + " room name " + room.Name);
                }
            }
            bool isRoomAlreadyJoined = false;
            int roomJoinLimit = MonoRummy.Global.GlobalApp.Current.RoomJoinLimit;
            // The name match is exact and case-sensitive.
            foreach (var room in joinedRooms)
            {
                if (room.Name.Equals(roomName))
                {
                    MonoRummy.App.Logger.WriteToFile("smartfox.JoinedRooms joined room name ", room.Name + " room name " + roomName);
                    isRoomAlreadyJoined = true;
                }
            }
            id.Add("Is_Already",isRoomAlreadyJoined.ToString());
            // The marker name and rooms already joined are not sent. Both cases raise
            // OnAlreadyJoinedRoom.
            if (!roomName.Equals("openAnyRoom") && !isRoomAlreadyJoined)
            {
                // A join limit of 0 or less blocks the request without raising any message.
                if (roomJoinLimit > 0)
                {
                    // JoinRoomRequest is the library's own join, not an extension command.
                    // ROOM_JOIN or ROOM_JOIN_ERROR follows it.
                    smartfox.Send(new JoinRoomRequest(roomName));
                    App.Logger.WriteToFile("smartfox join room request sent for ", "roomname is " + roomName);
                    //If smartfox has any room to join and has any room in RoomToLeave and the opponent, leave that room
                    if (!String.IsNullOrEmpty(MonoRummy.Global.GlobalApp.Current.RoomToLeave) && MonoRummy.Global.GlobalApp.Current.IsOpponent)
                    {
                        var _params = new List<string>();
                        _params.Add(MonoRummy.Global.GlobalApp.Current.RoomToLeave);
                        SendSfsRequest(Constants.LEAVEROOM, _params, null, null);
                        MonoRummy.Global.GlobalApp.Current.RoomToLeave = String.Empty;
                        MonoRummy.Global.GlobalApp.Current.IsOpponent = false;
                    }
                }
            }
            else
            {
                _messenger.Publish<MonoRummy.Messenger.OnAlreadyJoinedRoom>(new MonoRummy.Messenger.OnAlreadyJoinedRoom(this, roomName));
            }
            App.Logger.RegisterFirebaseEvent("DISCONNECT_JOINROOM",id);

            // Every join attempt refreshes the joined game and tourney lists.
            SendSfsRequest(Constants.USERJOINEDLIST, null, null, null);
        }


        /// <summary>
        /// Raised for any user leaving a room the client is in, not only for the local user.
        /// </summary>
        void OnUserExitRoom(Sfs2X.Core.BaseEvent evt)
        {
            Dictionary<string, string> id = new Dictionary<string, string>();
            User u = (User)evt.Params["user"];
            Room room = (Room)evt.Params["room"];
            App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "OnuserExitRoom for user name "+u.Name +" room anme "+room.Name);
            id.Add("User_Name",u.Name);
            id.Add("Room_Name",room.Name);
            SFSObject sfso = (SFSObject)evt.Params["params"];
            // Holds the table's model, or null when the room is not an open table.
            GameFragmentViewModel gameFragmentViewModel = MonoRummy.Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == room.Name) ? MonoRummy.Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == room.Name).Model : null;
            // Completes the lobby re-entry set up in JoinedRoom. The room is joined again after
            // the leave is confirmed, and the marker is then cleared.
            if (IsOpenAnyRoom)
            {
                // While the marker is set, the re-entry runs on any exit event, whoever left.
                joinRoom(Global.GlobalApp.Current.RoomNameToJoin);
                Global.GlobalApp.Current.RoomNameToJoin = string.Empty;
                IsOpenAnyRoom = false;
            }
            // A self exit from an open table closes it and moves the logout chain on by one room.
            if (u.Name == smartfox.MySelf.Name && gameFragmentViewModel != null)
            {
                
                if (MonoRummy.Global.GlobalApp.Current.OpenGames.Exists(a=>a.RoomName==room.Name))
                {
                    id.Add("Is_Exists", "True");
                    Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == room.Name).SFSResponseHandler.OnRoomExit();
                    _messenger.Publish <MonoRummy.RemoveSameIpRoom>(new MonoRummy.RemoveSameIpRoom(this, room.Name));
               }
               else
                {
                    id.Add("Is_Exists",   "False");
                }
                ExitRoomsOnLogout();
            }
            else if (u.Name == smartfox.MySelf.Name && Global.GlobalApp.Current.TourneyGames.Any())
            {
                Global.GlobalApp.Current.TourneyLeaveRoomResponse = false;
                _messenger.Publish<MonoRummy.Messanger.OnTourneyLobbyExit>(new MonoRummy.Messanger.OnTourneyLobbyExit(this, room.Name));
                ExitRoomsOnLogout();
            }
            // Logout is sent only after the last room has been left and a logout was requested.
            if (smartfox.JoinedRooms.Count == 0 && Global.GlobalApp.Current.IslogOutRequestSent)
            {
                id.Add("Is_Logout","True");
                SendLogoutRequest();
            }
            App.Logger.RegisterFirebaseEvent("SFs_ExitRoom",id);
        }
        #endregion

        /// <summary>
        /// Same as RemoveSFSListeners, with an extra log line.
        /// </summary>
        public void RemoveListeners()
        {
           
            App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "RemoveListeners");
            RemoveSFSListeners();
        }

        /// <summary>
        /// Does nothing when not logged in.
        /// </summary>
        public void SendLogoutRequest()
        {
            App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "SendLogoutRequest");
            if (Global.GlobalApp.Current.IsLogged)
            {
                // The server's reply arrives as the LOGOUT event in OnLogout.
                smartfox.Send(new LogoutRequest());
            }
        }

        /// <summary>
        /// Leaves one room per call. Each exit event calls this again, table rooms before tourney
        /// lobbies, until none remain and OnUserExitRoom sends the logout.
        /// </summary>
        public void ExitRoomsOnLogout()
        {
            App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "ExitRoomsONLogout");
            if (smartfox.JoinedRooms != null && smartfox.JoinedRooms.Count > 0 && Global.GlobalApp.Current.IslogOutRequestSent)
            {
                // The client's first joined room is the one handled on this call.
                var roomName = smartfox.JoinedRooms[0].Name;
                // Tables are left with the standard LeaveRoomRequest. Anything else is treated as
                // a tourney lobby, and the first tourney view is left through LEAVEROOM.
                if (Global.GlobalApp.Current.OpenGames.Exists(a=>a.RoomName==roomName)){
                    smartfox.Send(new LeaveRoomRequest(smartfox.GetRoomByName(roomName)));

                }
                else if (Global.GlobalApp.Current.TourneyGames != null && Global.GlobalApp.Current.TourneyGames.Count > 0 &&Global.GlobalApp.Current.IslogOutRequestSent)
                {
                    var tourney=Global.GlobalApp.Current.TourneyGames.ElementAt(0).RoomName;
                    var _params = new List<string>();
                    _params.Add(tourney);
                    SendSfsRequest(Constants.LEAVEROOM, _params, null, null);
                }

            }
            else if (Global.GlobalApp.Current.TourneyGames != null && Global.GlobalApp.Current.TourneyGames.Count > 0 && Global.GlobalApp.Current.IslogOutRequestSent)
            {
                // A tourney lobby whose leave is already confirmed lets logout go ahead without
                // waiting for another exit event.
                if (Global.GlobalApp.Current.TourneyLeaveRoomResponse)
                {
                    SendLogoutRequest();
                }
                else
                {
                    var tourney = Global.GlobalApp.Current.TourneyGames.ElementAt(0).RoomName;
                    var _params = new List<string>();
                    _params.Add(tourney);
                    SendSfsRequest(Constants.LEAVEROOM, _params, null, null);
                }
            }
        }

        /// <summary>
        /// Only tourney lobbies are handled here. Table joins are set up in the ROOMDATARESPONSE
        /// handler.
        /// </summary>
        void OnRoomJoin(Sfs2X.Core.BaseEvent evt)
        {
            MonoRummy.App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "ONRoomJoin");
            Room room = (Room)evt.Params["room"];
            String[] roomType = room.Name.Split(new char[] { '#' });
            // Lobby names have the form TourneyLobby#<configId>, for example TourneyLobby#42. The
            // part after '#' must be numeric.
            if (roomType[0].Equals("TourneyLobby"))
            {
                // IsTourneyJoinResponse is set on every lobby join, whether new or repeated.
                Global.GlobalApp.Current.IsTourneyJoinResponse = true;
                App.Logger.WriteToFile("smartfox OnRoomJoin ", "roomname is " + room.Name);
                if (Global.GlobalApp.Current.TourneyGames.Exists(a => a.configId == Convert.ToInt32(roomType[1])))
                {
                    App.Logger.WriteToFile("smartfox OnRoomJoin already joined ", "roomname is " + room.Name);
                }
                else
                {
                    if (!Global.GlobalApp.Current.TourneyGames.Exists(a => a.configId == Convert.ToInt32(roomType[1])))
                    {
                        // One tourney view per config id. Joining the same lobby again does not
                        // add a second view.
                        Global.GlobalApp.Current.TourneyGames.Add(new Global.TourneyView() { configId = Convert.ToInt32(roomType[1]), RoomName = room.Name, TourneyViewModel =new MonoRummy.ViewModels.TourneyLobbyViewModel(room.Name,this) });
                    }
                }
                // The joined lists are refreshed after every lobby join.
                SendSfsRequest(Constants.USERJOINEDLIST, null, null, null);
            }
        }

        void OnRoomJoinError(Sfs2X.Core.BaseEvent evt)
        {
            MonoRummy.App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "ONRoomJoinError");
            string message = (string)evt.Params["errorMessage"];
            // Convert.ToString turns the error code object into text for the log.
            string code = Convert.ToString(evt.Params["errorCode"]);
            MonoRummy.App.Logger.WriteToFile("OnRoomJoinError", "event comes from server error msg " + message + " code  " + code);
            // A join error is shown only when no saved rooms are left to try. A null list skips
            // the message. The next saved room is tried either way.
            if (JoinedRooms != null && JoinedRooms.Count <= 0)
            {
                _messenger.Publish<MonoRummy.Messenger.OnRoomJoinError>(new MonoRummy.Messenger.OnRoomJoinError(this));
            }
            RestoreJoinedRooms();
        }

        /// <summary>
        /// Handles the server's confirmation of the LogoutRequest sent by SendLogoutRequest.
        /// </summary>
        void OnLogout(Sfs2X.Core.BaseEvent evt)
        {
            MonoRummy.App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "OnLogout");
            // The heartbeat is stopped before the client is removed, so no tick sends anything
            // after logout.
            ResetKeepAliveTimer();
            RemoveSFSListeners();
            // All global session data is cleared before the game area and lobby are told to close.
            Utility.ClearGlobalData();
            _messenger.Publish<MonoRummy.CloseGameAreaOnLogout>(new MonoRummy.CloseGameAreaOnLogout(this));
            _messenger.Publish<MonoRummy.Messenger.CloseLobbyOnLogout>(new MonoRummy.Messenger.CloseLobbyOnLogout(this));
        }

        void OnLogin(Sfs2X.Core.BaseEvent evt)
        {
            Dictionary<string, string> id = new Dictionary<string, string>();
            MonoRummy.App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "OnLogin"+isReconnecting.ToString());
            SFSUser user = (SFSUser)evt.Params["user"];
            // Username is overwritten with the name on the server's user object.
            Global.GlobalApp.Current.Username = user.Name;
            ISFSObject data = (SFSObject)evt.Params["data"];
            MonoRummy.App.Logger.WriteToFile("OnLogin", "event comes from server");
            // Clears the connecting flag that the heartbeat path set before its reconnect.
            Global.GlobalApp.Current.ConnectingToSFSServer = false;
            Global.GlobalApp.Current.IsLogged = true;
            Global.GlobalApp.Current.IsLobbyRowClicked = false;

            // The heartbeat starts from zero on every login, including a reconnect.
            SendKeepAlive();
            id.Add("Is_Reconnecting",isReconnecting.ToString());
            // On a reconnect the retry timer is stopped and the UI is sent back to the game area.
            // The GETJOINEDROOMS response then decides which tables survive. A fresh login goes to
            // the lobby.
            if (isReconnecting)
            {
                isReconnecting = false;
                ResetReconnectTimer();
                ResetReconnectionData();
                _messenger.Publish<MonoRummy.Messenger.OnConnectionResume>(new MonoRummy.Messenger.OnConnectionResume(this));
                _messenger.Publish<MonoRummy.Messenger.RedirectToGameArea>(new MonoRummy.Messenger.RedirectToGameArea(this));
            }
            else
            {
                _messenger.Publish<MonoRummy.Messenger.ShowLobby>(new MonoRummy.Messenger.ShowLobby(this));
            }
            // Asks the server for the joined game and tourney id lists, and then the account
            // balances. Both need the login to have set MySelf, because SendSfsRequest drops
            // requests until it exists.
            SendSfsRequest(Constants.USERJOINEDLIST, null, null, null);
            SendAccountInfoRequest();
            App.Logger.RegisterFirebaseEvent("SFS_OnLogin",id);
        }

        /// <summary>
        /// An empty list selects the whole-account form of GetAccount.
        /// </summary>
        private void SendAccountInfoRequest()
        {
            App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "SendAccountInfoRequest");
            var _params = new List<string>();
            SendSfsRequest(Constants.GetAccount, _params, null, null);
        }
        private void SendKeepAlive()
        {
            App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "SendkeepAlive");
            // The data is reset before the timer is recreated. A tick that fires in between then
            // sees a count of zero and does not report a missed heartbeat for a response that has
            // in fact arrived.
            ResetKeepAliveData();
            // Disposing the old timer before InitKeepAliveTimer keeps a single heartbeat running.
            // Otherwise every keep-alive response would add another 5-second timer, and the misses
            // would be counted several times per interval.
            ResetKeepAliveTimer();
            InitKeepAliveTimer();
        }

        /// <summary>
        /// Clears only the missed count. The timer keeps running.
        /// </summary>
        private void ResetKeepAliveData()
        {
               App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "ResetKeelAliveData");  
            
                 currentCount = 0;
        }

        /// <summary>
        /// Disposing a System.Threading.Timer stops future ticks, but a tick already running may
        /// still finish.
        /// </summary>
        private void ResetKeepAliveTimer()
        {
                     App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "resetKeepAliveTimer");
                     if (keepAliveTimer != null)
                     {
                         keepAliveTimer.Dispose();
                         keepAliveTimer = null;
                     }
        }

        private void InitKeepAliveTimer()
        {
                 App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "InitKeepAliveTimer");  
            
                 // Starts the heartbeat. The state argument is 0, the first tick comes after 5000
                 // ms, and later ticks come every 5000 ms. Each tick sends one keep-alive request
                 // and raises currentCount. Only a KEEPALIVERESPONSE from the server resets that
                 // count, by way of SendKeepAlive. If the server stays silent, the ticks land at
                 // 5, 10, 15 and 20 seconds. At 20 seconds currentCount is 4, which exceeds
                 // repeatCount of 3, so OnKeepAliveTimer starts a reconnect.
                 keepAliveTimer = new Timer((state) => this.OnTimerTick(state), 0, 5000, 5000);
        }

        /// <summary>
        /// The state argument is ignored.
        /// </summary>
        private void OnTimerTick(Object state)
        {
            App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "OntimerTick keepAliveTimer");
            OnKeepAliveTimer();
        }
        public void OnKeepAliveTimer()
        {
            App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "OnKeepAliveTimer");
            // With no client, no connection or no login, a tick sends nothing and currentCount
            // stays the same, so this path cannot start a reconnect in that state.
            if (smartfox != null && smartfox.IsConnected && smartfox.MySelf != null)
            {

                 SFSObject sfso = new SFSObject();
                 smartfox.Send(new ExtensionRequest(Constants.KEEPALIVEREQUEST, sfso));
                 // The counter is checked before it is incremented. The first request after a
                 // reset therefore logs nothing. Every later tick with no response in between logs
                 // one KeepAlive_Missed event, carrying the number of requests still unanswered.
                 if (currentCount > 0)
                 {
                     Dictionary<string, string> id = new Dictionary<string, string>();
                     id.Add("device_id",Global.GlobalApp.Current.DeviceId);
                     id.Add("app_version",App.Logger.GetAppVersion());
                     id.Add("User_Name",MonoRummy.Global.GlobalApp.Current.Username);
                     id.Add("Current_Count", currentCount.ToString());
                     App.Logger.RegisterFirebaseEvent("KeepAlive_Missed",id);
                 }
                 // writing keep alive timer counter to see how many times its function is called
                     currentCount++;
                 // The counter goes past repeatCount only after four unanswered heartbeats. The
                 // isReconnecting check stops the heartbeat from starting a second reconnect while
                 // one is already running. The timer keeps firing until StartReconnect disposes
                 // it.
                 if (currentCount > repeatCount && !isReconnecting)
                 {
                     Dictionary<string,string> id = new Dictionary<string,string>();
                     id.Add("device_id",Global.GlobalApp.Current.DeviceId);
                     id.Add("app_version",App.Logger.GetAppVersion());
                     id.Add("User_Name",MonoRummy.Global.GlobalApp.Current.Username);
                     id.Add("Source","On KeepAliveTimer Missed");
                     id.Add("Current_Count",currentCount.ToString());
                     App.Logger.RegisterFirebaseEvent("Connection_Retry",id);
                     // Set here and cleared again in OnLogin.
                     MonoRummy.Global.GlobalApp.Current.ConnectingToSFSServer = true;
                     // This path is treated as a network drop and not a server-side kick. Clearing
                     // the flag makes ToReconnectOnConnectionLost try again instead of clearing
                     // the session.
                     forcedLoggedOut = false;
                     ToReconnectOnConnectionLost();
                 }

            }
        }

        /// <summary>
        /// Decides what follows a lost connection, whether it came from OnConnectionLost or from
        /// four missed heartbeats.
        /// </summary>
        private void ToReconnectOnConnectionLost()
        {
            App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "ToReconnectOnConnectionLostthis.forcedLoggedOut " + forcedLoggedOut);
            // forcedLoggedOut is set by OnConnectionLost for kick, ban and manual disconnects, and
            // cleared for idle, unknown and heartbeat loss. Only non-forced drops try to
            // reconnect.
            if (!forcedLoggedOut)
            {
                            StartReconnect();
                            App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "ToReconnectOnConnectionLost u " + MonoRummy.Global.GlobalApp.Current.Username);
                            // Stored credentials are needed for OnConnection to log in again
                            // automatically. Without them the UI gets a reconnection failure
                            // straight away, although StartReconnect has already started the
                            // timer.
                            if (!string.IsNullOrEmpty(MonoRummy.Global.GlobalApp.Current.Username) && !string.IsNullOrEmpty(MonoRummy.Global.GlobalApp.Current.Password))
                            {
                                _messenger.Publish<MonoRummy.ClearGameAssetsOnReconnection>(new MonoRummy.ClearGameAssetsOnReconnection(this));
                            }
                            else
                            {
                                _messenger.Publish<MonoRummy.Messenger.OnReconnectionFailure>(new MonoRummy.Messenger.OnReconnectionFailure(this));
                            }
            
            }
            else
            {
                            // For a forced logout the local session is wiped and every timer is
                            // stopped, so no reconnect attempt follows.
                            Utility.ClearGlobalData();
                            ResetSmartFoxTimers();
                            _messenger.Publish<MonoRummy.Messenger.OnReconnectionFailure>(new MonoRummy.Messenger.OnReconnectionFailure(this));
                            Dictionary<string,string> id = new Dictionary<string,string>();
                            id.Add("Source","Application code");
		                    id.Add("Captured_On",DateTime.Now.ToString());
                            App.Logger.RegisterFirebaseEvent("Connection_Failed",id);
            }
        }

        /// <summary>
        /// Stops both timers and clears both counters and the reconnect flag. It does not touch the
        /// client.
        /// </summary>
        public void ResetSmartFoxTimers()
        {
            App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "ResetSmartFoxTimer");
            ResetReconnectionData();
            ResetKeepAliveTimer();
            ResetKeepAliveData();
            ResetReconnectTimer();
        }

        private void StartReconnect()
        {
            App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "StartReconnect is logged "+ Global.GlobalApp.Current.IsLogged + " is reconnecting "+isReconnecting);
            try
            {
                Dictionary<string,string> id = new Dictionary<string,string>();
                id.Add("Source","Application code StartReconnect");
		        id.Add("Captured_On",DateTime.Now.ToString());

                // Reconnecting is only started for a session that was logged in. Setting
                // isReconnecting to true makes any further call a no-op until
                // ResetReconnectionData clears it. This covers a heartbeat miss and a SmartFox
                // CONNECTION_RETRY arriving together.
                if (Global.GlobalApp.Current.IsLogged)
                {
                    if (!isReconnecting)
                    {
			// Both timers and both counters are cleared first, so the reconnect cycle starts from
			// attempt 0 and no heartbeat keeps firing against the dead connection.
			ResetKeepAliveTimer();
			ResetKeepAliveData();
			ResetReconnectTimer();
			ResetReconnectionData();
                        // The flag is set after ResetReconnectionData, because that method clears
                        // it. Reversing these lines would leave the service not marked as
                        // reconnecting.
                        isReconnecting = true;
                        // The old client is torn down and set to null. SendSfsRequest,
                        // GetMyPlayerId and the heartbeat all check for null and send nothing
                        // until a reconnect builds a new instance.
                        RemoveSFSListeners();
                        // IsLogged is cleared here, so StartReconnect cannot take this branch
                        // again until OnLogin succeeds.
                        Global.GlobalApp.Current.IsLogged = false;
                        _messenger.Publish<MonoRummy.Messenger.OnConnectionRetry>(new MonoRummy.Messenger.OnConnectionRetry(this));
                        InitReconnectTimer();
                        id.Add("Reconnection_Start","Try To Recconect");
                    }

                } else if(!isReconnecting && !Global.GlobalApp.Current.IsLogged) {
                    // Not logged in and not reconnecting: every timer is stopped, and the drop
                    // ends with a login failure message.
                    ResetReconnectionData();
                    ResetKeepAliveTimer();
                    ResetKeepAliveData();
                    ResetReconnectTimer();
                    ResetReconnectionData();
                    String err = "Unable to connect to the server. Please try again!";
                    _messenger.Publish<MonoRummy.Messenger.OnLoginFailure>(new MonoRummy.Messenger.OnLoginFailure(this, err));
                    id.Add("Reconnection_End","Unable to recoonect.");
                }
                // One telemetry event per call. Its fields show which branch ran.
                App.Logger.RegisterFirebaseEvent("Recoonection",id);
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString() +" StartReconnect ");
            }
        }

        /// <summary>
        /// Clears the flag as well as the counter. Callers that need isReconnecting set must set it
        /// afterwards, as StartReconnect does.
        /// </summary>
        private void ResetReconnectionData()
        {
            App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "ResetReconnectionData");
            isReconnecting = false;
            reconnectTimerCounter = 0;
        }

        private void ResetReconnectTimer()
        {
                 App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "ResetReconnectTimer");
                 if (reconnectTimer != null)
                 {
                     reconnectTimer.Dispose();
                     reconnectTimer = null;
                 }
        }

        private void InitReconnectTimer()
        {
                 App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "InitReconnectTimer");  
            
                 // Reconnect attempts run on their own timer. The first tick comes after 5000 ms
                 // and later ones every RECONNECTION_INTERVAL (15000 ms). With
                 // MAX_RECONNECT_ATTEMPT at 3, connects are tried at 5, 20 and 35 seconds. The
                 // tick at 50 seconds sees the counter at 3 and gives up.
                 reconnectTimer = new Timer((state) => this.OnReconnectionTimerTick(state), 0, 5000, RECONNECTION_INTERVAL);
        }

        private void OnReconnectionTimerTick(Object state)
        {
                 App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "StartReconnect counter " + reconnectTimerCounter);
                    Dictionary<string,string> id = new Dictionary<string,string>();
                    id.Add("Source","OnReconnectionTimerTick");
		            id.Add("Captured_On",DateTime.Now.ToString());
                 // A tick that finds the client connected leaves without connecting again. The
                 // attempt counter is not raised and no telemetry is sent, because of the early
                 // return. The timer itself is only stopped through OnLogin or the failure paths.
                 if (smartfox != null && smartfox.IsConnected)
                 {
                     id.Add("Smartfox_IsConnected",smartfox.IsConnected.ToString());
                     return;
		         }else if (reconnectTimerCounter >= MAX_RECONNECT_ATTEMPT)
                 { 
                         // Giving up: the client is torn down, the session cleared and every table
                         // closed, and the timer stops itself.
                         RemoveSFSListeners();
                         Global.GlobalApp.Current.IsLogged = false;
                         ResetReconnectTimer();
                         ResetReconnectionData();
                         Utility.ClearGlobalData();
                         _messenger.Publish<MonoRummy.CloseGameAreaOnReconnectionFailure>(new MonoRummy.CloseGameAreaOnReconnectionFailure(this));
                         _messenger.Publish<MonoRummy.Messenger.OnReconnectionFailure>(new MonoRummy.Messenger.OnReconnectionFailure(this));
                         // OpenGames is cleared after the close message is published. Subscribers
                         // that handle CloseGameAreaOnReconnectionFailure can therefore still see
                         // the tables that are being closed.
                         MonoRummy.Global.GlobalApp.Current.OpenGames.Clear();
                         id.Add("Max_Attemped_Done","Reconeciton Timer COuunter "+reconnectTimerCounter);
                         id.Add("RecntTimer_Failes",Global.GlobalApp.Current.IsLogged.ToString());
                 }
                 else
                 {
                         id.Add("ReciontionTimer_Attempt","OnReconnectionTimerCalledCount = " + reconnectTimerCounter);
                         OnReconnectTimer();
                     
                 }
                 App.Logger.RegisterFirebaseEvent("Recconection_Timer",id);
        }

        private void OnReconnectTimer()
        {
                 App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "OnReconnectTimer");  
                        // Each attempt builds a fresh SmartFox instance with fresh listeners,
                        // inside InitSFSListeners, before connecting. Nothing is carried over from
                        // the client that dropped.
                        ConnectToSfsServer();
                        // The counter goes up only after the connect call returns, whether or not
                        // the connection succeeds.
                        reconnectTimerCounter++;
                
                
        }

        /// <summary>
        /// Clears the reconnect flags. OnLoginError calls it just before StopReconnect.
        /// </summary>
        private void OnReconnectFail()
        {
                 App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "OnRecoonectFail");  
            abruptDisconnection = false;
            isReconnecting = false;
        }

        /// <summary>
        /// Ends a reconnect cycle: IsLogged becomes false, the timer is stopped, and the counter
        /// and flag are cleared.
        /// </summary>
        private void StopReconnect()
        {
            App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "StopReconnect");
            if (isReconnecting)
            {
                isReconnecting = false;
            }

            MonoRummy.Global.GlobalApp.Current.IsLogged = false;
            ResetReconnectTimer();
            ResetReconnectionData();
        }

        void OnLoginError(Sfs2X.Core.BaseEvent evt)
        {
            Dictionary<string, string> id = new Dictionary<string, string>();
            MonoRummy.App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "OnLoginError");
            // Credentials are wiped on any login error. A later automatic reconnect will therefore
            // connect without logging in, and the user has to enter credentials again.
            MonoRummy.Global.GlobalApp.Current.Username = string.Empty;
            MonoRummy.Global.GlobalApp.Current.Password = string.Empty;
            string errMessage = (string)evt.Params["errorMessage"];
            id.Add("Is_Reconnecting",isReconnecting.ToString());
            id.Add("Error_msg",errMessage);
            // A rejected login during a reconnect ends the reconnect cycle. Outside a reconnect
            // the client is torn down and a login failure is shown.
            if (isReconnecting)
            {
                OnReconnectFail();
                StopReconnect();
                ResetKeepAliveTimer();
                _messenger.Publish<MonoRummy.Messenger.OnReconnectionFailure>(new MonoRummy.Messenger.OnReconnectionFailure(this));
            }
            else
            {
                _messenger.Publish<MonoRummy.Messenger.OnLoginFailure>(new MonoRummy.Messenger.OnLoginFailure(this, errMessage));
                RemoveSFSListeners();
            }
            App.Logger.RegisterFirebaseEvent("SFS_LoginError",id);
        }

        /// <summary>
        /// CONNECTION_RETRY comes from the SmartFox client itself. StartReconnect then tears the
        /// client down and runs this service's own cycle, or does nothing if one is already
        /// running. OnConnectionRetry is published here and again by StartReconnect when it starts
        /// a cycle.
        /// </summary>
        void OnConnectionRetry(Sfs2X.Core.BaseEvent evt)
        {
            MonoRummy.App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "OnconnectionRetry");
            Dictionary<string, string> id = new Dictionary<string, string>();
                id.Add("device_id", MonoRummy.Global.GlobalApp.Current.DeviceId);
                id.Add("app_version",App.Logger.GetAppVersion());
                id.Add("User_Name",Global.GlobalApp.Current.Username);
                id.Add("Source","SFS Event COnnection_Retry");
            App.Logger.RegisterFirebaseEvent("Connection_Retry",id);
            _messenger.Publish<MonoRummy.Messenger.OnConnectionRetry>(new MonoRummy.Messenger.OnConnectionRetry(this));
            StartReconnect();
        }

        /// <summary>
        /// Only logged.
        /// </summary>
        void OnConnectionResume(Sfs2X.Core.BaseEvent evt)
        {
            MonoRummy.App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "OnconnectionResume");
            
        }

        void OnConnectionLost(Sfs2X.Core.BaseEvent evt)
        {
            MonoRummy.App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "OnconnectionLost");
            MonoRummy.App.Logger.WriteToFile("OnConnectionLost", "event comes from server");
            string reason = (string)evt.Params["reason"];
            string errorMessage = "You have been disconnected Reason is:";
            // The reason is upper-cased before it is matched against the constants. Any reason not
            // listed leaves forcedLoggedOut at its previous value, and that value then decides
            // whether a reconnect happens.
            switch (reason.ToUpper())
            {
                case Constants.IDLE:
                    errorMessage += "You have exceeded the maximum user idle time";
                    forcedLoggedOut = false;
                    break;
                // Kick, ban and manual disconnects set forcedLoggedOut.
                // ToReconnectOnConnectionLost then clears the session instead of reconnecting.
                case Constants.KICK:
                    errorMessage += "You have been kicked";
                    forcedLoggedOut = true;
                    break;
                case Constants.BAN:
                    errorMessage += "You have been banned";
                    forcedLoggedOut = true;
                    break;
                case Constants.MANUAL:
                    errorMessage += "manual";
                    forcedLoggedOut = true;
                    break;
                case Constants.UNKNOWN:
                    errorMessage += "due to unknown reason";
                    forcedLoggedOut = false;
                    break;
            }

            Dictionary<string,string> id = new Dictionary<string,string>();
            id.Add("Source","SFS sdk event");
		    id.Add("Captured_On",DateTime.Now.ToString());
            id.Add("Reason_Is",reason);
            id.Add("Error_msg",errorMessage);
            App.Logger.RegisterFirebaseEvent("Connection_Failed",id);
            ToReconnectOnConnectionLost();
        }

        void OnConnection(Sfs2X.Core.BaseEvent evt)
        {
            MonoRummy.App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "OnConnection");
            // success arrives as an object and is converted to bool.
            bool success = Convert.ToBoolean(evt.Params["success"]);

            Dictionary<string, string> id = new Dictionary<string, string>();
            id.Add("Connection_Success",success.ToString());
            id.Add("IsReconnecting",isReconnecting.ToString());

            if (success)
            {
                // Marks this login as the result of a reconnect. The GETJOINEDROOMS handler reads
                // the flag once, to keep tables the server still holds and to rejoin them, and
                // then clears it.
                if (isReconnecting)
                {
                    isloggedInfromReconnection = true;
                }
                // Login is sent automatically only when a username and password are stored.
                // OnLoginError clears both, so after a rejected login the next reconnect connects
                // but does not log in.
                if (!string.IsNullOrEmpty(Global.GlobalApp.Current.Username) && !string.IsNullOrEmpty(Global.GlobalApp.Current.Password))
                {
                    id.Add("User_Name",Global.GlobalApp.Current.Username);
                    LoginUser();
                }
            }
            else if(!isReconnecting)
            {
                // A failed connect during a reconnect publishes nothing. The reconnect timer's
                // next tick tries again or gives up.
                _messenger.Publish<MonoRummy.Messenger.OnConnectionFailure>(new MonoRummy.Messenger.OnConnectionFailure(this));
            }
            App.Logger.RegisterFirebaseEvent("Sfs_Onconnection",id);
        }

        /// <summary>
        /// Sends the login with username, password and zone from the global state, plus the app key
        /// and version in the payload. The reply comes as OnLogin or OnLoginError.
        /// </summary>
        public void LoginUser()
        {
            // With either credential empty nothing is sent, and the client stays connected but not
            // logged in.
            if (!string.IsNullOrEmpty(Global.GlobalApp.Current.Username) && !string.IsNullOrEmpty(Global.GlobalApp.Current.Password))
            {
                 App.Logger.WriteToFile(Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(),"LoginUser");
			    ISFSObject sfsObject = new SFSObject();
                sfsObject.PutUtfString("appName", MonoRummy.Global.GlobalApp.Current.ApplicationKey);
                sfsObject.PutUtfString("androidAppVersion", App.Logger.GetAppVersion());
                smartfox.Send(new LoginRequest(Global.GlobalApp.Current.Username, Global.GlobalApp.Current.Password, Global.GlobalApp.Current.ZoneName,sfsObject));
            }
        }

        /// <summary>
        /// Names of the rooms the client is in, or an empty list when there is no connected client.
        /// </summary>
        public List<string> smartFoxJoinedRooms()
        {
            var titles=new List<string>();
            if (smartfox != null && smartfox.IsConnected)
            {
                foreach(Room j in smartfox.JoinedRooms){
                    titles.Add(j.Name);
                    App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "SmartFoxJoindRooms "+j.Name);
                }
            }
            return titles;
        }
        /// <summary>
        /// Returns an empty string for rooms the client does not know.
        /// </summary>
        public string SfsRoom(string roomName)
        {
            string roomNames = String.Empty;
            // For a known room the result equals the name passed in.
            Room room=smartfox.GetRoomByName(roomName);
            if (room == null) { roomNames = String.Empty; }
            else
            {
                roomNames = room.Name;
            }
            App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "SfsRoom "+roomNames);
            return roomNames;
        }

        /// <summary>
        /// Returns -1 for unknown rooms. For known rooms the configId variable must exist.
        /// </summary>
        public int RoomConfigId(String roomName)
        {
            int roomId = -1;
            if (smartfox.GetRoomByName(roomName) == null) { roomId = -1; }
            else
            {
                // The room is looked up twice, and the variable is cast to UserVariable as in the
                // JOINROOM case.
                roomId = ((UserVariable)smartfox.GetRoomByName(roomName).GetVariable("configId")).GetIntValue();
            }
            App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "RoomConfigId "+roomId);
            return roomId;
        }

        /// <summary>
        /// Returns the tbl name of the table seating the player, or an empty string.
        /// </summary>
        private string MyplayingRoomName(MttTableInfoEntity mttTableInfoEntity, int playerId)
        {
            string myPlayRoomname = string.Empty;
            if (playerId > 0 && mttTableInfoEntity != null && mttTableInfoEntity.mttTableinto !=null)
            {
                // Cast<MttTable> throws if any element has another type.
                List<MttTable> gameRoomList = mttTableInfoEntity.mttTableinto.mttTables.Cast<MttTable>().ToList();
                int playNowIndex = -1;
                playNowIndex = GetIndexForPlayButton(gameRoomList, playerId);
                if (playNowIndex >=0)
                {
                    myPlayRoomname = gameRoomList.ElementAt(playNowIndex).tbl;
                }
            }
            App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "MyPlayingRoomName "+myPlayRoomname);
            return myPlayRoomname;
        }

        /// <summary>
        /// Returns the index of the table seating the player, or -1 if there is none. Index 0 is a
        /// valid table.
        /// </summary>
        private int IsMePlaying(MttTableInfoEntity mttTableInfoEntity,int PlayerId)
        {
            var index = -1;
            if (PlayerId > 0 && mttTableInfoEntity != null && mttTableInfoEntity.mttTableinto!=null )
            {
                List<MttTable> gameRoomList = mttTableInfoEntity.mttTableinto.mttTables.Cast<MttTable>().ToList();
                index = GetIndexForPlayButton(gameRoomList, PlayerId);
            }
            App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "IsMePlaying "+index);
            return index;
        }

        /// <summary>
        /// The break only leaves the inner loop. If the player is listed at several tables, the
        /// last one wins. Returns -1 when the player is not found.
        /// </summary>
        private int GetIndexForPlayButton(List<MttTable> gameRoomList, int playerID)
        {
            int playNowIndex = -1;
            // Example: a player listed at tables 1 and 3 gives 3.
            for (int i = 0; i < gameRoomList.Count; i++)
            {
                for (int j = 0; j < gameRoomList[i].players.Count(); j++)
                {
                    // Player ids are compared as 64-bit numbers. A player entry that is not
                    // numeric throws.
                    if (playerID == Convert.ToInt64(gameRoomList[i].players.ElementAt(j)))
                    {
                        playNowIndex = i;
                        break;
                    }
                }
            }
            App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "GetIndexForPlayButton "+playNowIndex);
            return playNowIndex;
        }

        /// <summary>
        /// Forces a full collection in both the .NET and the Java runtime. The Java call requires
        /// the Xamarin.Android runtime.
        /// </summary>
        public void RunExplicitGC()
        {
            try
            {
                App.Logger.WriteToFile(MonoRummy.Global.GlobalApp.LogTags.SMARTFOXSERVICE.ToString(), "RunExplicitGC");
                // GC.Collect with MaxGeneration collects every generation of the managed heap.
                GC.Collect(System.GC.MaxGeneration);
                Java.Lang.Runtime.GetRuntime().Gc();
            }
            catch (Exception e)
            {
                App.Logger.ReportException(e, "SmartFoxService RunExplicitGC");
            }
        }


    }
}
