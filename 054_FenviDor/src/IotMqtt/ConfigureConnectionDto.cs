using System;
using System.Runtime.Serialization;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.Model;

namespace FenviDor.IotMqtt
{
    /// <summary>
    /// 配置连接
    /// </summary>
    [DataContract(Name = "ConfigureConnectionDto", Namespace = DataContractConstants.Namespace), Serializable]
    public class ConfigureConnectionDto : XmlFileModelBaseDto
    {
        /// <summary>
        /// 唯一标识
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Id")]
        public int Id { get; set; }

        /// <summary>
        /// 普通配置
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ConnectionConfigNormalDto")]
        public ConnectionConfigNormalDto ConnectionConfigNormalDto { get; set; }

        /// <summary>
        /// 时间格式化配置
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ConnectionConfigTimeFormatDto")]
        public ConnectionConfigTimeFormatDto ConnectionConfigTimeFormatDto { get; set; }

        /// <summary>
        /// 配置文件的id
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ConfigId")]
        public Guid ConfigId { get; set; }
    }
}
