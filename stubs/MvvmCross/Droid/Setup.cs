// Stand-in for MvvmCross's Android setup: MvxAndroidSetup (the app's Setup derives from it) runs
// the plugin bootstrap actions of the app assembly, creates and initializes the app object,
// registers the view presenter and a main-thread dispatcher that posts to the UI thread; the view
// dispatcher hands ShowViewModel and Close to the presenter. Also the view model loader and the
// types the app's LinkerPleaseInclude names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Droid.Platform;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform.Plugins;

namespace MvvmCross.Core.ViewModels
{
    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request);
    }
}

namespace MvvmCross.Core.Navigation
{
    public interface IMvxNavigationCache
    {
    }

    public class MvxNavigationService
    {
        public MvxNavigationService(IMvxNavigationCache navigationCache, IMvxViewModelLoader viewModelLoader)
        {
        }
    }
}

namespace MvvmCross.Platform.IoC
{
    public class MvxPropertyInjector
    {
    }
}

namespace MvvmCross.Droid.Views
{
    public interface IMvxAndroidViewPresenter
    {
        void Show(MvxViewModelRequest request);
        void ChangePresentation(MvxPresentationHint hint);
        void Close(IMvxViewModel viewModel);
    }

    /// <summary>Shows a view model by starting its activity (FooViewModel -> FooView); closes one by finishing its activity.</summary>
    public class MvxAndroidViewPresenter : IMvxAndroidViewPresenter
    {
        /// <summary>The activity in front, or null.</summary>
        protected Activity Activity { get { return ActivityThread.Front; } }

        public virtual void Show(MvxViewModelRequest request)
        {
            Type view = MvxViewModelLoader.ViewFor(request.ViewModelType);
            Context from = (Context)Activity ?? Application.Context;
            var intent = new Intent(from, view);
            intent.PutExtra(MvxViewModelLoader.ExtraName, request.ViewModelType.AssemblyQualifiedName);
            if (Activity == null)
                intent.AddFlags(ActivityFlags.NewTask);
            from.StartActivity(intent);
        }

        public virtual void ChangePresentation(MvxPresentationHint hint)
        {
            if (hint is MvxClosePresentationHint close)
                Close(close.ViewModelToClose);
        }

        /// <summary>Finishes the front activity when it shows this view model, as MvvmCross does.</summary>
        public virtual void Close(IMvxViewModel viewModel)
        {
            if (Activity is IMvxAndroidView view && view.ViewModel == viewModel)
                Activity.Finish();
            else
                MvxTrace.Trace("Ignoring close for view model - front activity does not show it " + viewModel?.GetType().Name);
        }
    }

    internal static class MvxViewModelLoader
    {
        internal const string ExtraName = "MvxLaunchData";

        /// <summary>The view model the intent asks for, else the one named after the view; built through IoC, then Init() and Start().</summary>
        internal static IMvxViewModel Load(Type viewType, Intent intent)
        {
            string requested = intent?.GetStringExtra(ExtraName);
            Type vmType = requested != null ? Type.GetType(requested, true) : FindType(viewType.Name + "Model", typeof(IMvxViewModel))
                ?? throw new InvalidOperationException("No view model found for " + viewType.Name);
            var vm = (IMvxViewModel)Mvx.IocConstruct(vmType);
            vmType.GetMethod("Init", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null)?.Invoke(vm, null);
            vm.Start();
            return vm;
        }

        internal static Type ViewFor(Type viewModelType)
        {
            string name = viewModelType.Name.EndsWith("Model", StringComparison.Ordinal) ? viewModelType.Name.Substring(0, viewModelType.Name.Length - 5) : viewModelType.Name;
            return FindType(name, typeof(Activity)) ?? throw new InvalidOperationException("No view found for " + viewModelType.Name);
        }

        internal static Type FindType(string name, Type kind)
        {
            return MvxAndroidSetup.AppTypes().FirstOrDefault(t => t.Name == name && kind.IsAssignableFrom(t) && !t.IsAbstract);
        }
    }

