/*
 * Backlight display state, serialized by EnumMember string; On is 0 and the default, and Unchanged
 * is last at 3.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMI
{
    [DataContract(Name = "BGLightDisplay", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum BGLightDisplayDto
    {
        [EnumMember(Value = "On")] On,
        [EnumMember(Value = "Off")] Off,
        [EnumMember(Value = "MinBrightness")] MinBrightness,
        [EnumMember(Value = "Unchanged")] Unchanged
    }
}
