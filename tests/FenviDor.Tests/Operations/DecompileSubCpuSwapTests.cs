using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using FenviDor.Asynchronous;
using FenviDor.Project;
using FenviDor.Tests.Programs;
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
    /// Packing a panel's sub-CPU output for decompiling (008 ProjectDecompiling.DecompileService) swaps the sub-CPU's
    /// folder into the bin folder: a sub-CPU whose output folder is missing is reported as a failure, and the bin
    /// folder is put back.
    /// </summary>
    [Collection("IDE host")]
    public class DecompileSubCpuSwapTests
    {
        [Fact]
        public void ASubCpuWhoseOutputFolderIsMissingIsReportedAndTheBinFolderStays()
        {
            var project = new DirectoryName(MonoProcess.NewFolder());
            var bin = PathUtilities.PathProvider.BinDirectory((string)project);
            Directory.CreateDirectory(bin);
            File.WriteAllText(Path.Combine(bin, "main.bin"), "");
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance((IMessageLoop)new MessageLoopOnThisThread().GetTransparentProxy());
            // The open project's panel has a sub-CPU whose output folder (Subbin) was never built.
            var panel = Configs.HmiConfigSetTests.OpenPanel("<HMIType ID=\"7\" Name=\"P7\"><SubCPUs><SubCPU SubID=\"31\" /></SubCPUs></HMIType>");
            var open = (FsProject)Activator.CreateInstance(typeof(FsProject), true);
            typeof(FsProject).GetProperty("HMIInfo").GetSetMethod(true).Invoke(open, new object[] { panel });
            var current = typeof(FsProjectService).GetProperty("CurrentProject");
            var before = current.GetValue(null);
            current.GetSetMethod(true).Invoke(null, new object[] { open });
            var errors = new List<Error>();
            try
            {
                var service = new DecompileService(container.Resolve<IDependencyResolver>(), new TraceLoggingService(), new ResourceStringParser(), new FileSystem());

                var done = service.RecoverSubBinsAsync(project, errors.Add, new Monitor(), "pw").GetAwaiter().GetResult();

                Assert.False(done);
                Assert.Single(errors);
                Assert.True(File.Exists(Path.Combine(bin, "main.bin")));
                Assert.False(Directory.Exists(Path.Combine(project, "Bin_temp")));
            }
            finally
            {
                current.GetSetMethod(true).Invoke(null, new[] { before });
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
