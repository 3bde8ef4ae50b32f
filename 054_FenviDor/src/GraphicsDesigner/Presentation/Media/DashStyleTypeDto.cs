/*
 * Line dash pattern for the data contract, from Solid through DashDotDot; Solid is value 0 and so
 * the default, and each member serializes as its name.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    [DataContract(Name = "DashStyleType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum DashStyleTypeDto
    {
        [EnumMember(Value = "Solid")] Solid,
        [EnumMember(Value = "Dash")] Dash,
        [EnumMember(Value = "Dot")] Dot,
        [EnumMember(Value = "DashDot")] DashDot,
        [EnumMember(Value = "DashDotDot")] DashDotDot
    }
}
