/*
 * Maps a bit value, On or Off, between the HMI enum and its DTO enum by name, so a round trip
 * keeps the state. The conversion is between two enums and never passes through a bool or an
 * integer. Any other value throws InvalidCastException.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// BIT值的扩展
    /// </summary>
    public static class BitValueExtension
    {
        /// <summary>
        /// BIT值转化为数据传输层的类型
        /// </summary>
        /// <param name="bitValue"></param>
        /// <returns></returns>
        public static FenviDor.Components.Parts.HelpToolsPart.BitValueDto ToDto(this BitValue bitValue)
        {
            // On maps to On and Off to Off, regardless of the numbers the two enums assign them.
            switch (bitValue)
            {
                case BitValue.On:
                    return FenviDor.Components.Parts.HelpToolsPart.BitValueDto.On;
                case BitValue.Off:
                    return FenviDor.Components.Parts.HelpToolsPart.BitValueDto.Off;
            }
            // Reached only for an undefined value, which is not treated as On or as Off.
            throw new InvalidCastException("unknown type:" + bitValue.GetType() + "." + bitValue);
        }

        /// <summary>
        /// 数据传输层的类型 转化为 BIT值
        /// </summary>
        /// <param name="bitValueDto"></param>
        /// <returns></returns>
        public static BitValue FromDto(this FenviDor.Components.Parts.HelpToolsPart.BitValueDto bitValueDto)
        {
            // Inverse of ToDto.
            switch (bitValueDto)
            {
                case FenviDor.Components.Parts.HelpToolsPart.BitValueDto.On:
                    return BitValue.On;
                case FenviDor.Components.Parts.HelpToolsPart.BitValueDto.Off:
                    return BitValue.Off;
            }
            // The message names the DTO type and the value.
            throw new InvalidCastException("unknown type:" + bitValueDto.GetType() + "." + bitValueDto);
        }
    }
}
