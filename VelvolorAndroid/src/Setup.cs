using Android.Content;
using MonoRummy;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Platform;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;

namespace Velvolor.Android
{
    /// <summary>
    /// MvvmCross's start for the app: the core's App, and the CustomPresenter, which the screens
    /// use for their fragments and the view models for closing themselves.
    /// </summary>
    public class Setup : MvxAndroidSetup
    {
        public Setup(Context applicationContext) : base(applicationContext)
        {
        }

        protected override MvxApplication CreateApp()
        {
            return new App();
        }

        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            var presenter = new CustomPresenter();
            Mvx.RegisterSingleton<IViewModelCloser>(presenter);
            return presenter;
        }
    }
}
