/*
 * Pairs an EachPipeNum value with the list of channel entries for one data sample. Each
 * DataSampleChannelInfoDto also carries its own EachPipeNum, and nothing here keeps the two values
 * in step.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.HMI
{
    [DataContract(Name = "DataSampleChannelSettingInfo", Namespace = DataContractConstants.Namespace)]
    public class DataSampleChannelSettingInfoDto
    {
        /// <summary>
        /// 每个管道平均使用的通道数量（交互密度）
        /// </summary>
        [DataMember(Name = "EachPipeNum", EmitDefaultValue = false)]
        public int EachPipeNum { get; set; }


        [DataMember(Name = "ChannelInfos", EmitDefaultValue = false)]
        public List<DataSampleChannelInfoDto> ChannelInfos { get; set; }
    }
}
