using System.Runtime.Serialization;

namespace FenviDor.Components.Common.Condition
{
    /// <summary>
    /// 生效类型
    /// </summary>
    [DataContract(Name = "EffectiveType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum EffectiveTypeDto
    {
        /// <summary>
        /// 一直有效
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Always")]
        Always,
        /// <summary>
        /// 条件有效
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Condition")]
        Condition
    }
}
