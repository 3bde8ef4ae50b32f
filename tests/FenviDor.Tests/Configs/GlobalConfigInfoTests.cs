using System;
using System.IO;
using FenviDor.HMI;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.GlobalConfig;
using FenviDor.Utility;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Configs
{
    /// <summary>
    /// The project's global settings file (HMI\System\GlobalConfigInfo.cfg) as HMIConfigInfo loads and saves it
    /// through 034's GlobalConfigInfo.
    /// </summary>
    [Collection("IDE host")]
    public class GlobalConfigInfoTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "configs-global-" + Guid.NewGuid().ToString("N"));
        private readonly string _file;

        public GlobalConfigInfoTests()
        {
            Directory.CreateDirectory(_dir);
            _file = Path.Combine(_dir, "GlobalConfigInfo.cfg");
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            // No project is open: the address rules skip their register checks.
            container.RegisterInstance<IHmiProjectService>(new NoOpenProject());
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void TheSettingsWrittenToTheFileLoadBack()
        {
            var config = GlobalConfigInfo.TryLoadAsChild(_file);
            Assert.Equal(50d, config.BuzzerTime);
            Assert.Equal(FontLibType.Default, config.FontLibType);

            config.BuzzerTime = 120;
            config.FontLibType = FontLibType.HBATANG;
            config.ClockSource = ClockSourceType.ExternalDevice;
            config.WordOrder = 0;
            config.DownloadPassword = "246810";
            config.Save();
            Assert.True(File.Exists(_file));

            var loaded = GlobalConfigInfo.TryLoadAsChild(_file);
            Assert.Equal(120d, loaded.BuzzerTime);
            Assert.Equal(FontLibType.HBATANG, loaded.FontLibType);
            Assert.Equal("Haansoft Batang", loaded.GetFontNameByFontLibType());
            Assert.Equal(ClockSourceType.ExternalDevice, loaded.ClockSource);
            Assert.Equal(0, loaded.WordOrder);
            Assert.Equal("246810", loaded.DownloadPassword);
            Assert.Equal(7u, loaded.ClockAddress.RegCount);
        }

        [Fact]
        public void AnOldFileIsUpgradedOnceAndNotAgainAfterItIsSaved()
        {
            // A file as version 15 wrote it, before the keyboard value setting came in.
            GlobalConfigInfo.TryLoadAsChild(_file).Save();
            var old = DataContractSerializerHelper.LoadDto<GlobalConfigInfoDto>(_file);
            old.Version = 15;
            old.IsShowKeyboardValue = false;
            DataContractSerializerHelper.SaveDto(old, _file);

            var config = GlobalConfigInfo.TryLoadAsChild(_file);
            Assert.True(config.IsShowKeyboardValue);

            config.IsShowKeyboardValue = false;
            config.Save();

            Assert.False(GlobalConfigInfo.TryLoadAsChild(_file).IsShowKeyboardValue);
        }

        private class NoOpenProject : IHmiProjectService
        {
            public IHmiProject CurrentProject { get { return null; } }
            public bool IsProjectClosing { get { return false; } }
            public event EventHandler<HmiProjectEventArgs> ProjectLoaded { add { } remove { } }
            public event EventHandler<HmiProjectEventArgs> ProjectClosed { add { } remove { } }
            public bool IsProjectOpened(string projectLocation, string projectName) { return false; }
            public void LoadProject(string projectLocation, string projectName) { throw new NotSupportedException(); }
        }
    }
}
