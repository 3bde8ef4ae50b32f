/*
 * Serialized contract with a count, a list of channel items, an address type and a version; zero
 * and null values are omitted on write.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi
{
    [DataContract(Name = "DataSampleChannelNonSerialInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class DataSampleChannelNonSerialInfoDto
    {
        [DataMember(Name = "EachPipeNum", EmitDefaultValue = false)]
        public int EachPipeNum { get; set; }

        [DataMember(Name = "ChannelInfos", EmitDefaultValue = false)]
        public List<DataSampleChannelNonSerialItemDto> ChannelInfos { get; set; }

        /// <summary>
        /// Order 1 places AddressType and Version after the unordered members, which gives the
        /// element order ChannelInfos, EachPipeNum, AddressType, Version.
        /// </summary>
        [DataMember(Name = "AddressType", EmitDefaultValue = false, Order = 1)]
        public AddressTypeDto AddressType { get; set; }

        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
    }
}
