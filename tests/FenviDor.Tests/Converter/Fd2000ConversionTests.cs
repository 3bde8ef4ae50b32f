using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using Fd2000Conversion;
using FenviDor.Asynchronous;
using FenviDor.HMI;
using FenviDor.Hmi;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.HMI.Window;
using FenviDor.Hmi.Window;
using FenviDor.Hmi.Transform;
using FenviDor.Models.HMI;
using FenviDor.Utility;
using FenviDor.Workbench;
using HmiTransform;
using ProjectConversion;
using Torvoto;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Converter
{
    /// <summary>A legacy FD2000 project converted by 001's conversion job and its entries.</summary>
    [Collection("IDE host")]
    public class Fd2000ConversionTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "converter-fd2000-" + Guid.NewGuid().ToString("N"));
        private readonly List<Error> _errors = new List<Error>();
        private readonly List<string> _output = new List<string>();
        private readonly string _project;
        private readonly string _hmi;

        public Fd2000ConversionTests()
        {
            Directory.CreateDirectory(_dir);
            var container = new UnityContainer();
            container.RegisterInstance(Fake.Of<IMessageLoop>((name, args) => name == "get_Thread" ? Thread.CurrentThread : null));
            // The DTO helpers log through the program's logging service.
            container.RegisterInstance(Fake.Of<global::Torvoto.Services.ILoggingService>((name, args) => null));
            IoC.Initialize(new UnityDependencyResolver(container));
            // Mono reads the serializers' configuration section on first use, and two threads that do so at once
            // collide ("Item has already been added"); the window export serializes on several threads, so one
            // serialization runs here first.
            new System.Runtime.Serialization.DataContractSerializer(typeof(HMIWindowInfoDto)).WriteObject(Stream.Null, new HMIWindowInfoDto());

            _project = Write("Line1.EV",
                "<EVProject Name=\"Line1\">" +
                "<HMIs><HMI SystemID=\"12\" ProjectID=\"1\"><Info><ExtInfo><DefaultLanguage>1</DefaultLanguage><TextLibraryLanguage>2</TextLibraryLanguage></ExtInfo></Info></HMI></HMIs>" +
                "<DefaultLangFontInfo>" +
                "<VectorFont FontType=\"true\" VectorFontName=\"Arial\" VectorFontSize=\"12\" VectorFontColor=\"#a0a0a4\" VectorFontAlign=\"1\" />" +
                "<VectorFont FontType=\"false\" VectorFontName=\"\" VectorFontSize=\"16\" VectorFontColor=\"blue\" VectorFontBold=\"true\" />" +
                "</DefaultLangFontInfo>" +
                "<TextObjects>" +
                "<LableText Name=\"Alarm\" StateCount=\"2\"><State><Text>Off</Text><Text>Aus</Text></State><State><Text>On</Text><Text>Ein</Text></State></LableText>" +
                "<LableText Name=\"Pump\" StateCount=\"1\"><State><Text>Pump</Text><Text>Pumpe</Text></State></LableText>" +
                "</TextObjects></EVProject>");
            _hmi = Write("HMI1.whe", "<HMI Name=\"Panel\"><Frames><Window ProjectID=\"1\" Name=\"Main\" /></Frames><Macros /></HMI>");
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private string Write(string name, string xml)
        {
            var path = Path.Combine(_dir, name);
            File.WriteAllText(path, xml);
            return path;
        }

        private void Convert(int knownSystemId, params IConfigurationEntry[] entries)
        {
            var device = Fake.Of<FdConfiguration>((name, args) => "FE2070");
            var devices = Fake.Of<IDeviceManager>((name, args) => (int)args[0] == knownSystemId ? device : null);
            var target = Fake.Of<IHmiConfiguration>((name, args) => null);
            var provider = Fake.Of<IHmiConfigurationProvider>((name, args) => name == "TryGetConfig" ? target : null);
            var configurations = Fake.Of<IDeviceConfigurationService>((name, args) => name == "get_HmiProvider" ? provider : null);
            var job = new HmiProjectTransformJob(devices, configurations, new global::Torvoto.Services.ResourceStringParser(),
                Fake.Of<global::Torvoto.Services.ILoggingService>((name, args) => null),
                entries.Length != 0 ? entries : new IConfigurationEntry[] { new global::Hmi.TextLibExport.TextLibExporter(), new global::LanguageConfig.HmiLanguageConfigConverter() });
            IProgressMonitor monitor = null;
            monitor = Fake.Of<IProgressMonitor>((name, args) => name == "CreateSubTask" ? monitor : null);
            var request = new ConversionRequest(_project, _hmi, Path.Combine(_dir, "out"), 1, 5,
                monitor, _errors.Add,
                Fake.Of<IOutputCategory>((name, args) => { lock (_output) _output.Add(args[0].ToString()); return null; }));

            job.TransformAsync(request).Wait();
        }

        [Fact]
        public void ALegacyProjectBecomesATextLibraryAndLanguagesInTheProjectsFolder()
        {
            Convert(12);

            Assert.Empty(_errors);
            var library = DataContractSerializerHelper.LoadDto<TextLibConfigInfoDto>(
                HmiPathManager.GetTextLibraryFileName(Path.Combine(_dir, "out", "Line1")));
            Assert.Equal(new[] { "Alarm", "Pump" }, library.TextItemInfos.Select(t => t.Name));
            var alarm = library.TextItemInfos[0];
            Assert.Equal(2, alarm.StatusCount);
            Assert.Equal(new[] { "On", "Ein" }, alarm.TextStatusInfos[1].LanguageTextInfos.Select(t => t.LanguageText));
            Assert.Equal(new[] { 1, 2 }, alarm.TextStatusInfos[1].LanguageTextInfos.Select(t => t.LanguageSN));

            var languages = DataContractSerializerHelper.LoadDto<LanguageConfigInfoDto>(
                (string)HmiPathManager.Configurations.GetLanguageConfigFileName(new DirectoryName(Path.Combine(_dir, "out", "Line1"))));
            Assert.Equal(2, languages.DefaultLanguageInfoSN);
            Assert.Equal(new[] { 1, 2 }, languages.LanguageInfos.Select(l => l.SN));
            var first = languages.LanguageInfos[0].FontInfo;
            Assert.Equal(FontTypeDto.Vector, first.FontType);
            Assert.Equal("Arial", first.FontName);
            Assert.Equal("#FFA0A0A4", first.FontColor);
            Assert.Equal(FontAlignmentDto.Center, first.Alignment);
            var second = languages.LanguageInfos[1].FontInfo;
            Assert.Equal(FontTypeDto.Library, second.FontType);
            Assert.Equal(FontInfoDto.Default().FontName, second.FontName);
            Assert.True(second.IsBold);
            Assert.Equal("#FF000000", second.FontColor);
            Assert.Contains(_output, line => line.Contains("\"blue\""));
        }

        [Fact]
        public void AnHmiOfAnUnknownDeviceIsReportedAndNothingIsWritten()
        {
            Convert(99);

            Assert.Single(_errors);
            Assert.False(Directory.Exists(Path.Combine(_dir, "out")));
        }

        [Fact]
        public void LegacyWindowsBecomeWindowFilesOfTheirKindAndTheStartWindowIsItsFirst()
        {
            Write("Line1.EV", "<EVProject Name=\"Line1\"><HMIs><HMI SystemID=\"12\" ProjectID=\"1\"><Info><ExtInfo>" +
                "<DefaultWindow>1</DefaultWindow><CommonWindow>2</CommonWindow></ExtInfo></Info></HMI></HMIs></EVProject>");
            Write("HMI1.whe", "<HMI Name=\"Panel\"><Frames>" +
                "<Window ProjectID=\"1\" Name=\"Main\" Security=\"0\" Transparent=\"3\"><Position><Width>800</Width><Height>480</Height></Position>" +
                "<Border Width=\"2\" Color=\"#ff0000\" /><Parts /></Window>" +
                "<Window ProjectID=\"2\" Name=\"Shared\"><Position><Width>800</Width><Height>60</Height></Position>" +
                "<Border Width=\"0\" Color=\"#000000\" /><Parts /></Window>" +
                "</Frames><Macros /></HMI>");
            var container = new UnityContainer();
            var resolver = new UnityDependencyResolver(container);
            container.RegisterType<ILayoutService, global::HmiWindowTransform.HmiWindowConverter>();

            Convert(12, new global::Hmi.WindowExport.ParallelWindowExporter(resolver),
                new global::HmiConfigTransform.HmiConfigTransformer(Fake.Of<global::Torvoto.Services.IStringParser>((name, args) => "no window {0}")));

            Assert.Empty(_errors);
            var folder = new DirectoryName(Path.Combine(_dir, "out", "Line1"));
            var windows = HmiPathManager.Windows.GetWindowFileNames(folder)
                .Select(f => DataContractSerializerHelper.LoadDto<HMIWindowInfoDto>((string)f)).OrderBy(w => w.Name).ToList();
            Assert.Equal(new[] { "Main", "Shared" }, windows.Select(w => w.Name));
            var main = windows[0];
            Assert.Equal(HMIWindowTypeDto.Basic, main.Type);
            Assert.Equal(480, main.Height);
            Assert.Equal(80, main.WindowBackground.Opacity);
            Assert.Equal(2, main.SecurityLevel);
            Assert.Equal(2, main.WindowBorder.BorderThickness);
            Assert.Equal(HMIWindowTypeDto.Public, windows[1].Type);
            Assert.Single(HmiPathManager.Windows.GetWindowFileNames(folder, WindowType.Public));
            var config = DataContractSerializerHelper.LoadDto<GlobalConfigInfoDto>(
                (string)HmiPathManager.Configurations.GetGlobalConfigFileName(folder));
            Assert.Equal(main.UniqueId, config.InitWindow);
            // The legacy project names no screensaver frame: reported, left empty.
            Assert.Equal(Guid.Empty, config.ScreensaverWindow);
            Assert.Contains("no window 0", _output);
        }

        [Fact]
        public void ABacklightTimeWithNoScreensaverKeepsBacklightSavingOn()
        {
            Write("Line1.EV", "<EVProject Name=\"Line1\"><HMIs><HMI SystemID=\"12\" ProjectID=\"1\"><Info><ExtInfo>" +
                "<ScreenSaverTime>10</ScreenSaverTime><RealScrSaverTime>0</RealScrSaverTime></ExtInfo></Info></HMI></HMIs></EVProject>");

            Convert(12, new global::HmiConfigTransform.HmiConfigTransformer(Fake.Of<global::Torvoto.Services.IStringParser>((name, args) => "no window {0}")));

            var config = DataContractSerializerHelper.LoadDto<GlobalConfigInfoDto>(
                (string)HmiPathManager.Configurations.GetGlobalConfigFileName(new DirectoryName(Path.Combine(_dir, "out", "Line1"))));
            Assert.True(config.BacklitConservationIsEnabled);
            Assert.Equal(10, config.BacklitConservationTime);
            Assert.False(config.ScreensaverIsEnabled);
        }

        [Fact]
        public void TheTransformCommandsRegistryServesItsHandlerAndAWholeConversion()
        {
            Write("Line1.EV", "<EVProject Name=\"Line1\"><HMIs><HMI SystemID=\"12\" ProjectID=\"1\"><Info>" +
                "<NetInfo><IP>192.0.2.7</IP><SubNetMask>255.255.255.0</SubNetMask><Port>8000</Port><Gateway>192.0.2.1</Gateway></NetInfo>" +
                "<ExtInfo><DefaultWindow>1</DefaultWindow></ExtInfo></Info></HMI></HMIs></EVProject>");
            Write("HMI1.whe", "<HMI Name=\"Panel\"><Frames><Window ProjectID=\"1\" Name=\"Main\"><Position><Width>800</Width><Height>480</Height></Position>" +
                "<Border Width=\"1\" Color=\"#000000\" /><Parts><draw Type=\"Text\"><Position><Left>10</Left><Top>20</Top><Right>110</Right>" +
                "<Bottom>40</Bottom></Position><Source>Hello</Source></draw><draw Type=\"Line\" /></Parts></Window></Frames><Macros /></HMI>");
            var container = new UnityContainer();
            IoC.Initialize(new UnityDependencyResolver(container));
            container.RegisterInstance(Fake.Of<IMessageLoop>((name, args) => name == "get_Thread" ? Thread.CurrentThread : null));
            container.RegisterInstance(Fake.Of<global::Torvoto.Services.ILoggingService>((name, args) => null));
            container.RegisterInstance(Fake.Of<global::Torvoto.Services.IStringParser>((name, args) => "text {0}"));
            var target = Fake.Of<IHmiConfiguration>((name, args) => name == "get_Name" ? "Target" : null);
            var provider = Fake.Of<IHmiConfigurationProvider>((name, args) => name == "TryGetConfig" ? target : null);
            container.RegisterInstance(Fake.Of<IDeviceConfigurationService>((name, args) => name == "get_HmiProvider" ? provider : null));
            container.RegisterInstance(Fake.Of<IOutputPad>((name, args) => Fake.Of<IOutputCategory>((n, a) => { lock (_output) _output.Add(a.Length != 0 ? a[0] + "" : n); return null; })));
            foreach (var service in new[] { typeof(global::Torvoto.Services.IMessageService), typeof(Caliburn.Micro.IWindowManager), typeof(IStatusBarService) })
                container.RegisterInstance(service, Fake.Of(service, (name, args) => null));
            UnityRegister.Register(container);
            // The project file's entry reads the product information, whose interface names a WPF type Mono lacks.
            container.RegisterInstance<IConfigurationEntry>("Project", Fake.Of<IConfigurationEntry>((name, args) => null));

            Assert.NotNull(IoC.Resolve<global::Fd2000TransformTool.Fd2000TransformHandler>());
            Assert.True(IoC.Resolve<IDataChecker>().ValidateHmis(_project, IoC.Resolve<IOutputPad>().GetOrCreateCategory("check")));
            Assert.Equal("FE2070", IoC.Resolve<IDeviceManager>().GetDeviceInfo(12).Name);
            IProgressMonitor monitor = null;
            monitor = Fake.Of<IProgressMonitor>((name, args) => name == "CreateSubTask" ? monitor : null);
            IoC.Resolve<ISourceService>().TransformAsync(new ConversionRequest(_project, _hmi, Path.Combine(_dir, "out"), 1, 5, monitor, _errors.Add,
                IoC.Resolve<IOutputPad>().GetOrCreateCategory("transform"))).Wait();

            Assert.Empty(_errors);
            var folder = Path.Combine(_dir, "out", "Line1");
            var connection = DataContractSerializerHelper.LoadDto<global::FenviDor.HMIWizard.HMIProjectInfoDto>(HmiPathManager.GetConnectionFileName(folder));
            Assert.Equal("Target", connection.Name);
            Assert.Equal("192.0.2.7", connection.LocalConnectionInfo.IP);
            Assert.Equal(8000, connection.LocalConnectionInfo.Port);
            Assert.Equal(global::FenviDor.HMIWizard.IPObtainWayDto.Static, connection.LocalConnectionInfo.IPObtainWay);
            var window = DataContractSerializerHelper.LoadDto<HMIWindowInfoDto>((string)HmiPathManager.Windows.GetWindowFileNames(new DirectoryName(folder)).Single());
            // The text drawing becomes a static text; the line drawing has no converter and is left out.
            var text = Assert.IsType<global::FenviDor.Components.Graphicses.StaticTextInfoDto>(window.Graphicses.Single());
            Assert.Equal(100, text.NormalInfo.Position.Width);
            Assert.Equal("Hello", text.NormalInfo.StaticTextContentInfos.Single().LabelContent);
        }

        [Fact]
        public void AConvertedProjectGetsItsDatabaseAndWindowRowsWhenItIsOpened()
        {
            Write("HMI1.whe", "<HMI Name=\"Panel\"><Frames><Window ProjectID=\"1\" Name=\"Main\"><Position><Width>800</Width><Height>480</Height></Position>" +
                "<Border Width=\"1\" Color=\"#000000\" /><Parts /></Window></Frames><Macros /></HMI>");
            var container = new UnityContainer();
            container.RegisterType<ILayoutService, global::HmiWindowTransform.HmiWindowConverter>();
            Convert(12, new global::Fd2000.ProjectDto.FsProjectDtoBuilder(), new global::Hmi.WindowExport.ParallelWindowExporter(new UnityDependencyResolver(container)));
            Assert.Empty(_errors);
            var folder = new DirectoryName(Path.Combine(_dir, "out", "Line1"));

            // As FsProjectService.LoadProject runs the upgrader before it loads the project (no other project is opened
            // here). The upgrader's constructor takes the product information, whose interface names a WPF type Mono lacks.
            var services = DependencyResolverStartup.Start();
            services.RegisterInstance<global::FenviDor.Hmi.Models.Components.IGraphicModelMapper>(new global::FenviDor.Hmi.Models.Components.GraphicModelMapper());
            services.RegisterInstance(Fake.Of<IAsynchronousWaitDialog>((name, args) => new global::FenviDor.Progress.ProgressMonitor()));
            var updater = (global::FenviDor.Project.HmiProjectUpdater)FormatterServices.GetUninitializedObject(typeof(global::FenviDor.Project.HmiProjectUpdater));
            typeof(global::FenviDor.Project.HmiProjectUpdater).GetField("_projectStatusService", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(updater, new global::FenviDor.Project.FsProjectStatusService());
            updater.Initialize(new ICSharpCode.Core.FileName((string)HmiPathManager.GetProjectFileName(folder, "Line1")), false);
            Assert.True(updater.DoUpdate());

            Assert.True(File.Exists(Path.Combine(folder, @"HMI\System\fs2.s3db")));
            Assert.Single(global::FenviDor.DAL.OperationRecordDAL.GetAllWindowInfo());
            Assert.NotNull(global::FenviDor.DAL.PaymentDAL.GetPaymentManage());
        }
    }
}
