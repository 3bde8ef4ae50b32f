/*
 * Where a scale sits relative to its shape, stored by EnumMember string; the members mix side,
 * inside or outside, circular and corner placements.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "ScalePositionType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ScalePositionTypeDto
    {
        /// <summary>
        /// Up, Down, Left and Right are 0 to 3, so Up is the default when unset.
        /// </summary>
        [EnumMember(Value = "Up")] Up,
        [EnumMember(Value = "Down")] Down,
        [EnumMember(Value = "Left")] Left,
        [EnumMember(Value = "Right")] Right,
        [EnumMember(Value = "Inside")] Inside,
        [EnumMember(Value = "Outside")] Outside,
        [EnumMember(Value = "Center")] Center,
        [EnumMember(Value = "InwardInside")] InwardInside,
        [EnumMember(Value = "OutsideIn")] OutsideIn,
        [EnumMember(Value = "InwardOutside")] InwardOutside,
        [EnumMember(Value = "OutsideOut")] OutsideOut,
        [EnumMember(Value = "InAndOut")] InAndOut,
        [EnumMember(Value = "OuterCircle")] OuterCircle,
        [EnumMember(Value = "ThreeDimension")] ThreeDimension,
        /// <summary>
        /// The four corners take values 14 to 17, and All is last at 18.
        /// </summary>
        [EnumMember(Value = "BottomLeft")] BottomLeft,
        [EnumMember(Value = "BottomRight")] BottomRight,
        [EnumMember(Value = "TopRight")] TopRight,
        [EnumMember(Value = "TopLeft")] TopLeft,
        [EnumMember(Value = "All")] All
    }
}
