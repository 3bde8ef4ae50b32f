/*
 * Bar type in the data contract, stored by string; Standard is the default at 0, and Rect and
 * Sector are 2 and 3.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "BarType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum BarTypeDto
    {
        [EnumMember(Value = "Standard")] Standard,
        [EnumMember(Value = "Declinational")] Declinational,
        [EnumMember(Value = "Rect")] Rect,
        [EnumMember(Value = "Sector")] Sector
    }
}
