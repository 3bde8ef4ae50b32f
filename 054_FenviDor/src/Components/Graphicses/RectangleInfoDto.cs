/*
 * Serializable rectangle component with RectangleNormalInfoDto geometry, closed-shape lamp
 * settings, and dynamic graphic and display settings, each left out of the output when unset.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using FenviDor.Models.HMI;
using Newtonsoft.Json;
using FenviDor.GraphicAdapters;

namespace FenviDor.Components.Graphicses
{
    [ DataContract(Name = "RectangleInfo", Namespace = "http://schemas.torvoto.com/fs/model/1") ]
    public class RectangleInfoDto : VectorComponentBaseDto, IHasNormalInfo
    {
        [ DataMember(Name = "NormalInfo", EmitDefaultValue = false) ]
        public RectangleNormalInfoDto NormalInfo { get; set; }

        [ DataMember(Name = "LampInfo", EmitDefaultValue = false) ]
        public LampForClosedGraphInfoDto LampInfo { get; set; }

        [ DataMember(Name = "DynamicGraphInfo", EmitDefaultValue = false) ]
        public DynamicGraphInfoDto DynamicGraphInfo { get; set; }

        [ DataMember(Name = "DisplayInfo", EmitDefaultValue = false) ]
        public DisplaySettingInfoDto DisplayInfo { get; set; }

        /// <summary>
        /// Lets code holding an IHasNormalInfo reach the rectangle's Position and Rotate without
        /// knowing it is a rectangle.
        /// </summary>
        INormalInfo IHasNormalInfo.NormalInfo
        {
            get { return NormalInfo; }
        }
    }
}
