#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

#endregion

namespace FenviDor.Components.Parts.SingleSelectorPart
{
    /// <summary>
    /// 状态字信息
    /// </summary>
    [DataContract(Name = Consts.FSSchema.SingleSelectorStateInfo, Namespace = DataContractConstants.Namespace)]
    public class SingleSelectorStateInfoDto
    {
        #region Public Properties

        /// <summary>
        /// 标识
        /// </summary>
        [DataMember(Name = Consts.FSSchema.Id, EmitDefaultValue = false)]
        public int Id { get; set; }

        /// <summary>
        /// 索引值
        /// </summary>
        [DataMember(Name = Consts.FSSchema.Index, EmitDefaultValue = false)]
        public string Index { get; set; }

        /// <summary>
        /// 对应值
        /// </summary>
        [DataMember(Name = Consts.FSSchema.CorrespondingValue, EmitDefaultValue = false)]
        public string CorrespondingValue { get; set; }

        /// <summary>
        /// 项目数据
        /// </summary>
        [DataMember(Name = Consts.FSSchema.ItemData, EmitDefaultValue = false)]
        public string ItemData { get; set; }

        /// <summary>
        /// 复制
        /// </summary>
        [DataMember(Name = Consts.FSSchema.Copy, EmitDefaultValue = false)]
        public string Copy { get; set; }

        /// <summary>
        /// 多语言项目数据
        /// </summary>
        [DataMember(Name = Consts.FSSchema.LanguageTextInfos, EmitDefaultValue = false)]
        public List<SingleSelectorLanguageTextInfoDto> LanguageTextInfos { get; set; }

        #endregion
    }
}
