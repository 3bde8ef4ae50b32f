/*
 * Maps the transfer direction, OneWay or TwoWay, between the HMI enum and its DTO enum. Each
 * method returns the namesake member of the other enum, so the pair round-trips both values. A
 * value matching neither case throws InvalidCastException, whose message carries the type name and
 * the value.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.DataTransmissionPart
{
    /// <summary>
    /// 数据传输的方向类型扩展
    /// </summary>
    public static class DataTransmissionDirectionTypeExtension
    {
        /// <summary>
        /// 数据传输的方向类型转化为数据传输层的类型
        /// </summary>
        /// <param name="dataTransmissionDirectionType"></param>
        /// <returns></returns>
        public static FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionDirectionTypeDto ToDto(this DataTransmissionDirectionType dataTransmissionDirectionType)
        {
            // Matched by name, so OneWay is never turned into TwoWay, even if the enums number
            // their members differently.
            switch (dataTransmissionDirectionType)
            {
                case DataTransmissionDirectionType.OneWay:
                    return FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionDirectionTypeDto.OneWay;
                case DataTransmissionDirectionType.TwoWay:
                    return FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionDirectionTypeDto.TwoWay;
            }
            // Reached only for an undefined value, such as one cast from an integer; there is no
            // default direction.
            throw new InvalidCastException("unknown type:" + dataTransmissionDirectionType.GetType() + "." + dataTransmissionDirectionType);
        }

        /// <summary>
        /// 数据传输层数据传输的方向类型转化为 数据传输的方向类型扩展
        /// </summary>
        /// <param name="dataTransmissionDirectionTypeDto"></param>
        /// <returns></returns>
        public static DataTransmissionDirectionType FromDto(this FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionDirectionTypeDto dataTransmissionDirectionTypeDto)
        {
            // Mirror of ToDto, with the same two cases in the same pairing.
            switch (dataTransmissionDirectionTypeDto)
            {
                case FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionDirectionTypeDto.OneWay:
                    return DataTransmissionDirectionType.OneWay;
                case FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionDirectionTypeDto.TwoWay:
                    return DataTransmissionDirectionType.TwoWay;
            }
            // The message names the DTO type, so this failure can be told apart from one raised by
            // ToDto.
            throw new InvalidCastException("unknown type:" + dataTransmissionDirectionTypeDto.GetType() + "." + dataTransmissionDirectionTypeDto);
        }
    }
}
