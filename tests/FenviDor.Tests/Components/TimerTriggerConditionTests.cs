using FenviDor.Components.Parts.TimerPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TimerPart;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// A timer started by the timer itself, whose stop follows it, and a trigger bit moved from a temporary storage
    /// register to an indirect bit address (027's timer trigger page) are saved under their own names and read back.
    /// </summary>
    public class TimerTriggerConditionTests
    {
        [Fact]
        public void ATimerTriggerItsFollowingStopAndAnIndirectTriggerBitRoundTrip()
        {
            Assert.Equal(TriggerConditionDto.Timer, TriggerCondition.Timer.ToDto());
            Assert.Equal(TriggerCondition.Timer, TriggerConditionDto.Timer.FromDto());
            Assert.Equal(CloseConditionDto.Follower, CloseCondition.Follower.ToDto());
            Assert.Equal(CloseCondition.Follower, CloseConditionDto.Follower.FromDto());
            Assert.Equal(AddressType.IndirectBitAddress, AddressType.IndirectBitAddress.ToDto().FromDto());
            Assert.Equal(AddressType.TemporaryStorageRegister, AddressType.TemporaryStorageRegister.ToDto().FromDto());
            Assert.Equal(CloseCondition.ExceedFrequency, CloseCondition.ExceedFrequency.ToDto().FromDto());
        }
    }
}
