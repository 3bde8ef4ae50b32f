using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 线类型
    /// </summary>
    [DataContract(Name = "LineType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum LineTypeDto
    {
        /// <summary>
        /// 任意
        /// </summary>
        /// <remarks>
        /// 在绘制线时通过选择结束点位置来实现
        /// </remarks>
        [System.Runtime.Serialization.EnumMember(Value = "Any")]
        Any,
        /// <summary>
        /// 水平
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Horizontal")]
        Horizontal,
        /// <summary>
        /// 垂直
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Vertical")]
        Vertical,
    }
}
