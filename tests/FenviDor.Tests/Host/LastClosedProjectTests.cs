using System;
using System.IO;
using System.Linq;
using System.Reflection;
using FenviDor.Hmi;
using FenviDor.Hmi.AutoRecover;
using FenviDor.Hmi.Options;
using FenviDor.Project;
using FenviDor.Tests.Programs;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Host
{
    /// <summary>
    /// The host's start without a project folder opens the last closed project through the add-in's project loader, so
    /// while auto-recovery is pending (its prompt still to come) the project is not loaded: its recovery data stays.
    /// </summary>
    [Collection("IDE host")]
    public class LastClosedProjectTests
    {
        [Fact]
        public void TheLastProjectWaitsWhileRecoveryIsPending()
        {
            var configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", MonoProcess.NewFolder());
            try
            {
                var projectFile = HmiPathManager.GetProjectFileName(MonoProcess.NewFolder(), "Line1");
                FenviDor.Utility.DataContractSerializerHelper.SaveDto(new FsProjectDto { EnableHMI = true }, projectFile);
                RecentProjects.GetRecentProjects().Add(projectFile);
                var container = DependencyResolverStartup.Start();
                container.RegisterInstance(Fake.Of<IProjectOptions>((name, args) => name == "get_AutoLoadLastProject" ? (object)true : null));
                var recoveryChecks = 0;
                container.RegisterInstance(Fake.Of<IHmiAutoRecoverStatus>((name, args) => ++recoveryChecks > 0));
                if (!AddInTree.AddIns.Any(a => a.Name == "FenviDor"))
                    AddInHost.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FenviDor.addin"));

                typeof(FenviDorHost.ServiceTable).Assembly.GetType("FenviDorHost.Program")
                    .GetMethod("OpenLastClosedProject", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

                Assert.Equal(1, recoveryChecks);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            }
        }
    }
}
