using FenviDor.Hmi;
using FenviDor.Models.HMI;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Models
{
    /// <summary>
    /// 004's data-record mode box loaded from a stored record that has none of its addresses or trigger condition.
    /// </summary>
    public class StoredModeBoxTests
    {
        public StoredModeBoxTests()
        {
            // Addresses are models: they take the event aggregator from the container, as the add-in registers it.
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
        }

        [Fact]
        public void AModeBoxStoredWithoutItsPartsSwitchesToTrigger()
        {
            var modeBox = ModeBoxInfo.FetchAsChild(new ModeBoxInfoDto());

            modeBox.DataMode = DataMode.Trigger;

            Assert.True(modeBox.TriggerConditionInfo.WordCondition.AValue.Enable);
        }
    }
}
