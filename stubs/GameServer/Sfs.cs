// Stand-in for the game's SmartFox server: the transport. One TCP connection per client on
// 127.0.0.1, newline-delimited JSON both ways (the form stubs/Sfs2X speaks). Client messages
// carry "a" (login, logout, join, leave, ext); server messages carry "e" (login, loginError,
// logout, roomList, roomJoin, roomJoinError, userExitRoom, ext, disconnect).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sfs2X.Entities.Data;

namespace GameServers
{
    /// <summary>One client connection, and the user once logged in.</summary>
    public class Session
    {
        private readonly TcpClient tcp;
        private readonly BlockingCollection<string> outgoing = new BlockingCollection<string>();

        internal Session(int id, TcpClient tcp)
        {
            Id = id;
            this.tcp = tcp;
            new Thread(Write) { IsBackground = true, Name = "GameServer out " + id }.Start();
        }

        public int Id { get; }
        public Player Player { get; internal set; }
        public List<Room> Rooms { get; } = new List<Room>();
        public bool Closed { get; private set; }

        public void Send(JObject message)
        {
            try
            {
                if (!Closed)
                    outgoing.Add(message.ToString(Formatting.None));
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>An extension response, as the app's OnExtensionResponse reads it.</summary>
        public void Ext(string cmd, SFSObject data, Room room = null)
        {
            Send(new JObject { ["e"] = "ext", ["cmd"] = cmd, ["params"] = (data ?? new SFSObject()).ToJObject(), ["room"] = room?.Name });
        }

        /// <summary>Tells the reason, then closes the socket (idle, kick, ban or manual).</summary>
        public void Disconnect(string reason)
        {
            Send(new JObject { ["e"] = "disconnect", ["reason"] = reason });
            outgoing.CompleteAdding();
        }

        /// <summary>Drops the socket with no word, as a broken network does.</summary>
        public void Drop()
        {
            Closed = true;
            outgoing.CompleteAdding();
            tcp.Close();
        }

        private void Write()
        {
            try
            {
                var writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                foreach (string line in outgoing.GetConsumingEnumerable())
                    writer.WriteLine(line);
            }
            catch (Exception)
            {
            }
            Closed = true;
            tcp.Close();
        }
    }

    /// <summary>A SmartFox room: the zone's game tables and tourney lobbies.</summary>
    public class Room
    {
        public int Id;
        public string Name;
        public string Group = "default";
        public bool IsGame;
        public int MaxUsers;
        public SFSObject Vars = new SFSObject();
        public List<Session> Users = new List<Session>();
        public Table Table;
        public Tourney Tourney;

        public JObject ToJson()
        {
            return new JObject
            {
                ["id"] = Id, ["name"] = Name, ["group"] = Group, ["isGame"] = IsGame,
                ["userCount"] = Table != null ? Table.SeatedCount : Users.Count, ["maxUsers"] = MaxUsers,
                ["vars"] = Vars.ToJObject(),
            };
        }

        public void Ext(string cmd, SFSObject data)
        {
            foreach (var user in Users.ToList())
                user.Ext(cmd, data, this);
        }
    }

    /// <summary>The listener: accepts clients and hands each message to the zone under the store lock.</summary>
    internal class SfsListener
    {
        private readonly Zone zone;
        private readonly TcpListener listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
        private int nextSession;

        public SfsListener(Zone zone)
        {
            this.zone = zone;
            listener.Start();
            Port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true, Name = "GameServer accept" }.Start();
        }

        public int Port { get; }

        public void Stop()
        {
            listener.Stop();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient tcp = listener.AcceptTcpClient();
                    var session = new Session(Interlocked.Increment(ref nextSession), tcp);
                    new Thread(() => Read(session, tcp)) { IsBackground = true, Name = "GameServer in " + session.Id }.Start();
                }
            }
            catch (Exception)
            {
            }
        }

        private void Read(Session session, TcpClient tcp)
        {
            try
            {
                var reader = new StreamReader(tcp.GetStream(), Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    JObject message;
                    try
                    {
                        message = JObject.Parse(line);
                    }
                    catch (JsonException)
                    {
                        continue;
                    }
                    lock (zone.Sync)
                        zone.Handle(session, message);
                }
            }
            catch (Exception)
            {
            }
            lock (zone.Sync)
                zone.Gone(session);
            session.Drop();
        }
    }

    /// <summary>Timed work of the server (turn clocks, start timers, robots); runs under the store lock.</summary>
    public class Clock
    {
        private readonly object sync;
        private readonly HashSet<Timer> timers = new HashSet<Timer>();
        private bool stopped;

        internal Clock(object sync)
        {
            this.sync = sync;
        }

        /// <summary>Real seconds per game second; tests make the game run faster with a smaller value.</summary>
        public double Scale { get; set; } = 1;

        public Action After(double seconds, Action action)
        {
            bool cancelled = false;
            Timer timer = null;
            timer = new Timer(_ =>
            {
                lock (sync)
                {
                    lock (timers)
                        timers.Remove(timer);
                    if (!cancelled && !stopped)
                        action();
                }
            });
            lock (timers)
                timers.Add(timer);
            timer.Change(Math.Max(1, (int)(seconds * Scale * 1000)), Timeout.Infinite);
            return () => cancelled = true;
        }

        internal void Stop()
        {
            stopped = true;
            lock (timers)
            {
                foreach (var t in timers)
                    t.Dispose();
                timers.Clear();
            }
        }
    }
}
