/*
 * Serializable texts for one status number, with a list of language text entries. The list takes
 * its member name from the LanguageTextInfo group of Name constants, not from TextStatusInfo.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Name = FenviDor.Model.Name;

namespace FenviDor.HMI
{
    [DataContract(Name = "TextStatusInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class TextStatusInfoDto
    {
        [DataMember(Name = Name.TextStatusInfo.SN, EmitDefaultValue = false)]
        public int SN { get; set; }

        [DataMember(Name = Name.LanguageTextInfo.LanguageTextInfos, EmitDefaultValue = false)]
        public List<LanguageTextInfoDto> LanguageTextInfos { get; set; }
    }
}
