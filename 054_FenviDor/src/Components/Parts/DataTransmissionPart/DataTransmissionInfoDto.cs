/*
 * Top-level serializable model for a data transmission component. It inherits the common component
 * fields from ComponentBaseDto and adds conditional display settings and the list of transmission
 * items.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.DataTransmissionPart
{
    [DataContract(Name = "DataTransmissionInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class DataTransmissionInfoDto : ComponentBaseDto
    {
        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }

        [DataMember(Name = "DataTransmissionListInfo", EmitDefaultValue = false)]
        public DataTransmissionListInfoDto DataTransmissionListInfo { get; set; }
    }
}
