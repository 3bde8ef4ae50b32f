/*
 * Lists where recorded video is saved, SD or USB1 through USB4, each stored by name under
 * VideoSaveAreaType.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// The path where the video is saved.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "VideoSaveAreaType")]
    public enum VideoSaveAreaTypeDto
    {
        /// <summary>
        /// SD is 0 here but 2 in SwitchExtendedMemoryTypeDto.
        /// </summary>
        [EnumMember(Value = "SD")]
        SD = 0,
        [EnumMember(Value = "USB1")]
        USB1 = 1,
        [EnumMember(Value = "USB2")]
        USB2 = 2,
        [EnumMember(Value = "USB3")]
        USB3 = 3,
        [EnumMember(Value = "USB4")]
        USB4 = 4,
    }
}
