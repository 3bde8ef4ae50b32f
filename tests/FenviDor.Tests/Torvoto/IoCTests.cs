using System.Linq;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Torvoto
{
    public class IoCTests
    {
        [Fact]
        public void ResolvesRegisteredServicesThroughTheUnityResolver()
        {
            var container = new UnityContainer();
            container.RegisterType<ILoggingService, TraceLoggingService>();
            var resolver = new UnityDependencyResolver(container);

            IoC.Initialize(resolver);

            Assert.IsType<TraceLoggingService>(IoC.Resolve<ILoggingService>());
            Assert.Same(resolver, IoC.Resolve<IDependencyResolver>());
            Assert.Same(container, IoC.Resolve<IUnityContainer>());
            Assert.True(IoC.IsRegistered<ILoggingService>());
            Assert.False(IoC.IsRegistered<IStringParser>());
        }

        [Fact]
        public void ResolveAllGivesTheNamedAndTheUnnamedRegistrations()
        {
            var container = new UnityContainer();
            container.RegisterInstance<ILoggingService>("a", new TraceLoggingService());
            container.RegisterInstance<ILoggingService>("b", new TraceLoggingService());
            var unnamed = new TraceLoggingService();
            container.RegisterInstance<ILoggingService>(unnamed);

            using (var resolver = new UnityDependencyResolver(container))
            {
                var all = resolver.ResolveAll<ILoggingService>().ToList();

                Assert.Equal(3, all.Count);
                Assert.Contains(unnamed, all);
            }
        }
    }
}
