/*
 * Data contract for a list of PLC control entries, built on XmlFileModelBaseDto. A null list is
 * left out of the output entirely.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Model;

namespace FenviDor.HMI
{
    [DataContract(Name = "PLCControlConfigInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class PLCControlConfigInfoDto : XmlFileModelBaseDto
    {
        [DataMember(Name = Name.PLCControlConfigInfo.PLCControlInfos, EmitDefaultValue = false)]
        public List<PLCControlInfoDto> PLCControlInfos { get; set; }
    }
}
