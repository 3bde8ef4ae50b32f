using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml.Linq;
using Csla;
using FenviDor.DAL;
using FenviDor.HMI;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using FenviDor.Asynchronous;
using FenviDor.Progress;
using FenviDor.Workbench;
using ICSharpCode.Core;
using Torvoto.FsDataException;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Configs
{
    /// <summary>
    /// A project's settings set (the HMI\System\*.cfg files and the payment row of its database) as HMIConfigInfo
    /// loads it step by step and saves it back.
    /// </summary>
    [Collection("IDE host")]
    public class HmiConfigSetTests : IDisposable
    {
        internal static HMIProjectInfo _panel;
        private static bool _stringsWritten;

        internal readonly string _project = Path.Combine(Path.GetTempPath(), "configs-set-" + Guid.NewGuid().ToString("N"));

        /// <summary>Served to AppService as "GetCurrentHMIInfo" (ServiceTable): the open project's panel.</summary>
        public static HMIProjectInfo CurrentHmiInfo()
        {
            return _panel;
        }

        public HmiConfigSetTests()
        {
            Directory.CreateDirectory(_project);
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IHmiProjectService>(new NoOpenProject());
            container.RegisterInstance<IAddressDeviceManager>(new PanelOnly());
            container.RegisterInstance<IAsynchronousWaitDialog>(new NoWaitDialog());
            // Only the panel's model is read here. The wizard takes it from the device index through the product's OEM
            // information, a WPF-bound interface that Mono can't load, and a new panel reads the printer list beside the
            // program: the model is handed in as that lookup would.
            OpenPanel("<HMIType ID=\"7\" Name=\"P7\" SeriesName=\"P\" Runtime=\"c100\" />");

            GlobalConfigInfo.TryLoadAsChild(File("GlobalConfigInfo")).Save();
            LanguageConfigInfo.TryLoadAsChild(File("LanguageConfigInfo")).Save();
            FontTemplateConfigInfo.TryLoadAsChild(File("FontTemplateConfigInfo")).Save();
            UserLevelConfigInfo.TryLoadAsChild(File("UserLevelConfigInfo")).Save();
            UserPermissionConfigInfo.TryLoadAsChild(File("UserPermissionConfigInfo")).Save();
            PlanTaskConfigInfo.TryLoadAsChild(File("PlanTaskConfigInfo")).Save();
            DataSampleConfigInfo.TryLoadAsChild(File("DataSampleConfigInfo")).Save();
            PLCControlConfigInfo.TryLoadAsChild(File("PLCControlConfigInfo")).Save();
            AlertAndEventConfigInfo.TryLoadAsChild(File("AlertAndEventConfigInfo")).Save();
            EmailConfigInfo.TryLoadAsChild(File("EmailConfigInfo")).Save();
            ExtendedPropertyInfo.TryLoadAsChild(File("ExtendedPropertyInfo")).Save();
            MonitoringRegisterConfigInfo.TryLoadAsChild(File("MonitoringRegisterConfigInfo")).Save();
            VideoOutputInfo.TryLoadAsChild(File("VideoOutputInfo")).Save();
            Assert.True(DALInit.InitDBFile(_project));
        }

        /// <summary>Makes the panel of the given model (an HMIType element of the device index) the open project's.</summary>
        internal static HMIProjectInfo OpenPanel(string hmiType)
        {
            // Messages that the models format with a number (written once: the resource manager holds the file).
            var strings = AppDomain.CurrentDomain.BaseDirectory;
            if (!_stringsWritten)
            {
                using (var writer = new ResourceWriter(Path.Combine(strings, "ConfigSetStrings.resources")))
                {
                    writer.AddResource("ValidStringMaxLength", "At most {0} characters.");
                    writer.AddResource("MaxLengthRuleMessage", "At most {0} characters.");
                    writer.AddResource("HMI.PasswordLevel", "Level {0}");
                }
                ResourceService.RegisterNeutralStrings(ResourceManager.CreateFileBasedResourceManager("ConfigSetStrings", strings, null));
                _stringsWritten = true;
            }
            var model = HMIConfig.Load(XElement.Parse(hmiType), new AllPanels());
            _panel = (HMIProjectInfo)Activator.CreateInstance(typeof(HMIProjectInfo), true);
            typeof(HMIProjectInfo).GetField("hmiConfig", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(_panel, model);
            return _panel;
        }

        public void Dispose()
        {
            Directory.Delete(_project, true);
        }

        [Fact]
        public void TheSetLoadsFromItsFilesAndIsSavedBack()
        {
            var config = HMIConfigInfo.Load(_project, new ProgressMonitor());
            Assert.False(config.ExtendedPropertyInfo.IsVectorFont);
            Assert.True(config.PaymentConfig.IsCheckPayment);

            config.ExtendedPropertyInfo.IsVectorFont = true;
            config.GlobalConfigInfo.BuzzerTime = 75;
            config.PaymentConfig.ManufacturerCode = "M-42";
            config.Save();

            var loaded = HMIConfigInfo.Load(_project, new ProgressMonitor());
            Assert.True(loaded.ExtendedPropertyInfo.IsVectorFont);
            Assert.Equal(75d, loaded.GlobalConfigInfo.BuzzerTime);
            Assert.Equal("M-42", loaded.PaymentConfig.ManufacturerCode);
            Assert.Equal(1, PaymentDAL.GetPaymentManage().Rows.Count);
        }

        [Fact]
        public void TheVideoOutputPageLoadsAndIsSavedBack()
        {
            // The set's video output file as its defaults save it.
            var config = HMIConfigInfo.Load(_project, new ProgressMonitor());
            Assert.Equal(8888, config.VideoOutputInfo.PortFixed);

            config.VideoOutputInfo.IsUseVideoOutput = true;
            config.VideoOutputInfo.PortFixed = 9000;
            config.Save();

            var loaded = HMIConfigInfo.Load(_project, new ProgressMonitor());
            Assert.True(loaded.VideoOutputInfo.IsUseVideoOutput);
            Assert.Equal(9000, loaded.VideoOutputInfo.PortFixed);
        }

        [Fact]
        public void AlarmItemsAreSavedWithTheSet()
        {
            var config = HMIConfigInfo.Load(_project, new ProgressMonitor());
            config.AlertAndEventConfigInfo.AlertAndEventItems.Add(AlertAndEventItem.CreateAsChild(1));
            config.Save();

            Assert.Single(HMIConfigInfo.Load(_project, new ProgressMonitor()).AlertAndEventConfigInfo.AlertAndEventItems);
        }

        [Fact]
        public void AnOldAlarmFileWithoutAGlobalSetLoadsAsTheBuildReadsTheSet()
        {
            // An alarm settings file of version 1 that holds no global set, read as 058 HmiConfigurationService reads
            // the set for the build's addresses.
            FenviDor.Utility.DataContractSerializerHelper.SaveDto(new AlertAndEventConfigInfoDto { Version = 1, ImportExportType = ImportExportTypeDto.Csv }, File("AlertAndEventConfigInfo"));

            var alarms = FenviDor.Hmi.Models.HMIConfigModel.Load(new global::Torvoto.DirectoryName(_project)).AlertAndEventConfigInfo;

            Assert.Equal(FenviDor.Hmi.AddressLabel.ImportExportType.Csv, alarms.ImportExportType);
        }

        [Fact]
        public void AnAddedUserKeepsItsLimitedPermission()
        {
            var users = HMIConfigInfo.Load(_project, new ProgressMonitor()).UserPermissionConfigInfo.UserPermissionInfos;
            var user = UserPermissionInfo.CreateAsChild("operator");
            user.IsFullPermission = false;

            users.AddUserPermissionInfo(user);

            Assert.False(users.Last().IsFullPermission);
        }

        [Fact]
        public void AMissingFileStopsTheLoadAndNamesTheFile()
        {
            var lost = File("PLCControlConfigInfo");
            System.IO.File.Delete(lost);

            // As the project service reads it: the data portal's business exception.
            var e = Assert.Throws<DataPortalException>(() => HMIConfigInfo.Load(_project, new ProgressMonitor()));
            Assert.Equal(lost, Assert.IsType<FsProjectFileLostException>(e.BusinessException).Path);
        }

        private string File(string name)
        {
            var file = Path.Combine(_project, @"HMI\System\" + name + ".cfg");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            return file;
        }

        internal class NoOpenProject : IHmiProjectService
        {
            public IHmiProject CurrentProject { get { return null; } }
            public bool IsProjectClosing { get { return false; } }
            public event EventHandler<HmiProjectEventArgs> ProjectLoaded { add { } remove { } }
            public event EventHandler<HmiProjectEventArgs> ProjectClosed { add { } remove { } }
            public bool IsProjectOpened(string projectLocation, string projectName) { return false; }
            public void LoadProject(string projectLocation, string projectName) { throw new NotSupportedException(); }
        }

        /// <summary>The panel with no devices; of its registers only RW, where the video output's port may be read.</summary>
        private class PanelOnly : IAddressDeviceManager
        {
            private readonly AddressDeviceInfo _local = new AddressDeviceInfo { Registers = { new RegisterInfo { Name = "RW", Id = 3 } } };
            public IList<AddressDeviceInfo> AddressDevices { get { return new List<AddressDeviceInfo>(); } }
            public IList<AddressDeviceInfo> AddressDevicesWithoutRecipe { get { return new List<AddressDeviceInfo>(); } }
            public AddressDeviceInfo GetAddressDeviceInfo(Guid deviceId) { return null; }
            public RegisterInfo GetRegisterInfo(Guid deviceId, uint registerId, bool bitOrWord) { return null; }
            public AddressDeviceInfo GetLocalDeviceInfo() { return _local; }
            public AddressDeviceInfo GetLocalDeviceInfoFromHMIProjectInfo(object hmi, bool isNewProject = false) { return _local; }
            public void ClearRegisterCache() { }
        }

        /// <summary>Runs the work at once, with no dialog.</summary>
        private class NoWaitDialog : IAsynchronousWaitDialog
        {
            public IProgressMonitor ShowWaitDialog(string titleName, bool allowCancel = false, bool topMost = false) { return new ProgressMonitor(); }
            public int ShowDialogCount() { return 0; }
            public void ShowWaitDialogForAsyncOperation(string titleName, Action<IProgressMonitor> asyncOperation, bool allowCancel = false) { asyncOperation(new ProgressMonitor()); }
            public IProgressMonitor ShowWaitDialogForAsyncOperation2(string titleName, Action<IProgressMonitor> asyncOperation, bool allowCancel = false)
            {
                var monitor = new ProgressMonitor();
                asyncOperation(monitor);
                return monitor;
            }
        }

        internal class AllPanels : IHmiConfigStrategy
        {
            public bool CanPresent(int id) { return true; }
            public bool IsNeedsMapName(int id) { return false; }
            public string MapName(int id) { return null; }
            public bool IsNeedsMapDescription(int id) { return false; }
            public string MapDescription(int id) { return null; }
            public Dictionary<int, string> MapFLink { get { return null; } }
            public HashSet<int> WhiteIds { get { return null; } }
            public HmiDeviceFilterStrategy HmiDeviceFilterStrategy { get { return HmiDeviceFilterStrategy.NoFilter; } }
        }
    }
}
