/*
 * Stores a polygon's dash style, position, rotation, fill and shadow, which is the member set of
 * EllipseNormalInfoDto without its type member. It also implements INormalInfo.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using Newtonsoft.Json;
using FenviDor.GraphicAdapters;

namespace FenviDor.Components.Graphicses
{
    [ DataContract(Name = "PolygonNormalInfo", Namespace = "http://schemas.torvoto.com/fs/model/1") ]
    public class PolygonNormalInfoDto : INormalInfo
    {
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
        /// Returns Position typed as IPosition; this compiles only because GraphicsPositionDto
        /// converts to that interface, so removing that interface from the type would stop every
        /// such getter compiling.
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
