using System;
using System.Collections.Generic;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.SearchAndReplace.Address;
using Torvoto.Collection;
using Xunit;

namespace FenviDor.Tests.Contracts
{
    /// <summary>An address search by register and range, on a device whose register has bit sub addresses.</summary>
    public class AddressSearchTests
    {
        private static readonly Guid DeviceId = Guid.NewGuid();

        [Fact]
        public void ABitRangeSearchComparesMainThenSubAddress()
        {
            var device = new Device { Id = DeviceId, DeviceType = DeviceType.COM };
            var options = new AddressSearchOptions
            {
                AddressType = AddressType.Bit,
                DeviceId = DeviceId,
                DeviceService = new DeviceService(device),
                ByRegister = true,
                RegisterId = new RegisterIdentity(5, AddressWidthType.Word),
                ByRange = true,
                MainAddressOfLower = 10, SubAddressOfLower = 3,
                MainAddressOfUpper = 12, SubAddressOfUpper = 0,
            };

            Assert.True(options.IsMatch(Address(11, 7)));
            Assert.True(options.IsMatch(Address(10, 3)));
            Assert.False(options.IsMatch(Address(10, 2)));
            Assert.False(options.IsMatch(Address(12, 1)));
            Assert.False(options.IsMatch(Address(11, 7, new RegisterIdentity(5, AddressWidthType.DWord))));
        }

        private static INewAddress Address(uint main, uint sub, RegisterIdentity? register = null)
        {
            return new NewAddress { Raw = new Raw { DeviceId = DeviceId, RegisterId = register ?? new RegisterIdentity(5, AddressWidthType.Word), MainAddress = main, SubAddress = sub } };
        }

        private class Device : IDevice, IDeviceConfiguration, IHasRegisters
        {
            public Guid Id { get; set; }
            public DeviceType DeviceType { get; set; }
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
            public bool HasSubAddr { get { return true; } }
            public bool HasSubIndex { get { return false; } }
            public HexType SubType { get { return HexType.Dec; } }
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
            public bool HasShiftAddress(Guid id) { return false; }
            public int GetBaseAddressByDeviceId(Guid id) { return 0; }
            public bool IsVariableTagDevice(Guid id) { return false; }
            public Dictionary<string, int?> GetAllPLCIdDeviceId() { return new Dictionary<string, int?>(); }
        }

        private class NewAddress : INewAddress
        {
            public AddressType AddressType { get { return AddressType.Bit; } }
            public bool IsLabelAddress { get { return false; } }
            public Guid? AddressLabelId { get { return null; } }
            public IAddressRawData Raw { get; set; }
            public SpeedType? Speed { get { return null; } }
            public int IndexPosition { get { return 0; } }
            public bool UseIndex { get { return false; } }
            public DataType? DataType { get { return null; } }
            public bool UseOffset { get { return false; } }
            public int Offset { get { return 0; } }
            public int AddressLength { get { return 1; } }
            public int OccupiedWord { get { return 1; } }
            public void SetAddressLength(int length) { }
            public int WordOffset { get { return 0; } }
            public bool UseTagByteReference { get { return false; } }
            public INewAddress IndexAddress { get { return null; } }
        }

        private class Raw : IAddressRawData
        {
            public AddressType AddressType { get { return AddressType.Bit; } }
            public DataType DataType { get { return default(DataType); } }
            public Guid? DeviceId { get; set; }
            public int StationNo { get; set; }
            public bool UseStationAddress { get; set; }
            public INewAddress StationAddress { get { return null; } }
            public bool UseWordRegisterAsBit { get { return false; } }
            public RegisterIdentity? RegisterId { get; set; }
            public FormulaRegisterKey? FormulaRegisterId { get { return null; } }
            public uint MainAddress { get; set; }
            public uint SubAddress { get; set; }
            public uint SubAddressIndex { get { return 0; } }
            public NumberType NewSubAddressIndexType { get; set; }
            public INewAddress NewSubAddressIndex { get { return null; } }
            public string TagName { get { return null; } }
            public int TagIndexStart { get { return 0; } }
            public int TagIndexEnd { get { return 0; } }
            public int Length { get { return 0; } }
            public bool IsFilterReadOnly { get { return false; } }
        }
    }
}
