using System;
using System.Linq;
using System.Reflection;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services;
using Torvoto.Collection;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Address
{
    /// <summary>
    /// An old-style address (AddressInfo) made into the editor's NewAddressInfo through 017's
    /// AddressInfoToNewAddress, and read back as an address through 045's writable-address adapter.
    /// </summary>
    public class NewAddressInfoTests
    {
        private static readonly Guid PanelId = Guid.NewGuid();
        private readonly IDeviceService _deviceService;
        private readonly IAddressLabelService _labelService = Fake.Of<IAddressLabelService>(null);

        public NewAddressInfoTests()
        {
            // The project serves an answer-nothing label service of its own, as it did when this set-up was here.
            _deviceService = new AddressProject(PanelId, null).DeviceService;
        }

        [Fact]
        public void AnAddressBecomesANewAddressAndComesBackTheSame()
        {
            var address = Word(100);

            var info = AddressInfoToNewAddress.AddressInfoToNewAddressInfo(address, _deviceService, _labelService);

            Assert.Equal(AddressType.Word, info.AddressType);
            Assert.Equal(PanelId, info.Raw.DeviceId);
            Assert.Equal(100u, info.Raw.MainAddress);
            Assert.Equal("LW", info.Raw.Register.Name);
            Assert.Null(info.IndexAddress);

            IAddress back = new NewAddressToWriteableAddressAdapter(info);
            Assert.Equal(address.AddressType, back.AddressType);
            Assert.Equal(address.DeviceId, back.DeviceId);
            Assert.Equal(address.RegisterId, back.RegisterId);
            Assert.Equal(address.MainAddress, back.MainAddress);
            Assert.False(back.UseAddressReference);
        }

        [Fact]
        public void AnAddressReferenceBecomesTheIndexAddressAndComesBackAsTheReference()
        {
            var address = Word(100);
            address.UseAddressReference = true;
            address.AddressReference = Word(7);

            var info = AddressInfoToNewAddress.AddressInfoToNewAddressInfo(address, _deviceService, _labelService);

            Assert.True(info.UseIndex);
            Assert.Equal(7u, info.IndexAddress.Raw.MainAddress);
            IAddress back = new NewAddressToWriteableAddressAdapter(info);
            Assert.True(back.UseAddressReference);
            Assert.Equal(7u, back.AddressReference.MainAddress);
            Assert.Equal(address.RegisterId, back.AddressReference.RegisterId);
        }

        [Fact]
        public void AVariableSubIndexOfASavedAddressReachesTheEditorWithItsIndexAddress()
        {
            var stored = WordRecord(100);
            stored.NewSubAddressIndexType = NumberTypeDto.Variable;
            stored.NewSubAddressIndex = WordRecord(7);

            var info = AddressInfoToNewAddress.AddressInfoToNewAddressInfo(stored.ToNewAddress(), _deviceService, _labelService);

            Assert.Equal(NumberType.Variable, info.Raw.NewSubAddressIndexType);
            Assert.Equal(7u, info.Raw.NewSubAddressIndex.Raw.MainAddress);
        }

        private static AddressInfoDto WordRecord(uint mainAddress)
        {
            var dto = AddressInfoDto.GetWordAddress();
            dto.DeviceId = PanelId;
            dto.RegisterId = AddressHelper.CombineRegisterId(255, AddressWidthType.Word);
            dto.MainAddress = mainAddress;
            return dto;
        }

        [Fact]
        public void ATypeTwiceAsWideDoublesTheWordsTheAddressOccupies()
        {
            var info = AddressInfoToNewAddress.AddressInfoToNewAddressInfo(Word(100), _deviceService, _labelService);
            info.DataType = FenviDor.Hmi.DataType.Int16;
            info.OccupiedWord = 4;

            info.DataType = FenviDor.Hmi.DataType.Int32;

            Assert.Equal(8, info.OccupiedWord);
        }

        private static AddressInfo Word(uint mainAddress) { return AddressProject.Word(PanelId, mainAddress); }
    }
}
