using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.IotMqtt.MqttLibraryDto
{
    /// <summary>
    /// Mqtt库
    /// </summary>
    [DataContract(Name = "MqttLibraryDto", Namespace = DataContractConstants.Namespace), Serializable]
    public class MqttLibraryDto
    {
        /// <summary>
        /// 监控点集合
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "MonitorPointInfoDto")]
        public List<MonitorPointInfoDto> MonitorPointInfoDto { get; set; }

        /// <summary>
        /// 中间变量
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "InternalVariableDto")]
        public List<InternalVariableDto> InternalVariableDto { get; set; }
    }
}
