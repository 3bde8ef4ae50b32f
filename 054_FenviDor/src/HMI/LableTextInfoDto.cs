using System.Runtime.Serialization;


namespace FenviDor.HMI
{
    /// <summary>
    /// 可变文本
    /// </summary>
    [DataContract(Name = "LableTextInfo", Namespace = DataContractConstants.Namespace)]
    public class LableTextInfoDto
    {
        /// <summary>
        /// 索引值
        /// </summary>
        [DataMember(Name = "Key", EmitDefaultValue = false)]
        public int Key { get; set; }

        /// <summary>
        /// 文字
        /// </summary>
        [DataMember(Name = "Value", EmitDefaultValue = false)]
        public string Value { get; set; }

    }
}
