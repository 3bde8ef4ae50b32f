using FenviDor.GraphicsDesign;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Designer
{
    /// <summary>
    /// A graphic's place and size as a screen saves and loads them: 035's GraphicsPosition to its DTO and back.
    /// </summary>
    [Collection("IDE host")]
    public class GraphicsPositionTests
    {
        [Fact]
        public void APositionIsSavedAndLoadedBackWithItsSizeHeldInItsLimits()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            var position = GraphicsPosition.CreateAsChild();
            position.X = 12;
            position.Y = 34;
            position.MinWidth = 20;
            position.MaxWidth = 200;
            position.Width = 250;
            position.Height = 40;
            position.IsLocked = true;

            var dto = new GraphicsPositionDto();
            position.Save(dto);
            var loaded = GraphicsPosition.FetchAsChild(dto);

            Assert.Equal(12, loaded.X);
            Assert.Equal(34, loaded.Y);
            Assert.Equal(200, loaded.Width);
            Assert.Equal(40, loaded.Height);
            Assert.Equal(20, loaded.MinWidth);
            Assert.True(loaded.IsLocked);
        }
    }
}
