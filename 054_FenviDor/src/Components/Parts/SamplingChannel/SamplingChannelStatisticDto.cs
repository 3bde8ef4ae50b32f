/*
 * Gives the minimum and maximum of a channel's statistics as two HMI addresses, not as the
 * VariableDto values used for the channel range.
 */
using System.Runtime.Serialization;
using FenviDor.Components.Common;
using FenviDor.Components.Common.DotMarkSetting;
using FenviDor.Hmi.Address;

namespace FenviDor.Components.Parts.SamplingChannel
{
    /// <summary>
    /// A null address is omitted when serialized because of EmitDefaultValue = false, and it reads
    /// back as null.
    /// </summary>
    [DataContract(Name = "SamplingChannelStatistic", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SamplingChannelStatisticDto
    {
        /// <summary>
        /// 最小值
        /// </summary>
        [DataMember(Name = "MinValue", EmitDefaultValue = false)]
        public FenviDor.Hmi.Address.AddressDto MinValue { get; set; }

        /// <summary>
        /// 最大值
        /// </summary>
        [DataMember(Name = "MaxValue", EmitDefaultValue = false)]
        public FenviDor.Hmi.Address.AddressDto MaxValue { get; set; }
    }
}
