/*
 * Chooses how trend chart times are shown: Hour_Min, Hour_Min_Sec, Min_Sec or TimeSpan, each
 * stored by name under TrendChartTimeFormat.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.TrendChartPart
{
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "TrendChartTimeFormat")]
    public enum TrendChartTimeFormatDto
    {
        [EnumMember(Value = "Hour_Min")]
        Hour_Min = 0,
        [EnumMember(Value = "Hour_Min_Sec")]
        Hour_Min_Sec = 1,
        [EnumMember(Value = "Min_Sec")]
        Min_Sec = 2,
        /// <summary>
        /// TimeSpan is a member name here, not System.TimeSpan.
        /// </summary>
        [EnumMember(Value = "TimeSpan")]
        TimeSpan = 3,
    }
}
