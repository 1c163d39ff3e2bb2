// Stand-in for the SmartFox client API (Sfs2X): users, rooms and their variables, as the
// stand-in server describes them in its login, room-list and join messages.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities.Variables
{
    public interface UserVariable
    {
        string Name { get; }
        object Value { get; }
        int GetIntValue();
        bool GetBoolValue();
        double GetDoubleValue();
        string GetStringValue();
    }

    public interface RoomVariable : UserVariable
    {
    }

    public class SFSUserVariable : UserVariable
    {
        public SFSUserVariable(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public object Value { get; }
        public int GetIntValue() { return System.Convert.ToInt32(Value); }
        public bool GetBoolValue() { return System.Convert.ToBoolean(Value); }
        public double GetDoubleValue() { return System.Convert.ToDouble(Value); }
        public string GetStringValue() { return (string)Value; }
    }

    public class SFSRoomVariable : SFSUserVariable, RoomVariable
    {
        public SFSRoomVariable(string name, object value) : base(name, value)
        {
        }
    }
}

namespace Sfs2X.Entities
{
    public interface User
    {
        int Id { get; }
        string Name { get; }
        UserVariable GetVariable(string name);
    }

    public interface Room
    {
        int Id { get; }
        string Name { get; }
        string GroupId { get; }
        bool IsGame { get; }
        int UserCount { get; }
        int MaxUsers { get; }
        RoomVariable GetVariable(string name);
    }

    public class SFSUser : User
    {
        private readonly Dictionary<string, UserVariable> variables = new Dictionary<string, UserVariable>();

        public int Id { get; private set; }
        public string Name { get; private set; }

        public UserVariable GetVariable(string name)
        {
            return variables.TryGetValue(name, out var v) ? v : null;
        }

        internal static SFSUser FromJson(JObject json)
        {
            var user = new SFSUser { Id = (int)json["id"], Name = (string)json["name"] };
            if (json["vars"] is JObject vars)
            {
                SFSObject values = SFSObject.FromJObject(vars);
                foreach (string key in values.GetKeys())
                    user.variables[key] = new SFSUserVariable(key, values.Get(key));
            }
            return user;
        }
    }

    public class SFSRoom : Room
    {
        private readonly Dictionary<string, RoomVariable> variables = new Dictionary<string, RoomVariable>();

        public int Id { get; private set; }
        public string Name { get; private set; }
        public string GroupId { get; private set; }
        public bool IsGame { get; private set; }
        public int UserCount { get; private set; }
        public int MaxUsers { get; private set; }

        public RoomVariable GetVariable(string name)
        {
            return variables.TryGetValue(name, out var v) ? v : null;
        }

        internal static SFSRoom FromJson(JObject json)
        {
            var room = new SFSRoom
            {
                Id = (int)json["id"],
                Name = (string)json["name"],
                GroupId = (string)json["group"],
                IsGame = (bool)json["isGame"],
                UserCount = (int)json["userCount"],
                MaxUsers = (int)json["maxUsers"],
            };
            if (json["vars"] is JObject vars)
            {
                SFSObject values = SFSObject.FromJObject(vars);
                foreach (string key in values.GetKeys())
                    room.variables[key] = new SFSRoomVariable(key, values.Get(key));
            }
            return room;
        }
    }
}
