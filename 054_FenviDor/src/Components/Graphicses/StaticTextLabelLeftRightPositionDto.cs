using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 静态文本 标签左右内容对齐类型
    /// </summary>
    [DataContract(Name = "StaticTextLabelLeftRightPosition", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum StaticTextLabelLeftRightPositionDto
    {

        /// <summary>
        ///左
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Left")]
        Left,

        /// <summary>
        ///右
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Right")]
        Right,

        /// <summary>
        ///中间
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Center")]
        Center,

    }
}
