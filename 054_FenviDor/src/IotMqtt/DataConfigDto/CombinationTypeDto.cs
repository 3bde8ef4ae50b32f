using System;
using System.Runtime.Serialization;

namespace FenviDor.IotMqtt.DataConfigDto
{
    /// <summary>
    /// 组合类型
    /// </summary>
    [DataContract(Name = "CombinationTypeDto", Namespace = DataContractConstants.Namespace), Serializable]
    public class CombinationTypeDto
    {
        /// <summary>
        /// 唯一标识
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Id")]
        public int Id { get; set; }

        /// <summary>
        /// 组合的名字
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// 格式
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Format")]
        public string Format { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Describe")]
        public string Describe { get; set; }

        /// <summary>
        /// 是否是系统自带
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "IsSystem")]
        public bool IsSystem { get; set; }
    }
}
