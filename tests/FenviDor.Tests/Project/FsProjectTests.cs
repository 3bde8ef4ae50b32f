using System;
using System.IO;
using FenviDor.Project;
using FenviDor.Tests.Configs;
using Torvoto.Infrastructure;
using Unity;
using Xunit;

namespace FenviDor.Tests.Project
{
    /// <summary>
    /// A project made as the wizard makes one without a template, opened as FsProjectService opens it, edited, saved
    /// and opened again.
    /// </summary>
    [Collection("IDE host")]
    public class FsProjectTests : IDisposable
    {
        // The settings set of a project (HMI\System\*.cfg and the database), the container and the panel.
        private readonly HmiConfigSetTests _set = new HmiConfigSetTests();

        public void Dispose()
        {
            _set.Dispose();
        }

        [Fact]
        public void AProjectIsCreatedOpenedSavedAndOpenedAgain()
        {
            var container = IoC.Resolve<IUnityContainer>();
            container.RegisterInstance<IProductInformation>(new Product());
            container.RegisterInstance<FenviDor.Options.ICultureOptions>(new Operations.DecryptCommandTests.Culture(new FenviDor.Options.CultureLanguage("en", "English")));
            // As the add-in's registry registers them.
            container.RegisterType<FenviDor.Hmi.Device.Configuration.IDeviceConfigurationService, FenviDor.Device.Configuration.DeviceConfigurationService>(new Unity.Lifetime.ContainerControlledLifetimeManager());
            // The program's panel index, printer list and keyboards, which a new panel reads.
            container.RegisterInstance<FenviDor.HMIWizard.Configurations.IHmiConfigStrategy>(new HmiConfigSetTests.AllPanels());
            ProgramFile(@"Device\HMI\HMI_index.cfg", "<HMIIndex><HMITypes><HMIType ID=\"7\" Name=\"P7\" SeriesName=\"P\" Runtime=\"c100\" /></HMITypes></HMIIndex>");
            ProgramFile(@"Link\Printer\printer.cfg", "<Printers><Printer ID=\"1\" Name=\"Serial printer\" Serial=\"1\" USB=\"0\" Char=\"A\" Driver=\"d1\" /></Printers>");
            var keyboards = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Link\Keyboard");
            Directory.CreateDirectory(keyboards);
            ProgramFile(@"Link\Keyboard\USB.cfg", "<Keyboard ID=\"1\" KBName=\"USB keyboard\" PortType=\"USB\"><MapSettings><Maps lan=\"en\"><Map Keyid=\"1\" id=\"F1\" /><Map Keyid=\"2\" id=\"F2\" /><Map Keyid=\"3\" id=\"F3\" /><Map Keyid=\"4\" id=\"F4\" /><Map Keyid=\"5\" id=\"F5\" /><Map Keyid=\"6\" id=\"F6\" /></Maps></MapSettings><KeySettings><Keys lan=\"en\" /></KeySettings></Keyboard>");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Link\Keyboard\USB.cfg"), Path.Combine(keyboards, "USB.cfg"), true);
            // As the wizard writes them: the panel's connections, then the project file. The panel is the open one.
            var connections = Path.Combine(_set._project, @"HMI\System\ConnectInfo.cfg");
            var panel = FenviDor.Model.XmlFileModelBase<FenviDor.HMIWizard.HMIProjectInfo>.TryLoadAsChild(connections);
            panel.ID = 7;
            panel.SaveToFile(connections);
            HmiConfigSetTests._panel = panel;
            FsProject.Create(new global::Torvoto.DirectoryName(_set._project), "Line1").Save();
            var fileName = Path.Combine(_set._project, "Line1" + FenviDor.Hmi.HmiPathManager.ProjectFileExtension);

            var project = Open(fileName);
            Assert.Equal("Line1", project.Name);

            project.HMIConfigInfo.GlobalConfigInfo.BuzzerTime = 75;
            project.HMIConfigInfo.Save();

            Assert.Equal(75d, Open(fileName).HMIConfigInfo.GlobalConfigInfo.BuzzerTime);
        }

        /// <summary>A file of the program, in the folder beside its own. The program names it with backslashes: one copy
        /// under that name, which it looks for, and one where the XML reader, which takes the name for a URI, opens it.
        /// </summary>
        private static void ProgramFile(string name, string text)
        {
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            File.WriteAllText(Path.Combine(bin, @"..\" + name), text);
            var file = Path.Combine(bin, "..", name.Replace('\\', '/'));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
        }

        /// <summary>As FsProjectService.LoadProject opens a project (its own body can't run here: it names the host's
        /// WPF message box).</summary>
        private static FsProject Open(string fileName)
        {
            var project = FsProject.Load(fileName, true);
            project.LoadItems(new FenviDor.Progress.ProgressMonitor());
            return project;
        }

        /// <summary>The running product: a build of no brand.</summary>
        private class Product : IProductInformation
        {
            public string ProductName { get { return "Studio"; } }
            public string CompanyName { get { return "Maker"; } }
            public string FullVersion { get { return Versioning.Version; } }
            public bool IsOem { get { return false; } }
            public string OemName { get { return null; } }
            public Version Version { get { return Versioning.GetVersion(); } }
            public bool IsHideHelp { get { return false; } }
            public bool IsMutualIncompatible { get { return false; } }
            public bool IsBrandType { get { return false; } }
            public bool IsSupportCloudDownload { get { return false; } }
            public string SupportOEMID { get { return null; } }
        }
    }
}
