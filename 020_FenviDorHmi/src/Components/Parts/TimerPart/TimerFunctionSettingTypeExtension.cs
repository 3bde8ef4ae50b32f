/*
 * Translates TimerFunctionSettingType to TimerFunctionSettingTypeDto and back, pairing Add, Minus
 * and Constant with the same-named members. The two switches mirror each other case for case,
 * which keeps the conversion reversible. For example, Minus goes to
 * TimerFunctionSettingTypeDto.Minus, and FromDto turns that back into
 * TimerFunctionSettingType.Minus.
 */
using System;
using FenviDor.Components.Parts.TimerPart;

namespace FenviDor.Hmi.Components.Parts.TimerPart
{
    /// <summary>
    /// 時間調整区分拡張クラス
    /// </summary>
    public static class TimerFunctionSettingTypeExtension
    {
        /// <summary>
        /// Dtoへ変換
        /// </summary>
        public static TimerFunctionSettingTypeDto ToDto(this TimerFunctionSettingType timerFunctionSettingType)
        {
            // A value other than the three listed, for instance one cast from an integer that no
            // member has, skips every case and reaches default.
            switch (timerFunctionSettingType)
            {
                case TimerFunctionSettingType.Add:
                    return TimerFunctionSettingTypeDto.Add;
                case TimerFunctionSettingType.Minus:
                    return TimerFunctionSettingTypeDto.Minus;
                case TimerFunctionSettingType.Constant:
                    return TimerFunctionSettingTypeDto.Constant;
                default:
                    throw new InvalidCastException(
                        "unknown type:" + timerFunctionSettingType.GetType() + "." +
                                timerFunctionSettingType.ToString());
            }
        }

        /// <summary>
        /// Dtoから変換
        /// </summary>
        public static TimerFunctionSettingType FromDto(this TimerFunctionSettingTypeDto timerFunctionSettingTypeDto)
        {
            switch (timerFunctionSettingTypeDto)
            {
                case TimerFunctionSettingTypeDto.Add:
                    return TimerFunctionSettingType.Add;
                case TimerFunctionSettingTypeDto.Minus:
                    return TimerFunctionSettingType.Minus;
                case TimerFunctionSettingTypeDto.Constant:
                    return TimerFunctionSettingType.Constant;
                default:
                    // The thrown message reads "unknown type:" followed by the Dto type and its
                    // value text, which tells which side of the conversion failed.
                    throw new InvalidCastException(
                        "unknown type:" + timerFunctionSettingTypeDto.GetType() + "." + timerFunctionSettingTypeDto);
            }
        }
    }
}
