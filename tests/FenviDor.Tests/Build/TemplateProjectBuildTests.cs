using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Linq;
using SystemSegmentBuild;
using AlertEventBuild;
using AuthBuild;
using BuildContexts;
using BuildPipeline;
using BuildSegments;
using BuildServices;
using ConfigRules;
using FenviDor.Build;
using FenviDor.DAL;
using FenviDor.HMI;
using FenviDor.HMIWizard;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.GraphLibrary;
using FenviDor.Hmi.Services;
using ICSharpCode.SharpDevelop;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Tests.Operations;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using FenviDor.Options;
using FenviDor.Progress;
using FenviDor.Project;
using FenviDor.Tests.Configs;
using FenviDor.Tests.Programs;
using FenviDor.Workbench;
using GradeBuild;
using ICSharpCode.Core;
using LanguageBuild;
using LanguageConfiguration;
using App.GraphLibrary.UsedGraphs;
using GraphLibraryBuild;
using PlanTaskBuilding;
using PlcControlBuilding;
using RemoteBuilding;
using SampleBuilding;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// A project made from the shipped template (as Project/ProjectLoaderTests makes it) builds: its system, language,
    /// PLC control, alarm, task, user group, user, communication, remote, sampling and library segments come out of the
    /// builders App/Segments/StartSegmentBuilder runs (as far as Mono allows: see the notes in the test), and the window
    /// check passes on the template's screens.
    /// </summary>
    [Collection("IDE host")]
    public class TemplateProjectBuildTests : IDisposable
    {
        private readonly FenviDor.Models.ProjectState _state = FsProjectService.GetProjectState();

        [Fact]
        public void AProjectMadeFromTheTemplateBuildsItsSegmentsAndChecksItsScreens()
        {
            var home = AppDomain.CurrentDomain.BaseDirectory;
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<ICultureOptions>(new DecryptCommandTests.Culture(new CultureLanguage("zh", "Chinese")));
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IAsynchronousWaitDialog>((name, args) => new ProgressMonitor()));
            container.RegisterInstance(Fake.Of<IBuildMessageService>());
            container.RegisterInstance(Fake.Of<IErrorPad>());
            container.RegisterInstance<FenviDor.Hmi.Models.Components.IGraphicModelMapper>(new FenviDor.Hmi.Models.Components.GraphicModelMapper());
            var checkers = new FenviDor.Hmi.Models.Rule.CheckerFactory();
            checkers.RegisterDefault();
            container.RegisterInstance<FenviDor.Hmi.Models.Rule.ICheckerFactory>(checkers);
            IHmiProject open = null;
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? open : null));
            container.RegisterInstance(Fake.Of<IGraphLibraryViewService>());
            GraphLibraryUnityRegistry.Register(container);
            container.RegisterInstance<IDeviceConfigurationService>(new FenviDor.Device.Configuration.DeviceConfigurationService());
            var model = HmiConfigSetTests.OpenPanel(XElement.Load(Path.Combine(home, "..", "Device", "HMI", "HMI_index.cfg"))
                .Element("HMITypes").Element("HMIType").ToString()).HMIConfig;
            var models = (HMIConfigCollection)FormatterServices.GetUninitializedObject(typeof(HMIConfigCollection));
            typeof(Collection<HMIConfig>).GetField("items", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(models, new List<HMIConfig> { model });
            var modelList = typeof(HMIConfigCollection).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
            modelList.SetValue(null, models);
            var local = new AddressDeviceInfo { IsLocalDevice = true };
            foreach (var register in model.Registers)
                local.Registers.Add(register);
            container.RegisterInstance(Fake.Of<IAddressDeviceManager>((name, args) => name.StartsWith("GetLocalDevice") ? local : null));
            var panel = HMIProjectInfo.CreateAsChild();
            panel.ID = model.ID;
            HmiConfigSetTests._panel = panel;
            var folder = Path.Combine(MonoProcess.NewFolder(), "Line1");
            new ICSharpCode.SharpZipLib.Zip.FastZip().ExtractZip(Path.Combine(home, "..", "Template", "HMI", "HMI070.tpl"), folder, null);
            // The wizard's local connection page (LocalConnectionSettingViewModel) fills the panel's addresses from its settings.
            var settings = FenviDor.HMIWizard.Utils.SettingsHelper.Instance;
            panel.LocalConnectionInfo.IP = settings.GetApplicationSettingValue("LocalHmiIP");
            panel.LocalConnectionInfo.GateWay = settings.GetApplicationSettingValue("LocalHmiGateWay");
            panel.LocalConnectionInfo.SubnetMask = settings.GetApplicationSettingValue("LocalHmiSubnetMask");
            panel.LocalConnectionInfo.DNS1 = settings.GetApplicationSettingValue("LocalHmiDns1");
            panel.LocalConnectionInfo.DNS2 = settings.GetApplicationSettingValue("LocalHmiDns2");
            panel.SaveToFile(HmiPathManager.GetConnectionFileName(folder));
            DALInit.SetProjectDir(folder);
            HmiServiceContainer.Instance().Reset();
            var services = HmiServiceContainer.Instance();
            // Under Mono neither the container nor the constructors can make the font builder or the language service
            // (both take the font file service, which names WPF's FontFamily): they are made as their constructors make
            // them, the language service holding the font file service's default font and the project's languages.
            var fonts = (FontCache.FontCacheBuilder)FormatterServices.GetUninitializedObject(typeof(FontCache.FontCacheBuilder));
            foreach (var list in new[] { "m_ttfFontFileAndId", "m_pcfFontAndId" })
                BuildProject.Keep(fonts, list, new Dictionary<string, ushort>());
            BuildProject.Keep(fonts, "m_fontFileNames", new Dictionary<string, string>());
            BuildProject.Keep(fonts, "m_fontFileTexts", new Dictionary<string, System.Text.StringBuilder>());
            // Its glyph list holds WPF images (List<FontDescriptor> cannot start under Mono): the window check reaches the
            // builder through a stand-in that clears no glyphs.
            BuildProject.Keep(services, "_fontCacheBuilder", Fake.Of<HmiResources.IHmiResourceService>((name, args) =>
                name == "ClearCaches" ? null : typeof(HmiResources.IHmiResourceService).GetMethod(name).Invoke(fonts, args)));
            ConfigurationCache.ProjectConfigCache.GetInstance().ChangeDirectory(new global::Torvoto.DirectoryName(folder));
            var languages = (HmiLanguageConfiguration.LanguageConfigService)FormatterServices.GetUninitializedObject(typeof(HmiLanguageConfiguration.LanguageConfigService));
            BuildProject.Keep(languages, "defaultFontName", "Alibaba PuHuiTi");
            languages.Initialize(ConfigurationCache.ProjectConfigCache.GetInstance().GetLanguageConfig());
            BuildProject.Keep(services, "_languageConfigService", languages);
            // As BuildService.Init makes the build's context (its metadata step names WPF's colours and stops under Mono).
            var context = IoC.Resolve<ProjectBuildContext>();
            context.AttachProject(new global::Torvoto.FileName(HmiPathManager.GetProjectFileName(folder, "Line1")));
            var errors = IoC.Resolve<ErrorReporting.RuleContext>();
            errors.Initialize(context);
            typeof(BuildService).GetMethod("SetHmiContext", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(BuildService.Instance, new object[] { context });

            // The segments, in App/Segments/StartSegmentBuilder's order, with no project open in the designer (its device
            // service is made by HmiInitializationTask, not here); the operation records as the window check loads them.
            services.LoadOperationRecords(context);
            // The system segment stops under Mono at its product information step (SetGlobalHmiParams: the product's
            // interface names WPF's ImageSource), which it reports as a located error; its steps run one by one up to it.
            var system = IoC.Resolve<PropertyAccessors>();
            Assert.IsType<LocationState.LocationFrames>(Record.Exception(() => system.Build(context)));
            foreach (var step in new[] { "ApplyUploadPassword", "ApplyProjectProtection", "ApplyInstalment", "ApplyEncryptedPassword", "ApplyMd5Signature", "ApplyDeveloperSignature", "ApplyScreenSettings", "ApplyByteOrder", "ApplyInitWindow", "ApplyDropDownWindow", "ApplyNetAccess", "ApplyClockSource", "ApplyAudio", "ApplyFocusStyle", "ApplyIpObtainWay", "WriteLogEntry", "SetMainWindow", "WriteLanIp", "ApplyHistorySettings" })
                typeof(PropertyAccessors).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(system, new object[] { new FenviDor.Build.Common.Structs.SysSeg() });
            IoC.Resolve<LangSegBuilder>().Build(context.Services.LanguageService());
            IoC.Resolve<PlcControlBuilder2>().Build(context);
            IoC.Resolve<AlertEventBuilder>().Build(context);
            IoC.Resolve<PlanTaskBuilder>().Build(context);
            IoC.Resolve<GradeSegmentBuilder>().Build(context);
            IoC.Resolve<AuthSegmentBuilder>().Build(context);
            IoC.Resolve<SegmentBuilder>().Build(context);
            IoC.Resolve<RemoteBuilder>().Build(context);
            IoC.Resolve<SampleSegmentBuilder>().Build(context);
            // The library segment's first step, the font library, reads the font builder's glyph list, which Mono cannot
            // make (above); its graph step runs as LibSegBuilder runs it (the picture step's builder names WPF's colours).
            IEnumerable<UsedGraphKey> used;
            IoC.Resolve<GraphLibBuilder>().Build(context, out used);

            // The designer's open project, loaded as ProjectLoaderTests loads it (the window check reads its user levels).
            var project = FsProject.Create(new DirectoryName(folder), "Line1");
            project.LoadItems(new ProgressMonitor());
            FsServiceContainer projectServices = null;
            open = Fake.Of<IHmiProject>((name, args) => name == "get_Services" ? projectServices : null);
            projectServices = new FsServiceContainerImpl(project, open);
            new UserLevelRegister().Register(projectServices, project, open);
            // The window check of WindowService.CheckAndBuildAllWindows, window by window (its window build, the screens
            // segment, names WPF and stops under Mono), after the font folder is set as BuildService.CheckAndBuildWindow sets it.
            fonts.BuildResources(context);
            foreach (var file in Directory.GetFiles(Path.Combine(folder, "HMI", "Frame"), "*.wcfg", SearchOption.AllDirectories))
            {
                var window = HmiWindowModel.Load(new global::Torvoto.FileName(file));
                errors.CurrentWindow = window.UniqueId;
                services.DataLibraryService().ValidateWindow(window);
                IoC.Resolve<FenviDor.Hmi.Models.Rule.ICheckerFactory>().Create(window).Check(errors, new FenviDor.Locating.Location().AppendNew(RootLocationTable.Windows));
            }
            Assert.False(errors.HasErrors);
        }

        /// <summary>The build's services and the model list are one instance: what the test placed in them goes with it.</summary>
        public void Dispose()
        {
            HmiServiceContainer.Instance().Reset();
            FsProjectService.SetProjectState(_state);
            typeof(BuildService).GetMethod("SetHmiContext", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(BuildService.Instance, new object[] { null });
            typeof(HMIConfigCollection).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}
