/*
 * Direction a sliding element moves, stored by EnumMember string; Top is 0 and the default,
 * followed by Bottom, Left and Right as 1 to 3.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "SlidingSlidingDirection", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum SlidingSlidingDirectionDto
    {
        [EnumMember(Value = "Top")] Top,
        [EnumMember(Value = "Bottom")] Bottom,
        [EnumMember(Value = "Left")] Left,
        [EnumMember(Value = "Right")] Right
    }
}
