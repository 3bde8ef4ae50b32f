/*
 * Maps SettingBitAndWordType to SettingBitAndWordTypeDto and back, one case per member, pairing
 * BitSetting with BitSetting and WordSetting with WordSetting. The two methods are exact inverses
 * over these two members, so a round trip through ToDto and FromDto leaves the value unchanged.
 */
using System;
using FenviDor.Components.Parts.TimerPart;

namespace FenviDor.Hmi.Components.Parts.TimerPart
{
    /// <summary>
    /// ビットワード操作区分拡張クラス
    /// </summary>
    public static class SettingBitAndWordTypeExtension
    {
        /// <summary>
        /// Dtoへ変換
        /// </summary>
        public static SettingBitAndWordTypeDto ToDto(this SettingBitAndWordType settingBitAndWordType)
        {
            // Only the two listed members convert; anything else, such as an integer cast to the
            // enum, reaches default.
            switch (settingBitAndWordType)
            {
                case SettingBitAndWordType.BitSetting:
                    return SettingBitAndWordTypeDto.BitSetting;
                case SettingBitAndWordType.WordSetting:
                    return SettingBitAndWordTypeDto.WordSetting;
                default:
                    throw new InvalidCastException(
                        "unknown type:" + settingBitAndWordType.GetType() + "." +
                                settingBitAndWordType.ToString());
            }
        }

        /// <summary>
        /// Dtoから変換
        /// </summary>
        public static SettingBitAndWordType FromDto(this SettingBitAndWordTypeDto settingBitAndWordTypeDto)
        {
            switch (settingBitAndWordTypeDto)
            {
                case SettingBitAndWordTypeDto.BitSetting:
                    return SettingBitAndWordType.BitSetting;
                case SettingBitAndWordTypeDto.WordSetting:
                    return SettingBitAndWordType.WordSetting;
                default:
                    // The concatenation calls ToString on the Dto value implicitly, so this
                    // message has the same form as the one ToDto builds.
                    throw new InvalidCastException(
                        "unknown type:" + settingBitAndWordTypeDto.GetType() + "." + settingBitAndWordTypeDto);
            }
        }
    }
}
