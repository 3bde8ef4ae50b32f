using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.DataBlockPart
{
    /// <summary>
    ///  数据块指针方向类型
    /// </summary>
    [DataContract(Name = "DataBlockDirectionType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum DataBlockDirectionTypeDto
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
        [System.Runtime.Serialization.EnumMember(Value = "UpToDown")]
        UpToDown,

        /// <summary>
        /// 从下至上
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "DownToUp")]
        DownToUp,
    }
}
