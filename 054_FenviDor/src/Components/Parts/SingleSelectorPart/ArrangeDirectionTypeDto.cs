/*
 * Lays selector items out from top to bottom or from left to right. FromUpToDown, the zero member,
 * applies when unset.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
    [DataContract(Name = "ArrangeDirectionType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum ArrangeDirectionTypeDto
    {
        [EnumMember(Value = "FromUpToDown")]
        FromUpToDown,
        [EnumMember(Value = "FromLeftToRight")]
        FromLeftToRight,
    }
}
