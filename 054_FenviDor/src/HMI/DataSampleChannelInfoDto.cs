/*
 * Describes one data sample channel: its id, address string, data type, word counts, a comment and
 * EachPipeNum. The address is a plain string and is not parsed here. WordCount and
 * OccupiedWordCount are separate ints with no rule tying them together, and a 0 in either is
 * omitted on write.
 */
using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.HMI
{
    [DataContract(Name = "DataSampleChannelInfo", Namespace = DataContractConstants.Namespace)]
    public class DataSampleChannelInfoDto
    {

        [DataMember(Name = "ChannelId", EmitDefaultValue = false)]
        public int ChannelId { get; set; }


        [DataMember(Name = "Address", EmitDefaultValue = false)]
        public string Address { get; set; }


        [DataMember(Name = "ChannelType", EmitDefaultValue = false)]
        public DataTypeDto ChannelType { get; set; }


        [DataMember(Name = "WordCount", EmitDefaultValue = false)]
        public int WordCount { get; set; }

        [DataMember(Name = "OccupiedWordCount", EmitDefaultValue = false)]
        public int OccupiedWordCount { get; set; }

        [DataMember(Name = "Comment", EmitDefaultValue = false)]
        public string Comment { get; set; }

        [DataMember(Name = "EachPipeNum", EmitDefaultValue = false)]
        public int EachPipeNum { get; set; }
    }
}
