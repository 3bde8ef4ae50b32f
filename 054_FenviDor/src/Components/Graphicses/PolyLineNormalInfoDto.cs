/*
 * Holds a polyline's dash style, arrow settings, rotation and position, with no fill or shadow. It
 * implements INormalInfo by returning Position and Rotate through explicit members.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using Newtonsoft.Json;
using FenviDor.GraphicAdapters;

namespace FenviDor.Components.Graphicses
{
    [ DataContract(Name = "PolyLineNormalInfo", Namespace = "http://schemas.torvoto.com/fs/model/1") ]
    public class PolyLineNormalInfoDto : INormalInfo
    {
        [ DataMember(Name = "BorderStyle", EmitDefaultValue = false) ]
        public GraphicsDashStyleDto BorderStyle { get; set; }

        [ DataMember(Name = "GraphicsArrow", EmitDefaultValue = false) ]
        public GraphicsArrowDto GraphicsArrow { get; set; }

        [ DataMember(Name = "Rotate", EmitDefaultValue = false) ]
        public GraphicsRotateDto Rotate { get; set; }

        [ DataMember(Name = "Position", EmitDefaultValue = false) ]
        public GraphicsPositionDto Position { get; set; }

        /// <summary>
        /// Explicit implementations are reachable only through an INormalInfo reference; they
        /// return the stored objects unchanged, null included.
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
