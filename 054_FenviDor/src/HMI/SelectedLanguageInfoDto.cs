/*
 * Serializable record of an order, a selected flag and a language number. A zero int or a false
 * flag is omitted and reads back as zero or false.
 */
using System.Runtime.Serialization;
using Name = FenviDor.Model.Name;

namespace FenviDor.HMI
{
    [DataContract(Name = "SelectedLanguageInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class SelectedLanguageInfoDto
    {
        [DataMember(Name = Name.SelectedLanguageInfo.Order, EmitDefaultValue = false)]
        public int Order { get; set; }

        [DataMember(Name = Name.SelectedLanguageInfo.IsSelected, EmitDefaultValue = false)]
        public bool IsSelected { get; set; }

        [DataMember(Name = Name.SelectedLanguageInfo.LanguageSN, EmitDefaultValue = false)]
        public int LanguageSN { get; set; }
    }
}
