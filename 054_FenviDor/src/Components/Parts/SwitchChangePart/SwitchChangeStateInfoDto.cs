using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    /// <summary>
    /// 开关转换状态信息 数据传输对象
    /// </summary>
    [DataContractAttribute(Name = "SwitchChangeStateInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SwitchChangeStateInfoDto
    {
        #region 属性

        /// <summary>
        /// Id
        /// </summary>
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int Id { get; set; }


        /// <summary>
        /// 索引
        /// </summary>
        [DataMember(Name = "Index", EmitDefaultValue = false)]
        public string Index { get; set; }


        /// <summary>
        /// 数值
        /// </summary>
        [DataMember(Name = "Value", EmitDefaultValue = false)]
        public string Value { get; set; }


        /// <summary>
        /// 标签
        /// </summary>
        [DataMember(Name = "Content", EmitDefaultValue = false)]
        public string Content { get; set; }


        /// <summary>
        /// 语言文本信息Dto列表
        /// </summary>
        [DataMember(Name = "LanguageTextInfos", EmitDefaultValue = false)]
        public List<SwitchChangeLanguageTextInfoDto> LanguageTextInfos { get; set; }


        #endregion
    }
}
