/*
 * Serializable state of a tag, made of an ID, per-language texts and an error flag, with a
 * conversion to TagStatusDto.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using FenviDor.Components.Parts.Tag;

namespace FenviDor.Components.Parts.SwitchPart
{
    [DataContract(Name = "TagStateInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    /// <summary>
    /// 标签状态信息DTO
    /// </summary>
    public class TagStateInfoDto
    {
        /// <summary>
        /// ID
        /// </summary>
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int Id { get; set; }

        /// <summary>
        /// 语言文本信息列表
        /// </summary>
        [DataMember(Name = "LanguageTextInfos", EmitDefaultValue = false)]
        public List<TagLanguageTextInfoDto> LanguageTextInfos { get; set; }

        /// <summary>
        /// 是否为错误状态
        /// </summary>
        [DataMember(Name = "IsErrorState", EmitDefaultValue = false)]
        public bool IsErrorState { get; set; }

        /// <summary>
        /// ToTagStatusDto
        /// </summary>
        /// <returns></returns>
        public TagStatusDto ToTagStatusDto()
        {
            // Each language text is converted in list order. LanguageTextInfos must not be null,
            // because Select throws ArgumentNullException on a null source; an empty list gives
            // empty Items. IsErrorState is not carried into the result.
            return new TagStatusDto()
            {
                Id = this.Id,
                Items = this.LanguageTextInfos.Select(t => t.ToTagStatusLanguageDto()).ToList()
            };
        }
    }
}
