/*
 * Data contract for a label library file: full AddressLabelInfoDto records plus the device core
 * records, on top of the base file fields from XmlFileModelBaseDto. Lists left null are not
 * written.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Model;

namespace FenviDor.Models.HMI
{
    [DataContract(Name = "AddressLabelLibraryInfoDto", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class AddressLabelLibraryInfoDto : XmlFileModelBaseDto
    {
        [DataMember(Name = "AddressLabels", EmitDefaultValue = false)]
        public List<AddressLabelInfoDto> AddressLabels { get; set; }
        [DataMember(Name = "DeviceCoreInfos", EmitDefaultValue = false)]
        public List<DeviceCoreInfoDto> DeviceCoreInfos { get; set; }
    }
}
