using System;
using System.IO;
using FenviDor.GraphicsDesigner.Settings;
using FenviDor.GraphicsDesigner.Settings.Grid;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Designer
{
    /// <summary>
    /// The design surface's grid (044 GridSettingInfo), as the grid menu commands load, change and save it.
    /// </summary>
    [Collection("IDE host")]
    public class GridSettingsTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "designer-grid-" + Guid.NewGuid().ToString("N"));

        public GridSettingsTests()
        {
            Directory.CreateDirectory(_dir);
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void AGridSpacingOutOfRangeIsRefusedAndTheSavedGridLoadsBack()
        {
            var file = Path.Combine(_dir, "GridSettings.xml");
            var grid = GridSettingInfo.TryLoadAsChild(file);
            Assert.True(grid.IsShow);
            Assert.Equal(10d, grid.HorizontalOffset);

            grid.HorizontalOffset = 1;
            Assert.False(grid.IsValid);
            grid.HorizontalOffset = 200;
            Assert.True(grid.IsValid);

            grid.IsShow = false;
            grid.VerticalOffset = 25;
            grid.GridColorType = GridColorType.Reverse;
            grid.Save();

            var loaded = GridSettingInfo.TryLoadAsChild(file);
            Assert.False(loaded.IsShow);
            Assert.Equal(200d, loaded.HorizontalOffset);
            Assert.Equal(25d, loaded.VerticalOffset);
            Assert.Equal(GridColorType.Reverse, loaded.GridColorType);
        }
    }
}
