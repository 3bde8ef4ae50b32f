/*
 * Pivot point for rotating a graphic, used by IRotate.RotatePosition beside Angle; the anchors
 * cover the center, edge midpoints and corners, each serialized by name.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    [DataContract(Name = "RotatePositionType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum RotatePositionTypeDto
    {
        [EnumMember(Value = "Center")] Center,
        [EnumMember(Value = "CenterTop")] CenterTop,
        [EnumMember(Value = "CenterBottom")] CenterBottom,
        [EnumMember(Value = "LeftTop")] LeftTop,
        [EnumMember(Value = "LeftCenter")] LeftCenter,
        [EnumMember(Value = "LeftBottom")] LeftBottom,
        [EnumMember(Value = "RightTop")] RightTop,
        [EnumMember(Value = "RightCenter")] RightCenter,
        [EnumMember(Value = "RightBottom")] RightBottom,
        /// <summary>
        /// None is last with value 9, so a default RotatePosition is Center, not None.
        /// </summary>
        [EnumMember(Value = "None")] None
    }
}
