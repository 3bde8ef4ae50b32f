/*
 * Chooses the order of year, month and day in a calendar date. For example, DDMMYY is stored as
 * that text, and YYMMDD is the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    [DataContract(Name = "CalenderDataType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum CalenderDataTypeDto
    {
        [EnumMember(Value = "YYMMDD")]
        YYMMDD,
        [EnumMember(Value = "MMDDYY")]
        MMDDYY,
        [EnumMember(Value = "DDMMYY")]
        DDMMYY,
    }
}
