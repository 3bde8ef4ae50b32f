using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using ContinuousLinq;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Device.EthernetConnect;
using FenviDor.Hmi.Models.Device.EthernetService;
using FenviDor.Hmi.Models.Device.Service;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.HMIWizard;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using Torvoto.Collection;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Search
{
    /// <summary>
    /// The search-and-replace dialog's address models (030): a range filled in on the search model finds the
    /// project's addresses inside it, and the replace model moves each found address to the new one.
    /// </summary>
    public class AddressSearchAndReplaceModelTests
    {
        private static readonly Guid DeviceId = Guid.NewGuid();

        public AddressSearchAndReplaceModelTests()
        {
            // The address rules look for an open project; with none, they check no device ranges.
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance<IHmiProjectService>(Fake.Of<IHmiProjectService>(null));
            IoC.Initialize(new UnityDependencyResolver(container));
        }

        [Fact]
        public void AnAddressRangeIsFoundInTheProjectAndReplacedByTheNewAddress()
        {
            var deviceService = Fake.Of<IDeviceService>((name, args) =>
                name == "get_Devices" ? new KeyBasedCollection<Guid, IDevice>(new IDevice[] { new Device() }, d => d.Id, (k, n) => { }, k => "not found")
                : name == "GetDeviceItemsForAddress" ? new ObservableCollection<DeviceItem> { new DeviceItem(DeviceId, "PLC") }.Select(d => d)
                : (object)null);
            var tags = Fake.Of<IDeviceTagLibraryService>(null);
            var variables = Fake.Of<IVariableTagLibraryService>(null);

            var model = AddressSearchAndReplaceModel.Create(deviceService);
            var search = model.Search;
            // The model starts on the device's first register that suits a word address.
            search.AddressType = AddressType.Word;
            Assert.Equal(DeviceId, search.DeviceId);
            Assert.Equal(new RegisterIdentity(5, AddressWidthType.Word), search.RegisterId);
            search.ByRange = true;
            search.MainAddressOfLower = 10;
            search.MainAddressOfUpper = 20;
            Assert.True(search.IsValid);

            var inside = Service(15);
            var outside = Service(30);
            var project = Project(inside, outside);
            var options = search.ToOptions(SearchRange.CurrentProject, new Dictionary<string, string>());
            options.DeviceService = deviceService;
            options.DeviceTagService = tags;
            options.VariableTagService = variables;
            var found = new DeviceAddressProvider(project).FindAddresses(new Location(), options.IsMatch).ToList();
            Assert.Same(inside.AddressOfStationNo, Assert.Single(found).Address);

            var replace = model.Replace;
            replace.AddressType = AddressType.Word;
            replace.MainAddress = 40;
            var replaceOptions = replace.ToOptions();
            replaceOptions.DeviceService = deviceService;
            replaceOptions.DeviceTagService = tags;
            replaceOptions.VariableTagService = variables;
            var address = new DeviceLocationManager(project).GetData<IWritableAddress>(new LocatingContext(found[0].Location, Fake.Of<IHmiProject>(null)));
            replaceOptions.Replace(address);

            Assert.Equal(40u, inside.AddressOfStationNo.MainAddress);
            Assert.Equal(30u, outside.AddressOfStationNo.MainAddress);
            // Moved out of the range, it is no longer found.
            Assert.Empty(new DeviceAddressProvider(project).FindAddresses(new Location(), options.IsMatch));
        }

        private static HMIProjectModel Project(params EthernetServiceModel[] services)
        {
            return new HMIProjectModel
            {
                LocalConnectionInfo = LocalConnectionModel.Load(new LocalConnectionInfoDto { Ports = new List<PortInfoDto>() }),
                EthernetConnectionInfo = EthernetConnectionModel.Load(new EthernetConnectionInfoDto
                {
                    EthernetHMIInfos = new List<EthernetHMIInfoDto>(),
                    EthernetPLCInfos = new List<EthernetPLCInfoDto>(),
                    InternetPLCInfos = new List<InternetPLCInfoDto>()
                }),
                ServiceInfo = new ServiceModel { EthernetServiceInfos = services.ToList() }
            };
        }

        private static EthernetServiceModel Service(uint main)
        {
            var dto = AddressInfoDto.GetWordAddress();
            dto.DeviceId = DeviceId;
            dto.RegisterId = AddressHelper.CombineRegisterId(5, AddressWidthType.Word);
            dto.MainAddress = main;
            return new EthernetServiceModel { UseVariableAsSlaveDeviceNo = true, AddressOfStationNo = AddressModel.Load(dto) };
        }

        private class Device : IDevice, IDeviceConfiguration, IHasRegisters
        {
            public Guid Id { get { return DeviceId; } }
            public DeviceType DeviceType { get { return DeviceType.COM; } }
            public IDeviceConfiguration TryGetConfiguration() { return this; }
            public IDeviceConfiguration GetConfiguration() { return this; }
            public string Name { get { return "PLC"; } }
            public IEnumerable<IRegister> Registers { get { return new IRegister[] { new Register(AddressWidthType.Bit, 4), new Register(AddressWidthType.Word, 5) }; } }
            public IRegister GetRegister(uint registerId, AddressWidthType addressWidthType) { return Registers.FirstOrDefault(r => r.RegisterId == registerId && r.AddressWidth == addressWidthType); }
            public bool RegisterExists(uint registerId, AddressWidthType addressWidthType) { return GetRegister(registerId, addressWidthType) != null; }
        }

        private class Register : IRegister
        {
            public Register(AddressWidthType width, uint id) { AddressWidth = width; RegisterId = id; }
            public uint RegisterId { get; }
            public string Name { get { return AddressWidth == AddressWidthType.Bit ? "M" : "D"; } }
            public AddressWidthType AddressWidth { get; }
            public uint MinAddress { get { return 0; } }
            public uint MaxAddress { get { return 9999; } }
            public AddressingModeType MainAddressingMode { get { return AddressingModeType.Word; } }
            public HexType MainType { get { return HexType.Dec; } }
            public bool HasSubAddr { get { return false; } }
            public bool HasSubIndex { get { return false; } }
            public HexType SubType { get { return HexType.Dec; } }
            public uint SubAddrLen { get { return 0; } }
            public HexType SubIndexType { get { return HexType.Dec; } }
            public uint SubIndexMin { get { return 0; } }
            public uint SubIndexMax { get { return 0; } }
            public uint BigEndian { get { return 0; } }
            public DataType DefaultDataType { get { return default(DataType); } }
            public string OpcUaAlias { get { return null; } }
        }
    }
}
