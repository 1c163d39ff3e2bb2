// Stand-in for Android's Activity, ContextThemeWrapper and Application: a screen with a window,
// its lifecycle (driven by ActivityThread in Android's order) and the results it hands back.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Java.Lang;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    internal enum ActivityState
    {
        Initialized,
        Created,
        Started,
        Resumed,
        Paused,
        Stopped,
        Destroyed,
    }

    public class ContextThemeWrapper : ContextWrapper
    {
    }

    public class Activity : ContextThemeWrapper
    {
        private readonly List<(int RequestCode, Result ResultCode, Intent Data)> results = new List<(int, Result, Intent)>();
        private Window window;
        private bool resultSent;
        private bool hasFocus;
        private readonly Looper looper = Looper.MainLooper;

        public Activity()
        {
        }

        internal ActivityState State { get; private set; }
        internal Activity ResultTo { get; private set; }
        /// <summary>Another app that started this one for a result.</summary>
        internal Action<Result, Intent> OutsideCaller { get; set; }
        internal int RequestCode { get; private set; }
        internal Result ResultCode { get; private set; } = Result.Canceled;
        internal Intent ResultData { get; private set; }

        public Intent Intent { get; set; }
        public Application Application { get { return Application.Context as Application; } }
        public bool IsFinishing { get; internal set; }
        public bool IsDestroyed { get { return State == ActivityState.Destroyed; } }
        public string Title { get; set; }
        public ScreenOrientation RequestedOrientation { get; set; }
        public View CurrentFocus { get { return Window.CurrentFocus; } }
        public Window Window { get { return window ?? (window = new Window(this)); } }
        public IWindowManager WindowManager { get { return (IWindowManager)GetSystemService(WindowService); } }
        public LayoutInflater LayoutInflater { get { return LayoutInflater.From(this); } }
        public MenuInflater MenuInflater { get { return new MenuInflater(this); } }

        /// <summary>The options menu the activity built, or null before its window showed.</summary>
        internal IMenu OptionsMenu { get; private set; }
        public ComponentName ComponentName { get { return new ComponentName(this, GetType()); } }

        public View FindViewById(int id) { return Window.FindViewById(id); }
        public T FindViewById<T>(int id) where T : View { return (T)Window.FindViewById(id); }

        public virtual void SetContentView(int layoutResID) { Window.SetContentView(layoutResID); }
        public virtual void SetContentView(View view) { Window.SetContentView(view); }

        /// <summary>Runs at once on the UI thread, else as a message to it (the UI thread of this activity's process).</summary>
        public void RunOnUiThread(Action action)
        {
            if (looper.IsCurrentThread)
                action();
            else
                new Handler(looper).Post(action);
        }

        public void RunOnUiThread(IRunnable action) { RunOnUiThread(action.Run); }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            ActivityThread.StartActivity(this, intent, requestCode);
        }

        public void StartActivityForResult(Type activityType, int requestCode)
        {
            StartActivityForResult(new Intent(this, activityType), requestCode);
        }

        public void SetResult(Result resultCode) { SetResult(resultCode, null); }

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            ActivityThread.Finish(this);
        }

        /// <summary>Finishes this activity and the ones below it in the task.</summary>
        public void FinishAffinity()
        {
            foreach (Activity a in ActivityThread.Activities.Reverse())
                a.Finish();
        }

        public void FinishAndRemoveTask() { FinishAffinity(); }

        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
        }

        /// <summary>The options menu is built again, as a UI message.</summary>
        public void InvalidateOptionsMenu()
        {
            new Handler(Looper.MainLooper).Post(CreateOptionsMenu);
        }

        private void CreateOptionsMenu()
        {
            if (IsDestroyed)
                return;
            var menu = new Menu();
            OptionsMenu = OnCreateOptionsMenu(menu) ? menu : null;
        }

        public bool MoveTaskToBack(bool nonRoot)
        {
            ActivityThread.Home();
            return true;
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            Application?.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
        }

        protected virtual void OnStart() { Application?.Dispatch(c => c.OnActivityStarted(this)); }
        protected virtual void OnRestart() { }
        protected virtual void OnPostResume() { }
        protected virtual void OnResume() { Application?.Dispatch(c => c.OnActivityResumed(this)); }
        protected virtual void OnPause() { Application?.Dispatch(c => c.OnActivityPaused(this)); }
        protected virtual void OnStop() { Application?.Dispatch(c => c.OnActivityStopped(this)); }
        protected virtual void OnDestroy() { Application?.Dispatch(c => c.OnActivityDestroyed(this)); }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { Application?.Dispatch(c => c.OnActivitySaveInstanceState(this, outState)); }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnBackPressed() { Finish(); }
        public virtual void OnLowMemory() { }
        public virtual void OnConfigurationChanged(Configuration newConfig) { }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) { return true; }
        public virtual bool OnOptionsItemSelected(IMenuItem item) { return false; }
        public virtual ICharSequence OnCreateDescriptionFormatted() { return null; }

        /// <summary>The back key goes down then up; the base key handling calls OnBackPressed.</summary>
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
                e.StartTracking();
            return keyCode == Keycode.Back;
        }

        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back && e.IsTracking && !e.IsCanceled)
            {
                OnBackPressed();
                return true;
            }
            return false;
        }

        internal void DispatchBackKey()
        {
            var down = new KeyEvent(KeyEventActions.Down, Keycode.Back);
            OnKeyDown(Keycode.Back, down);
            var up = new KeyEvent(KeyEventActions.Up, Keycode.Back);
            if (down.IsTracking)
                up.StartTracking();
            OnKeyUp(Keycode.Back, up);
        }

        internal void Attach(Intent intent, Activity resultTo, int requestCode)
        {
            Intent = intent;
            ResultTo = resultTo;
            RequestCode = requestCode;
        }

        internal void SendResult()
        {
            if (OutsideCaller != null && !resultSent)
            {
                resultSent = true;
                OutsideCaller(ResultCode, ResultData);
            }
            if (ResultTo == null || resultSent)
                return;
            resultSent = true;
            ResultTo.results.Add((RequestCode, ResultCode, ResultData));
        }

        internal void PerformCreate(Bundle savedInstanceState)
        {
            State = ActivityState.Created;
            OnCreate(savedInstanceState);
        }

        internal void PerformStart()
        {
            if (State != ActivityState.Created && State != ActivityState.Stopped)
                return;
            State = ActivityState.Started;
            OnStart();
        }

        internal void PerformRestart()
        {
            if (State != ActivityState.Stopped)
                return;
            OnRestart();
            PerformStart();
        }

        /// <summary>Results from activities started for a result arrive just before OnResume.</summary>
        internal void PerformResume()
        {
            if (State != ActivityState.Started && State != ActivityState.Paused)
                return;
            while (results.Count > 0)
            {
                var r = results[0];
                results.RemoveAt(0);
                OnActivityResult(r.RequestCode, r.ResultCode, r.Data);
            }
            State = ActivityState.Resumed;
            OnResume();
            OnPostResume();
            if (OptionsMenu == null)
                InvalidateOptionsMenu();
            new Handler(Looper.MainLooper).Post(() =>
            {
                if (State == ActivityState.Resumed && !hasFocus)
                {
                    hasFocus = true;
                    OnWindowFocusChanged(true);
                }
            });
        }

        internal void PerformPause()
        {
            if (State != ActivityState.Resumed)
                return;
            if (hasFocus)
            {
                hasFocus = false;
                OnWindowFocusChanged(false);
            }
            State = ActivityState.Paused;
            OnPause();
        }

        internal void PerformStop()
        {
            if (State != ActivityState.Paused && State != ActivityState.Started)
                return;
            State = ActivityState.Stopped;
            OnStop();
            if (!IsFinishing)
                OnSaveInstanceState(new Bundle());
        }

        internal void PerformDestroy()
        {
            if (State == ActivityState.Destroyed)
                return;
            State = ActivityState.Destroyed;
            OnDestroy();
        }

        internal void NewIntent(Intent intent)
        {
            OnNewIntent(intent);
            PerformRestart();
            PerformResume();
        }
    }

    public class Application : ContextWrapper
    {
        private readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();

        public Application()
        {
            if (ActivityThread.Application == null)
                ActivityThread.Application = this;
        }

        public Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : this()
        {
        }

        /// <summary>The process's application object (a plain one if the app declares none).</summary>
        public static Context Context
        {
            get { return ActivityThread.Application ?? new Application(); }
        }

        public virtual void OnCreate() { }
        public virtual void OnLowMemory() { }
        public virtual void OnTerminate() { }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (callbacks)
                callbacks.Add(callback);
        }

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (callbacks)
                callbacks.Remove(callback);
        }

        internal void Dispatch(Action<IActivityLifecycleCallbacks> call)
        {
            IActivityLifecycleCallbacks[] all;
            lock (callbacks)
                all = callbacks.ToArray();
            foreach (var c in all)
                call(c);
        }

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityStarted(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityStopped(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityDestroyed(Activity activity);
        }
    }
}
