using System;
using System.IO;
using FenviDor.HMI.Window.AutoRecover;
using FenviDor.Hmi;
using FenviDor.Hmi.AutoRecover;
using FenviDor.Tests.Configs;
using ProjectPaths;
using ProjectRecovery;
using RecoveryInfo;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Xunit;

namespace FenviDor.Tests.Windows
{
    /// <summary>
    /// The windows kept for auto-recovery (a window's record written into the project's recovery folder, laid out as in
    /// the project) restored by the HMI registry's recover, WindowRecover, through 030's AutoRecoverManager.
    /// </summary>
    [Collection("IDE host")]
    public class WindowRecoveryTests : IDisposable
    {
        private readonly string _name = "recover-" + Guid.NewGuid().ToString("N");
        private readonly string _location = Path.Combine(Path.GetTempPath(), "recover-" + Guid.NewGuid().ToString("N"));
        private readonly string _export = Path.Combine(Path.GetTempPath(), "recovered-" + Guid.NewGuid().ToString("N"));

        public WindowRecoveryTests()
        {
            DependencyResolverStartup.Start();
        }

        public void Dispose()
        {
            foreach (var folder in new[] { _location, _export, RecoveryPaths.GetAutoRecoverPath(_name) })
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }

        private static void Write(string file, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
        }

        [Fact]
        public void AWindowKeptForRecoveryIsLaidOverACopyOfTheProject()
        {
            var window = Path.Combine("HMI", "Frame", "Basic", Guid.NewGuid() + ".wcfg");
            Write(Path.Combine(_location, window), "saved");
            Write(Path.Combine(_location, "HMI", "System", "GlobalConfigInfo.cfg"), "settings");
            Write(HmiPathManager.GetProjectFileName(_location, _name), "project");
            new RecoverInformation { ProjectName = _name, ProjectLocation = _location, SavedTime = DateTime.Now }
                .Save(RecoveryPaths.GetRecoveryFilePath(_name));
            Write(Path.Combine(RecoveryPaths.GetProjectRecoveryPath(_name), window), "edited");

            var manager = new AutoRecoverManager(new IRecover[] { new WindowRecover() }, new HmiConfigSetTests.NoOpenProject(), new ResourceStringParser());
            manager.Initialize(_name);
            Assert.True(manager.GetNeedRecover());
            manager.ExportRecoverData(_export);

            Assert.Equal("edited", File.ReadAllText(Path.Combine(_export, window)));
            Assert.Equal("settings", File.ReadAllText(Path.Combine(_export, "HMI", "System", "GlobalConfigInfo.cfg")));
            Assert.Equal("saved", File.ReadAllText(Path.Combine(_location, window)));
        }

        // With no window kept, the project needs no recovery.
        [Fact]
        public void AnEmptyRecoveryFolderNeedsNoRecovery()
        {
            Write(HmiPathManager.GetProjectFileName(_location, _name), "project");
            new RecoverInformation { ProjectName = _name, ProjectLocation = _location, SavedTime = DateTime.Now }
                .Save(RecoveryPaths.GetRecoveryFilePath(_name));
            Directory.CreateDirectory(RecoveryPaths.GetProjectRecoveryPath(_name));

            var manager = new AutoRecoverManager(new IRecover[] { new WindowRecover() }, new HmiConfigSetTests.NoOpenProject(), new ResourceStringParser());
            manager.Initialize(_name);

            Assert.False(manager.GetNeedRecover());
        }
    }
}
