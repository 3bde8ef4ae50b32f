/*
 * Chooses how much of the time an operation log shows, from hours down to milliseconds, or
 * NotDisplay. The most detailed form is the zero member and the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.OperateLogPart
{
    [DataContract(Name = "TimeFormat",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum TimeFormatDto
    {
        [EnumMember(Value = "Hour_Min_Second_Millisecond")]
        Hour_Min_Second_Millisecond,
        [EnumMember(Value = "Hour_Min_Second")]
        Hour_Min_Second,
        [EnumMember(Value = "Hour_Min")]
        Hour_Min,
        [EnumMember(Value = "NotDisplay")]
        NotDisplay

    }
}
