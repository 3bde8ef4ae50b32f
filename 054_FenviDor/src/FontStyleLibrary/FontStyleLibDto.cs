using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Model;

namespace FenviDor.FontStyleLibrary
{
    /// <summary>
    /// 字体库。
    /// </summary>
    [DataContract(Name = "FontStyleLib", Namespace = DataContractConstants.Namespace)]
    public class FontStyleLibDto : XmlFileModelBaseDto
    {
        /// <summary>
        /// 字体样式集合。
        /// </summary>
        [DataMember(Name = "FontStyleItems", EmitDefaultValue = false)]
        public IEnumerable<FontStyleItemDto> FontStyleItems { get; set; }
    }
}
