/*
 * Converts the MQTT layer's data-type enum to its DTO counterpart and back, so a value can be
 * carried in a DTO and read again. Both methods are plain switches that pair members by name, not
 * by numeric value, across 22 members. For each of them, ToDto followed by FromDto returns the
 * starting member. A value without a case, such as an integer cast to the enum that names no
 * member, ends in an InvalidCastException rather than a silent default.
 */
using System;
using FenviDor.Mqtt;

namespace FenviDor.Hmi.Models.Mqtt
{
    public static class DataTypeExtension
    {
        /// <summary>
        /// A member added to DataType needs a case here and a matching case in FromDto, or
        /// converting it throws. The order of the cases carries no meaning, since each one returns
        /// at once.
        /// </summary>
        public static DataTypeDto ToDto(this DataType dataType)
        {
            switch (dataType)
            {
                case DataType.Bit:
                    return DataTypeDto.Bit;
                case DataType.UInt16:
                    return DataTypeDto.UInt16;
                case DataType.Int16:
                    return DataTypeDto.Int16;
                case DataType.Bcd16:
                    return DataTypeDto.Bcd16;
                case DataType.Hex16:
                    return DataTypeDto.Hex16;
                case DataType.Bin16:
                    return DataTypeDto.Bin16;
                case DataType.UInt32:
                    return DataTypeDto.UInt32;
                case DataType.Int32:
                    return DataTypeDto.Int32;
                case DataType.Bcd32:
                    return DataTypeDto.Bcd32;
                case DataType.Hex32:
                    return DataTypeDto.Hex32;
                case DataType.Bin32:
                    return DataTypeDto.Bin32;
                case DataType.Float:
                    return DataTypeDto.Float;
                case DataType.UInt64:
                    return DataTypeDto.UInt64;
                case DataType.Int64:
                    return DataTypeDto.Int64;
                case DataType.Bcd64:
                    return DataTypeDto.Bcd64;
                case DataType.Hex64:
                    return DataTypeDto.Hex64;
                case DataType.Bin64:
                    return DataTypeDto.Bin64;
                case DataType.Double:
                    return DataTypeDto.Double;
                case DataType.String:
                    return DataTypeDto.String;
                case DataType.BYTE:
                    return DataTypeDto.BYTE;
                case DataType.UINT8:
                    return DataTypeDto.UINT8;
                case DataType.INT8:
                    return DataTypeDto.INT8;
                // The message joins the enum's type name and the value's text. For an undefined
                // value such as 99 cast to DataType, the value prints as 99, so the message ends
                // with the type name followed by .99. Throwing here keeps an unmapped member from
                // being turned into some other data type.
                default:
                    throw new InvalidCastException("unknown type:" + dataType.GetType() + "." + dataType);
            }
        }

        /// <summary>
        /// Inverse of ToDto: each DTO member maps back to the DataType member of the same name, so
        /// a value written by ToDto comes back unchanged.
        /// </summary>
        public static DataType FromDto(this DataTypeDto dataTypeDto)
        {
            switch (dataTypeDto)
            {
                case DataTypeDto.Bit:
                    return DataType.Bit;
                case DataTypeDto.UInt16:
                    return DataType.UInt16;
                case DataTypeDto.Int16:
                    return DataType.Int16;
                case DataTypeDto.Bcd16:
                    return DataType.Bcd16;
                case DataTypeDto.Hex16:
                    return DataType.Hex16;
                case DataTypeDto.Bin16:
                    return DataType.Bin16;
                case DataTypeDto.UInt32:
                    return DataType.UInt32;
                case DataTypeDto.Int32:
                    return DataType.Int32;
                case DataTypeDto.Bcd32:
                    return DataType.Bcd32;
                case DataTypeDto.Hex32:
                    return DataType.Hex32;
                case DataTypeDto.Bin32:
                    return DataType.Bin32;
                case DataTypeDto.Float:
                    return DataType.Float;
                case DataTypeDto.UInt64:
                    return DataType.UInt64;
                case DataTypeDto.Int64:
                    return DataType.Int64;
                case DataTypeDto.Bcd64:
                    return DataType.Bcd64;
                case DataTypeDto.Hex64:
                    return DataType.Hex64;
                case DataTypeDto.Bin64:
                    return DataType.Bin64;
                case DataTypeDto.Double:
                    return DataType.Double;
                case DataTypeDto.String:
                    return DataType.String;
                case DataTypeDto.BYTE:
                    return DataType.BYTE;
                case DataTypeDto.UINT8:
                    return DataType.UINT8;
                case DataTypeDto.INT8:
                    return DataType.INT8;
                default:
                    // Same failure rule as ToDto: a DTO value outside the 22 cases, such as a bare
                    // number with no member, stops the conversion instead of falling back to Bit.
                    throw new InvalidCastException("unknown type:" + dataTypeDto.GetType() + "." + dataTypeDto);
            }
        }
    }
}
