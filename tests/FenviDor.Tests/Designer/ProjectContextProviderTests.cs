using FenviDor.GraphicsDesign.Services;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Designer
{
    [Collection("IDE host")]
    public class ProjectContextProviderTests
    {
        [Fact]
        public void NewProviderIsRegisteredInTheContainer()
        {
            // A design session makes its provider; code without the session's context then finds it in IoC.
            var container = new UnityContainer();
            IoC.Initialize(new UnityDependencyResolver(container));

            var provider = new ProjectContextService.ProjectContextProvider();

            Assert.Same(provider, container.Resolve<IProjectContextProvider>());
        }
    }
}
