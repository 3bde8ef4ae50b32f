/*
 * Data contract for an MQTT label file: a list of MqttAddressMonitorPointInfoDto entries and the
 * device core records, on top of the base file fields from XmlFileModelBaseDto. Lists left null
 * are not written.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Model;

namespace FenviDor.Models.HMI
{
    [DataContract(Name = "MqttAddressInfoLableInfoDto", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class MqttAddressInfoLableInfoDto : XmlFileModelBaseDto
    {
        [DataMember(Name = "AddressLabels", EmitDefaultValue = false)]
        public List<MqttAddressMonitorPointInfoDto> AddressLabels { get; set; }
        [DataMember(Name = "DeviceCoreInfos", EmitDefaultValue = false)]
        public List<DeviceCoreInfoDto> DeviceCoreInfos { get; set; }
    }
}
