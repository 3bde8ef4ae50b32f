using System.Runtime.Serialization;

namespace FenviDor.Components
{
    /// <summary>
    /// 图形动画方向类型
    /// </summary>
    [DataContract(Name = "GraphicsAnimationDirectionType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum GraphicsAnimationDirectionTypeDto
    {
        /// <summary>
        /// 从左至右
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "LeftToRight")]
        LeftToRight,
        /// <summary>
        /// 从右至左
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "RightToLeft")]
        RightToLeft,
        /// <summary>
        /// 从上至下
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "TopToBottom")]
        TopToBottom,
        /// <summary>
        /// 从下至上
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "BottomToTop")]
        BottomToTop,
    }
}
