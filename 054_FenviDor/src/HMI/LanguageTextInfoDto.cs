/*
 * Pairs a language SN with the text for that language. A LanguageSN of 0 or a null text is left
 * out of the XML.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMI
{
    [DataContract(Name = "LanguageTextInfo", Namespace = DataContractConstants.Namespace)]
    public class LanguageTextInfoDto
    {
        /// <summary>
        ///    语言编号
        /// </summary>
        [DataMember(Name = "LanguageSN", EmitDefaultValue = false)]
        public int LanguageSN { get; set; }

        /// <summary>
        ///     文本
        /// </summary>
        [DataMember(Name = "LanguageText", EmitDefaultValue = false)]
        public string LanguageText { get; set; }
    }
}
