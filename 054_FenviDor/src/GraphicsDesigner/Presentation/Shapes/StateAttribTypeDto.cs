/*
 * Kind of state attribute display, serialized by EnumMember string; ListingAndCheckBox is the
 * default at 0, and Bit is last at 4, after Graphics at 3.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "StateAttribType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum StateAttribTypeDto
    {
        [EnumMember(Value = "ListingAndCheckBox")] ListingAndCheckBox,
        [EnumMember(Value = "DropDownListing")] DropDownListing,
        [EnumMember(Value = "Text")] Text,
        [EnumMember(Value = "Graphics")] Graphics,
        [EnumMember(Value = "Bit")] Bit
    }
}
