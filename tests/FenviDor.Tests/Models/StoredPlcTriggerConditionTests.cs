using FenviDor.Models.HMI;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Models
{
    /// <summary>
    /// 004's PLC trigger condition loaded from a stored record that has no condition list.
    /// </summary>
    public class StoredPlcTriggerConditionTests
    {
        public StoredPlcTriggerConditionTests()
        {
            // Addresses are models: they take the event aggregator from the container, as the add-in registers it.
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
        }

        [Fact]
        public void AConditionStoredWithoutAListGetsAnEmptyOne()
        {
            var condition = PLCTriggerConditionInfo.FetchAsChild(new PLCTriggerConditionInfoDto());

            Assert.Empty(condition.ConditionControls);
        }
    }
}
