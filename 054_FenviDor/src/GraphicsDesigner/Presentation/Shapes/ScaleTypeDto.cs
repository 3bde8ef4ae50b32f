/*
 * Scale kind, serialized by its name string; Horizontal is 0 and the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "ScaleType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ScaleTypeDto
    {
        [EnumMember(Value = "Horizontal")] Horizontal,
        [EnumMember(Value = "Vertical")] Vertical,
        [EnumMember(Value = "Arc")] Arc,
        [EnumMember(Value = "Circle")] Circle,
        [EnumMember(Value = "LeftUp")] LeftUp,
        [EnumMember(Value = "RightDown")] RightDown,
        [EnumMember(Value = "Semicircle")] Semicircle,
        [EnumMember(Value = "FastenDownRight")] FastenDownRight,
        /// <summary>
        /// Time, Logarithmic, Linear and Free are 8 to 11, and WithinPolygon is last at 12.
        /// </summary>
        [EnumMember(Value = "Time")] Time,
        [EnumMember(Value = "Logarithmic")] Logarithmic,
        [EnumMember(Value = "Linear")] Linear,
        [EnumMember(Value = "Free")] Free,
        [EnumMember(Value = "WithinPolygon")] WithinPolygon
    }
}
