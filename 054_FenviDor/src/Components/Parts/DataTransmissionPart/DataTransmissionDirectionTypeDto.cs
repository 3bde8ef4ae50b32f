using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.DataTransmissionPart
{
    /// <summary>
    /// 传送方向类型
    /// </summary>
    [DataContract(Name = "DataTransmissionDirectionType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum DataTransmissionDirectionTypeDto
    {
        /// <summary>
        /// 单向传送
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "OneWay")]
        OneWay,
        /// <summary>
        /// 双向传送
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "TwoWay")]
        TwoWay,

    }
}
