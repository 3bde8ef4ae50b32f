using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 可见性类型
    /// </summary>
    [DataContract(Name = "VisibilityType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum VisibilityTypeDto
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
        Condition,
    }
}
