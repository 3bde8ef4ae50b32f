using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;
using Xunit;

namespace FenviDor.Tests.Address
{
    /// <summary>
    /// The address selector's boxes (019 Themes/Generic.xaml) bind the radix and the sub-address switch to getters of
    /// 004's AddressInfo; the address announces them when the register, byte-of-word or address type changes.
    /// </summary>
    [Collection("IDE host")]
    public class AddressSelectorBoxesTests
    {
        [Fact]
        public void TickingByteOfWordOnABitAddressAnnouncesAndOpensTheSubAddress()
        {
            var panelId = Guid.NewGuid();
            new AddressProject(panelId, null);
            var address = AddressProject.Word(panelId, 100);
            address.AddressType = AddressType.Bit;
            var announced = new List<string>();
            address.PropertyChanged += (s, e) => announced.Add(e.PropertyName);
            Assert.False(address.HasSubAddr);

            address.UseByteReference = true;

            Assert.True(address.HasSubAddr);
            Assert.Contains("HasSubAddr", announced);
            Assert.Contains("MainAddrType", announced);
            Assert.Contains("SubAddrType", announced);

            announced.Clear();
            address.RegisterId = AddressHelper.CombineRegisterId(254, FenviDor.Hmi.Device.Configuration.AddressWidthType.Word);
            Assert.Contains("MainAddrType", announced);
        }
    }
}
