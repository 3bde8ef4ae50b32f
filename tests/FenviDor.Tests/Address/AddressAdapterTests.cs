using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Project;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using Torvoto.Collection;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Address
{
    /// <summary>
    /// A saved new-style address (AddressData), seen through the writable-address adapter as the
    /// search, check and build code see it: its register resolved on the device with its
    /// abbreviation, and the address search over it and its index address.
    /// </summary>
    public class AddressAdapterTests
    {
        private static readonly Guid DeviceId = Guid.NewGuid();

        public AddressAdapterTests()
        {
            // The models subscribe to the event aggregator the program registers; no project is open.
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance<IHmiProjectService>(new NoProject());
            IoC.Initialize(new UnityDependencyResolver(container));
        }

        [Fact]
        public void ASavedBitOfAWordRegisterResolvesItsRegisterAndAbbreviation()
        {
            var address = new AddressData(Dto(AddressTypeDto.Bit, 100, 12, true));
            var adapter = new NewAddressToWriteableAddressAdapter(address);
            var deviceService = new DeviceService(new Device());

            Assert.Equal("D", AddressHelper.TryGetRegister(adapter, deviceService).Name);
            Assert.Equal("D.B100.C", AddressHelper.GetAbbreviation(address, deviceService, null));
            Assert.Equal(1, AddressHelper.GetRegisterCount(adapter, AddressWidthType.Word));

            adapter.RegisterId = AddressHelper.CombineRegisterId(5, AddressWidthType.DWord);
            Assert.Null(AddressHelper.TryGetRegister(adapter, deviceService));
            Assert.Equal("??", AddressHelper.GetAbbreviation(address, deviceService, null));
        }

        [Fact]
        public void AnIndexedAddressIsFoundWithItsIndexAddressUnderTheReferenceFrame()
        {
            var dto = Dto(AddressTypeDto.Word, 100, 0, false);
            dto.UseIndex = true;
            dto.IndexAddress = Dto(AddressTypeDto.Word, 7, 0, false);
            var parent = new Location().AppendNew(new IdentityLocationFrame("Variable"));

            var found = new NewAddressToWriteableAddressAdapter(new AddressData(dto)).FindAddress(parent, a => true).ToList();

            Assert.Equal(2, found.Count);
            Assert.Equal(100u, found[0].Address.MainAddress);
            Assert.Equal(parent, found[0].Location);
            Assert.Equal(7u, found[1].Address.MainAddress);
            Assert.Equal(parent.AppendNew(AddressLocationTable.AddressReference), found[1].Location);
        }

        private static AddressDto Dto(AddressTypeDto addressType, uint mainAddress, uint subAddress, bool wordAsBit)
        {
            return new AddressDto
            {
                AddressType = addressType,
                Version = 5,
                OccupiedWord = 1,
                AddressLength = 1,
                Raw = new AddressRawDto
                {
                    DeviceId = DeviceId, RegisterId = 5, AddressWidth = AddressWidthTypeDto.Word, UseWordRegisterAsBit = wordAsBit,
                    MainAddress = mainAddress, SubAddress = subAddress, Version = 4, Length = 1,
                },
            };
        }

        private class Device : IDevice, IDeviceConfiguration, IHasRegisters
        {
            public Guid Id { get { return DeviceId; } }
            public DeviceType DeviceType { get { return DeviceType.COM; } }
            public IDeviceConfiguration TryGetConfiguration() { return this; }
            public IDeviceConfiguration GetConfiguration() { return this; }
            public string Name { get { return "PLC"; } }
            public IEnumerable<IRegister> Registers { get { return new IRegister[] { new Register() }; } }
            public IRegister GetRegister(uint registerId, AddressWidthType addressWidthType)
            {
                return RegisterExists(registerId, addressWidthType) ? new Register() : null;
            }
            public bool RegisterExists(uint registerId, AddressWidthType addressWidthType)
            {
                return registerId == 5 && addressWidthType == AddressWidthType.Word;
            }
        }

        private class Register : IRegister
        {
            public uint RegisterId { get { return 5; } }
            public string Name { get { return "D"; } }
            public AddressWidthType AddressWidth { get { return AddressWidthType.Word; } }
            public uint MinAddress { get { return 0; } }
            public uint MaxAddress { get { return 9999; } }
            public AddressingModeType MainAddressingMode { get { return AddressingModeType.Word; } }
            public HexType MainType { get { return HexType.Dec; } }
            public bool HasSubAddr { get { return false; } }
            public bool HasSubIndex { get { return false; } }
            public HexType SubType { get { return HexType.Hex; } }
            public uint SubAddrLen { get { return 4; } }
            public HexType SubIndexType { get { return HexType.Dec; } }
            public uint SubIndexMin { get { return 0; } }
            public uint SubIndexMax { get { return 0; } }
            public uint BigEndian { get { return 0; } }
            public DataType DefaultDataType { get { return default(DataType); } }
            public string OpcUaAlias { get { return null; } }
        }

        private class NoProject : IHmiProjectService
        {
            public IHmiProject CurrentProject { get { return null; } }
            public bool IsProjectClosing { get { return false; } }
            public event EventHandler<HmiProjectEventArgs> ProjectLoaded { add { } remove { } }
            public event EventHandler<HmiProjectEventArgs> ProjectClosed { add { } remove { } }
            public bool IsProjectOpened(string projectLocation, string projectName) { return false; }
            public void LoadProject(string projectLocation, string projectName) { throw new NotSupportedException(); }
        }

        private class DeviceService : IReadonlyDeviceService
        {
            public DeviceService(IDevice device)
            {
                Devices = new KeyBasedCollection<Guid, IDevice>(new[] { device }, d => d.Id, (k, n) => { }, k => "not found");
            }
            public IKeyBasedReadonlyCollection<Guid, IDevice> Devices { get; }
            public ILocalDevice GetLocalDevice() { throw new NotSupportedException(); }
            public int? GetPLCIdByDeviceId(Guid id) { return null; }
            public bool HasShiftAddress(Guid id) { return false; }
            public int GetBaseAddressByDeviceId(Guid id) { return 0; }
            public bool IsVariableTagDevice(Guid id) { return false; }
            public Dictionary<string, int?> GetAllPLCIdDeviceId() { return new Dictionary<string, int?>(); }
        }
    }
}
