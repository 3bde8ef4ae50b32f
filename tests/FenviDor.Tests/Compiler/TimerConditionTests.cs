using FenviDor.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
using TimerPartHelpers;
using Xunit;

namespace FenviDor.Tests.Compiler
{
    /// <summary>
    /// A timer's start and stop (008's TimerPartConditionBuilder, on the model the saved trigger page loads into): a
    /// window trigger and a stop that read no address, as the trigger page offers them, compile into the codes of
    /// the CondTrig and EndCond records (the ones with addresses need the project's registers).
    /// </summary>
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
    }
}
