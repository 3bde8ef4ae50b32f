/*
 * Chooses the date order shown in an operation log: one of three named orders, or NotDisplay.
 * Date_Month_Year, the zero member, is the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.OperateLogPart
{
    [DataContract(Name = "DateFormat",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum DateFormatDto
    {
        [EnumMember(Value = "Date_Month_Year")]
        Date_Month_Year,
        [EnumMember(Value = "Month_Date_Year")]
        Month_Date_Year,
        [EnumMember(Value = "Year_Month_Date")]
        Year_Month_Date,
        [EnumMember(Value = "NotDisplay")]
        NotDisplay
    }
}
