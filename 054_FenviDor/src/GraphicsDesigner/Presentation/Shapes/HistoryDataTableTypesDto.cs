/*
 * Column kinds for a history data table, stored by EnumMember string; Series is 0 and the default,
 * and RowNo is last at 4, unlike RowNo 99 in AlertAndEventTypesDto.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "HistoryDataTableTypes", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum HistoryDataTableTypesDto
    {
        [EnumMember(Value = "Series")] Series,
        [EnumMember(Value = "Date")] Date,
        [EnumMember(Value = "Time")] Time,
        [EnumMember(Value = "Channel")] Channel,
        [EnumMember(Value = "RowNo")] RowNo
    }
}
