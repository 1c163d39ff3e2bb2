// Stand-in for Plugin.CurrentActivity: holds the activity the app says is current.
using Android.App;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
    }

    public static class CrossCurrentActivity
    {
        private sealed class Holder : ICurrentActivity
        {
            public Activity Activity { get; set; }
        }

        public static ICurrentActivity Current { get; } = new Holder();
    }
}
