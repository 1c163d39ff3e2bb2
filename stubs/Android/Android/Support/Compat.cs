// Stand-in for the rest of the Android Support library the app calls: the compat helpers
// (permissions are granted on the stand-in phone), NotificationCompat, JobIntentService,
// TaskStackBuilder, AppCompatActivity with its Toolbar, the V7 AlertDialog, the ViewPager with
// its fragment adapter, and the MainThread annotation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.App
{
    public static class ActivityCompat
    {
        /// <summary>The stand-in phone grants every permission: the answer comes as a UI message.</summary>
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode)
        {
            var results = permissions.Select(p => Permission.Granted).ToArray();
            new Handler(Looper.MainLooper).Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, results));
        }
    }

    public class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            private readonly Notification.Builder builder;

            public Builder(Context context)
            {
                builder = new Notification.Builder(context);
            }

            public Builder SetContentTitle(string title) { builder.SetContentTitle(title); return this; }
            public Builder SetContentText(string text) { builder.SetContentText(text); return this; }
            public Builder SetContentIntent(PendingIntent intent) { builder.SetContentIntent(intent); return this; }
            public Builder SetAutoCancel(bool autoCancel) { builder.SetAutoCancel(autoCancel); return this; }
            public Builder SetSmallIcon(int icon) { return this; }
            public Builder SetLargeIcon(Android.Graphics.Bitmap icon) { return this; }
            public Builder SetColor(int argb) { return this; }
            public Builder SetVibrate(long[] pattern) { return this; }
            public Notification Build() { return builder.Build(); }
        }
    }

    /// <summary>Runs OnHandleWork on a pool thread for each intent it is started with.</summary>
    public abstract class JobIntentService : Service
    {
        protected abstract void OnHandleWork(Intent intent);

        public static void EnqueueWork(Context context, Type cls, int jobId, Intent work)
        {
            context.StartService(new Intent(work).SetClass(context, cls));
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            Task.Run(() => OnHandleWork(intent));
            return StartCommandResult.NotSticky;
        }
    }

    public class TaskStackBuilder : Java.Lang.Object
    {
        private readonly Context context;
        private readonly List<Intent> intents = new List<Intent>();

        private TaskStackBuilder(Context context)
        {
            this.context = context;
        }

        public static TaskStackBuilder Create(Context context) { return new TaskStackBuilder(context); }

        public TaskStackBuilder AddParentStack(Android.App.Activity sourceActivity) { return this; }

        public TaskStackBuilder AddNextIntent(Intent nextIntent)
        {
            intents.Add(nextIntent);
            return this;
        }

        public PendingIntent GetPendingIntent(int requestCode, PendingIntentFlags flags)
        {
            return PendingIntent.GetActivity(context, requestCode, intents.Last(), flags);
        }
    }

    /// <summary>Keeps a fragment per page; the pager adds the ones near its current page.</summary>
    public abstract class FragmentStatePagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        private readonly FragmentManager manager;

        protected FragmentStatePagerAdapter(FragmentManager fm)
        {
            manager = fm;
        }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            Fragment f = GetItem(position);
            if (!manager.Contains(f))
                manager.BeginTransaction().Add(container.Id, f).CommitNowAllowingStateLoss();
            return f;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            var f = (Fragment)@object;
            if (manager.Contains(f))
                manager.BeginTransaction().Remove(f).CommitNowAllowingStateLoss();
        }

        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object)
        {
            return ((Fragment)@object).View == view;
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) { return Permission.Granted; }
        public static Drawable GetDrawable(Context context, int id) { return context.Resources.GetDrawable(id); }
    }
}

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        internal event Action Changed;

        public abstract int Count { get; }
        public abstract Java.Lang.Object InstantiateItem(ViewGroup container, int position);
        public abstract void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object);
        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);
        public virtual int GetItemPosition(Java.Lang.Object @object) { return PositionUnchanged; }

        public virtual void NotifyDataSetChanged() { Changed?.Invoke(); }
    }

    /// <summary>
    /// Pages through its adapter's items: the current page and OffscreenPageLimit pages each side
    /// are instantiated (their views are its children), the others destroyed.
    /// </summary>
    public class ViewPager : ViewGroup
    {
        private readonly Dictionary<int, Java.Lang.Object> pages = new Dictionary<int, Java.Lang.Object>();
        private PagerAdapter adapter;
        private int offscreenPageLimit = 1;

        public ViewPager(Context context) : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int CurrentItem { get; private set; }

        public PagerAdapter Adapter
        {
            get { return adapter; }
            set
            {
                if (adapter != null)
                    adapter.Changed -= DataSetChanged;
                foreach (var p in pages.ToList())
                    adapter.DestroyItem(this, p.Key, p.Value);
                pages.Clear();
                adapter = value;
                CurrentItem = 0;
                if (adapter != null)
                {
                    adapter.Changed += DataSetChanged;
                    Populate();
                }
            }
        }

        public int OffscreenPageLimit
        {
            get { return offscreenPageLimit; }
            set
            {
                offscreenPageLimit = Math.Max(1, value);
                Populate();
            }
        }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count == 0)
                return;
            CurrentItem = Math.Max(0, Math.Min(item, adapter.Count - 1));
            Populate();
        }

        public void SetCurrentItem(int item) { SetCurrentItem(item, true); }

        /// <summary>Whether the child shows the current page (a screen dump shows only that one).</summary>
        public bool IsCurrentPage(Android.Views.View child)
        {
            return adapter != null && pages.TryGetValue(CurrentItem, out var page) && adapter.IsViewFromObject(child, page);
        }

        private void DataSetChanged()
        {
            foreach (var p in pages.ToList())
            {
                int position = adapter.GetItemPosition(p.Value);
                if (position == PagerAdapter.PositionNone)
                {
                    pages.Remove(p.Key);
                    adapter.DestroyItem(this, p.Key, p.Value);
                }
            }
            CurrentItem = Math.Max(0, Math.Min(CurrentItem, adapter.Count - 1));
            Populate();
        }

        private void Populate()
        {
            if (adapter == null)
                return;
            int first = Math.Max(0, CurrentItem - offscreenPageLimit);
            int last = Math.Min(adapter.Count - 1, CurrentItem + offscreenPageLimit);
            foreach (var p in pages.Where(p => p.Key < first || p.Key > last).ToList())
            {
                pages.Remove(p.Key);
                adapter.DestroyItem(this, p.Key, p.Value);
            }
            for (int i = first; i <= last; i++)
            {
                if (!pages.ContainsKey(i))
                    pages[i] = adapter.InstantiateItem(this, i);
            }
        }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
        public Android.Support.V7.Widget.Toolbar SupportActionBar { get; private set; }

        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar) { SupportActionBar = toolbar; }
    }

    public class AlertDialog : Android.App.AlertDialog
    {
        protected AlertDialog(Context context) : base(context)
        {
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : Android.Widget.FrameLayout
    {
        public Toolbar(Context context) : base(context)
        {
        }

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Drawable OverflowIcon { get; set; }
        public string Title { get; set; }
    }
}

namespace Android.Support.Annotation
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class MainThreadAttribute : Attribute
    {
    }
}
