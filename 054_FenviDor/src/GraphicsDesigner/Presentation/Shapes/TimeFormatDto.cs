/*
 * Time display format in the data contract; HHMMSS is 0 and the default, HHMM 1, HHMMSSMS 2.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "TimeFormat", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum TimeFormatDto
    {
        [EnumMember(Value = "HHMMSS")] HHMMSS,
        [EnumMember(Value = "HHMM")] HHMM,
        [EnumMember(Value = "HHMMSSMS")] HHMMSSMS // 精确到毫秒
    }
}
