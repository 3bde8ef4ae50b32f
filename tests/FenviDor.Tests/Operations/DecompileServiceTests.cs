using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using FenviDor.Asynchronous;
using FenviDor.HMI;
using FenviDor.Hmi;
using FenviDor.Tests.Programs;
using FenviDor.Utility;
using FenviDor.Workbench;
using ProjectDecompiling;
using Torvoto;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Operations
{
    /// <summary>
    /// Before a download the project's source is packed for decompiling (bin\upload\uncompiler) when decompiling is
    /// enabled and the project changed since the last time: a pack that leaves no archive is reported and the project
    /// is not marked as done; a project marked done is not packed again.
    /// </summary>
    public class DecompileServiceTests
    {
        [Fact]
        public void AFailedPackIsReportedAndTheProjectIsNotMarkedAsDecompiled()
        {
            var project = NewProject(decompileIsEnabled: true);
            // A file where the packer's bin\upload folder would go: the packer can write no archive.
            File.WriteAllText(Path.Combine(project, "bin"), "");
            var errors = new List<Error>();

            var (done, packerCalls) = Decompile(project, errors);

            Assert.False(done);
            Assert.IsType<InvalidOperationException>(Assert.Single(errors).Exception);
            Assert.Single(packerCalls);
            Assert.False(File.Exists(Path.Combine(project, "temp", "Metadatas", "DecompileMetadata.dat")));
        }

        [Fact]
        public void AnUnchangedProjectIsNotPackedAgain()
        {
            var project = NewProject(decompileIsEnabled: false);
            var errors = new List<Error>();
            Assert.True(Decompile(project, errors).done);

            // Decompiling is switched on in the settings, which the project's file record doesn't follow.
            SaveGlobalConfig(project, decompileIsEnabled: true);
            var (done, packerCalls) = Decompile(project, errors);

            Assert.True(done);
            Assert.Empty(packerCalls);
            Assert.Empty(errors);
        }

        private static DirectoryName NewProject(bool decompileIsEnabled)
        {
            var project = new DirectoryName(MonoProcess.NewFolder());
            foreach (var folder in new[] { "Settings", "HMI", "Global" })
                Directory.CreateDirectory(Path.Combine(project, folder));
            File.WriteAllText(Path.Combine(project, "Demo.fsprj"), "");
            Directory.CreateDirectory(Path.Combine(project, "temp", "Metadatas"));
            File.WriteAllBytes(Path.Combine(project, "temp", "Metadatas", "FilesMetadata.dat"), new byte[] { 1 });
            SaveGlobalConfig(project, decompileIsEnabled);
            return project;
        }

        private static void SaveGlobalConfig(DirectoryName project, bool decompileIsEnabled)
        {
            var file = HmiPathManager.Configurations.GetGlobalConfigFileName(project);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            DataContractSerializerHelper.SaveDto(new GlobalConfigInfoDto { Version = 16, DecompileIsEnabled = decompileIsEnabled, DecompilePassword = "pw" }, file);
        }

        private static (bool done, string[] packerCalls) Decompile(DirectoryName project, List<Error> errors)
        {
            var container = new UnityContainer();
            container.RegisterInstance<ILoggingService>(new TraceLoggingService());
            var resolver = new UnityDependencyResolver(container);
            container.RegisterInstance((IMessageLoop)new MessageLoopOnThisThread().GetTransparentProxy());
            IoC.Initialize(resolver);
            var log = Path.Combine(MonoProcess.NewFolder(), "device-tools.log");
            Environment.SetEnvironmentVariable("DEVICE_TOOLS_LOG", log);
            try
            {
                var service = new DecompileService(resolver, new TraceLoggingService(), new ResourceStringParser(), new FileSystem());
                var done = service.DecompileAsync(project, errors.Add, new Monitor()).GetAwaiter().GetResult();
                return (done, File.Exists(log) ? File.ReadAllLines(log) : new string[0]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("DEVICE_TOOLS_LOG", null);
            }
        }

        /// <summary>The packer's background work takes its cultures from the message loop's thread (a proxy: the
        /// loop's interface names WPF types).</summary>
        private sealed class MessageLoopOnThisThread : RealProxy
        {
            public MessageLoopOnThisThread() : base(typeof(IMessageLoop)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                if (call.MethodName != "get_Thread")
                    throw new NotSupportedException(call.MethodName);
                return new ReturnMessage(Thread.CurrentThread, null, 0, call.LogicalCallContext, call);
            }
        }

        private sealed class Monitor : IProgressMonitor
        {
            public string TaskName { get; set; }

            public double Progress { get; set; }

            public CancellationToken CancellationToken => CancellationToken.None;

            public IProgressMonitor CreateSubTask(double workAmount = 1) => this;

            public void Dispose() { }
        }
    }
}
