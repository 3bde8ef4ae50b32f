/*
 * Converts StringInfoType to StringInfoTypeDto and back for RegisterSetup and Fixed, pairing each
 * with its same-named member, so converting there and back leaves the value unchanged.
 */
using System;
using FenviDor.Components.Parts.VideoMediaPart;

namespace FenviDor.Hmi.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// 文字列情報就拡張クラス
    /// </summary>
    public static class StringInfoTypeExtension
    {
        /// <summary>
        /// Dtoへ変換
        /// </summary>
        public static StringInfoTypeDto ToDto(this StringInfoType stringInfoType)
        {
            // Only RegisterSetup and Fixed convert; a value cast from an integer that neither
            // member holds reaches default.
            switch (stringInfoType)
            {
                case StringInfoType.RegisterSetup:
                    return StringInfoTypeDto.RegisterSetup;
                case StringInfoType.Fixed:
                    return StringInfoTypeDto.Fixed;
                default:
                    throw new InvalidCastException(
                        "unknown type:" + stringInfoType.GetType() + "." + stringInfoType.ToString());
            }
        }

        /// <summary>
        /// Dtoから変換
        /// </summary>
        public static StringInfoType FromDto(this StringInfoTypeDto stringInfoTypeDto)
        {
            switch (stringInfoTypeDto)
            {
                case StringInfoTypeDto.RegisterSetup:
                    return StringInfoType.RegisterSetup;
                case StringInfoTypeDto.Fixed:
                    return StringInfoType.Fixed;
                default:
                    // Unknown Dto values throw InvalidCastException rather than defaulting to
                    // Fixed or RegisterSetup, and the message names the Dto type and value.
                    throw new InvalidCastException(
                        "unknown type:" + stringInfoTypeDto.GetType() + "." + stringInfoTypeDto);
            }
        }
    }
}
