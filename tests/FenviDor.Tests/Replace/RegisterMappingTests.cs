using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Models.HMI;
using Xunit;

namespace FenviDor.Tests.Replace
{
    /// <summary>
    /// The register ids the PLC replace service writes when it moves an address to a mapped
    /// register: a new-form address names the register by real id and width, an old-form one by
    /// the combined id; a 32-bit register with reversed words spans two words like a DWord.
    /// </summary>
    public class RegisterMappingTests
    {
        [Fact]
        public void AMappedRegisterIsNamedByItsRealIdAndWidth()
        {
            var combined = 7u.CombineRegisterId(AddressWidthType.DWord);
            IRegister target = new RegisterInfo { Id = combined, RealId = 7, AddressWidth = AddressWidthType.DWord };

            var identity = target.GetCombinedRegisterId();

            Assert.Equal(7u, identity.Id);
            Assert.Equal(AddressWidthType.DWord, identity.AddressWidthType);
            Assert.Equal(7u, combined.GetRealRegisterId());
            Assert.Equal(AddressWidthType.DWord, combined.GetAddressWidthType());
        }

        [Fact]
        public void AReversed32BitRegisterSpansTwoWordsAndKeepsItsWidthWhenSaved()
        {
            Assert.Equal(2, AddressWidthType.Address32rev.GetWordCount());
            Assert.Equal(AddressWidthType.Address32rev, AddressWidthType.Address32rev.ToDto().FromDto());
        }
    }
}
