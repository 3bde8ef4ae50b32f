/*
 * Ways a slider switches its content, serialized by EnumMember name.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 列表框切换类型
    /// </summary>
    [DataContract(Name = "SliderSwitchType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum SliderSwitchTypeDto
    {
        /// <summary>
        /// 单击切换 
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Click")]
        Click,
        /// <summary>
        /// 触发切换
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Auto")]
        Auto,

        /// <summary>
        /// Slide has value 2 and is written as "Slide". Because it comes last, Click stays at 0 and
        /// Auto at 1.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Slide")]
        Slide

    }
}
