/*
 * Holds a data block's channel settings for data-contract serialization: an auto-address flag plus
 * a list of channel item entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.DataBlockPart
{
    /// <summary>
    /// With EmitDefaultValue off, a false flag or a null list is left out of the output and reads
    /// back as false or null.
    /// </summary>
    [DataContract(Name = "DataBlockChannelInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class DataBlockChannelInfoDto
    {
        /// <summary>
        /// 是否自动映射地址
        /// </summary>
        [DataMember(Name = "IsAutoAddress", EmitDefaultValue = false)]
        public bool IsAutoAddress { get; set; }

        /// <summary>
        /// 通道信息列表
        /// </summary>
        [DataMember(Name = "ChannelItemInfoCollection", EmitDefaultValue = false)]
        public List<DataBlockChannelItemInfoDto> ChannelItemInfoCollection { get; set; }
    }
}
