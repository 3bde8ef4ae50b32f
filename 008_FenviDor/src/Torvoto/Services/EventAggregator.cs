namespace Torvoto.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    ///     The <see cref="IEventAggregator"/> the program registers. It holds its subscribers weakly, so a subscriber
    ///     that is no longer used elsewhere drops out without unsubscribing; each subscriber handles a message once,
    ///     however often it subscribed. It serves Caliburn's <see cref="Caliburn.Micro.IEventAggregator"/> too: the
    ///     screens and the address editors subscribe and publish through that interface, and a message reaches the
    ///     handlers of both <see cref="IHandle{TMessage}"/> and Caliburn's <c>IHandle&lt;TMessage&gt;</c>.
    /// </summary>
    public class EventAggregator : IEventAggregator, Caliburn.Micro.IEventAggregator
    {
        private readonly List<WeakReference> subscribers = new List<WeakReference>();

        /// <summary>
        ///     When set, <see cref="Subscribe"/> only appends and a repeated subscription is dropped at the next
        ///     <see cref="Publish"/>; else <see cref="Subscribe"/> looks for it at once.
        /// </summary>
        public bool DelayedHandlerDuplicationRemoval { get; set; }

        public void Subscribe(object subscriber)
        {
            ArgumentCheck.IsNotNull(subscriber, "subscriber");

            lock (this.subscribers)
            {
                if (!this.DelayedHandlerDuplicationRemoval && this.subscribers.Any(s => ReferenceEquals(s.Target, subscriber)))
                {
                    return;
                }

                this.subscribers.Add(new WeakReference(subscriber));
            }
        }

        public void Unsubscribe(object subscriber)
        {
            ArgumentCheck.IsNotNull(subscriber, "subscriber");

            lock (this.subscribers)
            {
                this.subscribers.RemoveAll(s => ReferenceEquals(s.Target, subscriber));
            }
        }

        public void Publish(object message)
        {
            ArgumentCheck.IsNotNull(message, "message");

            List<object> targets;
            lock (this.subscribers)
            {
                this.subscribers.RemoveAll(s => !s.IsAlive);
                targets = new List<object>();
                var seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
                foreach (WeakReference reference in this.subscribers.ToList())
                {
                    object target = reference.Target;
                    if (target == null)
                    {
                        continue;
                    }

                    if (seen.Add(target))
                    {
                        targets.Add(target);
                    }
                    else
                    {
                        this.subscribers.Remove(reference);
                    }
                }
            }

            // Handlers run outside the lock, so a handler may subscribe, unsubscribe or publish in turn.
            foreach (object target in targets)
            {
                foreach (Type handlerType in target.GetType().GetInterfaces())
                {
                    if (IsHandlerOf(handlerType, message.GetType()))
                    {
                        try
                        {
                            handlerType.GetMethod("Handle").Invoke(target, new[] { message });
                        }
                        catch (TargetInvocationException ex)
                        {
                            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                        }
                    }
                }
            }
        }

        private static bool IsHandlerOf(Type handlerType, Type messageType)
        {
            return handlerType.IsGenericType
                   && (handlerType.GetGenericTypeDefinition() == typeof(IHandle<>)
                       || handlerType.GetGenericTypeDefinition() == typeof(Caliburn.Micro.IHandle<>))
                   && handlerType.GetGenericArguments()[0].IsAssignableFrom(messageType);
        }

        private sealed class ReferenceEqualityComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceEqualityComparer Instance = new ReferenceEqualityComparer();

            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
