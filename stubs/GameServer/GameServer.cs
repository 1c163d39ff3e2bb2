// Stand-in for the game's servers (the SmartFox zone RummyKing and the web API), for the device
// program and the tests to host in-process. Everything listens on 127.0.0.1 on free ports.
//
//   var server = GameServer.Start();          // seed.json next to the assembly
//   ... server.SfsPort, server.HttpPort, server.Store ...
//   server.Stop();
using System;
using System.IO;
using System.Linq;

namespace GameServers
{
    public partial class GameServer
    {
        private readonly SfsListener sfs;

        private GameServer(Store store, double timeScale)
        {
            Store = store;
            Zone = new Zone(store, timeScale);
            sfs = new SfsListener(Zone);
            StartWeb();
        }

        /// <summary>Starts both servers on free loopback ports from the seed file (by default
        /// seed.json beside this assembly). timeScale: real seconds per game second.</summary>
        public static GameServer Start(string seedPath = null, double timeScale = 1)
        {
            return new GameServer(Store.Load(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json")), timeScale);
        }

        public Store Store { get; }
        public Zone Zone { get; }
        public int SfsPort { get { return sfs.Port; } }
        public int HttpPort { get; private set; }

        /// <summary>Real seconds per game second (turn clocks, start timers, robots, tourney times).
        /// Below 1 the game runs faster.</summary>
        public double TimeScale
        {
            get { return Zone.Clock.Scale; }
            set { Zone.Clock.Scale = value; }
        }

        public void Stop()
        {
            sfs.Stop();
            StopWeb();
            Zone.Clock.Stop();
            lock (Store.Sync)
                foreach (var session in Zone.Rooms.SelectMany(r => r.Users).Concat(Zone.Online).Distinct().ToList())
                    session.Drop();
        }

        /// <summary>Drops the player's socket with no word, as a broken network does.</summary>
        public bool DropConnection(string userName)
        {
            lock (Store.Sync)
            {
                var session = Zone.SessionOf(Store.FindPlayer(userName));
                session?.Drop();
                return session != null;
            }
        }

        /// <summary>Ends the player's connection with a reason (idle, kick, ban, manual).</summary>
        public bool Disconnect(string userName, string reason)
        {
            lock (Store.Sync)
            {
                var session = Zone.SessionOf(Store.FindPlayer(userName));
                session?.Disconnect(reason);
                return session != null;
            }
        }

        /// <summary>The player is logged in now.</summary>
        public bool IsOnline(string userName)
        {
            lock (Store.Sync)
                return Zone.SessionOf(Store.FindPlayer(userName)) != null;
        }

        /// <summary>The web API, in its own part when there is one.</summary>
        partial void StartWeb();

        partial void StopWeb();
    }
}
