/*
 * Day, month and year order for a date, serialized by string; DDMMYY is 0 and the default, YYMMDD
 * is 2.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "DateFormat", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum DateFormatDto
    {
        [EnumMember(Value = "DDMMYY")] DDMMYY,
        [EnumMember(Value = "MMDDYY")] MMDDYY,
        [EnumMember(Value = "YYMMDD")] YYMMDD
    }
}
