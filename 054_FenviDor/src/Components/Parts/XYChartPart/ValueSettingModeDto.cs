/*
 * Chooses between ReferenceChannel and Current for value setting, serialized by its EnumMember
 * string rather than its integer.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.XYChartPart
{
    [DataContract(Name = "ValueSettingMode", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ValueSettingModeDto
    {
        [EnumMember(Value = "ReferenceChannel")] ReferenceChannel,
        [EnumMember(Value = "Current")] Current
    }
}
