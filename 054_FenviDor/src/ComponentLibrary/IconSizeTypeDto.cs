using System.Runtime.Serialization;

namespace FenviDor.ComponentLibrary
{
    /// <summary>
    /// 图符库图符大小显示方式
    /// </summary>
    [DataContract(Name = "IconSizeType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum IconSizeTypeDto
    {
        /// <summary>
        /// 小图标
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Small")]
        Small,
        /// <summary>
        /// 中等图标
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Middle")]
        Middle,
        /// <summary>
        /// 大图标
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Large")]
        Large,
    }
}
