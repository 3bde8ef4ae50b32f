using FenviDor.Hmi.Device.Configuration;
using Xunit;

namespace FenviDor.Tests.Contracts
{
    /// <summary>The register an address names, read from the combined id that addresses store.</summary>
    public class RegisterIdentityTests
    {
        [Fact]
        public void ACombinedIdCarriesTheWidthAboveTheRegisterId()
        {
            uint combined = ((uint)AddressWidthType.DWord << 16) | 5;

            var register = RegisterIdentity.FromCombinedRegisterId(combined);
            Assert.Equal(5u, register.Id);
            Assert.Equal(AddressWidthType.DWord, register.AddressWidthType);
            Assert.True(register == new RegisterIdentity(5, AddressWidthType.DWord));

            // A width stored beside the id wins over the one the id carries.
            var stored = RegisterIdentity.FromCombinedRegisterId(combined, AddressWidthType.Word);
            Assert.Equal(new RegisterIdentity(5, AddressWidthType.Word), stored);
            Assert.NotEqual(register, stored);
        }
    }
}
