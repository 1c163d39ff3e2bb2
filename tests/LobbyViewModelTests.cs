using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using common;
using MonoRummy;
using MonoRummy.Global;
using MonoRummy.Messanger;
using MonoRummy.Messenger;
using MonoRummy.Services;
using MvvmCross.Plugins.Messenger;
using Sfs2X.Entities.Data;
using Xunit;

namespace Tests
{
    /// <summary>The lobby view model against a small web API on 127.0.0.1 and a game server
    /// connection that only records what is sent.</summary>
    [Collection("App")]
    public class LobbyViewModelTests : IDisposable
    {
        private static readonly TimeSpan Bound = TimeSpan.FromSeconds(10);
        private readonly MvxMessengerHub messenger = new MvxMessengerHub();
        private readonly Smartfox smartfox = new Smartfox();
        private readonly WebApi web = new WebApi();
        private readonly LobbyViewModel lobby;

        private class Logger : ILogger
        {
            public void ReportException(Exception ex, string tag = "Logger Exception") { }
            public void DispatchGoogleHits(string UserName, string appKey, string eventName) { }
            public void WriteToFile(string tagName, string text) { }
            public string GetAppVersion() { return "1.0"; }
            public void RegisterFirebaseEvent(string eventName, Dictionary<string, string> eventParams) { }
        }

        /// <summary>Records the requests; the player is 101.</summary>
        private class Smartfox : ISmartfoxService
        {
            public readonly BlockingCollection<string> Sent = new BlockingCollection<string>();

            public void SendSfsRequest(string RequestName, List<string> _Params, Card c, List<Card> handCards, mtt.EntryChip entryChip = null, mtt.RebuyPreRequest req = null) { Sent.Add(RequestName); }
            public int GetMyPlayerId() { return 101; }
            public List<string> smartFoxJoinedRooms() { return new List<string>(); }
            public void ConnectToSfsServer() { }
            public void RestoreJoinedRooms() { }
            public void ExitRoomsOnLogout() { }
            public void SendLogoutRequest() { }
            public void joinRoom(string roomName) { }
            public string SfsRoom(string roomName) { return roomName; }
            public int RoomConfigId(string roomName) { return 0; }
            public void RemoveListeners() { }
            public void OnUserDisconnect(SFSObject sfsObject) { }
            public void RunExplicitGC() { }
        }

        /// <summary>Answers each path with its route's text and keeps the forms it was sent.</summary>
        private class WebApi : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            public readonly Dictionary<string, string> Routes = new Dictionary<string, string>();
            public readonly List<KeyValuePair<string, Dictionary<string, string>>> Received = new List<KeyValuePair<string, Dictionary<string, string>>>();
            public readonly string BaseUrl;

            public WebApi()
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                BaseUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                listener.Prefixes.Add(BaseUrl);
                listener.Start();
                Task.Run(Serve);
            }

