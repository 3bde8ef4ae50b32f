using FenviDor.Models.HMI;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Models
{
    /// <summary>
    /// 004's watch-table item loaded from an old (version 0) record that has no address.
    /// </summary>
    public class StoredWatchAddressItemTests
    {
        public StoredWatchAddressItemTests()
        {
            // Addresses are models: they take the event aggregator from the container, as the add-in registers it.
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
        }

        [Fact]
        public void AnOldItemWithoutAnAddressLoads()
        {
            var item = WatchAddressItemInfo.FetchAsChild(new WatchAddressItemInfoDto { Name = "Temperature", Version = 0 });

            Assert.Equal("Temperature", item.Name);
        }
    }
}
