/*
 * Direction for a sector bar; Clockwise and Anticlockwise are 0 and 1, and NpToSp and SpToNp, 2
 * and 3, serialize by these exact strings.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "BarSectorDirection", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum BarSectorDirectionDto
    {
        [EnumMember(Value = "Clockwise")] Clockwise,
        [EnumMember(Value = "Anticlockwise")] Anticlockwise,
        [EnumMember(Value = "NpToSp")] NpToSp,
        [EnumMember(Value = "SpToNp")] SpToNp
    }
}
