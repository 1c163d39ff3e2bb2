// Stand-in for MvvmCross's Messenger plugin: a hub that delivers each published message to the
// subscribers of its type, directly or on the main thread, until their token is unsubscribed.
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;

namespace MvvmCross.Plugins.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender ?? throw new ArgumentNullException(nameof(sender));
        }

        public object Sender { get; private set; }
    }

    public enum MvxReference
    {
        Weak,
        Strong,
    }

    public sealed class MvxSubscriptionToken : IDisposable
    {
        private readonly Action<MvxSubscriptionToken> dispose;
        internal readonly object Action;

        internal MvxSubscriptionToken(Type messageType, object action, Action<MvxSubscriptionToken> dispose)
        {
            MessageType = messageType;
            Action = action;
            this.dispose = dispose;
        }

        public Type MessageType { get; }

        public void Dispose() { dispose(this); }
    }

    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null) where TMessage : MvxMessage;
        MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null) where TMessage : MvxMessage;
        void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage;
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
        bool HasSubscriptionsFor<TMessage>() where TMessage : MvxMessage;
    }

    public class MvxMessengerHub : IMvxMessenger
    {
        private class Subscription
        {
            public MvxSubscriptionToken Token;
            public Action<object> Strong;
            public WeakReference<MvxSubscriptionToken> Weak;
            public bool OnMainThread;
        }

        private readonly Dictionary<Type, List<Subscription>> subscriptions = new Dictionary<Type, List<Subscription>>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null) where TMessage : MvxMessage
        {
            return Add(deliveryAction, reference, false);
        }

        public MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null) where TMessage : MvxMessage
        {
            return Add(deliveryAction, reference, true);
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage
        {
            if (token != null)
                Remove(token);
        }

        public bool HasSubscriptionsFor<TMessage>() where TMessage : MvxMessage
        {
            lock (subscriptions)
                return subscriptions.TryGetValue(typeof(TMessage), out var list) && list.Count > 0;
        }

        /// <summary>Delivers to the subscribers of the message's exact type, as MvvmCross does.</summary>
        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            List<Subscription> list;
            lock (subscriptions)
            {
                if (!subscriptions.TryGetValue(message.GetType(), out var all))
                    return;
                all.RemoveAll(s => s.Weak != null && !s.Weak.TryGetTarget(out _));
                list = all.ToList();
            }
            foreach (Subscription s in list)
            {
                Action<object> deliver = s.Strong;
                if (deliver == null && s.Weak.TryGetTarget(out var token))
                    deliver = (Action<object>)token.Action;
                if (deliver == null)
                    continue;
                if (s.OnMainThread && Mvx.CanResolve<IMvxMainThreadDispatcher>())
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(() => Deliver(s, deliver, message));
                else
                    Deliver(s, deliver, message);
            }
        }

        private void Deliver(Subscription s, Action<object> deliver, object message)
        {
            bool live;
            lock (subscriptions)
                live = subscriptions.TryGetValue(message.GetType(), out var list) && list.Contains(s);
            if (live)
                deliver(message);
        }

        private MvxSubscriptionToken Add<TMessage>(Action<TMessage> action, MvxReference reference, bool onMainThread)
        {
            Action<object> deliver = m => action((TMessage)m);
            var token = new MvxSubscriptionToken(typeof(TMessage), deliver, Remove);
            var s = new Subscription { Token = token, OnMainThread = onMainThread };
            if (reference == MvxReference.Strong)
                s.Strong = deliver;
            else
                s.Weak = new WeakReference<MvxSubscriptionToken>(token);
            lock (subscriptions)
            {
                if (!subscriptions.TryGetValue(typeof(TMessage), out var list))
                    subscriptions[typeof(TMessage)] = list = new List<Subscription>();
                list.Add(s);
            }
            return token;
        }

        private void Remove(MvxSubscriptionToken token)
        {
            lock (subscriptions)
            {
                if (subscriptions.TryGetValue(token.MessageType, out var list))
                    list.RemoveAll(s => s.Token == token);
            }
        }
    }

    /// <summary>Loads the plugin: the hub becomes the IMvxMessenger singleton.</summary>
    public class PluginLoader : MvvmCross.Platform.Plugins.IMvxPluginLoader
    {
        public static readonly PluginLoader Instance = new PluginLoader();

        public void EnsureLoaded()
        {
            if (!Mvx.CanResolve<IMvxMessenger>())
                Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
        }
    }
}

namespace MvvmCross.Plugins.Json
{
    /// <summary>The app names this plugin in its bootstrap; nothing in the app resolves its converter.</summary>
    public class PluginLoader : MvvmCross.Platform.Plugins.IMvxPluginLoader
    {
        public static readonly PluginLoader Instance = new PluginLoader();

        public void EnsureLoaded()
        {
        }
    }
}

namespace MvvmCross.Platform.Plugins
{
    public interface IMvxPluginLoader
    {
        void EnsureLoaded();
    }

    public interface IMvxBootstrapAction
    {
        void Run();
    }

    /// <summary>Setup runs every bootstrap action it finds in the app's assembly.</summary>
    public class MvxPluginBootstrapAction<TPluginLoader> : IMvxBootstrapAction where TPluginLoader : IMvxPluginLoader
    {
        public virtual void Run()
        {
            var loader = (IMvxPluginLoader)typeof(TPluginLoader).GetField("Instance").GetValue(null);
            loader.EnsureLoaded();
        }
    }
}
