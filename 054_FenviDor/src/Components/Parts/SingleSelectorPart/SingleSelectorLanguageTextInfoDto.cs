using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
    /// <summary>
    /// 单选语言文本信息数据传输对象
    /// </summary>
    [DataContractAttribute(Name = "SingleSelectorLanguageTextInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SingleSelectorLanguageTextInfoDto
    {
        #region 属性

        /// <summary>
        /// 语言顺序号
        /// </summary>
        [DataMember(Name = "LanguageSN", EmitDefaultValue = false)]
        public int LanguageSN { get; set; }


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


        #endregion
    }
}
