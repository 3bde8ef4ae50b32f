/*
 * Data contract for a serialized address-label file. It pairs a list of FL5 map entries with the
 * device records they belong to, and inherits its file-level fields from XmlFileModelBaseDto.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.Model;

namespace FenviDor.Models.HMI
{
    [DataContract(Name = "AddressLabelFL5InfoDto", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class AddressLabelFL5InfoDto : XmlFileModelBaseDto
    {
        [DataMember(Name = "AddressLabels", EmitDefaultValue = false)]
        public List<FL5AddressLabelMapInfoDto> AddressLabels { get; set; }
        [DataMember(Name = "DeviceCoreInfos", EmitDefaultValue = false)]
        public List<DeviceCoreInfoDto> DeviceCoreInfos { get; set; }
    }
}
