using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GameServers;
using MonoRummy;
using MonoRummy.Global;
using MonoRummy.Messanger;
using MonoRummy.Model.Cashier;
using MonoRummy.Services;
using MonoRummy.ViewModels;
using MonoRummy.ViewModels.Cashier;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using VelvoLor.Services;
using Xunit;

namespace Tests
{
    /// <summary>The web API jobs: the lobby's games list and the cashier, through PHPService,
    /// BankingService and their view models, to the game server stand-in.</summary>
    [Collection("App")]
    public class WebApiTests : IDisposable
    {
        private static readonly TimeSpan Bound = TimeSpan.FromSeconds(25);
        private readonly GameServer server = GameServer.Start();
        private readonly MvxMessengerHub messenger = new MvxMessengerHub();
        private readonly SmartfoxService smartfox;

        private class Logger : ILogger
        {
            public void ReportException(Exception ex, string tag = "Logger Exception") { }
            public void DispatchGoogleHits(string UserName, string appKey, string eventName) { }
            public void WriteToFile(string tagName, string text) { }
            public string GetAppVersion() { return "1.0"; }
            public void RegisterFirebaseEvent(string eventName, Dictionary<string, string> eventParams) { }
        }

        private class Closer : IViewModelCloser
        {
            public void RequestClose(IMvxViewModel viewModel) { }
        }

        public WebApiTests()
        {
            App.Logger = new Logger();
            Mvx.RegisterSingleton<IViewModelCloser>(new Closer());
            GlobalApp.Current.SfsIP = "127.0.0.1";
            GlobalApp.Current.SfsPort = server.SfsPort;
            GlobalApp.Current.base_url = server.BaseUrl;
            GlobalApp.Current.IsLogged = false;
            GlobalApp.Current.ServerAccessTokenModel = null;
            GlobalApp.Current.CashierModel = new CashierModel();
            smartfox = new SmartfoxService(messenger);
        }

        public void Dispose()
        {
            smartfox.ResetSmartFoxTimers();
            smartfox.RemoveSFSListeners();
            server.Stop();
        }

        private ManualResetEventSlim Heard<TMessage>() where TMessage : MvxMessage
        {
            var heard = new ManualResetEventSlim();
            messenger.Subscribe<TMessage>(m => heard.Set(), MvxReference.Strong);
            return heard;
        }

        private void LogIn(string user, string password)
        {
            var lobby = Heard<MonoRummy.Messenger.ShowLobby>();
            new LoginViewModel(smartfox, messenger) { UserName = user, Pass = password }.LoginCommand.Execute(null);
            Assert.True(lobby.Wait(Bound));
        }

        /// <summary>The game server's access token, asked for as the lobby does.</summary>
        private void GetAccessToken()
        {
            var heard = new ManualResetEventSlim();
            messenger.Subscribe<ServerAccessTokenMessage>(m =>
            {
                GlobalApp.Current.UpdateServerAccessToken(m.sToken, m.userId);
                heard.Set();
            }, MvxReference.Strong);
            smartfox.SendSfsRequest("user.accesstoken", null, null, null, null, null);
            Assert.True(heard.Wait(Bound));
        }

        [Fact]
        public async Task GamesListHoldsTheSeededTables()
        {
            Games games = await new PHPService().LoadGamesList().WaitAsync(Bound);
            Assert.Equal(server.Store.Tables.Select(t => t.ConfigId.ToString()), games.Game.Select(g => g.Id));
            Assert.Equal("POOL", games.Game.Single(g => g.Id == "4").GametVariant);
        }

        [Fact]
        public void ExpiredTokenIsRenewedAndTheBuyRequestSentAgain()
        {
            LogIn("alice", "alice123");
            GetAccessToken();
            lock (server.Store.Sync)
                server.Store.Tokens.ForEach(t => t.Expires = DateTime.UtcNow.AddSeconds(-1));

            var buyChips = new BuyChipsViewModel(smartfox, messenger);
            messenger.Subscribe<ServerAccessTokenMessage>(m => buyChips.OnServerTokenResponse(), MvxReference.Strong);
            var opened = Heard<OnGoToPaymentMethodsScreenMessage>();
            new BankingService().FormatBuyChipInfoRequest("100", "FIRST50", out string url, out List<KeyValuePair<string, string>> form);
            buyChips.SendBuyChipRequest(url, form);
            Assert.True(opened.Wait(Bound));

            var purchase = GlobalApp.Current.CashierModel.currentBuyChipModel;
            Assert.Equal("100", purchase.amount);
            lock (server.Store.Sync)
            {
                Assert.Contains(server.Store.Purchases, p => p.Id == purchase.transaction_history_id && p.PlayerId == 101 && p.Status == "Pending");
                Assert.Equal(2, server.Store.Tokens.Count);
            }
        }

        [Fact]
        public async Task UnknownBonusCodeIsRefused()
        {
            GlobalApp.Current.Username = "alice";
            var bank = new BankingService();
            BonusCodeDetailsEntity unknown = await bank.BonusCodeIsValid("100", "NOSUCHCODE").WaitAsync(Bound);
            Assert.False(unknown.status);
            Assert.False(string.IsNullOrEmpty(unknown.error));
            Assert.True((await bank.BonusCodeIsValid("100", "FIRST50").WaitAsync(Bound)).status);
        }
    }
}
