/*
 * Marker shapes for chart points in the data contract; each member serializes as its EnumMember
 * string, identical to its name, including the members named in Chinese characters.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "PointType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum PointTypeDto
    {
        /// <summary>
        /// SolidRound is value 0 and the default; the solid and outline round, rectangle and
        /// triangle members fill values 0 to 5.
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
        [EnumMember(Value = "DownArrow")] DownArrow,
        /// <summary>
        /// The members from here take values 13 to 21; their wire strings are non-ASCII, and
        /// reading them back needs an exact character match.
        /// </summary>
        [EnumMember(Value = "空心五边形")] 空心五边形,
        [EnumMember(Value = "空心星形")] 空心星形,
        [EnumMember(Value = "空心六边形")] 空心六边形,
        [EnumMember(Value = "实心醒目三角形")] 实心醒目三角形,
        [EnumMember(Value = "实心醒目圆形")] 实心醒目圆形,
        [EnumMember(Value = "实心醒目星形")] 实心醒目星形,
        [EnumMember(Value = "实心醒目五边")] 实心醒目五边,
        [EnumMember(Value = "实心时钟指针")] 实心时钟指针,
        [EnumMember(Value = "实心醒目六边")] 实心醒目六边
    }
}
