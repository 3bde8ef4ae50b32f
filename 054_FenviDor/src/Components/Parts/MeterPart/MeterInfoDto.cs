/*
 * Top-level serializable model for a meter component: the ComponentBaseDto fields plus display
 * settings, general meter settings, and scale-and-needle settings.
 */
using System.Runtime.Serialization;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components.Parts.MeterPart
{
    [DataContract(Name = "MeterInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class MeterInfoDto : ComponentBaseDto
    {
        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }

        [DataMember(Name = "MeterNormalInfo", EmitDefaultValue = false)]
        public MeterNormalInfoDto MeterNormalInfo { get; set; }

        [DataMember(Name = "MeterScaleAndMarkInfo", EmitDefaultValue = false)]
        public MeterScaleAndMarkInfoDto MeterScaleAndMarkInfo { get; set; }

        /// <summary>
        /// Version and DynamicGraphInfo carry Order = 1, so they are written after all the
        /// unordered members. A Version of 0 is omitted and reads back as 0.
        /// </summary>
        [DataMember(Name = "Version", Order = 1, EmitDefaultValue = false)]
        public int Version { get; set; }

        [DataMember(Name = "DynamicGraphInfo", Order = 1, EmitDefaultValue = false)]
        public DynamicGraphInfoDto DynamicGraphInfo { get; set; }
    }
}
