// Stand-in for Android's Android.OS: bundles, build information, the process, async tasks,
// the vibrator, storage and strict mode.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle other)
        {
            if (other != null)
                PutAll(other);
        }

        public ICollection<string> KeySet() { return values.Keys; }
        public bool IsEmpty { get { return values.Count == 0; } }
        public bool ContainsKey(string key) { return values.ContainsKey(key); }
        public void PutAll(Bundle other) { foreach (var kv in other.values) values[kv.Key] = kv.Value; }
        public void Remove(string key) { values.Remove(key); }
        public object Get(string key) { return values.TryGetValue(key, out var v) ? v : null; }
        public void PutString(string key, string value) { values[key] = value; }
        public void PutInt(string key, int value) { values[key] = value; }
        public void PutLong(string key, long value) { values[key] = value; }
        public void PutDouble(string key, double value) { values[key] = value; }
        public void PutFloat(string key, float value) { values[key] = value; }
        public void PutBoolean(string key, bool value) { values[key] = value; }
        public void PutBundle(string key, Bundle value) { values[key] = value; }
        public string GetString(string key) { return Get(key) as string; }
        public string GetString(string key, string defaultValue) { return Get(key) as string ?? defaultValue; }
        public int GetInt(string key, int defaultValue = 0) { return Get(key) is int v ? v : defaultValue; }
        public long GetLong(string key, long defaultValue = 0) { return Get(key) is long v ? v : defaultValue; }
        public double GetDouble(string key, double defaultValue = 0) { return Get(key) is double v ? v : defaultValue; }
        public float GetFloat(string key, float defaultValue = 0) { return Get(key) is float v ? v : defaultValue; }
        public bool GetBoolean(string key, bool defaultValue = false) { return Get(key) is bool v ? v : defaultValue; }
        public Bundle GetBundle(string key) { return Get(key) as Bundle; }
    }

    public enum BuildVersionCodes
    {
        Base = 1,
        Kitkat = 19,
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        P = 28,
    }

    /// <summary>The stand-in phone: a generic Android 9 device.</summary>
    public static class Build
    {
        public const string Model = "Stand-in Phone";
        public const string Manufacturer = "Generic";
        public const string Brand = "generic";

        public static class VERSION
        {
            public const BuildVersionCodes SdkInt = BuildVersionCodes.P;
            public const string Release = "9";
        }
    }

    public static class Process
    {
        public static int MyPid() { return System.Environment.ProcessId; }

        public static int GetUidForName(string name) { return -1; }

        /// <summary>
        /// Killing the app's own process ends the app: no lifecycle calls, no more messages; on the
        /// UI thread the call never returns, as the process is gone.
        /// </summary>
        public static void KillProcess(int pid)
        {
            if (pid != MyPid())
                return;
            // Asked before the kill: once the host sees the process end it may start a new UI thread.
            bool onUiThread = Looper.MainLooper.IsCurrentThread;
            ActivityThread.Kill();
            if (onUiThread)
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }

    public static class Environment
    {
        /// <summary>The sdcard folder, kept under the data folder.</summary>
        public static Java.IO.File ExternalStorageDirectory
        {
            get { return new Java.IO.File(System.IO.Directory.CreateDirectory(System.IO.Path.Combine(ActivityThread.DataDir, "sdcard")).FullName); }
        }
    }

    public class StatFs : Java.Lang.Object
    {
        private readonly System.IO.DriveInfo drive;

        public StatFs(string path)
        {
            drive = new System.IO.DriveInfo(System.IO.Path.GetPathRoot(System.IO.Path.GetFullPath(path)));
        }

        public long BlockSizeLong { get { return 4096; } }
        public long AvailableBlocksLong { get { return drive.AvailableFreeSpace / 4096; } }
        public long BlockCountLong { get { return drive.TotalSize / 4096; } }
    }

    public sealed class StrictMode
    {
        public static void SetVmPolicy(VmPolicy policy)
        {
        }

        public sealed class VmPolicy
        {
            public sealed class Builder
            {
                public VmPolicy Build() { return new VmPolicy(); }
            }
        }
    }

    /// <summary>Vibrations are recorded as shown events.</summary>
    public class Vibrator : Java.Lang.Object
    {
        public bool HasVibrator { get { return true; } }
        public void Vibrate(long milliseconds) { ActivityThread.Show("vibrate", milliseconds + " ms"); }
        public void Vibrate(long[] pattern, int repeat) { ActivityThread.Show("vibrate", string.Join(",", pattern)); }
        public void Cancel() { }
    }

    /// <summary>Runs DoInBackground on a pool thread and OnPostExecute on the UI thread.</summary>
    public abstract class AsyncTask : Java.Lang.Object
    {
        protected abstract Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params);

        protected virtual void OnPreExecute()
        {
        }

        protected virtual void OnPostExecute(Java.Lang.Object result)
        {
        }

        public AsyncTask Execute(params Java.Lang.Object[] @params)
        {
            OnPreExecute();
            var handler = new Handler(Looper.MainLooper);
            Task.Run(() =>
            {
                Java.Lang.Object result = DoInBackground(@params);
                handler.Post(() => OnPostExecute(result));
            });
            return this;
        }
    }

    public abstract class AsyncTask<TParams, TProgress, TResult> : Java.Lang.Object
    {
        protected abstract TResult RunInBackground(params TParams[] @params);

        protected virtual void OnPreExecute()
        {
        }

        protected virtual void OnPostExecute(TResult result)
        {
        }

        public AsyncTask<TParams, TProgress, TResult> Execute(params TParams[] @params)
        {
            OnPreExecute();
            var handler = new Handler(Looper.MainLooper);
            Task.Run(() =>
            {
                TResult result = RunInBackground(@params);
                handler.Post(() => OnPostExecute(result));
            });
            return this;
        }
    }

    public interface IBinder
    {
    }
}
