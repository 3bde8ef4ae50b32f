using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.DataTransmissionPart
{
    /// <summary>
    /// 数据类型
    /// </summary>
    [DataContract(Name = "DataTransmissionDataType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum DataTransmissionDataTypeDto
    {
        /// <summary>
        /// 字
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Word")]
        Word,
        /// <summary>
        /// 位
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Bit")]
        Bit,

    }
}
