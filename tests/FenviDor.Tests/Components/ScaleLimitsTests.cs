using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Models.Components.Graphicses.Scale.Normal;
using FenviDor.Hmi.Project;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// A new scale's labelled limits (018's ScaleNormalInfo, saved and loaded into the model the build reads): the
    /// compiler (008's ScaleModelExtensions) writes each constant limit as a 32-bit integer scaled by its decimals.
    /// </summary>
    [Collection("IDE host")]
    public class ScaleLimitsTests
    {
        [Fact]
        public void ANewScalesLimitsCompileAsIntegers()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var info = ScaleNormalInfo.CreateAsChild();
            info.Decimal = 1;
            var dto = new ScaleNormalInfoDto();
            info.Save(dto);
            var model = ScaleNormalModel.Load(dto);

            var max = ScaleDataConversion.ScaleModelExtensions.ToMaxValueVar(model, null);
            var min = ScaleDataConversion.ScaleModelExtensions.ToMinValueVar(model, null);

            Assert.Equal(1000, (int)max._val[0]);
            Assert.Equal(0, (int)min._val[0]);
        }
    }
}
