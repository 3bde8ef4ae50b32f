using System;
using System.Linq;
using System.Reflection;
using FenviDor.HMI.Controls.ImportAndExport;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using FenviDor.Services;
using FenviDor.Hmi.Services;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.AddrLabel
{
    /// <summary>
    /// A label on a serial PLC, written by the CSV export (019's AddressLabelImportExportCsv) and read back by the
    /// label import (004's GetImportedAddressByCsvFields), whose device filter takes the kinds the project's device
    /// service (056's DeviceService.GetDeviceCoreInfos) gives its devices.
    /// </summary>
    [Collection("IDE host")]
    public class LabelImportDeviceFilterTests
    {
        [Fact]
        public void AnExportedPlcLabelImportsOntoItsDevice()
        {
            var plcDeviceId = Guid.NewGuid();
            var registers = new[] { Fake.Of<IRegisterInfo>((name, args) => name == "get_Name" ? "D" : name == "get_RegisterId" ? 3u : name == "get_AddressWidth" ? AddressWidthType.Word : (object)null) };
            var configuration = Fake.Of<IPlcConfiguration>((name, args) => name == "get_Registers" ? registers : (object)null);
            var plc = Fake.Of<IDevice>((name, args) => name == "get_Id" ? plcDeviceId : name.EndsWith("GetConfiguration") ? configuration : (object)null);
            // The serial device as the project's device service lists it: controller 5, alias PLC1.
            var deviceService = Fake.Of<IDeviceService>((name, args) =>
                name == "GetPLCIdByDeviceId" ? (int?)5
                : name == "GetDeviceByDeviceId" ? plc
                : name == "GetDeviceAliasByDeviceId" ? "PLC1"
                : name == "GetDeviceIdsByPlcId" ? new[] { plcDeviceId }
                : name == "GetRegInfosByDeviceId" ? registers
                : name == "GetDeviceCoreInfos" ? new IDeviceCoreInfo[] { new DeviceCoreInfo(plcDeviceId, "PLC1", 5, DeviceType.COM, "PLC1") }
                : (object)null);
            var services = new FsServiceContainerProvider(Fake.Of<IServiceProvider>((name, args) => (Type)args[0] == typeof(IDeviceService) ? deviceService : null));
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            IoC.Initialize(new UnityDependencyResolver(container));
            var label = AddressLabelInfo.CreateAsChild();
            label.Name = "Speed";
            label.AddressInfo.AddressType = AddressType.Word;
            label.AddressInfo.DeviceId = plcDeviceId;
            label.AddressInfo.RegisterId = AddressHelper.CombineRegisterId(3, AddressWidthType.Word);
            label.AddressInfo.MainAddress = 100;

            var row = new SimpleAddressLabel();
            typeof(AddressLabelImportExportCsv).GetMethod("InitBaseAddressInfo", BindingFlags.NonPublic | BindingFlags.Static, null,
                new[] { typeof(FsServiceContainer), typeof(AddressLabelInfo), typeof(SimpleAddressLabel) }, null).Invoke(null, new object[] { services, label, row });
            string error;
            var imported = AddressInfo.CreateAsChild().GetImportedAddressByCsvFields(deviceService, row.RegisterTypes, row.PlcId, row.RegName,
                row.UseWordAsBit, row.MainAddress, row.SubAddress, row.StationNo, row.BlockAddress, row.DeviceAlias, out error);

            Assert.True(imported != null, error);
            Assert.Equal(plcDeviceId, imported.DeviceId);
            Assert.Equal(label.AddressInfo.RegisterId, imported.RegisterId);
            Assert.Equal(100u, imported.MainAddress);
        }

        [Fact]
        public void AnAnsiFileEndingInALeadByteIsReadAsAnsi()
        {
            var file = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllBytes(file, new byte[] { 0x41, 0x2C, 0xD6 });
            using (var fs = System.IO.File.OpenRead(file))
                Assert.Equal(System.Text.Encoding.Default, AddressLabelImportExportCsv.GetTypeByCode(fs));
            System.IO.File.Delete(file);
        }
    }
}
