using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.DataTransmissionPart
{
    /// <summary>
    /// 数据双向传送类型
    /// </summary>
    [DataContract(Name = "DataTransmissionTwoWayType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum DataTransmissionTwoWayTypeDto
    {
        /// <summary>
        /// 数据冲突决定方式
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "DataConflictDecisionWay")]
        DataConflictDecisionWay,
        /// <summary>
        /// 数据传送方向控制 
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "DataTransmissionDirectionControl")]
        DataTransmissionDirectionControl,

    }
}
