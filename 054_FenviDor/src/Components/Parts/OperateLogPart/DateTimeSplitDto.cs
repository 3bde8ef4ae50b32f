/*
 * Picks the date separator for the operation log: Slash, Line or Dot. It has no SquigglyLine
 * member, unlike DateSeparatorDto.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.OperateLogPart
{
    [DataContract(Name = "DateTimeSplit",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum DateTimeSplitDto
    {
        [EnumMember(Value = "Slash")]
        Slash,
        [EnumMember(Value = "Line")]
        Line,
        [EnumMember(Value = "Dot")]
        Dot,
    }
}
