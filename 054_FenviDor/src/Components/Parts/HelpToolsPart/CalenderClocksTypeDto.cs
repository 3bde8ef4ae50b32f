/*
 * Selects how a calendar or clock is shown, stored by member text. The contract name
 * CalenderClocksType must stay exactly as spelled, or saved files stop matching.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    [DataContract(Name = "CalenderClocksType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum CalenderClocksTypeDto
    {
        [EnumMember(Value = "NumberCalender")]
        NumberCalender,
        [EnumMember(Value = "TableClocks")]
        TableClocks,
        [EnumMember(Value = "AmPmTime")]
        AmPmTime,
        [EnumMember(Value = "AmPmShortTime")]
        AmPmShortTime,
    }
}
