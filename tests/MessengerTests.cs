using MonoRummy;
using MonoRummy.Messenger;
using MonoRummy.ViewModels;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Xunit;

namespace Tests
{
    public class MessengerTests
    {
        private class Closer : IViewModelCloser
        {
            public IMvxViewModel Closed;

            public void RequestClose(IMvxViewModel viewModel) { Closed = viewModel; }
        }

        [Fact]
        public void LoginScreenHearsLoginFailuresUntilItCloses()
        {
            var closer = new Closer();
            Mvx.RegisterSingleton<IViewModelCloser>(closer);
            var messenger = new MvxMessengerHub();
            var login = new LoginViewModel(null, messenger);

            messenger.Publish(new OnLoginFailure(this, "Invalid password"));
            Assert.Equal("Invalid password", login.LoginError);

            login.CloseLoginViewModel.Execute(null);
            Assert.Same(login, closer.Closed);
            messenger.Publish(new OnLoginFailure(this, "Account locked"));
            Assert.Equal("Invalid password", login.LoginError);
        }
    }
}
