using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Linq;
using FenviDor.DAL;
using FenviDor.Device.Configuration;
using FenviDor.HMI;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi;
using FenviDor.Hmi.AutoRecover;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.GraphLibrary;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using FenviDor.Options;
using FenviDor.Progress;
using FenviDor.Project;
using FenviDor.Tests.Configs;
using FenviDor.Tests.Operations;
using FenviDor.Tests.Programs;
using FenviDor.Workbench;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Project
{
    /// <summary>
    /// A project file as the new-project wizard's creator names it is handed by the host to the project loader that
    /// the add-in's manifest names for its extension (LoadFsProject). Under Mono the loader stops at its recovery
    /// check: the project service's load names WPF's message box and does not compile here.
    /// A project made from the shipped template loads as LoadProjectCore loads it.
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

        /// <summary>
        /// What HMIProjectCreator.HasTpl makes of the shipped template with the wizard's defaults (the template unzipped,
        /// the wizard's new panel of the shipped model written to ConnectInfo.cfg) loads through LoadProjectCore's calls:
        /// every part of the project (LoadItems), its settings set (HMIConfigInfo) among them, and the project's service
        /// container. Under Mono the creator and FsProject.Load stop at the product information (its interface names a
        /// WPF type), as do the model list's OEM filter and HmiProject's default font: the template is unzipped as the
        /// creator unzips it, the project is opened from its folder, the model list holds the shipped model, and the
        /// container is built for the project alone.
        /// </summary>
        [Fact]
        public void AProjectMadeFromTheShippedTemplateLoadsItsPartsSettingsAndServices()
        {
            var home = AppDomain.CurrentDomain.BaseDirectory;
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<ICultureOptions>(new DecryptCommandTests.Culture(new CultureLanguage("zh", "Chinese")));
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IAsynchronousWaitDialog>((name, args) => new ProgressMonitor()));
            container.RegisterInstance<IHmiProjectService>(new HmiConfigSetTests.NoOpenProject());
            container.RegisterInstance<IDeviceConfigurationService>(new DeviceConfigurationService());
            container.RegisterInstance(Fake.Of<IGraphLibraryViewService>());
            GraphLibraryUnityRegistry.Register(container);
            var model = HmiConfigSetTests.OpenPanel(XElement.Load(Path.Combine(home, "..", "Device", "HMI", "HMI_index.cfg"))
                .Element("HMITypes").Element("HMIType").ToString()).HMIConfig;
            var models = (HMIConfigCollection)FormatterServices.GetUninitializedObject(typeof(HMIConfigCollection));
            typeof(Collection<HMIConfig>).GetField("items", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(models, new List<HMIConfig> { model });
            var modelList = typeof(HMIConfigCollection).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
            modelList.SetValue(null, models);
            var state = FsProjectService.GetProjectState();
            // The open project's local device (AddressDeviceManager's host device): the model's registers.
            var local = new AddressDeviceInfo { IsLocalDevice = true };
            foreach (var register in model.Registers)
                local.Registers.Add(register);
            container.RegisterInstance(Fake.Of<IAddressDeviceManager>((name, args) => name.StartsWith("GetLocalDevice") ? local : null));
            try
            {
                var panel = HMIProjectInfo.CreateAsChild();
                panel.ID = model.ID;
                HmiConfigSetTests._panel = panel;
                var folder = Path.Combine(MonoProcess.NewFolder(), "Line1");
                new ICSharpCode.SharpZipLib.Zip.FastZip().ExtractZip(Path.Combine(home, "..", "Template", "HMI", "HMI070.tpl"), folder, null);
                panel.SaveToFile(HmiPathManager.GetConnectionFileName(folder));
                var project = FsProject.Create(new DirectoryName(folder), "Line1");
                DALInit.SetProjectDir(folder);

                project.LoadItems(new ProgressMonitor());
                var services = new FsServiceContainerImpl(project, Fake.Of<IHmiProject>());

                Assert.Equal("HMI070", project.HMIInfo.Name);
                Assert.Equal(8888, project.HMIConfigInfo.VideoOutputInfo.PortFixed);
                Assert.IsType<ProjectGraphLibraryService>(services.GetService(typeof(IProjectGraphLibraryService), null));
            }
            finally
            {
                modelList.SetValue(null, null);
                FsProjectService.SetProjectState(state);
            }
        }
    }
}
