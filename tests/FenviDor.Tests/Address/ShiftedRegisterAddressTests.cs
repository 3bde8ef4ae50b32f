using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using Torvoto.Collection;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Address
{
    /// <summary>
    /// The device index a build writes for a raw address (008 AddressViewModel's main view) on a device with shift
    /// addresses: the main address moved by its own register's distance from the device's base address.
    /// </summary>
    public class ShiftedRegisterAddressTests
    {
        private readonly Guid _deviceId = Guid.NewGuid();

        public ShiftedRegisterAddressTests()
        {
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            IoC.Initialize(new UnityDependencyResolver(container));
        }

        [Fact]
        public void TwoAddressesOnOneDeviceEachTakeTheirOwnRegistersShift()
        {
            var deviceService = new DeviceService(new Device(_deviceId));

            Assert.Equal(5u, DeviceIndex(5, 5, deviceService));
            Assert.Equal(1005u, DeviceIndex(6, 5, deviceService));
        }

        private uint DeviceIndex(uint registerId, uint mainAddress, IReadonlyDeviceService deviceService)
        {
            var address = new AddressData(new AddressDto
            {
                AddressType = AddressTypeDto.Word, Version = 5, OccupiedWord = 1, AddressLength = 1,
                Raw = new AddressRawDto
                {
                    DeviceId = _deviceId, RegisterId = AddressHelper.CombineRegisterId(registerId, AddressWidthType.Word), AddressWidth = AddressWidthTypeDto.Word,
                    MainAddress = mainAddress, Version = 4, Length = 1,
                },
            });
            bool hasSubIndex;
            return new AddressViews.AddressViewModel(address, deviceService, Fake.Of<IReadonlyAddressLabelService>(), null, null, out hasSubIndex)
                .MainView().DeviceIndex();
        }

        private class Device : IDevice, IDeviceConfiguration, IHasRegisters
        {
            public Device(Guid id) { Id = id; }
            public Guid Id { get; }
            public DeviceType DeviceType { get { return DeviceType.COM; } }
            public IDeviceConfiguration TryGetConfiguration() { return this; }
            public IDeviceConfiguration GetConfiguration() { return this; }
            public string Name { get { return "PLC"; } }
            public IEnumerable<IRegister> Registers { get { return new IRegister[] { new Register(5, 0), new Register(6, 1000) }; } }
            public IRegister GetRegister(uint registerId, AddressWidthType addressWidthType)
            {
                return Registers.FirstOrDefault(r => r.RegisterId == registerId && r.AddressWidth == addressWidthType);
            }
            public bool RegisterExists(uint registerId, AddressWidthType addressWidthType)
            {
                return GetRegister(registerId, addressWidthType) != null;
            }
        }

        private class Register : IRegister
        {
            public Register(uint id, uint minAddress) { RegisterId = id; MinAddress = minAddress; }
            public uint RegisterId { get; }
            public string Name { get { return "D" + RegisterId; } }
            public AddressWidthType AddressWidth { get { return AddressWidthType.Word; } }
            public uint MinAddress { get; }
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

        private class DeviceService : IReadonlyDeviceService
        {
            public DeviceService(IDevice device)
            {
                Devices = new KeyBasedCollection<Guid, IDevice>(new[] { device }, d => d.Id, (k, n) => { }, k => "not found");
            }
            public IKeyBasedReadonlyCollection<Guid, IDevice> Devices { get; }
            public ILocalDevice GetLocalDevice() { throw new NotSupportedException(); }
            public int? GetPLCIdByDeviceId(Guid id) { return null; }
            public bool HasShiftAddress(Guid id) { return true; }
            public int GetBaseAddressByDeviceId(Guid id) { return 0; }
            public bool IsVariableTagDevice(Guid id) { return false; }
            public Dictionary<string, int?> GetAllPLCIdDeviceId() { return new Dictionary<string, int?>(); }
        }
    }
}
