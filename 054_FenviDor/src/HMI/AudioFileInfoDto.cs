/*
 * Describes one audio file by Guid, display name, file name, size in bytes and duration. A zero
 * size or duration, a null name and Guid.Empty are all omitted on write, so each reads back as its
 * default. Nothing here checks these values against the file itself.
 */
using System;
using System.Runtime.Serialization;

namespace FenviDor.HMI
{

    [DataContract(Name = "AudioFileInfo", Namespace = DataContractConstants.Namespace)]
    public class AudioFileInfoDto
    {

        [DataMember(Name = "FileId", EmitDefaultValue = false)]
        public Guid FileId { get; set; }

        /// <summary>
        /// 名称。
        /// </summary>
        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        /// <summary>
        /// 文件名。
        /// </summary>
        [DataMember(Name = "FileName", EmitDefaultValue = false)]
        public string FileName { get; set; }

        /// <summary>
        /// 文件大小BYTE。
        /// </summary>
        [DataMember(Name = "FileSize", EmitDefaultValue = false)]
        public long FileSize { get; set; }

        /// <summary>
        /// 时长。
        /// </summary>
        [DataMember(Name = "Duration", EmitDefaultValue = false)]
        public double Duration { get; set; }
    }
}
