using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.ControlSettingsNew
{
    /// <summary>
    /// 失效操作类型
    /// </summary>
    [DataContract(Name = "InvalidOperationType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum InvalidOperationTypeDto
    {
        /// <summary>
        /// 无
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "None")]
        None = 0,
        /// <summary>
        /// 隐藏
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Hidden")]
        Hidden = 1,
        /// <summary>
        /// 显示失效标记
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "ShowInvalidMark")]
        ShowInvalidMark = 2,
        /// <summary>
        /// 禁止
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Disable")]
        Disable = 4,
    }
}
