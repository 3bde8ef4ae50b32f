/*
 * Root contract built on XmlFileModelBaseDto, holding two flags plus lists of text items and
 * selected languages. Every member is omitted when it is false or null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Model;
using Name = FenviDor.Model.Name;

namespace FenviDor.HMI
{
    [DataContract(Name = "TextLibConfigInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class TextLibConfigInfoDto : XmlFileModelBaseDto
    {
        [DataMember(Name = Name.TextLibConfigInfo.IsExpandAll, EmitDefaultValue = false)]
        public bool IsExpandAll { get; set; }

        [DataMember(Name = Name.TextLibConfigInfo.IsDisplayAll, EmitDefaultValue = false)]
        public bool IsDisplayAll { get; set; }

        [DataMember(Name = Name.TextLibConfigInfo.TextItemInfos, EmitDefaultValue = false)]
        public List<TextItemInfoDto> TextItemInfos { get; set; }

        [DataMember(Name = Name.TextLibConfigInfo.SelectedLanguageInfos, EmitDefaultValue = false)]
        public List<SelectedLanguageInfoDto> SelectedLanguageInfos { get; set; }

        /// <summary>
        /// Returns an instance whose two lists are empty rather than null, so callers can add
        /// entries at once. An empty list is not a default value, so it is still written, unlike a
        /// null one.
        /// </summary>
        public static TextLibConfigInfoDto Default()
        {
            return new TextLibConfigInfoDto
            {
                TextItemInfos = new List<TextItemInfoDto>(),
                SelectedLanguageInfos = new List<SelectedLanguageInfoDto>()
            };
        }
    }
}
