using System;
using System.Collections.Generic;
using System.IO;
using FenviDor.DAL;
using FenviDor.GraphicsDesign;
using FenviDor.HMI.Window;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Window;
using FenviDor.Models.HMI;
using FenviDor.Tests.Configs;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Windows
{
    /// <summary>
    /// A window's settings (038's HMIWindowInfo, the window designer's model) loaded from its record and saved back; its
    /// size limits come from the open project's panel (AppService "GetCurrentHMIInfo").
    /// </summary>
    [Collection("IDE host")]
    public class WindowInfoTests : IDisposable
    {
        // Saving a window records it in the project's database (its operation record and build cache).
        private readonly string _project = Path.Combine(Path.GetTempPath(), "window-info-" + Guid.NewGuid().ToString("N"));

        public WindowInfoTests()
        {
            Directory.CreateDirectory(_project);
            Assert.True(DALInit.InitDBFile(_project));
        }

        public void Dispose()
        {
            Directory.Delete(_project, true);
        }

        private static HMIWindowInfo Load(HMIWindowInfoDto dto)
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IHmiProjectService>(new HmiConfigSetTests.NoOpenProject());
            container.RegisterInstance<IGraphicsMapper>(new NoGraphics());
            container.RegisterInstance<IGraphicModelMapper>(new NoGraphics());
            HmiConfigSetTests.OpenPanel("<HMIType ID=\"7\" Name=\"P7\" SeriesName=\"P\" Runtime=\"c100\" DisplaySizeX=\"800\" DisplaySizeY=\"480\" />");
            // As FetchAsChild loads it. Mono has no WPF: the load's last step, the designer's property relations (WPF
            // dependency properties), fails there; everything before it has run.
            var window = new HMIWindowInfo();
            var e = Record.Exception(() => window.LoadFromDto(dto));
            if (e != null)
                Assert.StartsWith("PresentationFramework", Assert.IsType<FileNotFoundException>(e).FileName);
            return window;
        }

        private static HMIWindowInfoDto Stored(Guid id, int width, int height)
        {
            return new HMIWindowInfoDto
            {
                UniqueId = id, Version = 3, Type = HMIWindowTypeDto.Keyboard, Id = 7, Name = "Numpad", UseCustomDescription = true,
                Width = width, Height = height, IsPopup = true, PopupPosition = HMIWindowPopupPositionDto.Custom, PopupX = 40, PopupY = 60,
                ShowTitleBar = true, SecurityLevel = 2, TopCascadedWindow = id,
                TitleSettingInfo = new TitleSettingInfoDto(), Graphicses = new List<GraphicsBaseDto>(),
                WindowEffects = new List<HMIWindowEffectTypeDto> { HMIWindowEffectTypeDto.SlowOut },
                WindowRotationType = HMIWindowRotationTypeDto.Horizontal,
            };
        }

        /// <summary>
        /// The windows here hold no graphics: the mappers are only looked up, never called.
        /// </summary>
        private class NoGraphics : IGraphicsMapper, IGraphicModelMapper
        {
            public IGraphic MapToModel(GraphicsBaseDto dto) { throw new NotSupportedException(); }
            public GraphicsBaseDto MapToDto(IGraphic graphic) { throw new NotSupportedException(); }
            GraphicBaseModel IGraphicModelMapper.MapToModel(GraphicsBaseDto dto) { throw new NotSupportedException(); }
            public GraphicsBaseDto MapToDto(GraphicBaseModel model) { throw new NotSupportedException(); }
        }

        [Fact]
        public void AWindowLoadsFromItsRecordAndIsSavedBack()
        {
            var id = Guid.NewGuid();
            var window = Load(Stored(id, 320, 200));

            Assert.Equal(WindowType.Keyboard, window.Type);
            Assert.Equal("Numpad", window.Name);
            window.PopupY = 80;

            var saved = window.SaveTo();
            Assert.Equal(id, saved.UniqueId);
            Assert.Equal(HMIWindowTypeDto.Keyboard, saved.Type);
            Assert.Equal(7, saved.Id);
            Assert.Equal("Numpad", saved.Name);
            Assert.Equal(320, saved.Width);
            Assert.Equal(200, saved.Height);
            Assert.True(saved.IsPopup);
            Assert.Equal(HMIWindowPopupPositionDto.Custom, saved.PopupPosition);
            Assert.Equal(80, saved.PopupY);
            Assert.Equal(2, saved.SecurityLevel);
            Assert.Equal(id, saved.TopCascadedWindow);
            Assert.Equal(HMIWindowEffectTypeDto.SlowOut, Assert.Single(saved.WindowEffects));
            Assert.Equal(3, saved.Version);
        }

        // Turning a window upright swaps its width and height and keeps them within the panel turned the same way:
        // 800 x 600 on an 800 x 480 panel becomes 480 x 800.
        [Fact]
        public void TurningAWindowUprightSwapsItsSizeWithinThePanel()
        {
            var window = Load(Stored(Guid.NewGuid(), 800, 600));

            window.WindowRotationType = HMIWindowRotationType.Vertical;

            Assert.Equal(480, window.Width);
            Assert.Equal(800, window.Height);
            var saved = window.SaveTo();
            Assert.Equal(HMIWindowRotationTypeDto.Vertical, saved.WindowRotationType);
            Assert.Equal(480, saved.Width);
        }
    }
}
