/*
 * Describes one sampling channel for data-contract serialization: an identifier, an on/off flag,
 * the nested SamplingChannelSettingDto with marks, range and statistics, and localized lists for
 * the curve name and unit. It holds no logic, so values pass through exactly as set.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Components.Common.LocalizedLanguage;

namespace FenviDor.Components.Parts.SamplingChannel
{
    /// <summary>
    /// Every member uses EmitDefaultValue = false, so an Id of 0, an IsUse of false or a null list
    /// is left out of the written data and reads back as the type default.
    /// </summary>
    [DataContract(Name = "SamplingChannelConfigure", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SamplingChannelConfigureDto
    {
        /// <summary>
        /// ID
        /// </summary>
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int Id { get; set; }

        /// <summary>
        /// 启用
        /// </summary>
        [DataMember(Name = "IsUse", EmitDefaultValue = false)]
        public bool IsUse { get; set; }

        /// <summary>
        /// 通道设置
        /// </summary>
        [DataMember(Name = "ChannelSetting", EmitDefaultValue = false)]
        public SamplingChannelSettingDto ChannelSetting { get; set; }

        /// <summary>
        /// 曲线名称
        /// </summary>
        [DataMember(Name = "CurveName", EmitDefaultValue = false)]
        public List<LocalizedLanguageDto> CurveName { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        [DataMember(Name = "Unit", EmitDefaultValue = false)]
        public List<LocalizedLanguageDto> Unit { get; set; }

    }
   
}
