// Stand-in for the Android Support library's fragments: Fragment, DialogFragment,
// FragmentActivity, FragmentManager and FragmentTransaction. A committed transaction runs as a
// UI message: added fragments are attached, created, given a view in their container and
// brought up to the activity's state (start, resume); removed ones are taken down in the reverse
// order, or only to their view's destruction while a back-stack entry keeps them. Popping the
// back stack reverses a transaction. The activity's lifecycle moves its fragments with it.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Java.Lang;

namespace Android.Support.V4.App
{
    using View = Android.Views.View;

    public class Fragment : Java.Lang.Object
    {
        internal const int Initializing = 0;
        internal const int Created = 1;
        internal const int ActivityCreated = 2;
        internal const int Stopped = 3;
        internal const int Started = 4;
        internal const int Resumed = 5;

        internal int State;
        internal int ContainerId;

        public FragmentActivity Activity { get; internal set; }
        public Context Context { get { return Activity; } }
        public View View { get; internal set; }
        public FragmentManager FragmentManager { get; internal set; }
        public string Tag { get; internal set; }
        public int Id { get { return ContainerId; } }
        public Bundle Arguments { get; set; }
        public bool RetainInstance { get; set; }
        public bool UserVisibleHint { get; set; } = true;
        public bool IsAdded { get { return Activity != null && FragmentManager != null && FragmentManager.Contains(this); } }
        public bool IsHidden { get; internal set; }
        public bool IsRemoving { get; internal set; }
        public bool IsDetached { get { return Activity == null; } }
        public bool IsResumed { get { return State == Resumed; } }
        public bool IsVisible { get { return IsAdded && !IsHidden && View != null && View.Parent != null && View.Visibility == ViewStates.Visible; } }
        public Resources Resources { get { return Activity?.Resources ?? throw new IllegalStateException("Fragment " + this + " not attached to Activity"); } }

        public string GetString(int resId) { return Resources.GetString(resId); }
        public void StartActivity(Intent intent) { Activity.StartActivity(intent); }
        public void StartActivityForResult(Intent intent, int requestCode) { Activity.StartActivityForResult(intent, requestCode); }

        /// <summary>The host calls this one; its base hands on to OnAttach(Activity), as the support library does.</summary>
        public virtual void OnAttach(Context context)
        {
            if (Activity != null)
                OnAttach((Android.App.Activity)Activity);
        }

