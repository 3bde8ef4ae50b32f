/*
 * Chart direction along two axes for the data contract; DataContractSerializer writes and reads
 * each member by its EnumMember string, which here equals the member name.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.XYChartPart
{
    [DataContract(Name = "Direction", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum DirectionDto
    {
        [EnumMember(Value = "LeftToRight")] LeftToRight,
        [EnumMember(Value = "RightToLeft")] RightToLeft,
        [EnumMember(Value = "TopToBottom")] TopToBottom,
        [EnumMember(Value = "BottomToTop")] BottomToTop
    }
}
