using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 静态文本对象内容用类型
    /// </summary>
    [DataContract(Name = "StaticTextUsingType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum StaticTextUsingTypeDto
    {
        /// <summary>
        /// 文本库
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "TextLib")]
        TextLib,
        /// <summary>
        /// 标识
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Label")]
        Label,
        /// <summary>
        /// 字符串表
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "StringTable")]
        StringTable,
    }
}
