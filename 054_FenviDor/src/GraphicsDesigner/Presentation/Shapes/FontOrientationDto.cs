/*
 * Text flow direction for a shape's font, with LeftToRight as value 0 and default; each member
 * serializes as its name.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "FontOrientation", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum FontOrientationDto
    {
        [EnumMember(Value = "LeftToRight")] LeftToRight,
        [EnumMember(Value = "TopToBottom")] TopToBottom
    }
}
