/*
 * Serializable description of a line component: geometry and style in NormalInfo, lamp behaviour
 * in the unclosed-shape lamp settings, plus dynamic graphic and display settings, each omitted
 * when unset.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using FenviDor.Models.HMI;
using Newtonsoft.Json;
using FenviDor.GraphicAdapters;

namespace FenviDor.Components.Graphicses
{
    [ DataContract(Name = "LineInfo", Namespace = "http://schemas.torvoto.com/fs/model/1") ]
    public class LineInfoDto : VectorComponentBaseDto, IHasNormalInfo
    {
        [ DataMember(Name = "NormalInfo", EmitDefaultValue = false) ]
        public LineNormalInfoDto NormalInfo { get; set; }

        [ DataMember(Name = "LampInfo", EmitDefaultValue = false) ]
        public LampForUnClosedGraphInfoDto LampInfo { get; set; }

        [ DataMember(Name = "DynamicGraphInfo", EmitDefaultValue = false) ]
        public DynamicGraphInfoDto DynamicGraphInfo { get; set; }

        [ DataMember(Name = "DisplayInfo", EmitDefaultValue = false) ]
        public DisplaySettingInfoDto DisplayInfo { get; set; }

        /// <summary>
        /// Exposes the LineNormalInfoDto through IHasNormalInfo as a read-only INormalInfo; it is
        /// the same object, so edits to its members show up in NormalInfo.
        /// </summary>
        INormalInfo IHasNormalInfo.NormalInfo
        {
            get { return NormalInfo; }
        }
    }
}
