/*
 * Maps the two-way transfer mode between the HMI enum and its DTO enum. The modes are
 * DataConflictDecisionWay and DataTransmissionDirectionControl. Each method is a switch returning
 * the other enum's namesake, so the two methods undo each other for both modes. Any other value
 * throws InvalidCastException rather than choosing a mode.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.DataTransmissionPart
{
    /// <summary>
    /// 双向数据传送类型扩展
    /// </summary>
    public static class DataTransmissionTwoWayTypeExtension
    {
        /// <summary>
        /// 双向数据传送类型 转化为数据传输层的类型
        /// </summary>
        /// <param name="dataTransmissionTwoWayType"></param>
        /// <returns></returns>
        public static FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionTwoWayTypeDto ToDto(this DataTransmissionTwoWayType dataTransmissionTwoWayType)
        {
            // Modes are matched by name, so the pairing holds even if the two enums order their
            // members differently.
            switch (dataTransmissionTwoWayType)
            {
                case DataTransmissionTwoWayType.DataConflictDecisionWay:
                    return FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionTwoWayTypeDto.DataConflictDecisionWay;
                case DataTransmissionTwoWayType.DataTransmissionDirectionControl:
                    return FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionTwoWayTypeDto.DataTransmissionDirectionControl;
            }
            // Only an undefined value reaches this line; the message joins the HMI type name and
            // the value.
            throw new InvalidCastException("unknown type:" + dataTransmissionTwoWayType.GetType() + "." + dataTransmissionTwoWayType);
        }

        /// <summary>
        /// 数据传输层的类型 转化为 双向数据传送类型
        /// </summary>
        /// <param name="dataTransmissionTwoWayTypeDto"></param>
        /// <returns></returns>
        public static DataTransmissionTwoWayType FromDto(this FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionTwoWayTypeDto dataTransmissionTwoWayTypeDto)
        {
            // Inverse of ToDto, with the same two cases, so a mode stored through ToDto comes back
            // unchanged.
            switch (dataTransmissionTwoWayTypeDto)
            {
                case FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionTwoWayTypeDto.DataConflictDecisionWay:
                    return DataTransmissionTwoWayType.DataConflictDecisionWay;
                case FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionTwoWayTypeDto.DataTransmissionDirectionControl:
                    return DataTransmissionTwoWayType.DataTransmissionDirectionControl;
            }
            // This path mirrors the one above, but the message names the DTO type.
            throw new InvalidCastException("unknown type:" + dataTransmissionTwoWayTypeDto.GetType() + "." + dataTransmissionTwoWayTypeDto);
        }
    }
}
