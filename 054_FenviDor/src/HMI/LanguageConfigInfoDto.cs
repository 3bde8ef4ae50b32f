/*
 * Holds the project's LanguageInfoDto entries together with the SN that marks the default
 * language.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Models.HMI;


namespace FenviDor.HMI
{
    [DataContract(Name = "LanguageConfigInfo", Namespace = DataContractConstants.Namespace)]
    public class LanguageConfigInfoDto : XmlFileModelBaseDto
    {
        /// <summary>
        ///     语言集合
        /// </summary>
        [DataMember(Name = "LanguageInfos", EmitDefaultValue = false)]
        public List<LanguageInfoDto> LanguageInfos { get; set; }


        [DataMember(Name = "DefaultLanguageInfoSN", EmitDefaultValue = false)]
        public int DefaultLanguageInfoSN { get; set; }

        [NotNull]
        public static LanguageConfigInfoDto Default()
        {
            // Starts with an empty list and DefaultLanguageInfoSN set to 1, so no entry matches
            // the default until a language with SN 1 is added.
            return new LanguageConfigInfoDto()
            {
                LanguageInfos = new List<LanguageInfoDto>(),
                DefaultLanguageInfoSN = 1

            };
        }
    }
}
