using System;
using System.Collections.Generic;
using System.IO;
using IWindowManager = Caliburn.Micro.IWindowManager;
using FenviDor.HMI.Window.AutoRecover;
using FenviDor.Hmi;
using FenviDor.Hmi.AutoRecover;
using FenviDor.Hmi.Project;
using FenviDor.Tests.Configs;
using ProjectAutoRecovery;
using ProjectPaths;
using RecoveryInfo;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Registry
{
    /// <summary>
    /// The check the HMI registry's auto-recovering task runs at start (ProjectRecoveryService.CheckForRecovery): each
    /// folder kept for auto-recovery is read through its AutoRecoverManager; one whose record can't be read is removed,
    /// one with windows kept is offered.
    /// </summary>
    [Collection("IDE host")]
    public class RecoveryCheckTests : IDisposable
    {
        private readonly string _broken = "broken-" + Guid.NewGuid().ToString("N");
        private readonly string _kept = "kept-" + Guid.NewGuid().ToString("N");
        private readonly string _location = Path.Combine(Path.GetTempPath(), "recover-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            foreach (var folder in new[] { _location, RecoveryPaths.GetAutoRecoverPath(_broken), RecoveryPaths.GetAutoRecoverPath(_kept) })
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
        public void AnUnreadableRecordIsRemovedAndAProjectWithKeptWindowsIsOffered()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IHmiProjectService>(new HmiConfigSetTests.NoOpenProject());
            container.RegisterInstance<IStringParser>(new ResourceStringParser());
            container.RegisterInstance<IEnumerable<IRecover>>(new IRecover[] { new WindowRecover() });

            Write(RecoveryPaths.GetRecoveryFilePath(_broken), "not a record");
            var window = Path.Combine("HMI", "Frame", "Basic", Guid.NewGuid() + ".wcfg");
            Write(HmiPathManager.GetProjectFileName(_location, _kept), "project");
            new RecoverInformation { ProjectName = _kept, ProjectLocation = _location, SavedTime = DateTime.Now }
                .Save(RecoveryPaths.GetRecoveryFilePath(_kept));
            Write(Path.Combine(RecoveryPaths.GetProjectRecoveryPath(_kept), window), "edited");

            var service = new ProjectRecoveryService(IoC.Resolve<IDependencyResolver>(), new HmiConfigSetTests.NoOpenProject(),
                new NoWindows(), new ResourceStringParser(), new NoWindows(), IoC.Resolve<ILoggingService>());

            Assert.True(service.CheckForRecovery());
            Assert.False(Directory.Exists(RecoveryPaths.GetAutoRecoverPath(_broken)));
            Assert.True(File.Exists(RecoveryPaths.GetRecoveryFilePath(_kept)));
        }

        /// <summary>The check shows nothing; asking it to would fail the test.</summary>
        private class NoWindows : IWindowManager, IMessageService
        {
            public void ShowMessage(string message, string caption = null) { throw new InvalidOperationException(); }
            public void ShowError(string message) { throw new InvalidOperationException(); }
            public void ShowWarning(string message) { throw new InvalidOperationException(); }
            public void ShowHandledException(Exception exception, string message = null) { throw new InvalidOperationException(); }
            public void ShowException(Exception exception, string message) { throw new InvalidOperationException(); }
            public bool AskQuestion(string question, string caption = null) { throw new InvalidOperationException(); }
            public bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null) { throw new InvalidOperationException(); }
            public void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null) { throw new InvalidOperationException(); }
            public void ShowPopup(object rootModel, object context = null, IDictionary<string, object> settings = null) { throw new InvalidOperationException(); }
        }
    }
}
