using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace FenviDor.Tests
{
    /// <summary>
    /// An interface (or MarshalByRefObject type) answered by a function of the member's name and arguments;
    /// a member the function gives null for, or every member when there is no function, gives its default value.
    /// </summary>
    internal class Fake : RealProxy
    {
        private readonly Func<string, object[], object> _answer;

        private Fake(Type type, Func<string, object[], object> answer) : base(type) { _answer = answer; }

        public static T Of<T>(Func<string, object[], object> answer = null) { return (T)Of(typeof(T), answer); }

        public static object Of(Type type, Func<string, object[], object> answer) { return new Fake(type, answer).GetTransparentProxy(); }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var returnType = ((MethodInfo)call.MethodBase).ReturnType;
            var result = _answer?.Invoke(call.MethodName, call.InArgs);
            if (result == null && returnType.IsValueType && returnType != typeof(void))
                result = Activator.CreateInstance(returnType);
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }
}
