/*
 * Stores a line's endpoint coordinates, line kind, dash style, arrows, rotation, position and a
 * point string. It implements INormalInfo so callers can reach Position and Rotate without the
 * concrete type.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using Newtonsoft.Json;
using FenviDor.GraphicAdapters;

namespace FenviDor.Components.Graphicses
{
    [ DataContract(Name = "LineNormalInfo", Namespace = "http://schemas.torvoto.com/fs/model/1") ]
    public class LineNormalInfoDto : INormalInfo
    {
        /// <summary>
        /// Coordinates are doubles with EmitDefaultValue false, so an endpoint at 0 is not written;
        /// reading data that lacks X1 gives 0 again, so the round trip still holds.
        /// </summary>
        [ DataMember(Name = "X1", EmitDefaultValue = false) ]
        public double X1 { get; set; }

        [ DataMember(Name = "X2", EmitDefaultValue = false) ]
        public double X2 { get; set; }

        [ DataMember(Name = "Y1", EmitDefaultValue = false) ]
        public double Y1 { get; set; }

        [ DataMember(Name = "Y2", EmitDefaultValue = false) ]
        public double Y2 { get; set; }

        [ DataMember(Name = "LineType", EmitDefaultValue = false) ]
        public LineTypeDto LineType { get; set; }

        [ DataMember(Name = "BorderStyle", EmitDefaultValue = false) ]
        public GraphicsDashStyleDto BorderStyle { get; set; }

        [ DataMember(Name = "GraphicsArrow", EmitDefaultValue = false) ]
        public GraphicsArrowDto GraphicsArrow { get; set; }

        [ DataMember(Name = "Rotate", EmitDefaultValue = false) ]
        public GraphicsRotateDto Rotate { get; set; }

        [ DataMember(Name = "Position", EmitDefaultValue = false) ]
        public GraphicsPositionDto Position { get; set; }

        /// <summary>
        /// Kept as one string; nothing in this class parses it or relates it to X1, X2, Y1 or Y2.
        /// </summary>
        [ DataMember(Name = "PointCollect", EmitDefaultValue = false) ]
        public string PointCollect { get; set; }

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
