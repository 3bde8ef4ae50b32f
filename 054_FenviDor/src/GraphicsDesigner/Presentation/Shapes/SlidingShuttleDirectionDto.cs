/*
 * Turn direction for a shuttle slider, stored by string; Clockwise and Anticlockwise match the
 * first two BarSectorDirectionDto strings and values.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "SlidingShuttleDirection", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum SlidingShuttleDirectionDto
    {
        [EnumMember(Value = "Clockwise")] Clockwise,
        [EnumMember(Value = "Anticlockwise")] Anticlockwise
    }
}
