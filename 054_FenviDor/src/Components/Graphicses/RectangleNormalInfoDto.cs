/*
 * Stores a rectangle's kind, dash style, corner radius, position, rotation, fill and shadow. It
 * implements INormalInfo through explicit Position and Rotate getters that return the stored
 * objects.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using Newtonsoft.Json;
using FenviDor.GraphicAdapters;

namespace FenviDor.Components.Graphicses
{
    [ DataContract(Name = "RectangleNormalInfo", Namespace = "http://schemas.torvoto.com/fs/model/1") ]
    public class RectangleNormalInfoDto : INormalInfo
    {
        [ DataMember(Name = "RectangleType", EmitDefaultValue = false) ]
        public RectangleTypeDto RectangleType { get; set; }

        [ DataMember(Name = "BorderStyle", EmitDefaultValue = false) ]
        public GraphicsDashStyleDto BorderStyle { get; set; }

        /// <summary>
        /// Radius, like RectangleType, has no counterpart in the ellipse, polygon or sector normal
        /// info classes; when null it is not written and reads back as null.
        /// </summary>
        [ DataMember(Name = "Radius", EmitDefaultValue = false) ]
        public GraphicsRadiusDto Radius { get; set; }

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
