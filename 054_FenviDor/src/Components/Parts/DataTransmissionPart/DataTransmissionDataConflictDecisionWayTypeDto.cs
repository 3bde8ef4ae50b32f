/*
 * Choices for how a data conflict is decided in data transmission, serialized by EnumMember
 * string.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.DataTransmissionPart
{
    /// <summary>
    /// 数据冲突决定方式类型
    /// </summary>
    [DataContract(Name = "DataTransmissionDataConflictDecisionWayType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum DataTransmissionDataConflictDecisionWayTypeDto
    {
        /// <summary>
        /// 源地址
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "SourceAddress")]
        SourceAddress,
        /// <summary>
        /// 目标地址 
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "TargetAddress")]
        TargetAddress,
        /// <summary>
        /// The mixed-case "ReQuire" is in both the name and the EnumMember string, so serialized
        /// data must match that spelling exactly.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "WriteWhenReQuireToWait")]
        WriteWhenReQuireToWait,
    }
}
