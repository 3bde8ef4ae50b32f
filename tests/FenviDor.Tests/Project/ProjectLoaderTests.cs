using System;
using System.IO;
using System.Linq;
using FenviDor.Hmi;
using FenviDor.Hmi.AutoRecover;
using FenviDor.Project;
using FenviDor.Tests.Programs;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Project
{
    /// <summary>
    /// A project file as the new-project wizard's creator names it is handed by the host to the project loader that
    /// the add-in's manifest names for its extension (LoadFsProject). Under Mono the loader stops at its recovery
    /// check: the project service's load names WPF's message box and does not compile here.
    /// </summary>
    [Collection("IDE host")]
    public class ProjectLoaderTests
    {
        [Fact]
        public void TheWizardsProjectFileGoesToTheManifestsLoader()
        {
            // The name HMIProjectCreator.Create gives the new project's file, written as FsProject writes it.
            var projectFile = HmiPathManager.GetProjectFileName(MonoProcess.NewFolder(), "Line1");
            FenviDor.Utility.DataContractSerializerHelper.SaveDto(new FsProjectDto { EnableHMI = true }, projectFile);
            var container = DependencyResolverStartup.Start();
            var recoveryChecks = 0;
            container.RegisterInstance(Fake.Of<IHmiAutoRecoverStatus>((name, args) =>
            {
                recoveryChecks++;
                return true;
            }));
            if (!AddInTree.AddIns.Any(a => a.Name == "FenviDor"))
                AddInHost.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FenviDor.addin"));

            AddInHost.OpenProject(projectFile);

            Assert.Equal(1, recoveryChecks);
        }
    }
}
