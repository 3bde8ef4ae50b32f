using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 静态文本 标签上下内容对齐类型
    /// </summary>
    [DataContract(Name = "StaticTextLabelTopBottomPosition", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum StaticTextLabelTopBottomPositionDto
    {

        /// <summary>
        ///顶部
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Top")]
        Top,

        /// <summary>
        ///底部
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Bottom")]
        Bottom,

        /// <summary>
        ///中间
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Center")]
        Center,

    }
}
