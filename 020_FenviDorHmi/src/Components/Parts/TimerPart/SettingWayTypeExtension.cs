/*
 * Converts SettingWayType to SettingWayTypeDto and back for three members, SetON, SetOFF and
 * CycleSwitch, pairing each with its same-named counterpart. Matching is by member name, so the
 * mapping does not rely on the numbers either enum gives these members. ToDto followed by FromDto
 * returns the original value.
 */
using System;
using FenviDor.Components.Parts.TimerPart;

namespace FenviDor.Hmi.Components.Parts.TimerPart
{
    /// <summary>
    /// 制御区分拡張クラス
    /// </summary>
    public static class SettingWayTypeExtension
    {
        /// <summary>
        /// Dtoへ変換
        /// </summary>
        public static SettingWayTypeDto ToDto(this SettingWayType settingWayType)
        {
            // Case order carries no meaning here, because each case returns at once and the switch
            // never falls through.
            switch (settingWayType)
            {
                case SettingWayType.SetON:
                    return SettingWayTypeDto.SetON;
                case SettingWayType.SetOFF:
                    return SettingWayTypeDto.SetOFF;
                case SettingWayType.CycleSwitch:
                    return SettingWayTypeDto.CycleSwitch;
                default:
                    // Unlisted values throw InvalidCastException, and no default mode is returned,
                    // so a caller that wants to tolerate them has to catch it.
                    throw new InvalidCastException(
                        "unknown type:" + settingWayType.GetType() + "." +
                                settingWayType.ToString());
            }
        }

        /// <summary>
        /// Dtoから変換
        /// </summary>
        public static SettingWayType FromDto(this SettingWayTypeDto settingWayTypeDto)
        {
            switch (settingWayTypeDto)
            {
                case SettingWayTypeDto.SetON:
                    return SettingWayType.SetON;
                case SettingWayTypeDto.SetOFF:
                    return SettingWayType.SetOFF;
                case SettingWayTypeDto.CycleSwitch:
                    return SettingWayType.CycleSwitch;
                default:
                    throw new InvalidCastException(
                        "unknown type:" + settingWayTypeDto.GetType() + "." + settingWayTypeDto);
            }
        }
    }
}
