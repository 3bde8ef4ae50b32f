using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Media;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// An arc component's settings (018's ArcNormalInfo with its border, angle, rotation and position) as a screen
    /// loads them from its DTO and saves them back. A line (LineNormalInfo) loaded horizontal turns upright when made
    /// vertical, and a rectangle (RectangleNormalInfo) loads from a record with no position.
    /// </summary>
    [Collection("IDE host")]
    public class ArcNormalInfoTests
    {
        [Fact]
        public void AnArcIsLoadedFromItsDtoAndSavedBackWithEverySection()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            var dto = new ArcNormalInfoDto
            {
                BorderStyle = new GraphicsDashStyleDto { IsLineUsed = false, LineColor = "Red", LineWidth = 3, LineDashStyle = DashStyleTypeDto.DashDot },
                Angle = new GraphicsAngleDto { StartAngle = 30, EndAngle = 300 },
                Rotate = new GraphicsRotateDto { RotatePosition = RotatePositionTypeDto.LeftBottom, Angle = 45 },
                Position = new GraphicsPositionDto { X = 10, Y = 20, Width = 80, Height = 60, MinWidth = 1, MinHeight = 1, MaxWidth = 1000, MaxHeight = 1000 },
            };

            var arc = ArcNormalInfo.FetchAsChild(dto);
            Assert.Equal(300, arc.Angle.EndAngle);
            Assert.Equal("Red", arc.BorderStyle.LineColor);

            var saved = new ArcNormalInfoDto();
            arc.Save(saved);

            Assert.False(saved.BorderStyle.IsLineUsed);
            Assert.Equal("Red", saved.BorderStyle.LineColor);
            Assert.Equal(3, saved.BorderStyle.LineWidth);
            Assert.Equal(DashStyleTypeDto.DashDot, saved.BorderStyle.LineDashStyle);
            Assert.Equal(30, saved.Angle.StartAngle);
            Assert.Equal(300, saved.Angle.EndAngle);
            Assert.Equal(RotatePositionTypeDto.LeftBottom, saved.Rotate.RotatePosition);
            Assert.Equal(45, saved.Rotate.Angle);
            Assert.Equal(10, saved.Position.X);
            Assert.Equal(20, saved.Position.Y);
            Assert.Equal(80, saved.Position.Width);
            Assert.Equal(60, saved.Position.Height);
        }

        [Fact]
        public void ASectionMissingFromTheRecordLeavesWhatTheTargetAlreadyHolds()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            var arc = ArcNormalInfo.FetchAsChild(new ArcNormalInfoDto { Angle = new GraphicsAngleDto { StartAngle = 0, EndAngle = 90 } });

            var target = new ArcNormalInfoDto { Rotate = new GraphicsRotateDto { RotatePosition = RotatePositionTypeDto.RightTop, Angle = 15 } };
            arc.Save(target);

            Assert.Null(arc.Rotate);
            Assert.Equal(RotatePositionTypeDto.RightTop, target.Rotate.RotatePosition);
            Assert.Equal(15, target.Rotate.Angle);
            Assert.Equal(90, target.Angle.EndAngle);
            Assert.Null(target.BorderStyle);
        }

        [Fact]
        public void AHorizontalLineLoadedFromItsDtoTurnsUprightWhenMadeVertical()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            var line = LineNormalInfo.FetchAsChild(new LineNormalInfoDto
            {
                LineType = LineTypeDto.Horizontal,
                Position = new GraphicsPositionDto { X = 100, Y = 100, Width = 50, Height = 0, MaxWidth = 1000, MaxHeight = 1000 },
            });

            line.LineType = FenviDor.Hmi.Components.Graphicses.LineType.Vertical;

            Assert.Equal(50, line.Position.Height);
            Assert.Equal(0, line.Position.Width);
            Assert.Equal(125, line.Position.X);
            Assert.Equal(75, line.Position.Y);
        }

        [Fact]
        public void ARectangleWhoseDtoHasNoPositionStillLoads()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            var rectangle = RectangleNormalInfo.FetchAsChild(new RectangleNormalInfoDto());

            Assert.NotNull(rectangle.Position);
        }
    }
}
