using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using FenviDor.Hmi.Address;

namespace FenviDor.Components.Parts.SamplingChannel
{
    /// <summary>
    /// SamplingChannelDto
    /// </summary>
    [DataContract(Name = "SamplingChannel", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SamplingChannelDto
    {
        /// <summary>
        /// 採番設定ID
        /// </summary>
        [DataMember(Name = "SampleId", EmitDefaultValue = false)]
        public Guid? SampleId { get; set; }

        /// <summary>
        /// 使用暂存寄存器
        /// </summary>
        [DataMember(Name = "UseHiddenReg", EmitDefaultValue = false)]
        public bool UseHiddenReg { get; set; }

        /// <summary>
        /// チャンネル隠し
        /// </summary>
        [DataMember(Name = "ChannelHiddenAddress", EmitDefaultValue = false)]
        public AddressDto ChannelHiddenAddress { get; set; }

        /// <summary>
        /// チャンネル設定
        /// </summary>
        [DataMember(Name = "Configures", EmitDefaultValue = false)]
        public List<SamplingChannelConfigureDto> Configures { get; set; }

        /// <summary>
        /// 使用ラベル
        /// </summary>
        [DataMember(Name = "UseLabel", EmitDefaultValue = false)]
        public bool UseLabel { get; set; }

        /// <summary>
        /// 表示言語标识
        /// </summary>
        [DataMember(Name = "DisplayLanguage", EmitDefaultValue = false)]
        public int DisplayLanguage { get; set; } = 1;
    }
}
