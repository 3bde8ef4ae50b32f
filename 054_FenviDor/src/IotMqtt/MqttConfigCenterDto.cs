using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.IotMqtt
{
    /// <summary>
    /// mqtt
    /// </summary>
    [DataContract(Name = "MqttConfigCenterDto", Namespace = DataContractConstants.Namespace), Serializable]
    public class MqttConfigCenterDto
    {
        #region  Public 属性

        /// <summary>
        /// 配置的Id
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ConfigId")]
        public string ConfigId { get; set; }

        /// <summary>
        /// 是否启用mqtt
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "IsEnableMqtt")]
        public bool IsEnableMqtt { get; set; }

        /// <summary>
        /// 常规配置
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ConfigureConnectionDto")]
        public List<ConfigureConnectionDto> ConfigureConnectionDto { get; set; }

        /// <summary>
        /// 数据配置
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "DataConfigureDto")]
        public List<DataConfigureDto> DataConfigureDto { get; set; }

        #endregion
    }
}
