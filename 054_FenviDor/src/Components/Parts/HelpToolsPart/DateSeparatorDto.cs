/*
 * Names the mark placed between date parts, saved as Slash, Line, Dot or SquigglyLine. Reading any
 * other text fails with a serialization error.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    [DataContract(Name = "DateSeparator",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum DateSeparatorDto
    {
        [EnumMember(Value = "Slash")]
        Slash,
        [EnumMember(Value = "Line")]
        Line,
        [EnumMember(Value = "Dot")]
        Dot,
        [EnumMember(Value = "SquigglyLine")]
        SquigglyLine,
    }

}
