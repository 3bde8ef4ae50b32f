using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// Setting while the storage device is full.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "VideoStorageFullType")]
    public enum VideoStorageFullTypeDto
    {
        /// <summary>
        /// Stop recording and delete all recorded files after the storage device is full.
        /// </summary>
        [EnumMember(Value = "Remove")]
        Remove = 0,
        /// <summary>
        /// Stop recording after the storage device is full and keep all recorded files.
        /// </summary>
        [EnumMember(Value = "Stop")]
        Stop = 1,
    }
}
