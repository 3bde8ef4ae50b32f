using System.Linq;
using System.Reflection;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Models.Components.Graphicses.Scale.Normal;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// A scale drawn with each type (044's ScaleTool sets 018's ScaleNormalInfo.ScaleType, whose rule picks the
    /// position): the position is one that the settings dialog lists for the type, and the compiler (008's
    /// ScaleModelExtensions, on the model the saved scale loads into) encodes it.
    /// </summary>
    [Collection("IDE host")]
    public class ScaleNormalInfoTests
    {
        [Fact]
        public void EachTypeTakesAPositionTheDialogListsAndTheCompilerEncodes()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var lists = new[]
            {
                new { Type = ScaleType.Vertical, Keys = ScalePositionTypeVerticalCollection.Fetch().Select(p => p.Key) },
                new { Type = ScaleType.Horizontal, Keys = ScalePositionTypeHorizontalCollection.Fetch().Select(p => p.Key) },
                new { Type = ScaleType.Arc, Keys = ScalePositionArcCollection.Fetch().Select(p => p.Key) },
                new { Type = ScaleType.Circle, Keys = ScalePositionCircleCollection.Fetch().Select(p => p.Key) },
            };
            var applyFlags = typeof(ScaleDataConversion.ScaleModelExtensions).GetMethod("ApplyScaleFlags", BindingFlags.NonPublic | BindingFlags.Static);

            foreach (var list in lists)
            {
                var info = ScaleNormalInfo.CreateAsChild();
                info.ScaleType = list.Type;
                Assert.Contains(info.ScalePositionType, list.Keys);

                var dto = new ScaleNormalInfoDto();
                info.Save(dto);
                var flags = new ScaleInf();
                applyFlags.Invoke(null, new object[] { ScaleNormalModel.Load(dto), flags });
                // Bits 8 and 9 hold the type: 0 vertical, 1 horizontal, both for an arc or a circle.
                Assert.Equal(list.Type == ScaleType.Vertical ? 0u : list.Type == ScaleType.Horizontal ? 1u : 3u, (flags._flag >> 8) & 3u);
            }
        }

        [Fact]
        public void ACircleKeepsItsMainTickLengthAfterATurnAsAStraightScale()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var info = ScaleNormalInfo.CreateAsChild();
            info.ScaleType = ScaleType.Circle;
            info.MainScaleLength = 12;

            info.ScaleType = ScaleType.Vertical;
            info.ScaleType = ScaleType.Circle;

            Assert.Equal(12, info.MainScaleLength);
        }
    }
}
