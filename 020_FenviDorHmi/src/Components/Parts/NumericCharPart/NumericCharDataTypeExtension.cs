/*
 * Converts the numeric display data type between the HMI enum and the DTO enum in
 * FenviDor.Components.Parts.NumericCharPart. Both directions are plain switches over fifteen
 * names: BCD16, BCD32, Int16, Uint16, Int32, Uint32, Hex16, Hex32, Binary16, Binary32, Float,
 * Double, Normal, Decimal and Byte. Each case returns the same-named member of the other enum.
 * Only the enum type changes; no value is reinterpreted on the way.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart
{
    using System;
    using FenviDor.Components.Parts.NumericCharPart;

    /// <summary>
    /// 类型 NumericCharDataTypeDTO 扩展类
    /// </summary>
    /// <remarks>
    /// 行为：共暴露 2 个接口，分别对接 DTO 和类型转换之间双向转换
    /// </remarks>
    public static class NumericCharDataTypeExtension
    {
        /// <summary>
        /// 将 <see cref="NumericCharDataType"/> 转变为对应的 Dto
        /// </summary>
        public static FenviDor.Components.Parts.NumericCharPart.NumericCharDataTypeDto ToDto(this NumericCharDataType numericCharDataType)
        {
            // Matching is by name, not by number, so the two enums may order or number their
            // members differently without changing the result. For example, Hex32 maps to Hex32
            // whatever integer backs it on either side.
            switch (numericCharDataType)
            {
                // The BCD, integer, hex and binary kinds come in pairs ending in 16 and 32. Each
                // half of a pair has its own case, so Hex16 never turns into Hex32 or the reverse.
                case NumericCharDataType.BCD16:
                    return NumericCharDataTypeDto.BCD16;
                case NumericCharDataType.BCD32:
                    return NumericCharDataTypeDto.BCD32;
                case NumericCharDataType.Int16:
                    return NumericCharDataTypeDto.Int16;
                case NumericCharDataType.Uint16:
                    return NumericCharDataTypeDto.Uint16;
                case NumericCharDataType.Int32:
                    return NumericCharDataTypeDto.Int32;
                case NumericCharDataType.Uint32:
                    return NumericCharDataTypeDto.Uint32;
                case NumericCharDataType.Hex16:
                    return NumericCharDataTypeDto.Hex16;
                case NumericCharDataType.Hex32:
                    return NumericCharDataTypeDto.Hex32;
                case NumericCharDataType.Binary16:
                    return NumericCharDataTypeDto.Binary16;
                case NumericCharDataType.Binary32:
                    return NumericCharDataTypeDto.Binary32;
                // Float, Double, Normal, Decimal and Byte have no 16 and 32 pairing. They are
                // mapped one to one like the rest.
                case NumericCharDataType.Float:
                    return NumericCharDataTypeDto.Float;
                case NumericCharDataType.Double:
                    return NumericCharDataTypeDto.Double;
                case NumericCharDataType.Normal:
                    return NumericCharDataTypeDto.Normal;
                case NumericCharDataType.Decimal:
                    return NumericCharDataTypeDto.Decimal;
                case NumericCharDataType.Byte:
                    return NumericCharDataTypeDto.Byte;
                // This is reached by any value outside the fifteen names.
                default:
                    // The message joins the full enum type name and the value's ToString text, so
                    // the exception text shows which enum and which value failed.
                    throw new System.InvalidCastException("unknown type:" + numericCharDataType.GetType() + "." + numericCharDataType.ToString());
            }
        }

        /// <summary>
        /// 将 <see cref="NumericCharDataTypeDto"/> 转变为对应的类型
        /// </summary>
        public static FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType FromDto(this FenviDor.Components.Parts.NumericCharPart.NumericCharDataTypeDto numericCharDataTypeDto)
        {
            // This is the reverse of ToDto. Both switches must list the same fifteen names so that
            // every type survives a round trip.
            switch (numericCharDataTypeDto)
            {
                // The order of cases here matches ToDto from first to last. That makes a missing
                // or mismatched pair easy to spot when the two switches are compared side by side.
                case NumericCharDataTypeDto.BCD16:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.BCD16;
                case NumericCharDataTypeDto.BCD32:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.BCD32;
                case NumericCharDataTypeDto.Int16:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Int16;
                case NumericCharDataTypeDto.Uint16:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Uint16;
                case NumericCharDataTypeDto.Int32:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Int32;
                case NumericCharDataTypeDto.Uint32:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Uint32;
                case NumericCharDataTypeDto.Hex16:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Hex16;
                case NumericCharDataTypeDto.Hex32:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Hex32;
                case NumericCharDataTypeDto.Binary16:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Binary16;
                case NumericCharDataTypeDto.Binary32:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Binary32;
                case NumericCharDataTypeDto.Float:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Float;
                case NumericCharDataTypeDto.Double:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Double;
                case NumericCharDataTypeDto.Normal:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Normal;
                case NumericCharDataTypeDto.Decimal:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Decimal;
                case NumericCharDataTypeDto.Byte:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Byte;
                // A DTO value outside the fifteen names, for example an integer cast to
                // NumericCharDataTypeDto, throws InvalidCastException instead of producing an HMI
                // value.
                default:
                    throw new System.InvalidCastException("unknown type:" + numericCharDataTypeDto.GetType() + "." + numericCharDataTypeDto.ToString());
            }
        }
    }
}
