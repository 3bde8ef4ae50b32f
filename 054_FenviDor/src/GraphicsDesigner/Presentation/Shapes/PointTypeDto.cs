using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Marker shapes are stored as their EnumMember texts, so new members can be added anywhere
    /// without changing older files.
    /// </summary>
    [DataContract(Name = "PointType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum PointTypeDto
    {
        /// <summary>
        /// SolidRound is the zero value and the default marker.
        /// </summary>
        [EnumMember(Value = "SolidRound")] SolidRound,
        [EnumMember(Value = "SolidRectangle")] SolidRectangle,
        [EnumMember(Value = "SolidTriangle")] SolidTriangle,
        [EnumMember(Value = "Round")] Round,
        [EnumMember(Value = "Rectangle")] Rectangle,
        [EnumMember(Value = "Triangle")] Triangle,
        [EnumMember(Value = "CrossLine")] CrossLine,
        [EnumMember(Value = "OneHorizontal")] OneHorizontal,
        [EnumMember(Value = "TwoHorizontal")] TwoHorizontal,
        [EnumMember(Value = "ThreeHorizontal")] ThreeHorizontal,
        [EnumMember(Value = "OneVertical")] OneVertical,
        [EnumMember(Value = "UpArrow")] UpArrow,
        [EnumMember(Value = "DownArrow")] DownArrow
    }
}
