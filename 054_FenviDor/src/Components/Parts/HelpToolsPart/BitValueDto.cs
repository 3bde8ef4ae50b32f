/*
 * Stores a bit state as the text On or Off. An unset field means On, the zero member.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    [DataContract(Name = "BitValue",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum BitValueDto
    {
        [EnumMember(Value = "On")]
        On,
        [EnumMember(Value = "Off")]
        Off,
    }
}
