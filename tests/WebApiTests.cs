using System;
using System.Linq;
using System.Threading.Tasks;
using GameServers;
using MonoRummy;
using MonoRummy.Global;
using Xunit;

namespace Tests
{
    /// <summary>The lobby's games list through PHPService to the game server stand-in.</summary>
    [Collection("App")]
    public class WebApiTests : IDisposable
    {
        private static readonly TimeSpan Bound = TimeSpan.FromSeconds(25);
        private readonly GameServer server = GameServer.Start();

        public WebApiTests()
        {
            GlobalApp.Current.base_url = server.BaseUrl;
        }

        public void Dispose()
        {
            server.Stop();
        }

        [Fact]
        public async Task GamesListHoldsTheSeededTables()
        {
            Games games = await new PHPService().LoadGamesList().WaitAsync(Bound);
            Assert.Equal(server.Store.Tables.Select(t => t.ConfigId.ToString()), games.Game.Select(g => g.Id));
            Assert.Equal("POOL", games.Game.Single(g => g.Id == "4").GametVariant);
        }
    }
}
