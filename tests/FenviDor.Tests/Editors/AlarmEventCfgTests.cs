using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Project;
using FenviDor.HMI;
using FenviDor.HMI.ImportExport;
using FenviDor.Models.HMI;
using FenviDor.Progress;
using FenviDor.Services;
using FenviDor.Workbench;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Editors
{
    /// <summary>
    /// 058's alarm and event configuration file (.cfg): the entries saved with the project's device list and a checksum,
    /// and loaded back through the checksum and the device check, as the system settings' export and import buttons do.
    /// </summary>
    [Collection("IDE host")]
    public class AlarmEventCfgTests
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".cfg");

        public AlarmEventCfgTests()
        {
            var plc = Fake.Of<IDeviceCoreInfo>((name, args) =>
                name == "get_Id" ? (object)new Guid("0b6f4c55-1f9e-4a43-9b8e-3c0e1c1f2a01")
                : name == "get_Name" ? "PLC1"
                : name == "get_DeviceId" ? (object)12
                : name == "get_DeviceType" ? (object)DeviceType.EthernetPLC
                : null);
            var deviceService = Fake.Of<IDeviceService>((name, args) =>
                name == "GetDeviceCoreInfos" ? new[] { plc }
                : name == "get_Devices" ? Fake.Of<global::Torvoto.Collection.IKeyBasedReadonlyCollection<Guid, IDevice>>()
                : (object)null);
            var services = new FsServiceContainerProvider(new ServiceMap(deviceService));
            var project = Fake.Of<IHmiProject>((name, args) => name == "get_Services" ? services : null);
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance<global::Torvoto.Services.IStringParser>(new global::Torvoto.Services.ResourceStringParser());
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            container.RegisterInstance<IAsynchronousWaitDialog>(new NoWaitDialog());
            container.RegisterInstance<global::Torvoto.Services.ILoggingService>(new global::Torvoto.Services.TraceLoggingService());
            IoC.Initialize(new UnityDependencyResolver(container));
        }

        [Fact]
        public void EntriesExportedWithTheDeviceListComeBackOnImport()
        {
            var alarm = AlertAndEventItem.CreateAsChild(3, false);
            alarm.SN = 7;
            alarm.Duration = 25;
            var cfg = new AlertAndEventExportImportCfg();
            cfg.Export(_file, new List<AlertAndEventItem> { alarm });

            IEnumerable<DeviceCoreInfoDto> devices = null;
            var loaded = cfg.Import(_file, out var isSuccess, new List<FenviDor.Hmi.Address.IAddress>(), out var ignored, out var failed, ref devices);

            Assert.True(isSuccess);
            var back = Assert.Single(loaded);
            Assert.Equal(alarm.Id, back.Id);
            Assert.Equal(7, back.SN);
            Assert.Equal(3, back.GroupSerialId);
            Assert.Equal(25, back.Duration);
            Assert.Equal(0, ignored + failed);
            var device = Assert.Single(devices);
            Assert.Equal("PLC1", device.Name);
            Assert.Equal(12, device.DeviceId);
        }

        [Fact]
        public void AFileEditedAfterItsChecksumIsRefused()
        {
            var alarm = AlertAndEventItem.CreateAsChild(1, false);
            alarm.Duration = 25;
            var cfg = new AlertAndEventExportImportCfg();
            cfg.Export(_file, new List<AlertAndEventItem> { alarm });
            var text = File.ReadAllText(_file);
            Assert.Contains(">25<", text);
            File.WriteAllText(_file, text.Replace(">25<", ">26<"));

            IEnumerable<DeviceCoreInfoDto> devices = null;
            var loaded = cfg.Import(_file, out var isSuccess, new List<FenviDor.Hmi.Address.IAddress>(), out _, out _, ref devices);

            Assert.False(isSuccess);
            Assert.Null(loaded);
            Assert.Null(devices);
        }

        [Fact]
        public void AnEntryOnADeviceTheFileDoesNotListFailsAloneAndTheReportIsMade()
        {
            var kept = AlertAndEventItem.CreateAsChild(1, false);
            var orphan = AlertAndEventItem.CreateAsChild(1, false);
            var trigger = GraphicsVisibilityConditionInfo.CreateAsChild(AddressType.Bit);
            trigger.ConditionModel = AddressType.Bit;
            // M 0 of a device that has since left the project, so the file's device list does not name it
            var address = trigger.BitAddressInfo.Save(new AddressInfoDto());
            address.DeviceId = Guid.NewGuid();
            address.Abbreviation = "M 0";
            address.DeviceAndAbbreviation = "PLC2:M 0";
            trigger.LoadAddressProperty(AddressInfo.FetchAsChild(address), AddressType.Bit);
            orphan.TriggerConditionCollection.Add(trigger);
            var cfg = new AlertAndEventExportImportCfg();
            cfg.Export(_file, new List<AlertAndEventItem> { kept, orphan });

            var failedList = new List<IAddress>();
            IEnumerable<DeviceCoreInfoDto> devices = null;
            var loaded = cfg.Import(_file, out var isSuccess, failedList, out var ignored, out var failed, ref devices);
            var report = cfg.GetImportReportMessage(loaded.Count, ignored, failed, failedList, devices).ToList();

            Assert.True(isSuccess);
            Assert.Equal(kept.Id, Assert.Single(loaded).Id);
            Assert.Equal(1, failed);
            Assert.Contains("FailedItems", report[0]);
        }

        private class ServiceMap : IServiceProvider
        {
            private readonly IDeviceService _deviceService;
            public ServiceMap(IDeviceService deviceService) { _deviceService = deviceService; }
            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IDeviceService) ? _deviceService : serviceType.IsInterface ? Fake.Of(serviceType, null) : null;
            }
        }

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
    }
}
