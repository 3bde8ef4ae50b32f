/*
 * Serializable polyline component built like LineInfoDto: unclosed-shape lamp settings, dynamic
 * and display settings, and NormalInfo exposed through IHasNormalInfo.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using FenviDor.Models.HMI;
using Newtonsoft.Json;
using FenviDor.GraphicAdapters;

namespace FenviDor.Components.Graphicses
{
    [ DataContract(Name = "PolyLineInfo", Namespace = "http://schemas.torvoto.com/fs/model/1") ]
    public class PolyLineInfoDto : VectorComponentBaseDto, IHasNormalInfo
    {
        [ DataMember(Name = "NormalInfo", EmitDefaultValue = false) ]
        public PolyLineNormalInfoDto NormalInfo { get; set; }

        [ DataMember(Name = "LampInfo", EmitDefaultValue = false) ]
        public LampForUnClosedGraphInfoDto LampInfo { get; set; }

        [ DataMember(Name = "DynamicGraphInfo", EmitDefaultValue = false) ]
        public DynamicGraphInfoDto DynamicGraphInfo { get; set; }

        [ DataMember(Name = "DisplayInfo", EmitDefaultValue = false) ]
        public DisplaySettingInfoDto DisplayInfo { get; set; }

        /// <summary>
        /// Unlike LineInfoDto, the point string sits on the component rather than in its normal
        /// info, so code reading polyline points must look here.
        /// </summary>
        [ DataMember(Name = "PointCollect", EmitDefaultValue = false) ]
        public string PointCollect { get; set; }

        /// <summary>
        /// Returns the same PolyLineNormalInfoDto, or null when NormalInfo is unset.
        /// </summary>
        INormalInfo IHasNormalInfo.NormalInfo
        {
            get { return NormalInfo; }
        }
    }
}
