// Stand-in for the SmartFox client API (Sfs2X): the client. It keeps one TCP connection to
// Host:Port and speaks newline-delimited JSON with the stand-in game server (stubs/GameServer).
// Events are raised on the client's own reader thread, as ThreadSafeMode = false asks. Once the
// app process a client runs in has ended, it is disconnected: it connects nowhere and tells nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Android.OS;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Logging;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    public class SmartFox
    {
        private readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
        private readonly Dictionary<LogLevel, EventListenerDelegate> logListeners = new Dictionary<LogLevel, EventListenerDelegate>();
        private readonly object sendLock = new object();
        private List<Room> roomList = new List<Room>();
        private TcpClient client;
        private StreamWriter writer;
        private string disconnectReason;
        private bool connected;

        public SmartFox() : this(false)
        {
        }

        public SmartFox(bool debug)
        {
            Debug = debug;
            Logger = new Logger();
            JoinedRooms = new List<Room>();
        }

        public bool Debug { get; }
        public bool ThreadSafeMode { get; set; } = true;
        public Logger Logger { get; }
        public bool IsConnected
        {
            get { return connected && !Looper.InEndedProcess; }
            private set { connected = value; }
        }
        public User MySelf { get; private set; }
        public List<Room> JoinedRooms { get; private set; }
        public List<Room> RoomList { get { return roomList; } }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            lock (listeners)
                listeners[eventType] = listeners.TryGetValue(eventType, out var d) ? d + listener : listener;
        }

        public void RemoveEventListener(string eventType, EventListenerDelegate listener)
        {
            lock (listeners)
            {
                if (listeners.TryGetValue(eventType, out var d))
                    listeners[eventType] = d - listener;
            }
        }

        public void AddLogListener(LogLevel level, EventListenerDelegate listener)
        {
            logListeners[level] = logListeners.TryGetValue(level, out var d) ? d + listener : listener;
        }

        public Room GetRoomByName(string name)
        {
            return roomList.FirstOrDefault(r => r.Name == name) ?? JoinedRooms.FirstOrDefault(r => r.Name == name);
        }

        /// <summary>Connects in the background; CONNECTION tells the result.</summary>
        public void Connect(ConfigData config)
        {
            if (Looper.InEndedProcess)
                return;
            new Thread(() =>
            {
                TcpClient tcp = new TcpClient();
                try
                {
                    tcp.Connect(config.Host, config.Port);
                }
                catch (Exception e)
                {
                    Log(LogLevel.ERROR, "connection to " + config.Host + ":" + config.Port + " failed: " + e.Message);
                    Dispatch(SFSEvent.CONNECTION, new Dictionary<string, object> { ["success"] = false, ["errorMessage"] = e.Message });
                    return;
                }
                client = tcp;
                var stream = tcp.GetStream();
                writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                disconnectReason = null;
                IsConnected = true;
                Dispatch(SFSEvent.CONNECTION, new Dictionary<string, object> { ["success"] = true });
                Read(tcp, new StreamReader(stream, Encoding.UTF8));
            }) { IsBackground = true, Name = "SmartFox" }.Start();
        }

        public void Send(IRequest request)
        {
            if (!IsConnected)
            {
                Log(LogLevel.WARN, "not connected: request dropped");
                return;
            }
            try
            {
                lock (sendLock)
                    writer.WriteLine(request.ToMessage().ToString(Formatting.None));
            }
            catch (Exception e)
            {
                Log(LogLevel.ERROR, "send failed: " + e.Message);
            }
        }

        /// <summary>Drops the socket as a broken network would; CONNECTION_LOST follows.</summary>
        public void KillConnection()
        {
            client?.Close();
        }

        public void Disconnect()
        {
            disconnectReason = "manual";
            client?.Close();
        }

        private void Read(TcpClient tcp, StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                    Handle(JObject.Parse(line));
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            IsConnected = false;
            MySelf = null;
            JoinedRooms = new List<Room>();
            tcp.Close();
            Dispatch(SFSEvent.CONNECTION_LOST, new Dictionary<string, object> { ["reason"] = disconnectReason ?? "unknown" });
        }

        private void Handle(JObject message)
        {
            switch ((string)message["e"])
            {
                case "login":
                    MySelf = SFSUser.FromJson((JObject)message["user"]);
                    SetRooms((JArray)message["rooms"]);
                    Dispatch(SFSEvent.LOGIN, new Dictionary<string, object>
                    {
                        ["user"] = MySelf, ["zone"] = (string)message["zone"], ["data"] = Data(message),
                    });
                    break;
                case "loginError":
                    Dispatch(SFSEvent.LOGIN_ERROR, Error(message));
                    break;
                case "logout":
                    MySelf = null;
                    JoinedRooms = new List<Room>();
                    Dispatch(SFSEvent.LOGOUT, new Dictionary<string, object> { ["zoneName"] = (string)message["zone"] });
                    break;
                case "roomList":
                    SetRooms((JArray)message["rooms"]);
                    break;
                case "roomJoin":
                    Room room = SFSRoom.FromJson((JObject)message["room"]);
                    JoinedRooms = JoinedRooms.Where(r => r.Name != room.Name).Concat(new[] { room }).ToList();
                    Dispatch(SFSEvent.ROOM_JOIN, new Dictionary<string, object> { ["room"] = room });
                    break;
                case "roomJoinError":
                    Dispatch(SFSEvent.ROOM_JOIN_ERROR, Error(message));
                    break;
                case "userExitRoom":
                    string roomName = (string)message["room"];
                    User user = SFSUser.FromJson((JObject)message["user"]);
                    Room left = GetRoomByName(roomName);
                    if (MySelf != null && user.Name == MySelf.Name)
                        JoinedRooms = JoinedRooms.Where(r => r.Name != roomName).ToList();
                    Dispatch(SFSEvent.USER_EXIT_ROOM, new Dictionary<string, object> { ["user"] = user, ["room"] = left });
                    break;
                case "ext":
                    var args = new Dictionary<string, object> { ["cmd"] = (string)message["cmd"], ["params"] = Data(message, "params") };
                    if (message["room"]?.Type == JTokenType.String)
                        args["room"] = GetRoomByName((string)message["room"]);
                    Dispatch(SFSEvent.EXTENSION_RESPONSE, args);
                    break;
                case "disconnect":
                    disconnectReason = (string)message["reason"];
                    break;
            }
        }

        private void SetRooms(JArray rooms)
        {
            if (rooms != null)
                roomList = rooms.Select(r => (Room)SFSRoom.FromJson((JObject)r)).ToList();
        }

        private static SFSObject Data(JObject message, string key = "data")
        {
            return message[key] is JObject data ? SFSObject.FromJObject(data) : new SFSObject();
        }

        private static Dictionary<string, object> Error(JObject message)
        {
            return new Dictionary<string, object>
            {
                ["errorMessage"] = (string)message["errorMessage"], ["errorCode"] = (string)message["errorCode"],
            };
        }

        private void Log(LogLevel level, string text)
        {
            if (level < Logger.LoggingLevel || !Logger.EnableEventDispatching)
                return;
            if (logListeners.TryGetValue(level, out var listener))
                listener?.Invoke(new BaseEvent("log", new Dictionary<string, object> { ["message"] = text }));
        }

        private void Dispatch(string type, Dictionary<string, object> args)
        {
            if (Looper.InEndedProcess)
            {
                client?.Close();
                return;
            }
            EventListenerDelegate listener;
            lock (listeners)
                listeners.TryGetValue(type, out listener);
            try
            {
                listener?.Invoke(new SFSEvent(type, args));
            }
            catch (Exception e)
            {
                Log(LogLevel.ERROR, type + " listener failed: " + e);
            }
        }
    }
}
