/*
 * Holds one language's title label: the language number, the text and its font, with one entry per
 * language in TitleSettingInfoDto.TitleSettingContentInfos. A LanguageSN of 0, or a null text or
 * font, is omitted on write and reads back as 0 or null.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI
{
    [DataContract(Name = "TitleSettingContentInfo", Namespace = DataContractConstants.Namespace)]
    public class TitleSettingContentInfoDto
    {
        /// <summary>
        /// 语言编号
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "LanguageSN")]
        public int LanguageSN { get; set; }

        /// <summary>
        /// 标签文本内容
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "LabelContent")]
        public string LabelContent { get; set; }

        /// <summary>
        /// 标签文本信息
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "FontInfo")]
        public FontInfoDto FontInfo { get; set; }
    }
}
