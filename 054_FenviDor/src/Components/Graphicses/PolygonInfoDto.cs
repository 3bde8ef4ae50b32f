/*
 * Serializable polygon component: NormalInfo with fill and shadow, the closed-shape lamp settings,
 * dynamic and display settings, and the point string kept on the component as in PolyLineInfoDto.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using FenviDor.Models.HMI;
using Newtonsoft.Json;
using FenviDor.GraphicAdapters;

namespace FenviDor.Components.Graphicses
{
    [ DataContract(Name = "PolygonInfo", Namespace = "http://schemas.torvoto.com/fs/model/1") ]
    public class PolygonInfoDto : VectorComponentBaseDto, IHasNormalInfo
    {
        [ DataMember(Name = "NormalInfo", EmitDefaultValue = false) ]
        public PolygonNormalInfoDto NormalInfo { get; set; }

        /// <summary>
        /// Polygons, like rectangles and sectors, use LampForClosedGraphInfoDto, which adds the
        /// fill and word-address lamp members that lines and polylines lack.
        /// </summary>
        [ DataMember(Name = "LampInfo", EmitDefaultValue = false) ]
        public LampForClosedGraphInfoDto LampInfo { get; set; }

        [ DataMember(Name = "DynamicGraphInfo", EmitDefaultValue = false) ]
        public DynamicGraphInfoDto DynamicGraphInfo { get; set; }

        [ DataMember(Name = "DisplayInfo", EmitDefaultValue = false) ]
        public DisplaySettingInfoDto DisplayInfo { get; set; }

        [ DataMember(Name = "PointCollect", EmitDefaultValue = false) ]
        public string PointCollect { get; set; }

        INormalInfo IHasNormalInfo.NormalInfo
        {
            get { return NormalInfo; }
        }
    }
}
