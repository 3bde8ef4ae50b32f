using System.Runtime.Serialization;

namespace FenviDor.Components.Common.Condition
{
    /// <summary>
    /// 位条件状态类型
    /// </summary>
    [DataContract(Name = "BitStatusType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum BitStatusTypeDto
    {
        /// <summary>
        /// 开
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "On")]
        On,
        /// <summary>
        /// 关
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Off")]
        Off
    }
}
