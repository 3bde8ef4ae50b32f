/*
 * Converts the unit of transferred data, Word or Bit, between the HMI enum and its DTO enum. The
 * two switches mirror each other, so Word stays Word and Bit stays Bit across a round trip. Any
 * other value throws InvalidCastException.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.DataTransmissionPart
{
    /// <summary>
    /// 数据传输的数据类型扩展
    /// </summary>
    public static class DataTransmissionDataTypeExtension
    {
        /// <summary>
        /// 数据传输的数据类型 转化为 数据传输层的类型
        /// </summary>
        /// <param name="dataTransmissionDataType"></param>
        /// <returns></returns>
        public static FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionDataTypeDto ToDto(this DataTransmissionDataType dataTransmissionDataType)
        {
            // Word and Bit are matched by name. A value outside them falls through to the throw
            // and is never coerced to either unit.
            switch (dataTransmissionDataType)
            {
                case DataTransmissionDataType.Word:
                    return FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionDataTypeDto.Word;
                case DataTransmissionDataType.Bit:
                    return FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionDataTypeDto.Bit;
            }
            // The message joins the HMI type name and the value, which prints as a number if it is
            // undefined.
            throw new InvalidCastException("unknown type:" + dataTransmissionDataType.GetType() + "." + dataTransmissionDataType);
        }

        /// <summary>
        /// 数据传输层的类型 转化为 数据传输的数据类型
        /// </summary>
        /// <param name="dataTransmissionDataTypeDto"></param>
        /// <returns></returns>
        public static DataTransmissionDataType FromDto(this FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionDataTypeDto dataTransmissionDataTypeDto)
        {
            // Inverse of ToDto; a member added to either enum needs a case in both switches.
            switch (dataTransmissionDataTypeDto)
            {
                case FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionDataTypeDto.Word:
                    return DataTransmissionDataType.Word;
                case FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionDataTypeDto.Bit:
                    return DataTransmissionDataType.Bit;
            }
            // Same failure path for the DTO side; the message names the DTO type.
            throw new InvalidCastException("unknown type:" + dataTransmissionDataTypeDto.GetType() + "." + dataTransmissionDataTypeDto);
        }
    }
}
