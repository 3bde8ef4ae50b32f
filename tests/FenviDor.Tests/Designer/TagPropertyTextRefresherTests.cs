using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;
using Xunit;

namespace FenviDor.Tests.Designer
{
    /// <summary>
    /// The tag text refreshers of the move and switch view models (044): a change of the text library refreshes the
    /// tag text only while the tag takes its text from the text library.
    /// </summary>
    public class TagPropertyTextRefresherTests
    {
        [Fact]
        public void TextLibraryChangeRefreshesOnlyLibraryTagText()
        {
            var tag = new Fake();
            var textLibrary = new Fake();
            var moveText = new Refreshable();
            var switchText = new Refreshable();
            var move = new TagPropertyRefreshers.TagPropertyTextRefresher(new Fake().As<ILanguageService>(), null);
            move.InitializeWithTagProperty(moveText, tag.As<ITagPropertyModel>(), new Fake().As<ILanguageConfigurationService>(), textLibrary.As<ITextLibraryService>());
            var swtch = new SwitchTagTextRefreshers.SwitchTagTextRefresher(new Fake().As<ILanguageService>(), null);
            swtch.Initialize2(switchText, tag.As<ITagPropertyModel>(), new Fake().As<ILanguageConfigurationService>(), textLibrary.As<ITextLibraryService>());

            tag.Values["TagTextSourceUsingType"] = TagTextSourceUsingType.TextLib;
            textLibrary.Raise("ConfigurationsChanged");
            Assert.Equal(1, moveText.Texts);
            Assert.Equal(1, moveText.Sizes);
            Assert.Equal(1, switchText.Texts);

            tag.Values["TagTextSourceUsingType"] = TagTextSourceUsingType.Tag;
            textLibrary.Raise("ConfigurationsChanged");
            Assert.Equal(1, moveText.Texts);
            Assert.Equal(1, switchText.Texts);

            move.Dispose();
            tag.Values["TagTextSourceUsingType"] = TagTextSourceUsingType.TextLib;
            textLibrary.Raise("ConfigurationsChanged");
            Assert.Equal(1, moveText.Texts);
            Assert.Equal(2, switchText.Texts);
        }

        private class Refreshable : ITextRefreshable
        {
            public int Texts, Sizes;
            public void RefreshText() { Texts++; }
            public void RefreshSize() { Sizes++; }
        }

        /// <summary>An interface whose events keep their handlers and whose getters answer Values; else defaults.</summary>
        private class Fake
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
                private readonly Fake _owner;
                public Proxy(Type type, Fake owner) : base(type) { _owner = owner; }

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
}
