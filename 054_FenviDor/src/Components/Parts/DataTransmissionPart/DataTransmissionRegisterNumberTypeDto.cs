using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.DataTransmissionPart
{
    /// <summary>
    /// 寄存器个数类型
    /// </summary>
    [DataContract(Name = "DataTransmissionRegisterNumberType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum DataTransmissionRegisterNumberTypeDto
    {
        /// <summary>
        /// 变量
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Variable")]
        Variable,
        /// <summary>
        /// 常量
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Constant")]
        Constant,

    }
}
