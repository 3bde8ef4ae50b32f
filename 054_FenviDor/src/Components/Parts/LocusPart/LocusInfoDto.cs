/*
 * Top-level serializable model for a locus component. It combines the ComponentBaseDto fields with
 * the common properties, the indicator, tag and graph property groups, and conditional display
 * settings. Each group is a separate object that may be null, and any null group is left out of
 * the output.
 */
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.LocusPart
{
    [DataContract(Name = "LocusInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class LocusInfoDto : ComponentBaseDto
    {
        [DataMember(Name = "LocusCommonProperty", EmitDefaultValue = false)]
        public LocusCommonPropertyInfoDto LocusCommonProperty { get; set; }

        [DataMember(Name = "IndicatorProperty", EmitDefaultValue = false)]
        public IndicatorPropertyInfoDto IndicatorProperty { get; set; }

        [DataMember(Name = "TagProperty", EmitDefaultValue = false)]
        public TagPropertyInfoDto TagProperty { get; set; }

        [DataMember(Name = "GraphProperty", EmitDefaultValue = false)]
        public GraphPropertyInfoDto GraphProperty { get; set; }

        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }
    }
}
