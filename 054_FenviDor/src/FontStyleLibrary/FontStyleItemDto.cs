using System.Runtime.Serialization;
using FenviDor.Font;

namespace FenviDor.FontStyleLibrary
{
    /// <summary>
    /// 字体资源中的字体库。
    /// </summary>
    [DataContract(Name = "FontStyleItem", Namespace = DataContractConstants.Namespace)]
    public class FontStyleItemDto
    {
        /// <summary>
        /// 库名称。
        /// </summary>
        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        /// <summary>
        /// 字体。
        /// </summary>
        [DataMember(Name = "Font", EmitDefaultValue = false)]
        public NewFontDto Font { get; set; }
    }
}
