using System;
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    /// <summary>
    /// 转换开关 语言文本信息 数据传输对象
    /// </summary>
    [DataContract(Name = "SwitchChangeLanguageTextInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SwitchChangeLanguageTextInfoDto
    {
        #region 属性

        /// <summary>
        /// 语言顺序号
        /// </summary>
        [DataMember(Name = "LanguageSN", EmitDefaultValue = false)]
        public int LanguageSN { get; set; }


        /// <summary>
        /// 语言名
        /// </summary>
        [DataMember(Name = "LanguageName", EmitDefaultValue = false)]
        [Obsolete("废弃属性。")]
        public string LanguageName { get; set; }


        /// <summary>
        /// 语言内容
        /// </summary>
        [DataMember(Name = "LanguageText", EmitDefaultValue = false)]
        public string LanguageText { get; set; }


        /// <summary>
        /// 字标文字设定Dto
        /// </summary>
        [DataMember(Name = "FontInfo", EmitDefaultValue = false)]
        public FontInfoDto FontInfo { get; set; }


        /// <summary>
        /// 标签水平位置
        /// </summary>
        [DataMember(Name = "TagHorizontalPosition", EmitDefaultValue = false)]
        public TagHorizontalPositionInfoDto TagHorizontalPosition { get; set; }


        /// <summary>
        /// 标签垂直位置
        /// </summary>
        [DataMember(Name = "TagVerticalPosition", EmitDefaultValue = false)]
        public TagVerticalPositionInfoDto TagVerticalPosition { get; set; }


        #endregion
    }
}
