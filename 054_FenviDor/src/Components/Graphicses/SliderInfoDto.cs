/*
 * Groups a slider component's settings on top of ComponentBaseDto: normal image settings,
 * conditional display settings, control settings and a graphics position. Each is a separate
 * object; any left null is omitted when written and stays null after reading, so readers must
 * check before use.
 */
using FenviDor.Components.Parts;
using FenviDor.Models.HMI;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;

namespace FenviDor.Components.Graphicses
{
    [DataContract(Name = "SliderInfo", Namespace = DataContractConstants.Namespace)]
    public class SliderInfoDto : ComponentBaseDto
    {
        [DataMember(Name = "NormalInfo", EmitDefaultValue = false)]
        public SliderNormalInfoDto NormalInfo { get; set; }

        [DataMember(Name = "DisplaySettingInfo", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettingInfo { get; set; }

        [DataMember(Name = "ControlSettingInfo", EmitDefaultValue = false)]
        public ControlSettingsPropertyInfoDto ControlSettingInfo { get; set; }
        
        [DataMember(Name = "GraphicsPosition", EmitDefaultValue = false)]
        public GraphicsPositionDto GraphicsPosition { get; set; }
    }
}
