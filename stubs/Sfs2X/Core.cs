// Stand-in for the SmartFox client API (Sfs2X): events, requests, logging and connection settings.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public BaseEvent(string type, Dictionary<string, object> args)
        {
            Type = type;
            Params = new System.Collections.Hashtable(args ?? new Dictionary<string, object>());
        }

        public string Type { get; }

        /// <summary>As in SmartFox, a key the event doesn't carry reads as null.</summary>
        public System.Collections.IDictionary Params { get; }
    }

    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string CONNECTION_RESUME = "connectionResume";
        public const string CONNECTION_RETRY = "connectionRetry";
        public const string CONNECTION_ATTEMPT_HTTP = "connectionAttemptHttp";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string LOGOUT = "logout";
        public const string ROOM_JOIN = "roomJoin";
        public const string ROOM_JOIN_ERROR = "roomJoinError";
        public const string USER_EXIT_ROOM = "userExitRoom";
        public const string EXTENSION_RESPONSE = "extensionResponse";
        public const string SOCKET_ERROR = "socketError";

        public SFSEvent(string type, Dictionary<string, object> args) : base(type, args)
        {
        }
    }
}

namespace Sfs2X.Logging
{
    public enum LogLevel
    {
        DEBUG = 100,
        INFO = 200,
        WARN = 300,
        ERROR = 400,
    }

    public class Logger
    {
        public bool EnableEventDispatching { get; set; }
        public LogLevel LoggingLevel { get; set; } = LogLevel.INFO;
    }
}

namespace Sfs2X.Util
{
    public class ConfigData
    {
        public string Host { get; set; } = "127.0.0.1";
        public int Port { get; set; } = 9933;
        public int HttpPort { get; set; } = 8080;
        public string Zone { get; set; }
        public bool UseBlueBox { get; set; } = true;
        public bool Debug { get; set; }
    }
}

namespace Sfs2X.Requests
{
    /// <summary>A request is one line of JSON: "a" names the action, the rest are its arguments.</summary>
    public interface IRequest
    {
        JObject ToMessage();
    }

    public class LoginRequest : IRequest
    {
        private readonly string userName, password, zoneName;
        private readonly ISFSObject parameters;

        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
        {
            this.userName = userName;
            this.password = password;
            this.zoneName = zoneName;
            this.parameters = parameters;
        }

        public JObject ToMessage()
        {
            return new JObject
            {
                ["a"] = "login", ["user"] = userName, ["pass"] = password, ["zone"] = zoneName,
                ["params"] = ((SFSObject)parameters ?? new SFSObject()).ToJObject(),
            };
        }
    }

    public class LogoutRequest : IRequest
    {
        public JObject ToMessage() { return new JObject { ["a"] = "logout" }; }
    }

    public class JoinRoomRequest : IRequest
    {
        private readonly string roomName;

        public JoinRoomRequest(string roomName) { this.roomName = roomName; }

        public JObject ToMessage() { return new JObject { ["a"] = "join", ["room"] = roomName }; }
    }

    public class LeaveRoomRequest : IRequest
    {
        private readonly Room room;

        public LeaveRoomRequest(Room room) { this.room = room; }

        public JObject ToMessage() { return new JObject { ["a"] = "leave", ["room"] = room?.Name }; }
    }

    public class ExtensionRequest : IRequest
    {
        private readonly string command;
        private readonly ISFSObject parameters;
        private readonly Room room;

        public ExtensionRequest(string command, ISFSObject parameters) : this(command, parameters, null)
        {
        }

        public ExtensionRequest(string command, ISFSObject parameters, Room room)
        {
            this.command = command;
            this.parameters = parameters;
            this.room = room;
        }

        public JObject ToMessage()
        {
            return new JObject
            {
                ["a"] = "ext", ["cmd"] = command, ["room"] = room?.Name,
                ["params"] = ((SFSObject)parameters ?? new SFSObject()).ToJObject(),
            };
        }
    }
}
