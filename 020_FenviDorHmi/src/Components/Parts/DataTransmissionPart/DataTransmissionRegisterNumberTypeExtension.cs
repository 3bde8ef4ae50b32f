/*
 * Converts the setting for whether a transfer's register count is Variable or Constant between the
 * HMI enum and its DTO enum. Both switches return the same-named member, so ToDto followed by
 * FromDto returns the original value. A value outside these two members is not mapped to either
 * one. It throws InvalidCastException naming the enum type and the value.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.DataTransmissionPart
{
    /// <summary>
    /// 元件个数的类型的扩展 
    /// </summary>
    public static class DataTransmissionRegisterNumberTypeExtension
    {
        /// <summary>
        /// 元件个数的类型 转化为数据传输层的类型
        /// </summary>
        /// <param name="dataTransmissionRegisterNumberType"></param>
        /// <returns></returns>
        public static FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionRegisterNumberTypeDto ToDto(this DataTransmissionRegisterNumberType dataTransmissionRegisterNumberType)
        {
            // Variable maps to Variable and Constant to Constant. The match is by name, not by the
            // enums' numeric values.
            switch (dataTransmissionRegisterNumberType)
            {
                case DataTransmissionRegisterNumberType.Variable:
                    return FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionRegisterNumberTypeDto.Variable;
                case DataTransmissionRegisterNumberType.Constant:
                    return FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionRegisterNumberTypeDto.Constant;
            }
            // An unmatched value ends here. An undefined value appears in the message as its
            // number, e.g. ".3".
            throw new InvalidCastException("unknown type:" + dataTransmissionRegisterNumberType.GetType() + "." + dataTransmissionRegisterNumberType);
        }

        /// <summary>
        /// 数据传输层的类型 转化为 元件个数的类型
        /// </summary>
        /// <param name="dataTransmissionRegisterNumberTypeDto"></param>
        /// <returns></returns>
        public static DataTransmissionRegisterNumberType FromDto(this FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionRegisterNumberTypeDto dataTransmissionRegisterNumberTypeDto)
        {
            // Reverse of ToDto; both switches must list the same members for the round trip to
            // hold.
            switch (dataTransmissionRegisterNumberTypeDto)
            {
                case FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionRegisterNumberTypeDto.Variable:
                    return DataTransmissionRegisterNumberType.Variable;
                case FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionRegisterNumberTypeDto.Constant:
                    return DataTransmissionRegisterNumberType.Constant;
            }
            // The message names the DTO enum type, which marks the bad value as coming from the
            // transfer side.
            throw new InvalidCastException("unknown type:" + dataTransmissionRegisterNumberTypeDto.GetType() + "." + dataTransmissionRegisterNumberTypeDto);
        }
    }
}
