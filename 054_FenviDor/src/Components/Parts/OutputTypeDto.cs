using System.Runtime.Serialization;

namespace FenviDor.Components.Parts
{
    /// <summary>
    /// 输出类型
    /// </summary>
    [DataContract(Name = "OutputType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum OutputTypeDto
    {
        /// <summary>
        /// 位置
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Position")]
        Position,
        /// <summary>
        /// 大小
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Size")]
        Size,
    }
}
