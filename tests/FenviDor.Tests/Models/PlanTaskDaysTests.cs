using System;
using FenviDor.HMI;
using Xunit;

namespace FenviDor.Tests.Models
{
    /// <summary>The weekdays of a scheduled task, kept as one bit a day in a byte (034).</summary>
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
    }
}
