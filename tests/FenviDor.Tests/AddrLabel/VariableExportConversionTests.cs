using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using FenviDor.Asynchronous;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.AddressLabel;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Project;
using FenviDor.HMIWizard.Configurations.VariableTag.VariableTagParser;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Progress;
using FenviDor.Services;
using FenviDor.Workbench;
using Torvoto.Collection;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using FenviDor.Tests.Address;
using Xunit;

namespace FenviDor.Tests.AddrLabel
{
    /// <summary>
    /// A PLC programming tool's variable export turned into rows of the tag library's CSV columns for the device
    /// it was exported from (013's CodesysTagParser, as 019's CSV import does before it loads the rows).
    /// </summary>
    [Collection("IDE host")]
    public class VariableExportConversionTests
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
        private readonly IObservableDevice _plc;

        private static readonly string[] Head = { "Sn", "LabelName", "DeviceAlias", "RegName", "RegisterTypes", "StationNo", "IsUseStationNoIndex",
            "MainAddress", "SubAddress", "BlockAddress", "IsUseBlockAddressIndex", "UseWordAsBit", "PlcId", "Version" };

        public VariableExportConversionTests()
        {
            var registers = new[] { AddressProject.Register("D", 1, AddressWidthType.Word), AddressProject.Register("M", 2, AddressWidthType.Bit), AddressProject.Register("R", 3, AddressWidthType.DWord) };
            var configuration = Fake.Of<IHmiConfiguration>((name, args) =>
                name == "get_Registers" ? registers
                : (object)null);
            var plcId = Guid.NewGuid();
            _plc = Fake.Of<IObservableDevice>((name, args) =>
                name == "get_Id" ? plcId : name == "get_Name" ? "PLC1" : name.EndsWith("GetConfiguration") ? configuration : (object)null);
            var deviceService = Fake.Of<IDeviceService>((name, args) =>
                name == "GetPLCIdByDeviceId" ? (object)(int?)3 : null);
            var services = new FsServiceContainerProvider(new ServiceMap(deviceService));
            var project = Fake.Of<IHmiProject>((name, args) => name == "get_Services" ? services : null);
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance<global::Torvoto.Services.IStringParser>(new global::Torvoto.Services.ResourceStringParser());
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            IoC.Initialize(new UnityDependencyResolver(container));
        }

        [Fact]
        public void EachVariableBecomesARowOnItsRegister()
        {
            File.WriteAllLines(_file, new[]
            {
                "#export marker",
                "Name,Scope,Type,Initial,Retain,Address,Unit,Min,Max,Access,Group,Comment",
                "Speed,Global,INT16,0,False,D 100,,,,RW,,motor speed",
                "Run,Global,BOOL,0,False,M 12,,,,RW,,",
                "Total,Global,INT32,0,False,R 1A,,,,RW,,",
            }, Encoding.Default);

            var rows = CodesysTagParser.ImportFieldParserTag(_file, new string[Head.Length], Head, _plc);

            Assert.Equal(3, rows.Count);
            Func<int, string, string> cell = (row, column) => rows[row][Array.IndexOf(Head, column)];
            Assert.Equal(new[] { "Speed", "PLC1", "D", "Word", "100", "3", "1" },
                new[] { cell(0, "LabelName"), cell(0, "DeviceAlias"), cell(0, "RegName"), cell(0, "RegisterTypes"), cell(0, "MainAddress"), cell(0, "PlcId"), cell(0, "Version") });
            Assert.Equal(new[] { "M", "Bit", "12" }, new[] { cell(1, "RegName"), cell(1, "RegisterTypes"), cell(1, "MainAddress") });
            // An address that isn't decimal is read as hex; the register's own width is kept.
            Assert.Equal(new[] { "R", "DWord", "26" }, new[] { cell(2, "RegName"), cell(2, "RegisterTypes"), cell(2, "MainAddress") });
            Assert.Equal(bool.FalseString, cell(2, "IsUseStationNoIndex"));
        }

        /// <summary>The project's services: the device service given, an answer-nothing one for every other.</summary>
        private class ServiceMap : IServiceProvider
        {
            private readonly IDeviceService _deviceService;
            public ServiceMap(IDeviceService deviceService) { _deviceService = deviceService; }
            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IDeviceService) ? _deviceService : serviceType.IsInterface ? Fake.Of(serviceType, null) : null;
            }
        }
    }
}
