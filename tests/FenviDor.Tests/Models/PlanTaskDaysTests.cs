using System;
using FenviDor.HMI;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Configurations.PlanTask;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using Xunit;

namespace FenviDor.Tests.Models
{
    /// <summary>The weekdays of a scheduled task, kept as one bit a day in a byte (034), and the plan task settings as the
    /// build reads them (045).</summary>
    public class PlanTaskDaysTests
    {
        [Fact]
        public void ChoosingAndDroppingADayChangesOnlyItsBit()
        {
            byte days = 0;
            days = PlanTaskByteToWeekConvert.SetDay(days, DayOfWeek.Monday, true);
            days = PlanTaskByteToWeekConvert.SetDay(days, DayOfWeek.Friday, true);
            days = PlanTaskByteToWeekConvert.SetDay(days, DayOfWeek.Sunday, true);
            days = PlanTaskByteToWeekConvert.SetDay(days, DayOfWeek.Friday, false);

            Assert.Equal(0x03, days);
            Assert.True(PlanTaskByteToWeekConvert.ContainSelectedDay(days, DayOfWeek.Monday));
            Assert.True(PlanTaskByteToWeekConvert.ContainSelectedDay(days, DayOfWeek.Sunday));
            Assert.False(PlanTaskByteToWeekConvert.ContainSelectedDay(days, DayOfWeek.Friday));
            Assert.False(PlanTaskByteToWeekConvert.ContainSelectedDay(0x80, DayOfWeek.Saturday));
        }

        [Fact]
        public void ASettingsFileWithoutATaskListGivesNoAddressesPassesTheCheckAndLocatesNoTask()
        {
            // A plan task file stored without its task list, loaded as the build loads it (008 ProjectConfigCache).
            var config = PlanTaskConfigModel.Load(new PlanTaskConfigInfoDto());
            var root = new Location();

            Assert.Empty(new PlanTaskConfigAddressProvider(config).GetAddresses());
            Assert.Empty(new PlanTaskConfigAddressProvider(config).GetAddresses(root));
            new PlanTaskConfigChecker(config).Check(Fake.Of<IRuleContext>(), root);
            var firstTask = new LocatingContext(root.AppendNew(PlanTaskConfigLocationTable.GetIndexLocationFrame(0)), Fake.Of<IHmiProject>());
            Assert.False(new PlanTaskConfigLocationManager(config).CanLocate(firstTask));
        }
    }
}
