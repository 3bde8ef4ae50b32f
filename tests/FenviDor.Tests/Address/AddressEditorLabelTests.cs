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
    /// The address editor's model (017's NewAddressInfo, as the editor loads it from an address): a tag picked from
    /// the tag library instead of the raw address, validated against the project's labels, and given back as the
    /// address through 045's writable-address adapter.
    /// </summary>
    [Collection("IDE host")]
    public class AddressEditorLabelTests
    {
        private static readonly Guid PanelId = Guid.NewGuid();
        private static readonly Guid SpeedId = Guid.NewGuid();
        private readonly IDeviceService _deviceService;
        private readonly IAddressLabelService _labelService;

        public AddressEditorLabelTests()
        {
            var speedAddress = Fake.Of<IWritableAddress>((name, args) =>
                name == "get_RegisterId" ? (object)AddressHelper.CombineRegisterId(255, AddressWidthType.Word) : name == "get_DeviceId" ? (object)PanelId : null);
            var speed = Fake.Of<IAddressLabel>((name, args) =>
                name == "get_Id" ? SpeedId : name == "get_Name" ? "Speed" : name == "get_Address" ? speedAddress : (object)null);
            var labels = new KeyBasedCollection<Guid, IAddressLabel>(new[] { speed }, l => l.Id, (k, n) => { }, k => "not found");
            _labelService = Fake.Of<IAddressLabelService>((name, args) => name == "get_Labels" ? labels : null);

            _deviceService = new AddressProject(PanelId, _labelService).DeviceService;
        }

        [Fact]
        public void APickedTagMustBeOneOfTheProjectsLabelsAndIsGivenBackAsTheAddress()
        {
            var info = AddressInfoToNewAddress.AddressInfoToNewAddressInfo(Word(100), _deviceService, _labelService);
            Assert.DoesNotContain(info.BrokenRulesCollection, r => r.Property == NewAddressInfo.AddressLabelIdProperty.Name);

            // the editor switched to a tag: none of the project's picked yet (the address's own empty label id comes
            // back), then one the project doesn't have, then its own
            info.IsLabelAddress = true;
            Assert.Null(info.Raw);
            Assert.Contains(info.BrokenRulesCollection, r => r.Property == NewAddressInfo.AddressLabelIdProperty.Name);
            info.AddressLabelId = Guid.NewGuid();
            Assert.Contains(info.BrokenRulesCollection, r => r.Property == NewAddressInfo.AddressLabelIdProperty.Name);
            info.AddressLabelId = SpeedId;
            Assert.DoesNotContain(info.BrokenRulesCollection, r => r.Property == NewAddressInfo.AddressLabelIdProperty.Name);

            IAddress picked = new NewAddressToWriteableAddressAdapter(info);
            Assert.True(picked.IsLabelAddress);
            Assert.Equal(SpeedId, picked.AddressLabelId);

            // back to the raw address: the one it had, and no tag
            info.IsLabelAddress = false;
            Assert.Equal(100u, info.Raw.MainAddress);
            Assert.Null(info.AddressLabelId);
            Assert.False(new NewAddressToWriteableAddressAdapter(info).IsLabelAddress);
        }

        private static AddressInfo Word(uint mainAddress) { return AddressProject.Word(PanelId, mainAddress); }
    }
}