    /// <summary>Runs main-thread actions on the UI thread of the caller's app process (at once when
    /// already on it; never when that process has ended); masked exceptions are traced.</summary>
    internal sealed class MvxAndroidViewDispatcher : IMvxViewDispatcher
    {
        public bool RequestMainThreadAction(Action action, bool maskExceptions = true)
        {
            Action run = maskExceptions ? () => Masked(action) : action;
            Looper looper = Looper.MainLooper;
            if (looper.IsCurrentThread)
                run();
            else
                new Handler(looper).Post(run);
            return true;
        }

        public bool ShowViewModel(MvxViewModelRequest request)
        {
            return RequestMainThreadAction(() => Mvx.Resolve<IMvxAndroidViewPresenter>().Show(request));
        }

        public bool ChangePresentation(MvxPresentationHint hint)
        {
            return RequestMainThreadAction(() => Mvx.Resolve<IMvxAndroidViewPresenter>().ChangePresentation(hint));
        }

        private static void Masked(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                MvxTrace.Trace("Exception masked " + e);
            }
        }
    }
}

namespace MvvmCross.Droid.Platform
{
    public abstract class MvxAndroidSetup
    {
        private static readonly object gate = new object();
        private static MvxAndroidSetup instance;

        protected MvxAndroidSetup(Context applicationContext)
        {
            ApplicationContext = applicationContext;
        }

        public Context ApplicationContext { get; }

        /// <summary>Creates and initializes the app's Setup (the MvxAndroidSetup subclass in the app) once.</summary>
        public static void EnsureInitialized(Context applicationContext)
        {
            lock (gate)
            {
                if (instance != null)
                    return;
                Type setup = AppTypes().FirstOrDefault(t => typeof(MvxAndroidSetup).IsAssignableFrom(t) && !t.IsAbstract)
                    ?? throw new InvalidOperationException("No Setup class (an MvxAndroidSetup) found");
                instance = (MvxAndroidSetup)Activator.CreateInstance(setup, applicationContext);
                instance.Initialize();
            }
        }

        /// <summary>Forgets the initialized Setup and what it registered (for a fresh app start in
        /// the same process): the next start's IoC container, messenger included, is a new one.</summary>
        public static void Reset()
        {
            lock (gate)
                instance = null;
            Mvx.Reset();
        }

        public virtual void Initialize()
        {
            lock (gate)
                instance = instance ?? this;
            var dispatcher = new MvxAndroidViewDispatcher();
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(dispatcher);
            Mvx.RegisterSingleton<IMvxViewDispatcher>(dispatcher);
            foreach (Type t in GetType().Assembly.GetTypes().Where(t => typeof(IMvxBootstrapAction).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition))
                ((IMvxBootstrapAction)Activator.CreateInstance(t)).Run();
            MvxApplication app = CreateApp();
            app.Initialize();
            Mvx.RegisterSingleton(app);
            Mvx.RegisterSingleton(CreateViewPresenter());
            InitializeLastChance();
        }

        protected abstract MvxApplication CreateApp();

        protected virtual IMvxAndroidViewPresenter CreateViewPresenter() { return new MvxAndroidViewPresenter(); }

        protected virtual void InitializeLastChance()
        {
        }

        /// <summary>The types of the loaded assemblies and those they reference (the app and its core).</summary>
        internal static IEnumerable<Type> AppTypes()
        {
            var seen = new HashSet<string>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic));
            while (queue.Count > 0)
            {
                Assembly a = queue.Dequeue();
                if (!seen.Add(a.FullName) || a.FullName.StartsWith("System", StringComparison.Ordinal) || a.FullName.StartsWith("Microsoft", StringComparison.Ordinal))
                    continue;
                foreach (AssemblyName r in a.GetReferencedAssemblies().Where(r => !seen.Contains(r.FullName)))
                {
                    try
                    {
                        queue.Enqueue(Assembly.Load(r));
                    }
                    catch (Exception e) when (e is System.IO.IOException || e is BadImageFormatException)
                    {
                    }
                }
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type t in types)
                    yield return t;
            }
        }
    }
}
