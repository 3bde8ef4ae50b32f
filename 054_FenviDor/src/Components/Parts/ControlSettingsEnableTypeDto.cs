using System.Runtime.Serialization;

namespace FenviDor.Components.Parts
{
    /// <summary>
    /// 控制设置启用类型
    /// </summary>
    [DataContract(Name = "ControlSettingsEnableType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ControlSettingsEnableTypeDto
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
