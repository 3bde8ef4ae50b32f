// Stand-in for Caliburn.Micro's event aggregation: IHandle, IHandle<T>, IEventAggregator, EventAggregator (synchronous).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Caliburn.Micro
{
    /// <summary>Marks a subscriber; the messages it takes are the T of each IHandle&lt;T&gt; it implements.</summary>
    public interface IHandle
    {
    }

    public interface IHandle<TMessage> : IHandle
    {
        void Handle(TMessage message);
    }

    public interface IEventAggregator
    {
        void Subscribe(object subscriber);
        void Unsubscribe(object subscriber);
        void Publish(object message);
    }

    /// <summary>
    /// Hands each published message to every live subscriber that handles its type (or a base type or
    /// interface of it). Subscribers are held weakly, so one that is collected drops out.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        /// <summary>How Publish(message) delivers; by default on the calling thread.</summary>
        public static System.Action<System.Action> DefaultPublicationThreadMarshaller = action => action();

        private readonly List<Handler> handlers = new List<Handler>();

        public System.Action<System.Action> PublicationThreadMarshaller { get; set; }

        public EventAggregator()
        {
            PublicationThreadMarshaller = DefaultPublicationThreadMarshaller;
        }

        public virtual void Subscribe(object subscriber)
        {
            if (subscriber == null)
            {
                throw new ArgumentNullException(nameof(subscriber));
            }
            lock (handlers)
            {
                if (handlers.Any(h => h.Matches(subscriber)))
                {
                    return;
                }
                handlers.Add(new Handler(subscriber));
            }
        }

        public virtual void Unsubscribe(object subscriber)
        {
            if (subscriber == null)
            {
                throw new ArgumentNullException(nameof(subscriber));
            }
            lock (handlers)
            {
                handlers.RemoveAll(h => h.Matches(subscriber));
            }
        }

        public virtual void Publish(object message)
        {
            Publish(message, PublicationThreadMarshaller);
        }

        public virtual void Publish(object message, System.Action<System.Action> marshal)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }
            Handler[] toNotify;
            lock (handlers)
            {
                toNotify = handlers.ToArray();
            }
            marshal(() =>
            {
                var messageType = message.GetType();
                var dead = toNotify.Where(h => !h.Handle(messageType, message)).ToList();
                if (dead.Count > 0)
                {
                    lock (handlers)
                    {
                        handlers.RemoveAll(dead.Contains);
                    }
                }
            });
        }

        private class Handler
        {
            private readonly WeakReference reference;
            private readonly Dictionary<Type, System.Reflection.MethodInfo> supported = new Dictionary<Type, System.Reflection.MethodInfo>();

            public Handler(object handler)
            {
                reference = new WeakReference(handler);
                foreach (var @interface in handler.GetType().GetInterfaces())
                {
                    if (@interface.IsGenericType && @interface.GetGenericTypeDefinition() == typeof(IHandle<>))
                    {
                        supported[@interface.GetGenericArguments()[0]] = @interface.GetMethod("Handle");
                    }
                }
            }

            public bool IsDead
            {
                get { return reference.Target == null; }
            }

            public bool Matches(object instance)
            {
                return reference.Target == instance;
            }

            public bool Handles(Type messageType)
            {
                return supported.Keys.Any(t => t.IsAssignableFrom(messageType));
            }

            /// <summary>Delivers the message; false once the subscriber is gone.</summary>
            public bool Handle(Type messageType, object message)
            {
                var target = reference.Target;
                if (target == null)
                {
                    return false;
                }
                foreach (var pair in supported)
                {
                    if (pair.Key.IsAssignableFrom(messageType))
                    {
                        pair.Value.Invoke(target, new[] { message });
                    }
                }
                return true;
            }
        }
    }
}
