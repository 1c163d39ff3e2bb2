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
        public async Task RedeemAboveTheBalanceIsRefusedAndOneWithinItRecorded()
        {
            LogIn("alice", "alice123");
            GetAccessToken();
            var bank = new BankingService();
            ServerTokenValidityEntity validity = await bank.CheckTokenValidity().WaitAsync(Bound);
            Assert.Equal("true", validity.status);
            GlobalApp.Current.ServerAccessTokenModel.webToken = validity.webToken;

            bank.FormatGetRedeemInfo(out string url, out List<KeyValuePair<string, string>> form);
            Assert.Equal("500", (await bank.GetRedeemInfo(CancellationToken.None, url, form).WaitAsync(Bound)).user_acc_info.real_chips);

            bank.FormatSendOnlineRedeemRequest("600", "001122334455", "HDFC", "saving", "HDFC0000123", "Pune Camp", out url, out form);
            RedeemOnlineEntity refused = await bank.SendOnlineRedeemRequest(CancellationToken.None, url, form).WaitAsync(Bound);
            Assert.Equal("false", refused.status);
            Assert.False(string.IsNullOrEmpty(refused.error));

            bank.FormatSendOnlineRedeemRequest("200", "001122334455", "HDFC", "saving", "HDFC0000123", "Pune Camp", out url, out form);
            Assert.Equal("true", (await bank.SendOnlineRedeemRequest(CancellationToken.None, url, form).WaitAsync(Bound)).status);

            bank.FormatGetRedeemInfo(out url, out form);
            Assert.Equal("300", (await bank.GetRedeemInfo(CancellationToken.None, url, form).WaitAsync(Bound)).user_acc_info.real_chips);
            bank.FormatRedeemHistoryRequest(out url, out form);
            RedeemHistoryEntity history = await bank.GetRedeemHistoryInfo(CancellationToken.None, url, form).WaitAsync(Bound);
            Assert.Equal("200", history.redeem_summary_list.Single().requested);
        }
    }
}
