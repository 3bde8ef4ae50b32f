/*
 * Describes a table component on ComponentBaseDto with separate normal, display and control
 * setting objects. Any left null is omitted when written and reads back null.
 */
using System.Runtime.Serialization;
using FenviDor.Components.Parts;

namespace FenviDor.Components.Graphicses
{
    [DataContract(Name="TableInfo", Namespace=DataContractConstants.Namespace)]
    public class TableInfoDto : ComponentBaseDto
    {
        [DataMember(Name = "NormalInfo", EmitDefaultValue = false)]
        public TableNormalInfoDto NormalInfo { get; set; }

        [DataMember(Name = "DisplaySettingInfo", EmitDefaultValue = false)]
        public DisplaySettingInfoDto DisplaySettingInfo { get; set; }

        [DataMember(Name = "ControlSettingInfo", EmitDefaultValue = false)]
        public ControlSettingsPropertyInfoDto ControlSettingInfo { get; set; }
    }
}
