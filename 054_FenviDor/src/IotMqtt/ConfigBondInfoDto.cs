using System;
using System.Runtime.Serialization;
using FenviDor.IotMqtt.ConnectionConfigDto;

namespace FenviDor.IotMqtt
{
    /// <summary>
    /// 输送配置绑定信息
    /// </summary>
    [DataContract(Name = "ConfigBondInfoDto", Namespace = DataContractConstants.Namespace), Serializable]
    public class ConfigBondInfoDto
    {
        /// <summary>
        /// 唯一标识
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Id")]
        public Guid Id { get; set; }

        /// <summary>
        ///     设备配置
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "NormalConfigInfoDto")]
        public ConfigureConnectionDto NormalConfigInfoDto { get; set; }
    }
}
