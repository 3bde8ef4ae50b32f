using System;
using System.Linq;
using FenviDor.Models.HMI;
using FenviDor.Pads.ReferenceList;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Editors
{
    /// <summary>
    /// The reference list (015) groups the places that use an address by the address itself: two
    /// records of one address land in one group, another main address in its own.
    /// </summary>
    public class ReferenceGroupingTests
    {
        public ReferenceGroupingTests()
        {
            // Addresses are models: they take the event aggregator from the container, as the add-in registers it.
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
        }

        private static AddressInfo WordAddress(uint main)
        {
            var dto = AddressInfoDto.GetWordAddress();
            dto.RegisterId = 3;
            dto.MainAddress = main;
            return AddressInfo.FetchAsChild(dto);
        }

        [Fact]
        public void ReferencesToOneAddressFallIntoOneGroup()
        {
            var one = WordAddress(100);
            var same = WordAddress(100);
            var other = WordAddress(101);

            var groups = new[] { one, other, same }
                .GroupBy(a => a, new ReferenceGroupingAddressEqualityComparer())
                .ToList();

            Assert.Equal(2, groups.Count);
            Assert.Equal(new[] { one, same }, groups.Single(g => g.Key.MainAddress == 100).ToArray());
            Assert.Equal(101u, groups.Single(g => g.Count() == 1).Key.MainAddress);
            Assert.False(new ReferenceGroupingAddressEqualityComparer().Equals(one, null));
        }

        private static AddressInfo StationWordAddress(bool useStation, uint station)
        {
            var dto = AddressInfoDto.GetWordAddress();
            dto.RegisterId = 3;
            dto.MainAddress = 100;
            dto.UseStationReference = useStation;
            dto.StationAddress = AddressInfoDto.GetWordAddress();
            dto.StationAddress.RegisterId = 3;
            dto.StationAddress.MainAddress = station;
            return AddressInfo.FetchAsChild(dto);
        }

        [Fact]
        public void AddressesWithLikeStationAddressesFallIntoOneGroup()
        {
            // Each address loads its own station address object; the same station values make one group.
            var usingStation = new[] { StationWordAddress(true, 5), StationWordAddress(true, 5) }
                .GroupBy(a => a, new ReferenceGroupingAddressEqualityComparer())
                .ToList();
            // An unused station address does not tell two addresses apart.
            var notUsingStation = new[] { StationWordAddress(false, 5), StationWordAddress(false, 6) }
                .GroupBy(a => a, new ReferenceGroupingAddressEqualityComparer())
                .ToList();

            Assert.Single(usingStation);
            Assert.Single(notUsingStation);
        }
    }
}
