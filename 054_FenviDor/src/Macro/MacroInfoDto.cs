using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.Model;

namespace FenviDor.Macro
{
    /// <summary>
    /// 宏信息
    /// </summary>
    [DataContract(Name = "MacroInfo", Namespace = DataContractConstants.Namespace), Serializable]
    public class MacroInfoDto : XmlFileModelBaseDto
    {
        /// <summary>
        /// 宏唯一编号
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "UniqueId")]
        public Guid UniqueId { get; set; }

        /// <summary>
        /// 宏名称（实际使用）
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// 宏名称（界面显示）
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "NameWithSuffix")]
        public string NameWithSuffix { get; set; }

        /// <summary>
        /// 宏描述
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Description")]
        public string Description { get; set; }

        /// <summary>
        /// 宏地址集合
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "AddressCollection")]
        public List<MacroAddressInfoDto> AddressCollection { get; set; }

        /// <summary>
        /// 宏源代码
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "SourceCode")]
        public string SourceCode { get; set; }

        /// <summary>
        /// 需要重新编译
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "NeedRebuild")]
        public bool NeedRebuild { get; set; }

        /// <summary>
        /// 引用计数
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ReferenceCount")]
        public int ReferenceCount { get; set; }

        /// <summary>
        /// 宏类型
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public MacroTypeDto MacroType { get; set; }

        /// <summary>
        /// 此版本号判断宏介质文件（.MacroInfoData.xml和Code/xxx.cs）数据结版本使用场景；
        /// 说明：
        ///     文件数据结构升级而带来的相关数据结构的变化,
        ///     此版本号只要出现改变，所有的旧版本的文件（数据）不能被之后的创建旧版本文件的该软件版本打开使用;
        ///     Jul-10-2019 添加宏类型
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
    }
}
