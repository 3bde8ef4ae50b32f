/*
 * Gradient orientation for a fill, serialized by EnumMember strings equal to each member name.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    [DataContract(Name = "GradientOrientationType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum GradientOrientationTypeDto
    {
        [EnumMember(Value = "Horizontal")] Horizontal,
        [EnumMember(Value = "Vertical")] Vertical,
        [EnumMember(Value = "DiagonalUp")] DiagonalUp,
        [EnumMember(Value = "DiagonalDown")] DiagonalDown,
        [EnumMember(Value = "CornerRadiation")] CornerRadiation,
        [EnumMember(Value = "CenterRadiation")] CenterRadiation,
        /// <summary>
        /// None sits in the middle with value 6, so the default value is Horizontal; the members
        /// after it, Scross through InnerCircle, take 7 to 11.
        /// </summary>
        [EnumMember(Value = "None")] None,
        [EnumMember(Value = "Scross")] Scross,
        [EnumMember(Value = "Forward")] Forward,
        [EnumMember(Value = "Backward")] Backward,
        [EnumMember(Value = "OuterCircle")] OuterCircle,
        [EnumMember(Value = "InnerCircle")] InnerCircle
    }
}
