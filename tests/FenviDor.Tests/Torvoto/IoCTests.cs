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
        public void TheStartResolvesItsServicesThroughTheUnityResolver()
        {
            IUnityContainer container = DependencyResolverStartup.Start();

            Assert.IsType<TraceLoggingService>(IoC.Resolve<ILoggingService>());
            Assert.Same(IoC.Resolve<ILoggingService>(), IoC.Resolve<ILoggingService>());
            Assert.IsType<FileSystem>(IoC.Resolve<IFileSystem>());
            Assert.Same(container, IoC.Resolve<IUnityContainer>());
            Assert.IsType<UnityDependencyResolver>(IoC.Resolve<IDependencyResolver>());
            Assert.True(IoC.IsRegistered<global::Torvoto.Services.IMessageService>());
            Assert.False(IoC.IsRegistered<IEventAggregator>());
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
