/*
 * Data contracts for the statuses of a tag. Each status has a numeric id and a list of language
 * entries. Each entry holds the text, alignment, margin and font for one language id.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.Tag
{
    [DataContract(Name = "TagStatus", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class TagStatusDto
    {
        [DataMember(EmitDefaultValue = false)]
        public int Id { get; set; }

        /// <summary>
        /// 多语言信息集合
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<TagStatusLanguageDto> Items { get; set; }  //多语言
    }

    [DataContract(Name = "TagStatusLanguage", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class TagStatusLanguageDto
    {
        [DataMember(EmitDefaultValue = false)]
        public int LanguageId { get; set; }

        /// <summary>
        /// A null Text is omitted, while an empty string is written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Text { get; set; }  //可以包含换行字符

        [DataMember(EmitDefaultValue = false)]
        public Text.HorizontalAlignmentDto HorizontalAlignment { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Text.VerticalAlignmentDto VerticalAlignment { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Text.ThicknessDto Margin { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Font.NewFontDto Font { get; set; }  //兼容

        /// <summary>
        /// 字体样式
        /// </summary>
        [DataMember(Name = "FontStyle", EmitDefaultValue = false, Order = 1)]
        public Font.NewFontWithFontStyleDto FontStyleInfo { get; set; }

        /// <summary>
        /// FontStyleInfo is serialized under the element name FontStyle. With Order 1 it and
        /// Version follow the unordered members, sorted by name, so FontStyle comes before Version.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
    }
}
