/*
 * Describes a sector-ring graphic as a data contract that adds its own normal, lamp, dynamic-graph
 * and display settings to the vector component base. Any setting left null is omitted when
 * serialized.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicAdapters;

namespace FenviDor.Components.Graphicses
{
    [DataContract(Name = "SectorRingInfo", Namespace = DataContractConstants.Namespace)]
    public class SectorRingInfoDto : VectorComponentBaseDto, IHasNormalInfo
    {
        [DataMember(Name = "NormalInfo", EmitDefaultValue = false)]
        public SectorRingNormalInfoDto NormalInfo { get; set; }

        /// <summary>
        /// Hands the same NormalInfo object to code that reads through IHasNormalInfo; it has no
        /// DataMember, so it is not written separately.
        /// </summary>
        INormalInfo IHasNormalInfo.NormalInfo
        {
            get { return NormalInfo; }
        }

        [DataMember(Name = "LampInfo", EmitDefaultValue = false)]
        public LampForClosedGraphInfoDto LampInfo { get; set; }

        [DataMember(Name = "DynamicGraphInfo", EmitDefaultValue = false)]
        public DynamicGraphInfoDto DynamicGraphInfo { get; set; }

        [DataMember(Name = "DisplayInfo", EmitDefaultValue = false)]
        public DisplaySettingInfoDto DisplayInfo { get; set; }
    }
}
