using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using FenviDor.Components.Text;

namespace FenviDor.Tests.Designer
{
    /// <summary>A text refreshable that counts its refreshes.</summary>
    internal class Refreshable : ITextRefreshable
    {
        public int Texts, Sizes;
        public void RefreshText() { Texts++; }
        public void RefreshSize() { Sizes++; }
    }

    /// <summary>An interface whose events keep their handlers and whose getters answer Values; else defaults.</summary>
    internal class EventFake
    {
        private readonly Dictionary<string, Delegate> _events = new Dictionary<string, Delegate>();
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public T As<T>() { return (T)new Proxy(typeof(T), this).GetTransparentProxy(); }

        public void Raise(string name)
        {
            Delegate handler;
            if (_events.TryGetValue(name, out handler) && handler != null) handler.DynamicInvoke(this, EventArgs.Empty);
        }

        private class Proxy : RealProxy
        {
            private readonly EventFake _owner;
            public Proxy(Type type, EventFake owner) : base(type) { _owner = owner; }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var name = call.MethodName;
                Delegate current;
                object value;
                if (name.StartsWith("add_")) { _owner._events.TryGetValue(name.Substring(4), out current); _owner._events[name.Substring(4)] = Delegate.Combine(current, (Delegate)call.Args[0]); }
                else if (name.StartsWith("remove_")) { _owner._events.TryGetValue(name.Substring(7), out current); _owner._events[name.Substring(7)] = Delegate.Remove(current, (Delegate)call.Args[0]); }
                var returnType = ((MethodInfo)call.MethodBase).ReturnType;
                object result = returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
                if (name.StartsWith("get_") && _owner.Values.TryGetValue(name.Substring(4), out value)) result = value;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
