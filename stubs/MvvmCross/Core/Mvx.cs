// Stand-in for MvvmCross (core): the IoC container behind Mvx, and the main-thread dispatcher
// interface. Services are registered by the app's Setup and App; Resolve and IocConstruct build
// what is asked for from them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MvvmCross.Platform.Core
{
    public interface IMvxMainThreadDispatcher
    {
        bool RequestMainThreadAction(Action action, bool maskExceptions = true);
    }
}

namespace MvvmCross.Platform.Platform
{
    public static class MvxTrace
    {
        /// <summary>Trace lines go to the standard error stream, as a device log would.</summary>
        public static void Trace(string message, params object[] args)
        {
            Console.Error.WriteLine("mvx: " + (args.Length == 0 ? message : message + " " + string.Join(" ", args)));
        }
    }
}

namespace MvvmCross.Platform
{
    public static class Mvx
    {
        private static readonly Dictionary<Type, Func<object>> resolvers = new Dictionary<Type, Func<object>>();

        /// <summary>Forgets every registration, as a new app process starts with none.</summary>
        internal static void Reset()
        {
            lock (resolvers)
                resolvers.Clear();
        }

        public static void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
        {
            lock (resolvers)
                resolvers[typeof(TInterface)] = () => instance;
        }

        /// <summary>The factory runs once, on the first Resolve.</summary>
        public static void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            var instance = new Lazy<object>(() => IocConstruct(typeof(TType)));
            lock (resolvers)
                resolvers[typeof(TInterface)] = () => instance.Value;
        }

        public static void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            lock (resolvers)
                resolvers[typeof(TInterface)] = () => IocConstruct(typeof(TType));
        }

        public static bool CanResolve<T>() where T : class
        {
            lock (resolvers)
                return resolvers.ContainsKey(typeof(T));
        }

        public static T Resolve<T>() where T : class
        {
            return (T)Resolve(typeof(T));
        }

        public static object Resolve(Type type)
        {
            Func<object> resolver;
            lock (resolvers)
            {
                if (!resolvers.TryGetValue(type, out resolver))
                    throw new InvalidOperationException("Failed to resolve type " + type.FullName);
            }
            return resolver();
        }

        public static T IocConstruct<T>() where T : class
        {
            return (T)IocConstruct(typeof(T));
        }

        /// <summary>Uses the widest public constructor whose parameters can all be resolved.</summary>
        public static object IocConstruct(Type type)
        {
            foreach (ConstructorInfo ctor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                ParameterInfo[] parameters = ctor.GetParameters();
                bool resolvable;
                lock (resolvers)
                    resolvable = parameters.All(p => resolvers.ContainsKey(p.ParameterType));
                if (resolvable)
                    return ctor.Invoke(parameters.Select(p => Resolve(p.ParameterType)).ToArray());
            }
            throw new InvalidOperationException("Failed to construct " + type.FullName);
        }

        public static void Trace(string message, params object[] args)
        {
            MvvmCross.Platform.Platform.MvxTrace.Trace(message, args);
        }
    }
}
