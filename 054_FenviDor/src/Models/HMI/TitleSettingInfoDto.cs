/*
 * Describes a title bar: its label type, text library id, per-language label entries, an optional
 * background colour and a data version. The Order = 1 members are serialized after the unordered
 * ones. Data written without them reads back with the fill flag false, BackgroundColor null and
 * Version 0, which sets it apart from data built by Default.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torvoto.Annotations;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 标题栏信息
    /// </summary>
    [DataContract(Name = "TitleSettingInfo", Namespace = DataContractConstants.Namespace)]
    public class TitleSettingInfoDto
    {
        /// <summary>
        /// 类型
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Type")]
        public TitleSettingTypeDto Type { get; set; }

        /// <summary>
        /// 文本库编号
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "TextLibID")]
        public Guid TextLibID { get; set; }
        
        /// <summary>
        /// 标签属性集合
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "TitleSettingContentInfos")]
        public List<TitleSettingContentInfoDto> TitleSettingContentInfos { get; set; }

        /// <summary>
        /// 标签背景是否使用颜色填充
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "IsUseBackgroundColor", Order = 1)]
        public bool IsUseBackgroundColor { get; set; }

        /// <summary>
        /// 背景颜色ARGB值
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "BackgroundColor", Order = 1)]
        public string BackgroundColor { get; set; }

        /// <summary>
        /// 此版本号与标题栏数据结构的版本使用场景相同，不同之处：
        ///     此版本号可以根据项目需要在任意时刻进行修改；
        ///     Jul-11-2019支持标题栏颜色背景设置
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        #region Public 方法

        [NotNull]
        public static TitleSettingInfoDto Default()
        {
            // Starts as a label with an empty (not null) entry list and fill turned off. The
            // colour string is set anyway, so turning fill on later already has a value, and
            // Version 1 is the version whose comment adds the background colour.
            return new TitleSettingInfoDto
            {
                Type = TitleSettingTypeDto.Label,
                TitleSettingContentInfos = new List<TitleSettingContentInfoDto>(),
                IsUseBackgroundColor = false,
                BackgroundColor = "#FFC0C8C0",
                Version = 1
            };
        }

        #endregion
    }
}
