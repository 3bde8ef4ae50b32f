/*
 * Holds the serializable appearance settings of an ellipse: kind, dash style, position, rotation,
 * fill and shadow. Each is written under its contract name and left out when null or at its
 * default value. It also implements INormalInfo, so callers that only know that interface can
 * still read Position and Rotate.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using FenviDor.Models.HMI;
using Newtonsoft.Json;
using FenviDor.GraphicAdapters;

namespace FenviDor.Components.Graphicses
{
    [ DataContract(Name = "EllipseNormalInfo", Namespace = "http://schemas.torvoto.com/fs/model/1") ]
    public class EllipseNormalInfoDto : INormalInfo
    {
        [ DataMember(Name = "EllipseType", EmitDefaultValue = false) ]
        public EllipseTypeDto EllipseType { get; set; }

        [ DataMember(Name = "BorderStyle", EmitDefaultValue = false) ]
        public GraphicsDashStyleDto BorderStyle { get; set; }

        [ DataMember(Name = "Position", EmitDefaultValue = false) ]
        public GraphicsPositionDto Position { get; set; }

        [ DataMember(Name = "Rotate", EmitDefaultValue = false) ]
        public GraphicsRotateDto Rotate { get; set; }

        [ DataMember(Name = "Fill", EmitDefaultValue = false) ]
        public GraphicsFillDto Fill { get; set; }

        [ DataMember(Name = "Shadow", EmitDefaultValue = false) ]
        public GraphicsShadowDto Shadow { get; set; }

        /// <summary>
        /// Explicit implementation: through INormalInfo the same GraphicsPositionDto instance comes
        /// back typed as IPosition, and it is null when Position was never set.
        /// </summary>
        IPosition INormalInfo.Position
        {
            get { return Position; }
        }

        IRotate INormalInfo.Rotate
        {
            get { return Rotate; }
        }
    }
}