        public virtual void OnAttach(Android.App.Activity activity) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnLowMemory() { }
        public virtual void OnHiddenChanged(bool hidden) { }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }
    }

    public class DialogFragment : Fragment
    {
        public Dialog Dialog { get; private set; }
        public bool ShowsDialog { get; set; } = true;
        public bool Cancelable { get; set; } = true;

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) { return new Dialog(Activity); }

        public void Show(FragmentManager manager, string tag)
        {
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public void Dismiss()
        {
            if (FragmentManager != null && FragmentManager.Contains(this))
                FragmentManager.BeginTransaction().Remove(this).CommitAllowingStateLoss();
        }

        internal void CreateDialog(View view)
        {
            Dialog = OnCreateDialog(null);
            Dialog.SetCancelable(Cancelable);
            if (view != null)
                Dialog.SetContentView(view);
            Dialog.DismissEvent += (s, e) => Dismiss();
        }
    }

    public class FragmentActivity : Android.App.Activity
    {
        private FragmentManager fragments;

        public FragmentManager SupportFragmentManager { get { return fragments ?? (fragments = new FragmentManager(this)); } }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SupportFragmentManager.DispatchState(Fragment.Created);
        }

        protected override void OnStart()
        {
            base.OnStart();
            SupportFragmentManager.DispatchState(Fragment.Started);
        }

        protected override void OnPostResume()
        {
            base.OnPostResume();
            SupportFragmentManager.DispatchState(Fragment.Resumed);
        }

        protected override void OnPause()
        {
            SupportFragmentManager.DispatchState(Fragment.Started);
            base.OnPause();
        }

        protected override void OnStop()
        {
            SupportFragmentManager.DispatchState(Fragment.Stopped);
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            SupportFragmentManager.DispatchState(Fragment.Initializing);
            base.OnDestroy();
        }

        /// <summary>Back pops the fragment back stack first, and finishes only when it is empty.</summary>
        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.PopBackStackImmediate())
                base.OnBackPressed();
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        public const int PopBackStackInclusive = 1;

        private readonly FragmentActivity host;
        private readonly List<Fragment> added = new List<Fragment>();
        private readonly List<FragmentTransaction> backStack = new List<FragmentTransaction>();
        /// <summary>Committed transactions and asked-for pops, run in the order they came.</summary>
        private readonly List<Action> pending = new List<Action>();
        private readonly List<IOnBackStackChangedListener> listeners = new List<IOnBackStackChangedListener>();
        private int state;
        private bool executing;

        internal FragmentManager(FragmentActivity host)
        {
            this.host = host;
        }

        public IList<Fragment> Fragments { get { return added.ToList(); } }
        public int BackStackEntryCount { get { return backStack.Count; } }
        public bool IsDestroyed { get { return host.IsDestroyed; } }

        public FragmentTransaction BeginTransaction() { return new FragmentTransaction(this); }
        public IBackStackEntry GetBackStackEntryAt(int index) { return backStack[index]; }
        public Fragment FindFragmentByTag(string tag) { return added.LastOrDefault(f => f.Tag == tag) ?? backStack.SelectMany(t => t.Fragments).LastOrDefault(f => f.Tag == tag); }
        public Fragment FindFragmentById(int id) { return added.LastOrDefault(f => f.ContainerId == id); }
        public void AddOnBackStackChangedListener(IOnBackStackChangedListener listener) { listeners.Add(listener); }
        public void RemoveOnBackStackChangedListener(IOnBackStackChangedListener listener) { listeners.Remove(listener); }

        public void PopBackStack() { Later(() => PopBackStackImmediate()); }
        public void PopBackStack(string name, int flags) { Later(() => PopBackStackImmediate(name, flags)); }

        public bool PopBackStackImmediate()
        {
            ExecutePendingTransactions();
            if (backStack.Count == 0)
                return false;
            Pop(backStack.Count - 1);
            return true;
        }

        /// <summary>Pops down to the named entry (with it, when inclusive); a null name pops the top one.</summary>
        public bool PopBackStackImmediate(string name, int flags)
        {
            ExecutePendingTransactions();
            int index = name == null ? backStack.Count - 1 : backStack.FindLastIndex(t => t.Name == name);
            if (index < 0)
                return false;
            if ((flags & PopBackStackInclusive) == 0)
                index++;
            if (index >= backStack.Count)
                return false;
            Pop(index);
            return true;
        }

        public bool ExecutePendingTransactions()
        {
            EnsureMainThread();
            if (executing)
                return false;
            bool any = false;
            executing = true;
            try
            {
                while (pending.Count > 0)
                {
                    Action next = pending[0];
                    pending.RemoveAt(0);
                    next();
                    any = true;
                }
            }
            finally
            {
                executing = false;
            }
            return any;
        }

        internal bool Contains(Fragment f) { return added.Contains(f); }

        internal int Enqueue(FragmentTransaction t, bool now)
        {
            if (now)
            {
                EnsureMainThread();
                Run(t);
                return -1;
            }
            Later(() => Run(t));
            return t.AddToStack ? backStack.Count + pending.Count - 1 : -1;
        }

        private void Later(Action action)
        {
            pending.Add(action);
            Post(() => ExecutePendingTransactions());
        }

        /// <summary>As on Android, transactions run now (and pops) only on the main thread.</summary>
        private static void EnsureMainThread()
        {
            if (!Looper.MainLooper.IsCurrentThread)
                throw new IllegalStateException("Must be called from main thread of fragment host");
        }

        private void Post(Action action)
        {
            new Handler(Looper.MainLooper).Post(action);
        }

        /// <summary>Runs the operations, noting what each did, so a pop can reverse it.</summary>
        private void Run(FragmentTransaction t)
        {
            foreach (var op in t.Ops)
            {
                if (op.Kind == OpKind.Replace)
                {
                    foreach (Fragment old in added.Where(f => f.ContainerId == op.ContainerId && f != op.Fragment).ToList())
                    {
                        t.Done.Add((OpKind.Remove, old, old.ContainerId));
                        Apply(OpKind.Remove, old, 0, null, t.AddToStack);
                    }
                    t.Done.Add((OpKind.Add, op.Fragment, op.ContainerId));
                    Apply(OpKind.Add, op.Fragment, op.ContainerId, op.Tag, t.AddToStack);
                }
                else
                {
                    t.Done.Add((op.Kind, op.Fragment, op.Kind == OpKind.Remove ? op.Fragment.ContainerId : op.ContainerId));
                    Apply(op.Kind, op.Fragment, op.ContainerId, op.Tag, t.AddToStack);
                }
            }
            if (t.AddToStack)
            {
                backStack.Add(t);
                BackStackChanged();
            }
        }

        private void Pop(int index)
        {
            while (backStack.Count > index)
            {
                FragmentTransaction t = backStack[backStack.Count - 1];
                backStack.RemoveAt(backStack.Count - 1);
                foreach (var op in Enumerable.Reverse(t.Done))
                {
                    if (op.Kind == OpKind.Add)
                        Apply(OpKind.Remove, op.Fragment, 0, null, false);
                    else if (op.Kind == OpKind.Remove)
                        Apply(OpKind.Add, op.Fragment, op.ContainerId, null, false);
                    else if (op.Kind == OpKind.Hide)
                        Apply(OpKind.Show, op.Fragment, 0, null, false);
                    else if (op.Kind == OpKind.Show)
                        Apply(OpKind.Hide, op.Fragment, 0, null, false);
                }
            }
            BackStackChanged();
        }

        private void BackStackChanged()
        {
            foreach (var l in listeners.ToArray())
                l.OnBackStackChanged();
        }

        private void Apply(OpKind kind, Fragment f, int containerId, string tag, bool keep)
        {
            switch (kind)
            {
                case OpKind.Add:
                    if (added.Contains(f))
                        throw new IllegalStateException("Fragment already added: " + f);
                    f.FragmentManager = this;
                    f.ContainerId = containerId;
                    f.Tag = tag ?? f.Tag;
                    f.IsRemoving = false;
                    added.Add(f);
                    MoveTo(f, state);
                    break;
                case OpKind.Remove:
                    if (!added.Remove(f))
                        return;
                    f.IsRemoving = true;
                    MoveTo(f, keep ? Fragment.Created : Fragment.Initializing);
                    break;
                case OpKind.Hide:
                case OpKind.Show:
                    bool hidden = kind == OpKind.Hide;
                    if (f.IsHidden == hidden)
                        return;
                    f.IsHidden = hidden;
                    if (f.View != null)
                        f.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
                    f.OnHiddenChanged(hidden);
                    break;
            }
        }

        /// <summary>Moves every added fragment along with the activity's state.</summary>
        internal void DispatchState(int newState)
        {
            state = newState;
            foreach (Fragment f in added.ToArray())
                MoveTo(f, newState);
            if (newState >= Fragment.Started)
                ExecutePendingTransactions();
        }

        private void MoveTo(Fragment f, int target)
        {
            if (f.State < Fragment.Created && target >= Fragment.Created)
            {
                f.Activity = host;
                f.OnAttach((Context)host);
                f.OnCreate(null);
                f.State = Fragment.Created;
            }
            if (f.State < Fragment.ActivityCreated && target >= Fragment.ActivityCreated)
                CreateView(f);
            if (f.State < Fragment.Started && target >= Fragment.Started)
            {
                f.State = Fragment.Started;
                f.OnStart();
                (f as DialogFragment)?.Dialog?.Show();
            }
            if (f.State < Fragment.Resumed && target >= Fragment.Resumed)
            {
                f.State = Fragment.Resumed;
                f.OnResume();
            }
            if (f.State > Fragment.Started && target < Fragment.Resumed)
            {
                f.State = Fragment.Started;
                f.OnPause();
            }
            if (f.State > Fragment.Stopped && target < Fragment.Started)
            {
                f.State = Fragment.Stopped;
                f.OnStop();
                (f as DialogFragment)?.Dialog?.Hide();
            }
            if (f.State >= Fragment.ActivityCreated && target < Fragment.ActivityCreated)
            {
                f.OnDestroyView();
                if (f.View?.Parent is ViewGroup parent)
                    parent.RemoveView(f.View);
                if (f is DialogFragment df)
                    df.Dialog?.Dismiss();
                f.View = null;
                f.State = Fragment.Created;
            }
            if (f.State >= Fragment.Created && target < Fragment.Created)
            {
                f.OnDestroy();
                f.OnDetach();
                f.Activity = null;
                f.FragmentManager = null;
                f.State = Fragment.Initializing;
            }
        }

        private void CreateView(Fragment f)
        {
            ViewGroup container = null;
            if (f.ContainerId != 0)
            {
                container = host.FindViewById(f.ContainerId) as ViewGroup
                    ?? throw new ArgumentException("No view found for id 0x" + f.ContainerId.ToString("x") + " for fragment " + f.GetType().Name);
            }
            View view = f.OnCreateView(LayoutInflater.From(host), container, null);
            f.View = view;
            if (f is DialogFragment df && df.ShowsDialog)
                df.CreateDialog(view);
            else if (view != null && container != null)
                container.AddView(view);
            if (view != null)
            {
                if (f.IsHidden)
                    view.Visibility = ViewStates.Gone;
                f.OnViewCreated(view, null);
            }
            f.OnActivityCreated(null);
            f.State = Fragment.ActivityCreated;
        }

        internal enum OpKind
        {
            Add,
            Replace,
            Remove,
            Hide,
            Show,
        }

        public interface IOnBackStackChangedListener
        {
            void OnBackStackChanged();
        }

        public interface IBackStackEntry
        {
            int Id { get; }
            string Name { get; }
        }
    }

    public class FragmentTransaction : Java.Lang.Object, FragmentManager.IBackStackEntry
    {
        private readonly FragmentManager manager;
        private bool committed;

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        internal List<(FragmentManager.OpKind Kind, Fragment Fragment, int ContainerId, string Tag)> Ops { get; } = new List<(FragmentManager.OpKind, Fragment, int, string)>();
        internal List<(FragmentManager.OpKind Kind, Fragment Fragment, int ContainerId)> Done { get; } = new List<(FragmentManager.OpKind, Fragment, int)>();
        internal bool AddToStack { get; private set; }
        internal IEnumerable<Fragment> Fragments { get { return Done.Select(o => o.Fragment); } }
        public string Name { get; private set; }
        public int Id { get; private set; }

        public FragmentTransaction Add(Fragment fragment, string tag) { return Op(FragmentManager.OpKind.Add, fragment, 0, tag); }
        public FragmentTransaction Add(int containerViewId, Fragment fragment) { return Op(FragmentManager.OpKind.Add, fragment, containerViewId, null); }
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { return Op(FragmentManager.OpKind.Add, fragment, containerViewId, tag); }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) { return Replace(containerViewId, fragment, null); }
        public FragmentTransaction Remove(Fragment fragment) { return Op(FragmentManager.OpKind.Remove, fragment, 0, null); }
        public FragmentTransaction Hide(Fragment fragment) { return Op(FragmentManager.OpKind.Hide, fragment, 0, null); }
        public FragmentTransaction Show(Fragment fragment) { return Op(FragmentManager.OpKind.Show, fragment, 0, null); }
        public FragmentTransaction SetCustomAnimations(int enter, int exit) { return this; }
        public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) { return this; }
        public FragmentTransaction SetTransition(int transit) { return this; }

        /// <summary>Removes the fragments in the container (as they stand when it runs), then adds this one.</summary>
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) { return Op(FragmentManager.OpKind.Replace, fragment, containerViewId, tag); }

        public FragmentTransaction AddToBackStack(string name)
        {
            AddToStack = true;
            Name = name;
            return this;
        }

        public int Commit() { return Run(false); }
        public int CommitAllowingStateLoss() { return Run(false); }
        public void CommitNow() { Run(true); }
        public void CommitNowAllowingStateLoss() { Run(true); }

        private FragmentTransaction Op(FragmentManager.OpKind kind, Fragment fragment, int containerId, string tag)
        {
            Ops.Add((kind, fragment, containerId, tag));
            return this;
        }

        private int Run(bool now)
        {
            if (committed)
                throw new IllegalStateException("commit already called");
            committed = true;
            Id = manager.Enqueue(this, now);
            return Id;
        }
    }
}
