using System;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Common.KeyBoardSetting;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Common.Keyboard;
using KeyboardInterop;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Numeric
{
    /// <summary>The compiler's keyboard record of a numeric or character input (008 KeyboardStateMapper, as
    /// ComponentConverter calls it for an input whose keyboard pops up): the placement the keyboard settings save,
    /// loaded as the model loads it, compiles into the KeyBdCtr record of fshmi.bin.</summary>
    public class NumericKeyboardTests
    {
        private static KeyBdCtr Compile(SettingPopKeyDto pop, SettingKeyPositionDto position, KeyPopPositionDto cell, int x, int y)
        {
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            IoC.Initialize(new UnityDependencyResolver(container));
            var keyboard = new KeyboardConfigData(new KeyBoardConfigDto
            {
                UsePopKeyBoard = pop,
                KeyBoardSetting = new KeyBoardSettingDto { KeyBoardPosition = position, KeyPopPosition = cell, AssignedXPosition = x, AssignedYPosition = y },
            });
            // No build context: the keyboard window's id is looked up in a try block and stays 0.
            return keyboard.BuildKeyboardContext(null, Guid.Empty);
        }

        [Fact]
        public void EachPlacementCompilesIntoTheKeyboardRecord()
        {
            // Pop-up (1) with the default placement (4).
            Assert.Equal(1u | 4u, Compile(SettingPopKeyDto.Yes, SettingKeyPositionDto.Auto, KeyPopPositionDto.Left_Down, 50, 60)._flag);

            // Beside the part, in the grid cell left (0x100) and below (0x2000); no coordinates.
            KeyBdCtr beside = Compile(SettingPopKeyDto.Yes, SettingKeyPositionDto.General, KeyPopPositionDto.Left_Down, 50, 60);
            Assert.Equal(1u | 0x100u | 0x2000u, beside._flag);
            Assert.Equal(0, beside._pos._x);

            // At the assigned coordinates (2).
            KeyBdCtr assigned = Compile(SettingPopKeyDto.Yes, SettingKeyPositionDto.Assigned, KeyPopPositionDto.Left_Down, 50, -8);
            Assert.Equal(1u | 2u, assigned._flag);
            Assert.Equal(50, assigned._pos._x);
            Assert.Equal(-8, assigned._pos._y);

            // A keyboard that does not pop up sets nothing.
            Assert.Equal(0u, Compile(SettingPopKeyDto.No, SettingKeyPositionDto.Assigned, KeyPopPositionDto.Left_Down, 50, 60)._flag);
        }
    }
}
