/*
 * Sets how a media player repeats, RepeatForever or Shuffle, each serialized as its name, and
 * zero, the default, means RepeatForever.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// Displays the broadcast mode for time.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "MediaPlayerRepeatMode")]
    public enum MediaPlayerRepeatModeDto
    {
        [EnumMember(Value = "RepeatForever")]
        RepeatForever = 0,
        [EnumMember(Value = "Shuffle")]
        Shuffle = 1,
    }
}