            private async Task Serve()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    string path = context.Request.Url.AbsolutePath.TrimStart('/');
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    var form = body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('='))
                        .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : string.Empty);
                    lock (Received)
                        Received.Add(new KeyValuePair<string, Dictionary<string, string>>(path, form));
                    string reply;
                    context.Response.StatusCode = Routes.TryGetValue(path, out reply) ? 200 : 404;
                    using (var writer = new StreamWriter(context.Response.OutputStream))
                        writer.Write(reply ?? string.Empty);
                }
            }

            public Dictionary<string, string> FormSentTo(string path)
            {
                lock (Received)
                    return Received.Last(r => r.Key == path).Value;
            }

            public void Dispose() { listener.Stop(); }
        }

        public LobbyViewModelTests()
        {
            App.Logger = new Logger();
            GlobalApp.Current.base_url = web.BaseUrl;
            lobby = new LobbyViewModel(smartfox, messenger);
        }

        public void Dispose()
        {
            GlobalApp.Current.GameRoomListFilters = null;
            GlobalApp.Current.vacantUserCount = null;
            GlobalApp.Current.ServerAccessTokenModel = null;
            GlobalApp.Current.CashierApiModel = null;
            GlobalApp.Current.ChipType = "PRACTICE";
            web.Dispose();
        }

        private TaskCompletionSource<TMessage> Heard<TMessage>() where TMessage : MvxMessage
        {
            var heard = new TaskCompletionSource<TMessage>();
            messenger.Subscribe<TMessage>(m => heard.TrySetResult(m), MvxReference.Strong);
            return heard;
        }

        private static async Task Within(Task task)
        {
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(Bound)));
        }

        private static string Row(int id, string chipType, string gameType, int players, string pointValue, int buyin)
        {
            return "<game><Id>" + id + "</Id><Remarks>" + chipType + "</Remarks><UserCount>0</UserCount><Gametype>" + gameType
                + "</Gametype><GametVariant>13CARD</GametVariant><Prize>0</Prize><Fee>0</Fee><PointValue>" + pointValue
                + "</PointValue><Buyin>" + buyin + "</Buyin><MaxPlayer>" + players + "</MaxPlayer></game>";
        }

        [Fact]
        public async Task LobbyListsTheRowsOfTheChipTypeAndVariantAsTheFilterSaysWithTheirSeats()
        {
            web.Routes["gamelobby/getGameListGametype"] = "<games>" + Row(1, "PRACTICE", "POINTS", 2, "1", 80) + Row(2, "PRACTICE", "POINTS", 6, "5", 400)
                + Row(3, "REAL", "POINTS", 2, "0.5", 40) + Row(4, "PRACTICE", "101", 2, "1", 50) + Row(5, "PRACTICE", "POINTS", 4, "10", 800) + "</games>";
            GlobalApp.Current.ChipType = "PRACTICE";
            GlobalApp.Current.GameRoomListFilters = new Dictionary<string, int> { { "Multiplier", 2 }, { "TABLE2", 2 }, { "TABLE6", 6 } };
            var shown = Heard<ShowRoomList>();

            lobby.LoadVariantGames.Execute("POINTS");

            await Within(shown.Task);
            Assert.Equal(new[] { "2", "1" }, lobby.GameEntity.Select(g => g.Id));

            var redrawn = Heard<UpdateUserCount>();
            lobby.UpdateUserCount(new OnUserCount(this, "[{\"rowId\":2,\"users\":3}]", "[{\"rowId\":2,\"users\":1}]"));

            await Within(redrawn.Task);
            Assert.Equal("3", lobby.GameEntity[0].UserCount);
            Assert.Equal(1, GlobalApp.Current.vacantUserCount.Users.Single(u => u.rowId == 2).users);
        }

        [Fact]
        public async Task CashierRequestWithoutAWebTokenIsSentAgainWithTheNextAccessToken()
        {
            web.Routes["api/cashier/token-validity"] = "{\"res_get\":true,\"status\":\"true\",\"webToken\":\"w1\"}";
            web.Routes["api/cashier/history/tds"] = "{\"res_get\":true,\"status\":\"true\",\"tds_summary_list\":[{\"date\":\"2026-01-02\",\"amount\":\"12\"}]}";
            GlobalApp.Current.ServerAccessTokenModel = null;
            var shown = Heard<DisplayTdsHistoryMessage>();

            lobby.GetTDSHistoryInfo();

            string asked;
            Assert.True(smartfox.Sent.TryTake(out asked, Bound));
            Assert.Equal("user.accesstoken", asked);
            lobby.OnServerAccessToken(new ServerAccessTokenMessage(this, "s1", 101));

            await Within(shown.Task);
            Assert.Equal("12", (await shown.Task).tdsHistoryEntity.tds_summary_list.Single().amount);
            Assert.Equal("s1", web.FormSentTo("api/cashier/token-validity")["s_token"]);
            var form = web.FormSentTo("api/cashier/history/tds");
            Assert.Equal("101", form["user_id"]);
            Assert.Equal("w1", form["web_token"]);
        }
    }
}
