/*
 * Stores a sector's dash style, angle, position, rotation, fill and shadow, and implements
 * INormalInfo through explicit Position and Rotate getters.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using Newtonsoft.Json;
using FenviDor.GraphicAdapters;

namespace FenviDor.Components.Graphicses
{
    [ DataContract(Name = "SectorNormalInfo", Namespace = "http://schemas.torvoto.com/fs/model/1") ]
    public class SectorNormalInfoDto : INormalInfo
    {
        [ DataMember(Name = "BorderStyle", EmitDefaultValue = false) ]
        public GraphicsDashStyleDto BorderStyle { get; set; }

        /// <summary>
        /// Angle is the only member that sets this class apart from PolygonNormalInfoDto; it uses
        /// the same GraphicsAngleDto type as ScaleNormalInfoDto.GraphicsAngle.
        /// </summary>
        [ DataMember(Name = "Angle", EmitDefaultValue = false) ]
        public GraphicsAngleDto Angle { get; set; }

        [ DataMember(Name = "Position", EmitDefaultValue = false) ]
        public GraphicsPositionDto Position { get; set; }

        [ DataMember(Name = "Rotate", EmitDefaultValue = false) ]
        public GraphicsRotateDto Rotate { get; set; }

        [ DataMember(Name = "Fill", EmitDefaultValue = false) ]
        public GraphicsFillDto Fill { get; set; }

        [ DataMember(Name = "Shadow", EmitDefaultValue = false) ]
        public GraphicsShadowDto Shadow { get; set; }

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
