using System.Runtime.Serialization;

namespace FenviDor.Components.Common
{
    /// <summary>
    /// 变量类型
    /// </summary>
    [DataContract(Name = "VariableType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum VariableTypeDto
    {
        /// <summary>
        /// 常量
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Constant")]
        Constant,
        /// <summary>
        /// 变量
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Variable")]
        Variable,
    }
}
