using FenviDor.Models.HMI;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Models
{
    /// <summary>
    /// 004's number model (a constant or an address) loaded from a stored record that has no address.
    /// </summary>
    public class StoredNumberInfoTests
    {
        public StoredNumberInfoTests()
        {
            // Addresses are models: they take the event aggregator from the container, as the add-in registers it.
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
        }

        [Fact]
        public void ANumberStoredWithoutAnAddressSavesAgain()
        {
            var number = NumberInfo.FetchAsChild(new NumberInfoDto { Type = NumberTypeDto.Variable, Enable = true });

            var saved = new NumberInfoDto();
            number.Save(saved);

            Assert.Equal(NumberTypeDto.Variable, saved.Type);
            Assert.NotNull(saved.Variable);
        }
    }
}
