/*
 * Chooses how operation log entries are queried: by date, time range, order, user name, register
 * control or custom string. Each is stored by its text, so ByUsername keeps its lowercase n, and
 * ByDate is the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.OperateLogPart
{
    [DataContract(Name = "OperateLogQueryType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum OperateLogQueryTypeDto
    {
        [EnumMember(Value = "ByDate")]
        ByDate,
        [EnumMember(Value = "ByTimeRange")]
        ByTimeRange,
        [EnumMember(Value = "ByOrder")]
        ByOrder,
        [EnumMember(Value = "ByUsername")]
        ByUsername,
        [EnumMember(Value = "RegisterControl")]
        RegisterControl,
        [EnumMember(Value = "CustomString")]
        CustomString,
    }
}
