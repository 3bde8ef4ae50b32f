using System;
using System.Linq;
using FenviDor.Models.HMI;
using FenviDor.Pads.ReferenceList;
using Xunit;

namespace FenviDor.Tests.Editors
{
    /// <summary>
    /// The reference list (015) groups the places that use an address by the address itself: two
    /// records of one address land in one group, another main address in its own.
    /// </summary>
    public class ReferenceGroupingTests
    {
        private static AddressInfo WordAddress(uint main, Guid device)
        {
            var dto = AddressInfoDto.GetWordAddress();
            dto.DeviceId = device;
            dto.RegisterId = 3;
            dto.MainAddress = main;
            return AddressInfo.FetchAsChild(dto);
        }

        [Fact]
        public void ReferencesToOneAddressFallIntoOneGroup()
        {
            var device = Guid.NewGuid();
            var one = WordAddress(100, device);
            var same = WordAddress(100, device);
            var other = WordAddress(101, device);

            var groups = new[] { one, other, same }
                .GroupBy(a => a, new ReferenceGroupingAddressEqualityComparer())
                .ToList();

            Assert.Equal(2, groups.Count);
            Assert.Equal(new[] { one, same }, groups.Single(g => g.Key.MainAddress == 100).ToArray());
            Assert.Equal(101u, groups.Single(g => g.Count() == 1).Key.MainAddress);
            Assert.False(new ReferenceGroupingAddressEqualityComparer().Equals(one, null));
        }
    }
}
