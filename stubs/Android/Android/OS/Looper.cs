// Stand-in for Android's Looper and Handler: the UI thread and its message queue. Messages run
// one at a time, in time order, on the single UI thread; await on the UI thread comes back to it
// (its synchronization context posts here), as in Xamarin.Android. The threads, timers and tasks
// an app process starts belong to it: they keep its UI thread as their main looper after the
// process has ended.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Runtime;
using Java.Lang;

namespace Android.OS
{
    public sealed class Looper
    {
        private sealed class Message
        {
            public long Due;
            public long Seq;
            public Action Action;
            public object Owner;
            public object Token;
        }

        private static readonly object gate = new object();
        private static readonly AsyncLocal<Looper> process = new AsyncLocal<Looper>();
        private static Looper main;
        private readonly List<Message> queue = new List<Message>();
        private readonly System.Threading.Thread thread;
        private long seq;
        private bool quit;
        private bool running;

        private Looper()
        {
            thread = new System.Threading.Thread(Loop) { IsBackground = true, Name = "main" };
        }

        /// <summary>The UI thread's looper of the app process the caller runs in, else the current
        /// one, started on first use.</summary>
        public static Looper MainLooper
        {
            get
            {
                Looper own = process.Value;
                if (own != null)
                    return own;
                lock (gate)
                {
                    if (main == null)
                    {
                        main = new Looper();
                        main.thread.Start();
                    }
                    return main;
                }
            }
        }

        public static Looper MyLooper()
        {
            Looper looper = main;
            return looper != null && looper.IsCurrentThread ? looper : null;
        }

        public bool IsCurrentThread { get { return System.Threading.Thread.CurrentThread == thread; } }

        /// <summary>The caller runs in an app process that has ended (a thread, timer or task it
        /// left): for the host and the stand-ins of the app's libraries, as such a process does nothing.</summary>
        public static bool InEndedProcess
        {
            get
            {
                Looper own = process.Value;
                if (own == null)
                    return false;
                lock (own.queue)
                    return own.quit;
            }
        }

        /// <summary>No message is running or due now (delayed ones may wait), for a host to let the app settle.</summary>
        public bool IsIdle
        {
            get
            {
                lock (queue)
                    return quit || (!running && (queue.Count == 0 || queue[0].Due > System.Environment.TickCount64));
            }
        }

        /// <summary>Stops the loop; later posts are dropped, as on a dead process.</summary>
        public void Quit()
        {
            lock (queue)
            {
                quit = true;
                queue.Clear();
                Monitor.PulseAll(queue);
            }
        }

        /// <summary>Forgets a stopped main looper so the next use starts a fresh UI thread.</summary>
        internal static void Restart()
        {
            lock (gate)
            {
                main?.Quit();
                main = null;
            }
        }

        internal bool Enqueue(Action action, long delayMillis, object owner, object token)
        {
            lock (queue)
            {
                if (quit)
                    return false;
                var m = new Message { Due = System.Environment.TickCount64 + System.Math.Max(0, delayMillis), Seq = seq++, Action = action, Owner = owner, Token = token };
                int i = queue.FindLastIndex(q => q.Due <= m.Due) + 1;
                queue.Insert(i, m);
                Monitor.PulseAll(queue);
                return true;
            }
        }

        /// <summary>Removes the owner's messages; a null token removes them all.</summary>
        internal void Remove(object owner, object token)
        {
            lock (queue)
                queue.RemoveAll(m => m.Owner == owner && (token == null || Equals(m.Token, token)));
        }

        private void Loop()
        {
            process.Value = this;
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(this));
            while (true)
            {
                Message next;
                lock (queue)
                {
                    while (true)
                    {
                        if (quit)
                            return;
                        if (queue.Count > 0)
                        {
                            long wait = queue[0].Due - System.Environment.TickCount64;
                            if (wait <= 0)
                                break;
                            Monitor.Wait(queue, (int)System.Math.Min(wait, int.MaxValue));
                        }
                        else
                            Monitor.Wait(queue);
                    }
                    next = queue[0];
                    queue.RemoveAt(0);
                    running = true;
                }
                try
                {
                    next.Action();
                }
                catch (System.Exception e)
                {
                    // Unhandled, the app's process dies (the host process goes on).
                    if (!AndroidEnvironment.RaiseUnhandled(e))
                        Android.App.ActivityThread.Crash(e);
                }
                lock (queue)
                    running = false;
            }
        }

        private sealed class LooperSynchronizationContext : SynchronizationContext
        {
            private readonly Looper looper;

            public LooperSynchronizationContext(Looper looper)
            {
                this.looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state) { looper.Enqueue(() => d(state), 0, this, null); }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (looper.IsCurrentThread)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    if (looper.Enqueue(() => { try { d(state); } finally { done.Set(); } }, 0, this, null))
                        done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() { return this; }
        }
    }

    public class Handler : Java.Lang.Object
    {
        public Handler() : this(Looper.MainLooper)
        {
        }

        public Handler(Looper looper)
        {
            Looper = looper;
        }

        public Looper Looper { get; }

        public bool Post(Action action) { return Looper.Enqueue(action, 0, this, action); }
        /// <summary>A null runnable posts a message that does nothing, as on Android.</summary>
        public bool Post(IRunnable r) { return Looper.Enqueue(Body(r), 0, this, r); }
        public bool PostDelayed(Action action, long delayMillis) { return Looper.Enqueue(action, delayMillis, this, action); }
        public bool PostDelayed(IRunnable r, long delayMillis) { return Looper.Enqueue(Body(r), delayMillis, this, r); }
        public void RemoveCallbacks(Action action) { Looper.Remove(this, action); }
        public void RemoveCallbacks(IRunnable r) { Looper.Remove(this, r); }
        public void RemoveCallbacksAndMessages(Java.Lang.Object token) { Looper.Remove(this, token); }

        private static Action Body(IRunnable r) { return r == null ? () => { } : r.Run; }
    }
}
