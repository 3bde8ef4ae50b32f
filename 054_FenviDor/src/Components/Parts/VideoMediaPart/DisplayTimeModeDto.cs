/*
 * Chooses whether playback shows ElapsedTime or RemainingTime, stored by name under
 * DisplayTimeMode, and ElapsedTime is 0, the default.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// The playback time display mode
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "DisplayTimeMode")]
    public enum DisplayTimeModeDto
    {
        [EnumMember(Value = "ElapsedTime")]
        ElapsedTime = 0,
        [EnumMember(Value = "RemainingTime")]
        RemainingTime = 1,
    }
}
