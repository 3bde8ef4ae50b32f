using FenviDor.AddIn.Commands;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Registry
{
    /// <summary>
    /// The add-in's start (WorkbenchInitializedCommand) has UnityRegistry register its services and then its options
    /// in the container of DependencyResolverStartup.Start(). Under Mono only the options step runs: the services
    /// step reaches the designer's WPF binder table and the HMI registry's WPF views.
    /// </summary>
    [Collection("IDE host")]
    public class StartTests
    {
        [Fact]
        public void TheStartBacksEveryOptionInterfaceWithOneOptionsObject()
        {
            var container = DependencyResolverStartup.Start();

            new UnityRegistry(container).RegisterOptions();

            var options = container.Resolve<FenviDor.Options.IFsOptions>();
            Assert.Same(options, container.Resolve<FenviDor.Hmi.Options.IBuildOptions>());
            Assert.Same(options, container.Resolve<FenviDor.Options.DefaultOptions>());
        }
    }
}
