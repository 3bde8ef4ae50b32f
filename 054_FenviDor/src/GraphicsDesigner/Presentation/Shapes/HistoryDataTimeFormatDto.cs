/*
 * Time format for history data, stored by string; Hour_Min_Sec_MicSec is last at 2, so a member
 * added after it keeps existing integer values unchanged.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "HistoryDataTimeFormat", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum HistoryDataTimeFormatDto
    {
        [EnumMember(Value = "Hour_Min_Second")] Hour_Min_Second,
        [EnumMember(Value = "Hour_Min")] Hour_Min,
        [EnumMember(Value = "Hour_Min_Sec_MicSec")] Hour_Min_Sec_MicSec
    }
}
