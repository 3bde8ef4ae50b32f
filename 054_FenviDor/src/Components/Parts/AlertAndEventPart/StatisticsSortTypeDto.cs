using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    /// <summary>
    /// 统计排序类型
    /// </summary>
    [DataContract(Name = "StatisticsSortType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum StatisticsSortTypeDto
    {
        /// <summary>
        /// 按触发次数排序
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "TriggerTimes")]
        TriggerTimes,

        /// <summary>
        /// 按持续时间排序
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "ContinuedTime")]
        ContinuedTime,

        /// <summary>
        /// 按顺序号排序
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "SerialNo")]
        SerialNo,

        /// <summary>
        /// 按控制寄存器排序
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "RegisterControl")]
        RegisterControl,

    }
}
