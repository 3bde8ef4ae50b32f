using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Components.Parts.TimerPart;
using FenviDor.Models.HMI;
using FenviDor.Tests.Build;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
using TimerPartHelpers;
using FenviDor.Tests.Address;
using Xunit;

namespace FenviDor.Tests.Compiler
{
    /// <summary>
    /// A timer's start and stop (008's TimerPartConditionBuilder, on the model the saved trigger page loads into): a
    /// window trigger and a stop that read no address, as the trigger page offers them, compile into the codes of
    /// the CondTrig and EndCond records; the others compile with the build's services (a panel with a bit and a word
    /// register for the triggers that watch an address).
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

        [Fact]
        public void ABitAndAWordTriggerCompileTheRegisterTheyWatch()
        {
            var panelId = Guid.NewGuid();
            var registers = new[] { AddressProject.Register("LB", 254, AddressWidthType.Bit), AddressProject.Register("LW", 255, AddressWidthType.Word) };
            var configuration = Fake.Of<IHmiConfiguration>((name, args) => name == "get_Registers" ? registers
                : name == "GetRegister" ? registers.FirstOrDefault(r => r.RegisterId == (uint)args[0] && r.AddressWidth == (AddressWidthType)args[1]) : (object)null);
            var panel = Fake.Of<ILocalDevice>((name, args) => name == "get_Id" ? panelId : name.EndsWith("GetConfiguration") ? configuration : (object)null);
            var context = BuildProject.Open(panel);
            var bit = TimerTriggerAndBreakModel.Load(new TimerTriggerAndBreakInfoDto
            {
                TriggerCondition = TriggerConditionDto.BitStatus, TriggerMode = FenviDor.Components.Parts.TimerPart.TriggerModeDto.OffToOn, AutoReset = true,
                TriggerBitAddress = Address(AddressInfoDto.GetBitAddress(), panelId, 254, AddressWidthType.Bit),
            });
            var word = TimerTriggerAndBreakModel.Load(new TimerTriggerAndBreakInfoDto
            {
                TriggerCondition = TriggerConditionDto.WordValue, TriggerWordAddress = Address(AddressInfoDto.GetWordAddress(), panelId, 255, AddressWidthType.Word),
            });

            var bitTrigger = bit.BuildTriggerCondition(context);
            var wordTrigger = word.BuildTriggerCondition(context);

            // Rising edge (16) with auto reset (bit 7); the watched address is a register reference (Var bit 9).
            Assert.Equal(16u | 128u, bitTrigger._flag);
            Assert.NotEqual(0u, bitTrigger._x._flag & 0x200u);
            Assert.Equal(1u, wordTrigger._flag);
            Assert.NotEqual(0u, wordTrigger._x._flag & 0x200u);
        }

        private static AddressInfoDto Address(AddressInfoDto address, Guid deviceId, uint register, AddressWidthType width)
        {
            address.DeviceId = deviceId;
            address.RegisterId = AddressHelper.CombineRegisterId(register, width);
            address.MainAddress = 7;
            return address;
        }
    }
}
