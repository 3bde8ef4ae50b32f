using System;
using System.Reflection;
using FenviDor.Components.Parts.PipelinePart;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Components.Parts.PipelinePart;
using FenviDor.Hmi.Project;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// A new pipe's settings (018's PipelineNormalInfo): the shading runs across the pipe, so a vertical pipe gets a
    /// horizontal gradient and a straight or elbow pipe a vertical one; what is saved keeps the direction.
    /// </summary>
    [Collection("IDE host")]
    public class PipelineNormalInfoTests
    {
        [Fact]
        public void ANewPipeIsShadedAcrossItsThicknessAndSavedWithItsDirection()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());

            var vertical = PipelineNormalInfo.CreateAsChild(PipelineDirectionType.Vertical, 12.9);
            Assert.Equal(12, vertical.PipeWidth);
            Assert.Equal(GradientOrientationType.Horizontal, vertical.Fill.GradientOrientation);
            Assert.Equal(GradientType.SharpFourRoundCorners, vertical.Fill.GradientType);

            var elbow = PipelineNormalInfo.CreateAsChild(PipelineDirectionType.UpperLeft, 20);
            Assert.Equal(GradientOrientationType.Vertical, elbow.Fill.GradientOrientation);

            var saved = new PipelineNormalInfoDto();
            elbow.Save(saved);
            Assert.Equal(PipelineDirectionTypeDto.UpperLeft, saved.PipeDirection);
            Assert.Equal(20, saved.PipeWidth);
            var loaded = PipelineNormalInfo.FetchAsChild(saved);
            Assert.Equal(PipelineDirectionType.UpperLeft, loaded.PipeDirection);
            Assert.Equal(GradientType.SharpFourRoundCorners, loaded.Fill.GradientType);
        }
    }
}
