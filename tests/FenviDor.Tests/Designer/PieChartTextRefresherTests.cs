using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using FenviDor.Components.Parts.PieChartPart;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Designer
{
    /// <summary>
    /// The pie chart's text refresher (044): a change of the text library refreshes the captions only when the
    /// channel captions are taken from the text library.
    /// </summary>
    [Collection("IDE host")]
    public class PieChartTextRefresherTests
    {
        [Fact]
        public void TextLibraryChangeRefreshesOnlyLibraryCaptions()
        {
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
            var textLibrary = new Fake();
            var refreshable = new Refreshable();
            // Made without its data-portal defaults: those create fonts, which need WPF.
            var info = (PieChartGraphPropertyInfo)Activator.CreateInstance(typeof(PieChartGraphPropertyInfo), true);
            var refresher = new PieChartTextRefresher(new Fake().As<ILanguageService>());
            refresher.Initialize(refreshable, info, new Fake().As<ILanguageConfigurationService>(), textLibrary.As<ITextLibraryService>());

            info.ChannelTextUsingType = TextUsingType.TextLib;
            textLibrary.Raise("ConfigurationsChanged");
            Assert.Equal(1, refreshable.Texts);
            Assert.Equal(1, refreshable.Sizes);

            info.ChannelTextUsingType = TextUsingType.LocalizedLanguageList;
            textLibrary.Raise("ConfigurationsChanged");
            Assert.Equal(1, refreshable.Texts);

            refresher.Dispose();
            info.ChannelTextUsingType = TextUsingType.TextLib;
            textLibrary.Raise("ConfigurationsChanged");
            Assert.Equal(1, refreshable.Texts);
        }

        private class Refreshable : ITextRefreshable
        {
            public int Texts, Sizes;
            public void RefreshText() { Texts++; }
            public void RefreshSize() { Sizes++; }
        }

        /// <summary>An interface whose events keep their handlers; every other member answers its default.</summary>
        private class Fake
        {
            private readonly Dictionary<string, Delegate> _events = new Dictionary<string, Delegate>();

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
                    if (name.StartsWith("add_")) { _owner._events.TryGetValue(name.Substring(4), out current); _owner._events[name.Substring(4)] = Delegate.Combine(current, (Delegate)call.Args[0]); }
                    else if (name.StartsWith("remove_")) { _owner._events.TryGetValue(name.Substring(7), out current); _owner._events[name.Substring(7)] = Delegate.Remove(current, (Delegate)call.Args[0]); }
                    var returnType = ((MethodInfo)call.MethodBase).ReturnType;
                    object result = returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
                    return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
                }
            }
        }
    }
}
