/*
 * Separator for history data dates, with the same three strings as DateSeparatorDto; Slash, Line,
 * Dot sit at 0, 1, 2 in both, so an integer cast maps them one to one.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "HistoryDataDateTimeSplit", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum HistoryDataDateTimeSplitDto
    {
        [EnumMember(Value = "Slash")] Slash,
        [EnumMember(Value = "Line")] Line,
        [EnumMember(Value = "Dot")] Dot
    }
}
