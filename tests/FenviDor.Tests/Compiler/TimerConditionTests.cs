using System.Collections.Generic;
using FenviDor.Components.Parts.TimerPart;
using FenviDor.Models.HMI;
using FenviDor.Tests.Build;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
using TimerPartHelpers;
using Xunit;

namespace FenviDor.Tests.Compiler
{
    /// <summary>
    /// A timer's start and stop (008's TimerPartConditionBuilder, on the model the saved trigger page loads into): a
    /// window trigger and a stop that read no address, as the trigger page offers them, compile into the codes of
    /// the CondTrig and EndCond records; a condition and a count of runs compile with the build's services (the
    /// ones with addresses need the project's registers).
    /// </summary>
    [Collection("IDE host")]
    public class TimerConditionTests
    {
        [Fact]
        public void AWindowTriggerAndAStopWithoutAddressCompileIntoTheirCodes()
        {
            var model = TimerTriggerAndBreakModel.Load(new TimerTriggerAndBreakInfoDto
            {
                TriggerCondition = TriggerConditionDto.WindowsClosed, CloseCondition = CloseConditionDto.InsufficientCondition
            });

            Assert.Equal(4u, model.BuildTriggerCondition(null)._flag);
            Assert.Equal(1u, model.BuildCloseCondition(null)._flag);
        }

        [Fact]
        public void AConditionTriggerAndAConditionStopCompileWithTheirConditionTables()
        {
            var context = BuildProject.Open();
            var model = TimerTriggerAndBreakModel.Load(new TimerTriggerAndBreakInfoDto
            {
                TriggerCondition = TriggerConditionDto.Condition, CloseCondition = CloseConditionDto.Condition,
                TriggerConditionCollection = new List<GraphicsVisibilityConditionInfoDto>(), CloseConditionCollection = new List<GraphicsVisibilityConditionInfoDto>(),
            });

            var trigger = model.BuildTriggerCondition(context);
            var close = model.BuildCloseCondition(context);

            Assert.Equal(2u, trigger._flag);
            Assert.NotNull(trigger._logic);
            Assert.Equal(3u, close._flag);
            Assert.Equal(2u, close._trig._flag);
            Assert.NotNull(close._trig._logic);
        }

        [Fact]
        public void AStopAfterACountOfRunsCompilesTheCount()
        {
            var context = BuildProject.Open();
            var model = TimerTriggerAndBreakModel.Load(new TimerTriggerAndBreakInfoDto
            {
                TriggerCondition = TriggerConditionDto.WindowsOpened, CloseCondition = CloseConditionDto.ExceedFrequency,
                RepeatFrequency = new NumberInfoDto { Type = NumberTypeDto.Constant, Constant = 5 },
            });

            var close = model.BuildCloseCondition(context);

            Assert.Equal(2u, close._flag);
            Assert.Equal(5u, close._nReps._val[0]);
        }
    }
}
