using System;
using System.Collections.Generic;
using System.Threading;
using GameServers;
using MonoRummy;
using MonoRummy.Global;
using MonoRummy.Messenger;
using MonoRummy.Services;
using MonoRummy.ViewModels;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using VelvoLor.Services;
using Xunit;

namespace Tests
{
    [CollectionDefinition("App", DisableParallelization = true)]
    public class AppCollection
    {
    }

    /// <summary>Log in and stay connected: the login screen through SmartfoxService to the game
    /// server stand-in, as the app's Setup joins them.</summary>
    [Collection("App")]
    public class LoginConnectionTests : IDisposable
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

        public LoginConnectionTests()
        {
            App.Logger = new Logger();
            Mvx.RegisterSingleton<IViewModelCloser>(new Closer());
            GlobalApp.Current.SfsIP = "127.0.0.1";
            GlobalApp.Current.SfsPort = server.SfsPort;
            GlobalApp.Current.base_url = "http://127.0.0.1:" + server.HttpPort + "/";
            GlobalApp.Current.IsLogged = false;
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

        private LoginViewModel LogIn(string user, string password)
        {
            var login = new LoginViewModel(smartfox, messenger) { UserName = user, Pass = password };
            login.LoginCommand.Execute(null);
            return login;
        }

        [Fact]
        public void DroppedConnectionIsMadeAndLoggedInAgain()
        {
            var lobby = Heard<ShowLobby>();
            var resumed = Heard<OnConnectionResume>();
            LogIn("alice", "alice123");
            Assert.True(lobby.Wait(Bound));
            Assert.True(server.DropConnection("alice"));
            Assert.True(resumed.Wait(Bound));
            Assert.True(server.IsOnline("alice"));
        }

        [Fact]
        public void RefusedLoginWhileReconnectingEndsInFailure()
        {
            var lobby = Heard<ShowLobby>();
            var failure = Heard<OnReconnectionFailure>();
            LogIn("alice", "alice123");
            Assert.True(lobby.Wait(Bound));
            lock (server.Store.Sync)
                server.Store.FindPlayer("alice").PasswordHash = Store.Hash("changed elsewhere");
            Assert.True(server.DropConnection("alice"));
            Assert.True(failure.Wait(Bound));
            Assert.False(server.IsOnline("alice"));
        }
    }
}
