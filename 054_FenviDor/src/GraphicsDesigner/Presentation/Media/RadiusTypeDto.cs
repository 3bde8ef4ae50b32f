/*
 * Radius measure mode, serialized by EnumMember string; the Procent string must stay as spelled
 * for stored data to read back.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    [DataContract(Name = "RadiusType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum RadiusTypeDto
    {
        [EnumMember(Value = "Line")] Line,
        [EnumMember(Value = "Radius")] Radius,
        [EnumMember(Value = "Absolute")] Absolute,
        [EnumMember(Value = "Procent")] Procent
    }
}
