using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    /// <summary>
    /// 排序键
    /// </summary>
    [DataContract(Name = "SortKeys", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum SortKeysDto
    {
        /// <summary>
        /// 日期
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Date")]
        Date,
        /// <summary>
        /// 级别
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Level")]
        Level,
        /// <summary>
        /// 计数
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Count")]
        Count,
        /// <summary>
        /// 触发次数
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "TriggerTimes")]
        TriggerTimes,
        /// <summary>
        /// 持续时间
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "ContinuedTime")]
        ContinuedTime
    }
}
