/*
 * Lists the streaming formats. MJPEG is the only member, so every valid stored value is the string
 * MJPEG.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// Format of streaming media.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "StreamingMediaFormat")]
    public enum StreamingMediaFormatDto
    {
        [EnumMember(Value = "MJPEG")]
        MJPEG = 0,
    }
}
