using System.Runtime.Serialization;

namespace FenviDor.Components.Parts
{
    /// <summary>
    /// 位通知动作类型
    /// </summary>
    [DataContract(Name = "BitNotifyActionType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum BitNotifyActionTypeDto
    {
        /// <summary>
        /// 置位
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "On")]
        On,
        /// <summary>
        /// 复位
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Off")]
        Off,
        /// <summary>
        /// ON脉冲
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "OnPulse")]
        OnPulse,
        /// <summary>
        /// OFF脉冲
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "OffPulse")]
        OffPulse,
    }
}
