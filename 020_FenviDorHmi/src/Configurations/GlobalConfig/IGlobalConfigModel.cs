/*
 * Holds project-wide start-up settings: the initial window and optional initial macro, home and
 * screensaver windows, the clock source with its address, buzzer and sound enables each with an
 * optional register address, anti-aliasing, and a font name taken from the font library choice.
 */
using System;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Configurations.GlobalConfig
{
    public interface IGlobalConfigModel
    {
        Guid InitWindow { get; }
        bool InitMacroIsEnabled { get; }
        Guid InitMacro { get; }
        Guid HomeWindowId { get; }
        bool ScreensaverIsEnabled { get; }
        Guid ScreensaverWindow { get; }
        ClockSourceType ClockSource { get; }
        IWritableAddress ClockAddress { get; }
        bool BuzzerIsEnabled { get; }
        bool IsBuzzerReg { get; }
        IWritableAddress BuzzerRegAddress { get; }
        bool SoundIsEnabled { get; }
        bool IsSoundReg { get; }
        IWritableAddress SoundRegAddress { get; }
        string GetFontNameByFontLibType();
        bool IsAntiAliasing { get; }
    }
}
