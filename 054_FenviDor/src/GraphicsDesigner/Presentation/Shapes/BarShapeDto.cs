/*
 * Bar shape choice, each member stored as its EnumMember string; Clavate is value 0 and so the
 * default, and Horizontal, the last, is 5.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "BarShape", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum BarShapeDto
    {
        [EnumMember(Value = "Clavate")] Clavate,
        [EnumMember(Value = "Sector")] Sector,
        [EnumMember(Value = "Uniform")] Uniform,
        [EnumMember(Value = "OrientationDependent")] OrientationDependent,
        [EnumMember(Value = "Fan")] Fan,
        [EnumMember(Value = "Horizontal")] Horizontal
    }
}
