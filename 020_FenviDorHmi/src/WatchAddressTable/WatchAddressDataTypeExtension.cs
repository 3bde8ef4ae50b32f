/*
 * Converts the data type of a watch address entry between WatchAddressDataType and its DTO,
 * covering thirteen members. These are BCD, signed and unsigned integer, hex and binary formats,
 * each in 16 and 32 bit, plus Float, Double and String. Both methods switch on the member and
 * return the same-named member of the other enum, so they are inverses over these thirteen values.
 * Any other value throws InvalidCastException naming the type and value, so a member added to one
 * enum needs a case in both methods before it can be converted.
 */
using System;
using FenviDor.WatchAddress;

namespace FenviDor.Hmi.WatchAddressTable
{
    public static class WatchAddressDataTypeExtension
    {
        /// <summary>
        ///   <see cref = "WatchAddressDataType"/>的扩展方法
        /// </summary>
        public static WatchAddressDataTypeDto ToDto(
            this WatchAddressDataType watchAddressDataType)
        {
            // Cases run in the order BCD, integers, hex, binary, floating point, string; the order
            // has no effect on the result because each case returns directly.
            switch (watchAddressDataType)
            {
                // The 16 and 32 bit variants are distinct members on both sides, so the width
                // survives the conversion; BCD32 stays BCD32.
                case WatchAddressDataType.BCD16:
                    {
                        return WatchAddressDataTypeDto.BCD16;
                    }

                case WatchAddressDataType.BCD32:
                    {
                        return WatchAddressDataTypeDto.BCD32;
                    }

                // Signed and unsigned integers are separate members; Uint16 maps to Uint16 and
                // never to Int16.
                case WatchAddressDataType.Int16:
                    {
                        return WatchAddressDataTypeDto.Int16;
                    }

                case WatchAddressDataType.Uint16:
                    {
                        return WatchAddressDataTypeDto.Uint16;
                    }

                case WatchAddressDataType.Int32:
                    {
                        return WatchAddressDataTypeDto.Int32;
                    }

                case WatchAddressDataType.Uint32:
                    {
                        return WatchAddressDataTypeDto.Uint32;
                    }

                // Hex and Binary are separate members from the integer types even at equal width,
                // so Hex16 is not folded into Uint16.
                case WatchAddressDataType.Hex16:
                    {
                        return WatchAddressDataTypeDto.Hex16;
                    }

                case WatchAddressDataType.Hex32:
                    {
                        return WatchAddressDataTypeDto.Hex32;
                    }

                case WatchAddressDataType.Binary16:
                    {
                        return WatchAddressDataTypeDto.Binary16;
                    }

                case WatchAddressDataType.Binary32:
                    {
                        return WatchAddressDataTypeDto.Binary32;
                    }

                // Float and Double are kept apart, so a Double entry keeps its width.
                case WatchAddressDataType.Float:
                    {
                        return WatchAddressDataTypeDto.Float;
                    }

                case WatchAddressDataType.Double:
                    {
                        return WatchAddressDataTypeDto.Double;
                    }

                // String has no bit width and maps by name like the others.
                case WatchAddressDataType.String:
                    {
                        return WatchAddressDataTypeDto.String;
                    }

                // Reached only by values outside the thirteen members, for example an integer cast
                // to the enum; the message joins the enum type name, a dot and the value.
                default:
                    {
                        throw new InvalidCastException("unknown type:" + watchAddressDataType.GetType() + "." + watchAddressDataType);
                    }
            }
        }

        /// <summary>
        ///  将<see cref = "WatchAddressDataTypeDto"/>转换为<see cref = "WatchAddressDataType"/>
        /// </summary>
        public static WatchAddressDataType FromDto(
            this WatchAddressDataTypeDto watchAddressDataTypeDto)
        {
            // Mirror of ToDto: each DTO member returns the model member of the same name, in the
            // same case order.
            switch (watchAddressDataTypeDto)
            {
                case WatchAddressDataTypeDto.BCD16:
                    {
                        return WatchAddressDataType.BCD16;
                    }

                case WatchAddressDataTypeDto.BCD32:
                    {
                        return WatchAddressDataType.BCD32;
                    }

                case WatchAddressDataTypeDto.Int16:
                    {
                        return WatchAddressDataType.Int16;
                    }

                case WatchAddressDataTypeDto.Uint16:
                    {
                        return WatchAddressDataType.Uint16;
                    }

                case WatchAddressDataTypeDto.Int32:
                    {
                        return WatchAddressDataType.Int32;
                    }

                case WatchAddressDataTypeDto.Uint32:
                    {
                        return WatchAddressDataType.Uint32;
                    }

                case WatchAddressDataTypeDto.Hex16:
                    {
                        return WatchAddressDataType.Hex16;
                    }

                case WatchAddressDataTypeDto.Hex32:
                    {
                        return WatchAddressDataType.Hex32;
                    }

                case WatchAddressDataTypeDto.Binary16:
                    {
                        return WatchAddressDataType.Binary16;
                    }

                case WatchAddressDataTypeDto.Binary32:
                    {
                        return WatchAddressDataType.Binary32;
                    }

                case WatchAddressDataTypeDto.Float:
                    {
                        return WatchAddressDataType.Float;
                    }

                case WatchAddressDataTypeDto.Double:
                    {
                        return WatchAddressDataType.Double;
                    }

                case WatchAddressDataTypeDto.String:
                    {
                        return WatchAddressDataType.String;
                    }

                // A DTO value outside the thirteen members throws instead of being given a default
                // type.
                default:
                    {
                        throw new InvalidCastException("unknown type:" + watchAddressDataTypeDto.GetType() + "." + watchAddressDataTypeDto);
                    }
            }
        }
    }
}
