using System;
using System.IO;
using FenviDor.HMI.SplashScreen;
using FenviDor.HMIWizard;
using FenviDor.Hmi.Project;
using FenviDor.Tests.Configs;
using FenviDor.Tests.Programs;
using FenviDor.Utility;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Splash
{
    /// <summary>
    /// 024's start-up screen settings (HMI\Frame\Startup\Startup.sscfg) on an 800 x 480 panel: the canvas and the image
    /// are held inside the screen, and the file is written back with what was kept.
    /// </summary>
    [Collection("IDE host")]
    public class SplashScreenConfigTests
    {
        private readonly string _dir = MonoProcess.NewFolder();
        private readonly string _file;

        public SplashScreenConfigTests()
        {
            _file = Path.Combine(_dir, Path.GetFileName(SplashScreenConfig.RelativeFileName.Replace('\\', '/')));
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IHmiProjectService>(new HmiConfigSetTests.NoOpenProject());
            var panel = HmiConfigSetTests.OpenPanel("<HMIType ID=\"7\" Name=\"P7\" SeriesName=\"P\" Runtime=\"c100\" DisplaySizeX=\"800\" DisplaySizeY=\"480\" />");
            panel.LocalConnectionInfo = LocalConnectionInfo.CreateAsChild();
        }

        [Fact]
        public void SizesBeyondTheScreenAreClampedAndTheFileKeepsTheClampedValues()
        {
            DataContractSerializerHelper.SaveDto(new SplashScreenConfigDto
            {
                IsEnabled = true, IsSplashScreenEnabled = true, CanvasWidth = 1000, CanvasHeight = 300,
                Width = 900, Height = 200, X = 50, Y = 400, BackgroundColor = "#FF102030",
            }, _file);

            var config = SplashScreenConfig.TryLoadAsChild(_file);
            Assert.Equal(new[] { 800, 300, 800, 200, 0, 100 }, new[] { config.CanvasWidth, config.CanvasHeight, config.Width, config.Height, config.X, config.Y });
            var stored = DataContractSerializerHelper.LoadDto<SplashScreenConfigDto>(_file);
            Assert.Equal(new int?[] { 800, 300, 800, 200, 0, 100 }, new int?[] { stored.CanvasWidth, stored.CanvasHeight, stored.Width, stored.Height, stored.X, stored.Y });

            config.Width = 3;
            config.X = 900;
            config.SaveToFile(_file);
            var saved = DataContractSerializerHelper.LoadDto<SplashScreenConfigDto>(_file);
            Assert.Equal(new[] { 5, 795 }, new[] { saved.Width, saved.X });
            Assert.Equal("#FF102030", saved.BackgroundColor);
        }
    }
}
