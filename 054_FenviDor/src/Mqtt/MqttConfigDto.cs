/*
 * Top-level MQTT settings that combine one connection block with a sequence of monitor points; a
 * null block or a null list is left unwritten.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.Mqtt
{
    [DataContract(Name = "MqttConfig", Namespace = DataContractConstants.Namespace)]
    public class MqttConfigDto
    {
        [DataMember(Name = "MqttConnect", EmitDefaultValue = false)]
        public MqttConnectDto MqttConnect { get; set; }

        [DataMember(Name = "MqttMonitorPoints", EmitDefaultValue = false)]
        public IEnumerable<MqttMonitorPointDto> MqttMonitorPoints { get; set; }
    }
}
