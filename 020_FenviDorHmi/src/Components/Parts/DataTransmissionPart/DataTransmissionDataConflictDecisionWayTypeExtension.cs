/*
 * Maps the conflict rule used by two-way data transfer between the HMI enum and its DTO enum:
 * SourceAddress, TargetAddress and WriteWhenReQuireToWait. Each method is a switch that returns
 * the same-named member of the other enum, so the two methods undo each other for these three
 * values. A value without a case throws InvalidCastException, whose message carries the enum's
 * full type name and the value. The member name WriteWhenReQuireToWait is written identically on
 * both sides, and renaming it on only one side would stop this file compiling.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.DataTransmissionPart
{
    /// <summary>
    /// 双向数据传送-数据冲突决定方式类型扩展
    /// </summary>
    public static class DataTransmissionDataConflictDecisionWayTypeExtension
    {
        /// <summary>
        /// 双向数据传送-数据冲突决定方式类型转化为数据传输层的类型
        /// </summary>
        /// <param name="dataTransmissionDataConflictDecisionWayType"></param>
        /// <returns></returns>
        public static FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionDataConflictDecisionWayTypeDto ToDto(this DataTransmissionDataConflictDecisionWayType dataTransmissionDataConflictDecisionWayType)
        {
            // Matched by name, so SourceAddress maps to SourceAddress and TargetAddress to
            // TargetAddress, whatever numbers the two enums give them.
            switch (dataTransmissionDataConflictDecisionWayType)
            {
                case DataTransmissionDataConflictDecisionWayType.SourceAddress:
                    return FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionDataConflictDecisionWayTypeDto.SourceAddress;
                case DataTransmissionDataConflictDecisionWayType.TargetAddress:
                    return FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionDataConflictDecisionWayTypeDto.TargetAddress;
                case DataTransmissionDataConflictDecisionWayType.WriteWhenReQuireToWait:
                    return FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionDataConflictDecisionWayTypeDto.WriteWhenReQuireToWait;
            }
            // For example, an undefined value 9 ends here and the message ends in ".9". No
            // fallback rule is chosen for it.
            throw new InvalidCastException("unknown type:" + dataTransmissionDataConflictDecisionWayType.GetType() + "." + dataTransmissionDataConflictDecisionWayType);
        }

        /// <summary>
        /// 数据传输层类型 转化为 双向数据传送-数据冲突决定方式类型
        /// </summary>
        /// <param name="dataTransmissionDataConflictDecisionWayTypeDto"></param>
        /// <returns></returns>
        public static DataTransmissionDataConflictDecisionWayType FromDto(this FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionDataConflictDecisionWayTypeDto dataTransmissionDataConflictDecisionWayTypeDto)
        {
            // Reverse direction of ToDto, with the same three cases, so a stored rule comes back
            // as the rule that was stored.
            switch (dataTransmissionDataConflictDecisionWayTypeDto)
            {
                case FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionDataConflictDecisionWayTypeDto.SourceAddress:
                    return DataTransmissionDataConflictDecisionWayType.SourceAddress;
                case FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionDataConflictDecisionWayTypeDto.TargetAddress:
                    return DataTransmissionDataConflictDecisionWayType.TargetAddress;
                case FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionDataConflictDecisionWayTypeDto.WriteWhenReQuireToWait:
                    return DataTransmissionDataConflictDecisionWayType.WriteWhenReQuireToWait;
            }
            // The message here names the DTO enum type, which tells the two conversion directions
            // apart in a failure.
            throw new InvalidCastException("unknown type:" + dataTransmissionDataConflictDecisionWayTypeDto.GetType() + "." + dataTransmissionDataConflictDecisionWayTypeDto);
        }
    }
}
