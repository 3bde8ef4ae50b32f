/*
 * Converts the data type used to combine several bits between the MultiBitCombineDataType model
 * enum and MultiBitCombineDataTypeDto, in both directions. Each member maps to the member of the
 * same name, so values cross over by name and not by numeric position.
 */
namespace FenviDor.Hmi
{
    using System;

    using FenviDor.Models.HMI;

    public static class MultiBitCombineDataTypeExtension
    {
        /// <summary>
        /// Five cases cover UnsignedNum, SignedNum, Binary, Bcd and BitCombine; a member added to
        /// the model enum without a case here throws on conversion.
        /// </summary>
        public static MultiBitCombineDataTypeDto ToDto(this MultiBitCombineDataType multiBitCombineDataType)
        {
            switch (multiBitCombineDataType) {
                case MultiBitCombineDataType.UnsignedNum:
                    return MultiBitCombineDataTypeDto.UnsignedNum;

                case MultiBitCombineDataType.SignedNum:
                    return MultiBitCombineDataTypeDto.SignedNum;

                case MultiBitCombineDataType.Binary:
                    return MultiBitCombineDataTypeDto.Binary;

                case MultiBitCombineDataType.Bcd:
                    return MultiBitCombineDataTypeDto.Bcd;

                case MultiBitCombineDataType.BitCombine:
                    return MultiBitCombineDataTypeDto.BitCombine;

                default:
                    // Reached by any value outside the five cases, such as an integer cast to the
                    // enum; the message then ends in the enum's full type name and that number.
                    throw new InvalidCastException("unknown type:" + multiBitCombineDataType.GetType() + "." + multiBitCombineDataType.ToString());
            }
        }

        /// <summary>
        /// Mirrors ToDto case for case, so a DTO value converted back gives the member it came
        /// from.
        /// </summary>
        public static MultiBitCombineDataType FromDto(this MultiBitCombineDataTypeDto multiBitCombineDataTypeDto)
        {
            switch (multiBitCombineDataTypeDto) {
                case MultiBitCombineDataTypeDto.UnsignedNum:
                    return MultiBitCombineDataType.UnsignedNum;

                case MultiBitCombineDataTypeDto.SignedNum:
                    return MultiBitCombineDataType.SignedNum;

                case MultiBitCombineDataTypeDto.Binary:
                    return MultiBitCombineDataType.Binary;

                case MultiBitCombineDataTypeDto.Bcd:
                    return MultiBitCombineDataType.Bcd;

                case MultiBitCombineDataTypeDto.BitCombine:
                    return MultiBitCombineDataType.BitCombine;

                default:
                    // Same rule on the DTO side; numbers outside the five members throw rather
                    // than produce a default.
                    throw new InvalidCastException("unknown type:" + multiBitCombineDataTypeDto.GetType() + "." + multiBitCombineDataTypeDto.ToString());
            }
        }
    }
}
